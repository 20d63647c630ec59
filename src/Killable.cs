/*
 * Hits any character that enters it, with no condition or cooldown.
 */
using UnityEngine;

public class Killable : Entity
{
    public override void OnCharacterEnter(ICharacter character)
    {
        character.behavior.state.Hit();
    }
}
