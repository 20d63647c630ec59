/// <summary>
/// Six string constants: four identifiers in GUID form and two sprite key names. Because they are
/// const, their values are compiled into every caller, so changing one means rebuilding those
/// callers.
/// </summary>
public class CControls {

	public const string XBOX_360 = "d74a350e-fe8b-4e9e-bbcd-efff16d34115";
	public const string XBOX_ONE = "19002688-7406-4f4a-8340-8d25335406c8";

	public const string XBOX_ONE_WIN10 = "d068ac3b-1ee4-4dd3-b2ae-b7cb12cc537e";

	public const string SONY_DS4 = "cd9718bf-a87a-44bc-8716-60a0def28a9f";


	public const string SPRITE_KEY_NORMAL = "Blank_White_Normal";
	public const string SPRITE_KEY_SUPER = "Blank_White_Super_Wide";
}
