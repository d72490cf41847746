/*
 * Planet appearances; values run 0 to 13 in declaration order, so Earth1 is also the default
 * value.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// A list of planet types that we can use.
    /// </summary>
    public enum PlanetType
    {
        Earth1,
        Mars1,
        Moon1,
        Pluto1,
        Alien1,
        Neptune,
        Mars2,
        Jupiter,
        Alien2,
        Moon2,
        Earth2,
        Mars3,
        Alien3,
        Pluto2
    }
}
