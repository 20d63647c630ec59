/*
 * Characters touching it get a wind value of -3000 to -2000 and RemoveTrain. Other windable
 * objects entering the trigger get -2000 to -1000, and sawable ones are sawn.
 */
using UnityEngine;

public class TrainKillingFloor : Entity
{

  public override void OnCharacterEnter(ICharacter character)
  {
    IWindable windable = character as IWindable;
    windable.SetWind(Random.Range(-3000f, -2000f), false);
    character.RemoveTrain();
  }

  private void OnTriggerEnter2D(Collider2D collider)
  {
    IWindable windable = collider.gameObject.GetComponent<IWindable>();
    ISawable sawable = collider.gameObject.GetComponent<ISawable>();
    if (windable != null && !(windable is ICharacter)) windable.SetWind(Random.Range(-2000f, -1000f), false);
    if (sawable != null) sawable.Saw();
  }
}
