using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 5, the character's moves: the lying start, bending and crouching in the tunnel, the
/// press, the kick, carrying a clone, bare clones, the wind pocket, deaths and the checkpoint, and
/// the camera.
/// </summary>
public class MovesTests : GameTest
{
    [Fact]
    public void TheCharacterStartsLyingAndStandsUpToIdle()
    {
        PlayPlacedLevel(5);
        Assert.Equal("Lay", State);
        Frames(60);
        Assert.Equal("Lay", State);

        Press(KeyCode.Space);
        Assert.Equal("StandUp", State);
        Assert.Equal(0, Character.position.y, 2);
        Frames(15);
        Assert.Equal("Idle", State);
    }

    /// <summary>
    /// From the start, walks until the character passes x and stops.
    /// </summary>
    private static void WalkTo(float x, int max = 1500)
    {
        KeyCode key = x > Character.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        bool right = key == KeyCode.RightArrow;
        Input.SetKey(key, true);
        for (int i = 0; i < max && (right ? Character.position.x < x : Character.position.x > x); i++) Frames(1);
        Release(key);
    }
}
