/*
 * A loose body part that drifts with the wind and removes itself after a random 5 to 10 seconds of
 * frame time.
 */
using System.Collections;
using UnityEngine;

public class CharacterPart : Entity, IWindable {
  private Rigidbody2D _body;
  private float _wind;

  private void Awake() {
    _body = GetComponent<Rigidbody2D>();
  }
  
  public override void Init() {
    _wind = 0;
    
    StartCoroutine(Lifetime());
    
    base.Init();
  }

  private void Update() {
    // A nonzero wind replaces the horizontal velocity every frame with wind times deltaTime; a
    // zero wind leaves the physics velocity alone.
    _body.velocity = new Vector2(_wind != 0 ? _wind * Time.deltaTime : _body.velocity.x, _body.velocity.y);
  }

  public void SetWind(float wind, bool impulse) {
    if (!impulse) {
      _wind = wind;
    } else {
      // An impulse is a one-off force of three times the wind and leaves the steady wind value
      // unchanged.
      _body.AddForce(new Vector2(wind * 3, 0));
    }
  }

  private IEnumerator Lifetime() {
    float lifetime = Random.Range(5f, 10f);
    float time = 0;
    while (time < lifetime) {
      time += Time.deltaTime;
      yield return null;
    }
    
    Remove();
  }
}
