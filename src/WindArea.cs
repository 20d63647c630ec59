/*
 * Characters that enter get their behaviour's Wind call, and Arme when they leave. Other windable
 * objects entering the trigger get a random wind value of -2000 to -1000.
 */
using UnityEngine;

public class WindArea : Entity
{
  public override void OnCharacterEnter(ICharacter character)
  {
    character.behavior.Wind();
    base.OnCharacterEnter(character);
  }

  public override void OnCharacterExit(ICharacter character)
  {
    character.behavior.Arme();
    base.OnCharacterExit(character);
  }

  private void OnTriggerEnter2D(Collider2D collider)
  {
    IWindable windable = collider.gameObject.GetComponent<IWindable>();
    if (windable != null && !(windable is ICharacter)) windable.SetWind(Random.Range(-2000f,-1000f), true);
  }
}
