/*
 * Torque, force and speed tuning values for the character's rigidbodies. The bent state applies
 * BENT_TORQUE to the legs on every physics step, and both jump commands add JUMP_IMPULSE_Y as an
 * upward force on the legs after the vertical velocity has been zeroed.
 */
using UnityEngine;

public class CSpeed {
	public const float BENT_TORQUE = 100f;
	public const float ZOMBIE_TORQUE = 400f;
	public const float WALK_TORQUE = 400f;
	public const float CROUCH_TORQUE = 20f;
	public const float PUSH_TORQUE = 100f;
	public const float WIND_WALK_TORQUE = 30f;
    public const float WIND_FAST_WALK_TORQUE = 1000f;
	public const float JUMP_IMPULSE_X = 12000f;
	public const float JUMP_IMPULSE_Y = 30000f;
	public const float PART_IMPULSE_X = 3600f;
	public const float PART_IMPULSE_Y0 = 6000f;
	public const float PART_IMPULSE_Y1 = 8800f;
	public const float MAX_AIR_SPEED = 6f;
	public const float MAX_AIR_WIND_SPEED = 18f;
	public const float AIR_IMPACT = 1200f;
	public const float WIND_IMPACT = 6000f;
	public const float FALL_BARIED_SPEED = 0f;
}
