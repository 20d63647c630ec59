/*
 * Gives a character the gun type distant, with cloning turned off. Fire casts a one-unit ray along
 * the facing from one unit above the character and kicks if it hits. Otherwise ApplyFire fires one
 * bullet and starts AutoFire, which waits 0.25 s and then shoots every 0.15 s until a wall appears
 * ahead, ending in a kick. StopFire stops the coroutine through the stored handle.
 */
using System.Collections;
using UnityEngine;

public class CharacterGunDistant : BaseCharacterGun {
  /// <summary>
  /// Handle of the auto-fire coroutine, null until a shot starts it and again after StopFire.
  /// </summary>
  private IEnumerator _autoFire;

  private void Awake() {
    _type = GunProps.GunType.distant;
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
    // Each pass checks for a wall before shooting, so one final bullet is still fired on the pass
    // that finds it.
    while (!obstacle) {
      Vector2 direction = new Vector2(_character.scale.x, 0);
      Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
      obstacle = Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null;
      
      SoundManager.instance.Play(SoundManager.instance.shootSound);
      
      GameObject vfx = Gameplay.instance.AddGameobject(CGameObject.BULLET_APPEAR_VFX);
      vfx.transform.localPosition = new Vector3(_character.position.x + 0.8f * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      
      GameObject bullet = Gameplay.instance.AddGameobject(CGameObject.BULLET);
      bullet.transform.localPosition = new Vector3(_character.position.x + 1 * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      // The bullet is turned 180 degrees when scale.x is negative, so it travels the way the
      // character faces.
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
    
    _autoFire = AutoFire();
    StartCoroutine(_autoFire);
  }

  /// <summary>
  /// A null handle is skipped, so this can be called when nothing is firing.
  /// </summary>
  public override void StopFire() {
    if (_autoFire != null) {
      StopCoroutine(_autoFire);
      _autoFire = null;
    }
  }
}
