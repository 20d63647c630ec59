/*
 * Bit flags for tile flips and a 90-degree rotation, held in bits 24 to 26.
 */
using System;

[Flags]
public enum tk2dTileFlags : int
{
    None = 0x000000, 
    FlipX = 0x1000000,
    FlipY = 0x2000000,
    Rot90 = 0x4000000,
}
