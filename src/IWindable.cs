/*
 * Applies a wind value, with a flag saying whether it is an impulse.
 */
using UnityEngine;

public interface IWindable{

	void SetWind(float wind, bool impulse);
}
