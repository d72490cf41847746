/*
 * A torpedo's state: in flight, exploding or destroyed.
 */
namespace IxmeLio.Gravitas
{
    public enum TorpedoArenaState
    {
        InFlight,
        Exploding,
        Destroyed
    }
}
