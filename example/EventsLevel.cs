using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 8: the enemies and scripted events.
    /// </summary>
    private static GameObject EventsLevel() => Level(7);
}
