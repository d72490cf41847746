/*
 * Combat actions a player can pick for a turn: fire, warp, warp and fire, or a triple shot.
 */
using System;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Enum that describes the different kinds of combat 
    /// actions a player can take during their round.
    /// </summary>
    public enum FireType
    {
        Fire,
        Warp,
        WarpAndFire,
        TripleShot
    }
}
