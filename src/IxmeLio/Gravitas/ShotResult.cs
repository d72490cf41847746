/*
 * How a shot ended; Uncalculated is the value ShotInfo starts with.
 */
namespace IxmeLio.Gravitas
{
    public enum ShotResult
    {
        HitPlanet,
        HitShip,
        HitDrone,
        HitSelf,
        Unknown,
        Uncalculated
    }
}
