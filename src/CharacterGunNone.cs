/*
 * Sets the gun type to none in Awake and overrides nothing else from the base gun.
 */
using UnityEngine;

public class CharacterGunNone : BaseCharacterGun {
  private void Awake() {
    _type = GunProps.GunType.none;
  }
}
