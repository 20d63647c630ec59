/*
 * Declares a single Launch command for objects a spring can propel.
 */
using UnityEngine;

public interface ISpringable
{
	void Launch();
}
