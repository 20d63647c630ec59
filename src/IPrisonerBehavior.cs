/*
 * Exposes a prisoner's current state and its walk, idle, run and explode actions.
 */
using UnityEngine;

public interface IPrisonerBehavior
{
	//properties
	Prisoner prisoner { get; }
	IPrisonerState state { get; }

	void Walk();
	void Idle();
	void Run();
	void Explode();
}
