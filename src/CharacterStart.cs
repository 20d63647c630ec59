/*
 * Inspector data for how a character starts: behaviour id, whether it falls or lies, single or
 * crowd, camera mode, gun type with ammo, capsule and clone limits, and a fade-in flag. It
 * contains no logic.
 */
using UnityEngine;

public class CharacterStart : MonoBehaviour {
  public int behaviorID;
  public CharacterState state;
  public CharacterType type;
  public CameraMode cameraMode;
  public GunProps.GunType gunType;
  public int ammo;
  public int maxAmmo;
  public int capsules;
  public int maxCapsules;
  public int maxClones;
  public bool fadeFromBlack;

  public enum CharacterState {
    fall,
    lay
  }
  
  public enum CharacterType {
    single,
    crowd
  }
  
  public enum CameraMode {
    general,
    train
  }
}
