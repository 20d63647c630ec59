/*
 * Moves an object toward a point and raises events on arrival or abort.
 */
using System;
using UnityEngine;

public interface IMovable
{
	event EventHandler ReachDestination;
	event EventHandler AbortCall;
	void Break();
	void MoveTo(Vector3 point);
}
