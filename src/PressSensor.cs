/*
 * Hits an entering character only while the linked body is moving down.
 */
using UnityEngine;


public class PressSensor : Entity
{
  [SerializeField] private Rigidbody2D _body;

  public override void OnCharacterEnter(ICharacter character)
  {
    if (_body.velocity.y < 0f) character.behavior.state.Hit();
  }
}
