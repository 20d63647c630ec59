/*
 * A severed head that spawns with a random tilt of up to 50 degrees and a small random spin, and
 * drifts with the wind. After 3 to 5 seconds it leaves a skull 0.1 units above its position and
 * removes itself.
 */
using System.Collections;
using UnityEngine;

public class CharacterPartHead : Entity, IWindable {
  private Rigidbody2D _body;
  private float _wind;
  
  private void Awake() {
    _body = GetComponent<Rigidbody2D>();
  }
  
  public override void Init() {
    _wind = 0;
    
    transform.rotation = Quaternion.Euler(0, 0, Random.Range(-50f, 50f));
    _body.AddTorque(Random.Range(-1f, 1f));
    
    StartCoroutine(Lifetime());
    
    base.Init();
  }
  
  public void SetWind(float wind, bool impulse) {
    if (!impulse) {
      _wind = wind;
    } else {
      // Unlike CharacterPart, the impulse force here is not scaled, so the same wind pushes a head
      // a third as hard.
      _body.AddForce(new Vector2(wind, 0));
    }
  }

  private void Update() {
    // A nonzero wind overrides the horizontal velocity each frame. For example, wind 60 at 60
    // frames per second gives a velocity.x of 1.
    _body.velocity = new Vector2(_wind != 0 ? _wind * Time.deltaTime : _body.velocity.x, _body.velocity.y);
  }

  private IEnumerator Lifetime() {
    float lifetime = Random.Range(3f, 5f);
    float time = 0;
    while (time < lifetime) {
      time += Time.deltaTime;
      yield return null;
    }

    GameObject skull = Gameplay.instance.AddGameobject("skull");
    skull.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.1f, transform.localPosition.z);
    
    Remove();
  }
}
