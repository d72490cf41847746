/*
 * A ship's step in the arena: inactive, menu, aiming, ready for a chosen action, firing or
 * exploding.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// The state of a ship in the Arena (or a ShipPair)
    /// </summary>
    public enum ShipArenaState
    {
        Inactive,
        Menu,
        Aiming,
        ReadyToPass,
        ReadyToFire,
        ReadyToTripleFire,
        ReadyToWarp,
        ReadyToFireAndWarp,
        Firing,
        Exploding
    }
}
