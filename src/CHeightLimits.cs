/*
 * Ceiling clearances that the bent states compare raycast hit distances against.
 */
using UnityEngine;

public class CHeightLimits {
	public const float STAND_HEIGHT = 1.3f;
	public const float BENT_HEIGHT = 0.8f;
	public const float CROUCH_HEIGHT = 0.7f;
	public const float PRESS_HEIGHT = 0.3f;
}
