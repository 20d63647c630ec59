/*
 * Accepts selection, receiving the character that makes it.
 */
using UnityEngine;

public interface ISelectable
{
	void Select(ICharacter character);
}
