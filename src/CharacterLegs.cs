/*
 * Caches this object's Rigidbody2D in Awake and exposes it through the read-only legs property.
 */
using UnityEngine;

public class CharacterLegs : MonoBehaviour {
  private Rigidbody2D _body;

  private void Awake() {
    _body = GetComponent<Rigidbody2D>();
  }

  private void FixedUpdate() {
  }

  public Rigidbody2D legs {
    get {
      return _body;
    }
  }
}
