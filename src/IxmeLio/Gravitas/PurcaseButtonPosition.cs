/*
 * Where the purchase button sits; Center, being 0, is the default value.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Position a purchase button should be in (whether we want the purchase message centered in the middle, or to the left.)
    /// </summary>
    public enum PurcaseButtonPosition
    {
        Center,
        Left
    }
}
