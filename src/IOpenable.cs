/*
 * Declares a single Open command for objects that can be opened.
 */
using UnityEngine;

public interface IOpenable
{
	void Open();
}
