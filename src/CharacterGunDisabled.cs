/*
 * Gives a character the gun type disabled. Clone is empty, but firing works as follows: Fire casts
 * a one-unit ray ahead at head height and kicks if it hits something. Otherwise ApplyFire fires
 * one bullet and starts an AutoFire coroutine, which shoots every 0.15 s after a 0.25 s delay
 * until a wall appears and then kicks. StopFire cancels the coroutine through _autoFire.
 */
using System.Collections;
using UnityEngine;

public class CharacterGunDisabled : BaseCharacterGun {
  /// <summary>
  /// Handle of the running auto-fire coroutine, null until a shot starts it and again after
  /// StopFire.
  /// </summary>
  private IEnumerator _autoFire;

  private void Awake() {
    _type = GunProps.GunType.disabled;
  }
  
  /// <summary>
  /// Cloning with this gun type has no effect.
  /// </summary>
  public override void Clone() {}
  
  private IEnumerator AutoFire() {
    float t = 0;
    float delay = 0.25f;
    float bulletInterval = 0.15f;
    
    while (t < delay) {
      t += Time.deltaTime;
      yield return null;
    }

    bool obstacle = false;
    // The obstacle flag is set before the shot, so the pass that detects a wall still fires a
    // bullet before the loop ends in a kick.
    while (!obstacle) {
      Vector2 direction = new Vector2(_character.scale.x, 0);
      Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
      obstacle = Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null;
      
      SoundManager.instance.Play(SoundManager.instance.shootSound);
      
      GameObject vfx = Gameplay.instance.AddGameobject(CGameObject.BULLET_APPEAR_VFX);
      vfx.transform.localPosition = new Vector3(_character.position.x + 0.8f * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      
      GameObject bullet = Gameplay.instance.AddGameobject(CGameObject.BULLET);
      bullet.transform.localPosition = new Vector3(_character.position.x + 1 * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      bullet.transform.localRotation = Quaternion.Euler(0, 0, _character.scale.x > 0 ? 0 : 180);
      bullet.GetComponent<Bullet>().Init();
      
      yield return new WaitForSeconds(bulletInterval);
    }
    
    _character.behavior.state.Kick();
  }
  
  /// <summary>
  /// A hit within one unit ahead means a kick and no shot.
  /// </summary>
  public override void Fire() {    
    Vector2 direction = new Vector2(_character.scale.x, 0);
    Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
    bool obstacle = false;
    if (Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null) {
      obstacle = true;
    }
    
    if (!obstacle) {
      ApplyFire();
    } else {
      _character.behavior.state.Kick();
    }
  }
  
  private void ApplyFire() {
    SoundManager.instance.Play(SoundManager.instance.shootSound);
      
    GameObject vfx = Gameplay.instance.AddGameobject(CGameObject.BULLET_APPEAR_VFX);
    vfx.transform.localPosition = new Vector3(_character.position.x + 0.8f * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
    
    GameObject bullet = Gameplay.instance.AddGameobject(CGameObject.BULLET);
    bullet.transform.localPosition = new Vector3(_character.position.x + 1 * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
    bullet.transform.localRotation = Quaternion.Euler(0, 0, _character.scale.x > 0 ? 0 : 180);
    bullet.GetComponent<Bullet>().Init();
    
    // The handle is stored so StopFire can stop this coroutine later.
    _autoFire = AutoFire();
    StartCoroutine(_autoFire);
  }

  /// <summary>
  /// Safe to call when nothing is firing, since a null handle is skipped.
  /// </summary>
  public override void StopFire() {
    if (_autoFire != null) {
      StopCoroutine(_autoFire);
      _autoFire = null;
    }
  }
}
