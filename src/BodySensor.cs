/*
 * Forwards 2D trigger enters and exits to any Entity on the other collider, passing the character
 * given to SetCharacter. SetCharacter should be called first.
 */
using UnityEngine;

public class BodySensor : MonoBehaviour
{
	private ICharacter _character;

	public void SetCharacter (ICharacter character)
	{
		_character = character;
	}

	private void OnTriggerEnter2D (Collider2D collider)
	{
		Entity entity = collider.gameObject.GetComponent<Entity> ();
		if (entity != null) {
			entity.OnCharacterEnter (_character);
		}
	}

	private void OnTriggerExit2D (Collider2D collider)
	{
		Entity entity = collider.gameObject.GetComponent<Entity> ();
		if (entity != null) {
			entity.OnCharacterExit (_character);
		}
	}
}
