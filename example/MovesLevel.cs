using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 5: the character's moves.
    /// </summary>
    private static GameObject MovesLevel() => Level(4);
}
