using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 6: the doors and movers.
    /// </summary>
    private static GameObject MoversLevel() => Level(5);
}
