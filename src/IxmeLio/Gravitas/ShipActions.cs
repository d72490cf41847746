/*
 * Flags combined with | to report several ship changes at once; for example RotateLeft | Fire is
 * 5, and None means nothing changed.
 */
using System;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Bitfield for Ship actions to indicate what changes have happened to the ship.
    /// </summary>
    [FlagsAttribute]
    public enum ShipActions
    {
        None = 0,
        RotateLeft = 1,
        RotateRight = 2,
        Fire = 4,
        IncreasePower = 8,
        DecreasePower = 16,
        Warp = 32,
        Spawn = 64,
        TripleFire = 128,
        RotateLittle = 256
    }
}
