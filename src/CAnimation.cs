/*
 * Names the animator clips that the character behaviours pass to animator.Play and
 * animator.PlayFromFrame, so every state change picks its clip through one shared constant. Most
 * moves (walk, jump, bent, idle, crouch, fall, landing) have one clip per behaviour, told apart by
 * a suffix such as armed, unarmed, zombie, rough or capsule.
 */
using UnityEngine;

public class CAnimation {
	/// <summary>
	/// Each value must match a clip or state name the animator knows, and the compiler cannot check
	/// that match.
	/// </summary>
	public const string WALK_ARMED = "walk_armed";
	public const string WALK_UNARMED = "walk_unarmed";
	public const string WALK_ZOMBIE = "walk_zombie";
	public const string WALK_ROUGH = "walk_rough";
	public const string WALK_CAPSULE = "walk_capsule";
	public const string JUMP_ARMED = "jump_armed";
	public const string JUMP_UNARMED = "jump_unarmed";
	public const string JUMP_ZOMBIE = "jump_zombie";
	public const string JUMP_CAPSULE = "jump_capsule";
	public const string DOUBLE_JUMP_ARMED = "doubleJump_armed";
	public const string DOUBLE_JUMP_UNARMED = "doubleJump_unarmed";
	public const string DOUBLE_JUMP_ZOMBIE = "doubleJump_zombie";
	public const string BENT_ARMED = "bent_armed";
	public const string BENT_UNARMED = "bent_unarmed";
	public const string BENT_ZOMBIE = "bent_zombie";
	public const string BENT_ROUGH = "bent_rough";
	public const string BENT_IDLE_ARMED = "bentIdle_armed";
	public const string BENT_IDLE_UNARMED = "bentIdle_unarmed";
	public const string BENT_IDLE_ROUGH = "bentIdle_rough";
	public const string IDLE_ARMED = "idle_armed";
	public const string IDLE_UNARMED = "idle_unarmed";
	public const string IDLE_ROUGH = "idle_rough";
	public const string IDLE_CAPSULE = "idle_capsule";

	/// <summary>
	/// Names with no suffix are shared between behaviours; the unarmed behaviour plays LANDING,
	/// FALL, CROUCH, CROUCH_IDLE, FLY, PUSH, PUSH_WALK, LAY and STANDUP directly.
	/// </summary>
	public const string SMASHED = "smashed";
	public const string CROUCH = "crouch";
	public const string CROUCH_ROUGH = "crouch_rough";
	public const string CROUCH_IDLE = "crouchIdle";
	public const string CROUCH_IDLE_ROUGH = "crouchIdle_rough";
	public const string FLY = "fly";
	public const string UNZOMBIE = "unzombie";
	public const string DISAPPEAR = "disappear";
	public const string FROZEN = "frozen";
	public const string FROZEN_ROUGH = "frozen_rough";
	public const string FROZEN_WALK = "frozenWalk";
	public const string FROZEN_WALK_ROUGH = "frozenWalk_rough";
	public const string PUSH = "push";
	public const string PUSH_WALK = "push_walk";
	/// <summary>
	/// The wind names put the mode first. The wind behaviour plays WALK_WIND only while the
	/// character's direction is positive, IDLE_WIND for idle, and FLY for jumping and falling.
	/// </summary>
	public const string WALK_WIND = "wind_walk";
    public const string IDLE_WIND = "wind_idle";
    public const string JUMP_WIND = "wind_jump";
	public const string LANDING = "landing";
	public const string LANDING_ARMED = "landing_armed";
	public const string LANDING_CAPSULE = "landing_capsule";
	public const string FALL = "fall";
	public const string FALL_ARMED = "fall_armed";
	public const string FALL_CAPSULE = "fall_capsule";
	/// <summary>
	/// The rough push and jump names also put the mode first, as "rough_pushwalk" and "rough_jump",
	/// unlike the other rough clips.
	/// </summary>
	public const string ROUGH_NO = "rough_no";
	public const string ROUGH_PUSH_WALK = "rough_pushwalk";
	public const string STANDUP = "standup";
	public const string LAY = "lay";
	public const string KICK_ARMED = "kick_armed";
	public const string KICK_ARMED_BENT = "kick_armed_bent";
	public const string JUMP_ROUGH = "rough_jump";
}
