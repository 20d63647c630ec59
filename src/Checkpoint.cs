/*
 * Stores this object's position as the checkpoint of any character that enters it.
 */
using UnityEngine;

public class Checkpoint : Entity
{
	public Checkpoint()
	{
		
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		Gameplay.instance.SetCheckpoint(base.transform.position, character);
	}
}
