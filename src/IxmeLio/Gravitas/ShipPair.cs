/*
 * Groups two Ship values, Ship1 and Ship2, in one struct.
 */
namespace IxmeLio.Gravitas
{
    public struct ShipPair
    {
        public Ship Ship1;
        public Ship Ship2;
    }
}
