/// <summary>
/// Tag strings; Bullet compares collider.tag with WALKABLE to decide whether to remove itself.
/// </summary>
public class CTags {

	public const string WALKABLE = "walkable";
	public const string CHARACTER_TOP = "characterTop";
}
