/*
 * Gives a character its generic gun, which fires and clones. Fire casts a one-unit ray ahead of
 * the character at head height and kicks if something is in the way; otherwise it fires one shot
 * and starts an auto-fire coroutine. That coroutine keeps shooting until a wall appears ahead,
 * then kicks. StopFire cancels the coroutine through the stored _autoFire handle. Clone adds a new
 * character in front: a full copy when capsules remain, otherwise either a rough clone or a copy
 * depending on the characters present, and then refreshes the clone counter in the UI.
 */
using System.Collections;
using UnityEngine;

public class CharacterGun : BaseCharacterGun {
  /// <summary>
  /// Handle of the running auto-fire coroutine, kept so StopFire can stop exactly that instance; it
  /// is null before the first shot and after StopFire.
  /// </summary>
  private IEnumerator _autoFire;

  private void Awake() {
    _type = GunProps.GunType.generic;
  }
  
  /// <summary>
  /// Waits about 0.25 s of frame time and then fires every 0.15 s. Each pass sets the obstacle flag
  /// before shooting, so the pass that first sees a wall still fires one last bullet before the
  /// loop exits and the character kicks.
  /// </summary>
  private IEnumerator AutoFire() {
    float t = 0;
    float delay = 0.25f;
    float bulletInterval = 0.15f;
    
    while (t < delay) {
      t += Time.deltaTime;
      yield return null;
    }

    bool obstacle = false;
    while (!obstacle) {
      // The horizontal scale gives the facing, so a scale.x of -1 casts the ray to the left.
      Vector2 direction = new Vector2(_character.scale.x, 0);
      Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
      obstacle = Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null;
      
      SoundManager.instance.Play(SoundManager.instance.shootSound);
      
      GameObject vfx = Gameplay.instance.AddGameobject(CGameObject.BULLET_APPEAR_VFX);
      // Offsets follow the facing. At x = 5 facing left (scale.x = -1) the flash spawns at 4.2 and
      // the bullet at 4, both 0.3 above the character, with the bullet turned 180 degrees.
      vfx.transform.localPosition = new Vector3(_character.position.x + 0.8f * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      
      GameObject bullet = Gameplay.instance.AddGameobject(CGameObject.BULLET);
      bullet.transform.localPosition = new Vector3(_character.position.x + 1 * _character.scale.x,  _character.position.y + 0.3f,  _character.position.z);
      bullet.transform.localRotation = Quaternion.Euler(0, 0, _character.scale.x > 0 ? 0 : 180);
      bullet.GetComponent<Bullet>().Init();
      
      yield return new WaitForSeconds(bulletInterval);
    }
    
    // The loop only ends when a wall is ahead, so sustained fire always finishes with a kick.
    _character.behavior.state.Kick();
  }
  
  /// <summary>
  /// The ray starts one unit above the character and reaches one unit along its facing against
  /// characterRycastMask; a hit means the character kicks and fires no shot.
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
  
  /// <summary>
  /// Fires the first bullet at once, then hands held fire over to AutoFire, whose own delay keeps
  /// its first shot from landing right on top of this one.
  /// </summary>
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
  /// Does nothing when no coroutine was started, so it can be called at any time.
  /// </summary>
  public override void StopFire() {
    if (_autoFire != null) {
      StopCoroutine(_autoFire);
      _autoFire = null;
    }
  }
  
  public override void Clone() {
    if (_character.gun.capsules > 0) {
      // When the character count is at maxClones or above, the extra clone is removed and no
      // capsule is spent. For example, with maxClones 3 and 3 characters the capsule count stays
      // the same and the count returns to 3 after the new clone is added.
      if (Gameplay.instance.characters.Count >= _character.gun.maxClones) {
        Gameplay.instance.RemoveExceedClone();
        SoundManager.instance.Play(SoundManager.instance.clearClones, false, 1);
      } else {
        _character.gun.RemoveCapsule();
      }
      SoundManager.instance.Play(SoundManager.instance.clone, false, 0.1f);
      

      Vector2 direction = new Vector2(_character.scale.x, 0);
      Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
      bool obstacle = false;
      // If the one-unit ray ahead hits something, the clone spawns at the character's own x
      // instead of 0.5 ahead, which keeps it out of the wall. At x = 2 facing right and clear, it
      // spawns at 2.5.
      obstacle = Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null;
      
      Vector3 position = new Vector3(obstacle ? _character.position.x : _character.position.x + 0.5f * _character.scale.x, _character.position.y, _character.position.z);
      // The gun values are read here, after any RemoveCapsule above, and the character itself is
      // passed as the last argument.
      Gameplay.instance.AddCharacter(position, _character.scale, _character.gun.type, _character.gun.ammo, _character.gun.maxAmmo, _character.gun.capsules, _character.gun.maxCapsules, _character.gun.maxClones, _character);
      GameObject cloneFX = Gameplay.instance.AddGameobject(CGameObject.CLONE_FX);
      cloneFX.transform.localPosition = new Vector3(position.x, position.y + 0.6f, position.z);
    } else {
      // Without capsules, the result depends on whether any current character is rough. The scan
      // stops at the first rough one it finds.
      if (Gameplay.instance.characters.Count > 1) {
        bool isThereAnyRough = false;
        
        for (int i = 0; i < Gameplay.instance.characters.Count; i++) {
          ICharacter other = Gameplay.instance.characters[i].GetComponent<ICharacter>();
        
          if (other.isRough) {
            isThereAnyRough = true;
            break;
          }
        }

        // The same limit applies here, but no capsule is involved.
        if (Gameplay.instance.characters.Count >= _character.gun.maxClones) {
          SoundManager.instance.Play(SoundManager.instance.clearClones, false, 1);
          Gameplay.instance.RemoveExceedClone();
        }
        
        // A rough clone always spawns 0.5 ahead, with no obstacle check.
        if (isThereAnyRough) {
          SoundManager.instance.Play(SoundManager.instance.laserCutPower, false, 0.35f);
          
          Vector3 position = new Vector3(_character.position.x + 0.5f * _character.scale.x, _character.position.y, _character.position.z);
          // Bare clone: generic gun with no ammo, capsules or clone limit; the final argument is
          // CBehavior.ROUGH here where the copy branches pass the character itself.
          Gameplay.instance.AddCharacter(position, _character.scale, GunProps.GunType.generic, 0, 0, 0, 0, 0, CBehavior.ROUGH);
          GameObject cloneFX = Gameplay.instance.AddGameobject(CGameObject.CLONE_FX);
          cloneFX.transform.localPosition = new Vector3(position.x, position.y + 0.3f, position.z);
        } else {
          SoundManager.instance.Play(SoundManager.instance.clone, false, 0.1f);
        
          Vector2 direction = new Vector2(_character.scale.x, 0);
          Vector2 origin = new Vector2(_character.position.x, _character.position.y + 1);
          bool obstacle = false;
          obstacle = Physics2D.Raycast(origin, direction, 1, Main.instance.characterRycastMask).collider != null;
          
          Vector3 position = new Vector3(obstacle ? _character.position.x : _character.position.x + 0.5f * _character.scale.x, _character.position.y, _character.position.z);
          Gameplay.instance.AddCharacter(position, _character.scale, _character.gun.type, _character.gun.ammo, _character.gun.maxAmmo, _character.gun.capsules, _character.gun.maxCapsules, _character.gun.maxClones, _character);
          GameObject cloneFX = Gameplay.instance.AddGameobject(CGameObject.CLONE_FX);
          cloneFX.transform.localPosition = new Vector3(position.x, position.y + 0.3f, position.z);
        }
      } else {
        // When this is the only character, a rough clone is always made.
        SoundManager.instance.Play(SoundManager.instance.laserCutPower, false, 0.35f);
        
        Vector3 position = new Vector3(_character.position.x + 0.5f * _character.scale.x, _character.position.y, _character.position.z);
        Gameplay.instance.AddCharacter(position, _character.scale, GunProps.GunType.generic, 0, 0, 0, 0, 0, CBehavior.ROUGH);
        GameObject cloneFX = Gameplay.instance.AddGameobject(CGameObject.CLONE_FX);
        cloneFX.transform.localPosition = new Vector3(position.x, position.y + 0.3f, position.z);
      }
    }

    // The UI limit comes from the player's gun, not from this character's gun.
    UIManager.instance.guiMenu.UpdateClones(Gameplay.instance.characters.Count, Gameplay.instance.player.character.gun.maxClones);
  }
}
