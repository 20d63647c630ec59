/*
 * Groups a character's visual parts, set in the inspector: the main sprite, the background light
 * and capsule ray sprites, the animator, and the zombie eyes, dust, jump dust and frozen particle
 * systems. Read-only getters let other code drive them.
 */
using UnityEngine;

public class CharacterVisuals : Entity {
  [SerializeField]
  private ParticleSystem _zombieEyes;
  [SerializeField]
  private tk2dSprite _sprite;
  [SerializeField]
  private ParticleSystem _dust;
  [SerializeField]
  private ParticleSystem _jumpDust;
  [SerializeField]
  private ParticleSystem _frozen;
  [SerializeField]
  private tk2dSprite _bgLight;
  [SerializeField]
  private tk2dSpriteAnimator _animator;
  [SerializeField]
  private tk2dSprite _capsuleRay;

  /// <summary>
  /// Each getter returns the serialized reference unchanged; nothing is looked up at runtime, so an
  /// unassigned slot stays empty.
  /// </summary>
  public tk2dSprite sprite {
    get {
      return _sprite;
    }
  }

  public tk2dSprite bgLight {
    get {
      return _bgLight;
    }
  }
  
  public ParticleSystem zombieEyes {
    get {
      return _zombieEyes;
    }
  }
  
  public tk2dSpriteAnimator animator {
    get {
      return _animator;
    }
  }
  
  public ParticleSystem dust {
    get {
      return _dust;
    }
  }
  
  public ParticleSystem jumpDust {
    get {
      return _jumpDust;
    }
  }
  
  public ParticleSystem frozen {
    get {
      return _frozen;
    }
  }
  
  public tk2dSprite capsuleRay {
    get {
      return _capsuleRay;
    }
  }
}
