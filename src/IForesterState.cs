/*
 * Declares a forester state's lifecycle: Init, per-frame updates, Dispose, Release and a zombie
 * switch.
 */
using UnityEngine;

public interface IForesterState
{
	void Update();
	void FixedUpdate();
	void Init();
	void Dispose();
	void Release();
	void Zombie();
}
