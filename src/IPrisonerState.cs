/*
 * Declares a prisoner state's movement commands, per-frame updates, and Init and Dispose.
 */
using UnityEngine;

public interface IPrisonerState
{
	void Walk();
	void Idle();
	void Run();
	void Update();
	void FixedUpdate();
	void Init();
	void Dispose();
}
