/*
 * Declares a single parameterless Action method for objects that can be triggered.
 */
using UnityEngine;

public interface IAction
{
	void Action();
}
