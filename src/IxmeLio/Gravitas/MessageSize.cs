/*
 * Two message text sizes; Small, being 0, is the default value.
 */
namespace IxmeLio.Gravitas
{
    public enum MessageSize
    {
        Small,
        Normal
    }
}
