/*
 * A spring launch that ends in a splatter. Launch plays the spring animation and sets _launched,
 * and Update then lifts the object 50 units per second while raycasting 0.7 units upward against
 * terrain. On a hit it snaps just under the ceiling, stops and smashes. StopLaunch smashes
 * straight away. Smash plays the smashed animation and throws two arms and a head with random
 * sideways forces.
 */
using UnityEngine;

public class CharacterSpring : Entity {
  [SerializeField]
  private tk2dSpriteAnimator _animator;
  
  /// <summary>
  /// True only between Launch and a ceiling hit or StopLaunch; Update moves the object only while
  /// it is set.
  /// </summary>
  private bool _launched;

  private void Smash() {
    // The parts spawn at this object's local position, and each gets its own random horizontal
    // force between -1000 and 1000.
    _animator.Play(CAnimation.SMASHED);
    
    GameObject arm1 = Gameplay.instance.AddGameobject(CGameObject.ARM);
    arm1.transform.localPosition = transform.localPosition;
    arm1.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
    
    GameObject arm2 = Gameplay.instance.AddGameobject(CGameObject.ARM);
    arm2.transform.localPosition = transform.localPosition;
    arm2.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
    
    GameObject head = Gameplay.instance.AddGameobject(CGameObject.HEAD);
    head.transform.localPosition = transform.localPosition;
    head.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
  }
  
  public void Launch() {
    _animator.Play("spring");
    _launched = true;
  }

  /// <summary>
  /// Smashes even when no launch is in progress.
  /// </summary>
  public void StopLaunch() {
    _launched = false;
    Smash();
  }

  private void Update() {
    if (_launched) {
      // The rise is frame-rate independent: at 60 frames per second it moves about 0.83 units per
      // frame.
      float y = transform.localPosition.y + 50 * Time.deltaTime;
      transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
      
      Vector2 direction = new Vector2(0f, 1);
      Vector2 origin = new Vector2(transform.position.x, transform.position.y);
      // The ray starts from the world position, while the movement and the snap use the local
      // position.
      RaycastHit2D hit = Physics2D.Raycast(origin, direction, 0.7f, Main.instance.terrainsMask);
      if (hit.collider != null) {
        // Places the object 0.35 below the point it hit, so it rests under the ceiling instead of
        // inside it.
        transform.localPosition = new Vector3(transform.localPosition.x, hit.point.y - 0.35f, transform.localPosition.z);
        
        _launched = false;
        Smash();
      }
    }
  }
}
