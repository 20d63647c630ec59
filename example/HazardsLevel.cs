using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 7: the hazards, pickups and crates.
    /// </summary>
    private static GameObject HazardsLevel() => Level(6);
}
