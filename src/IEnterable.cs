/*
 * Lets a given character be removed from an enterable object.
 */
using UnityEngine;

public interface IEnterable
{
	void RemoveCharacter(ICharacter character);
}
