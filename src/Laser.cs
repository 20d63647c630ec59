/*
 * Hits every character that enters; unlike LaserElevatorRay it plays no sound.
 */
using UnityEngine;

public class Laser : Entity
{
    public override void OnCharacterEnter(ICharacter character)
    {
        character.behavior.state.Hit();
    }
}
