/*
 * Declares a single Saw command for objects a saw can act on.
 */
using UnityEngine;

public interface ISawable
{
	void Saw();
}
