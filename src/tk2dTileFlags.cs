/*
 * Bit flags in the top byte; for example, FlipX | Rot90 is 0x05000000.
 */
using System;

[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 0x01000000,
    FlipY = 0x02000000,
    Rot90 = 0x04000000,
}
