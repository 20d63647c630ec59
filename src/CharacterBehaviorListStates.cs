/*
 * Integer IDs for behaviour kinds, as returned by ICharacterBehavior.ID, and for the character's
 * body heights.
 */
using UnityEngine;

public class CBehavior {
	public const int UNARMED = 0;
	public const int ARMED = 1;
	public const int GROUP = 2;
	public const int ZOMBIE = 3;
	public const int ARMED_DISTANT_GUN = 4;
	public const int WIND = 5;
	public const int ROUGH = 6;
	public const int CAPSULE = 7;
}

/// <summary>
/// The body types start at 1, so 0 is not one of them.
/// </summary>
public class CBodyType {
	public const int STAND = 1;
	public const int BENT = 2;
	public const int CROUCH = 3;
}
