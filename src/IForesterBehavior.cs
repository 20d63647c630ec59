/*
 * Declares a Forester's behavior: its current state, movement actions, and Update and FixedUpdate
 * hooks.
 */
using UnityEngine;

public interface IForesterBehavior
{
	//properties
	Forester forester { get; }
	IForesterState state { get; }

	void Jump();
	void Run();
	void Fall();
	void Land();
	void Bent();
	void Crouch();
	void FixedUpdate();
	void Update();
}
