/*
 * An Entity subclass with empty Start and Update, adding no behaviour of its own.
 */
using UnityEngine;

public class CharacterPartTrain : Entity {
  private void Start() {
  }

  private void Update() {
  }
}
