/*
 * Sound effects for torpedo launch and explosion, warp and ship explosion.
 */
namespace IxmeLio.Gravitas
{
    public enum Sound
    {
        TorpedoLaunch,
        Warp,
        TorpedoExplosion,
        ShipExplosion
    }
}
