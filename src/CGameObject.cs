/// <summary>
/// String constants for game object names. They cover popups, the bullet and character objects,
/// several effects, debris such as flinders and glass, a capsule, freeze smoke, and five body parts
/// (arm, leg, body, head, ass), each with a frozen twin that carries a Frozen suffix. Because they
/// are const, each value is compiled into the code that uses it, so changing a value means
/// rebuilding that code.
/// </summary>
public class CGameObject {
	
	public const string POPUP_ACTION = "actionPopup";
	public const string POPUP_TAP = "tapToAction";

	public const string BULLET = "bullet";

	public const string CHARACTER = "character";
	public const string CHARACTER_DISAPPEAR = "characterDisappear";

	public const string SUICIDE_ICON = "suicideIcon";

	public const string BULLET_APPEAR_VFX = "bulletAppearVFX";

	public const string CHARACTER_PRESS_FX = "characterPressFx";

	public const string FLINDERS = "flinders";

	public const string GLASS = "glassPieces";

	public const string CAPSULE = "capsule";

	public const string FREEZE_SMOKE = "freezeSmoke";

	public const string ARM = "arm";
	public const string LEG = "leg";
	public const string BODY = "body";
	public const string HEAD = "head";
	public const string ASS = "ass";

	public const string ARM_FROZEN = "armFrozen";
	public const string LEG_FROZEN = "legFrozen";
	public const string BODY_FROZEN = "bodyFrozen";
	public const string HEAD_FROZEN = "headFrozen";
	public const string ASS_FROZEN = "assFrozen";

	public const string CLONE_FX = "cloneFX";
}
