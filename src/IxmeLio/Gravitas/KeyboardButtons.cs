/*
 * Logical keyboard controls: four fire buttons, four directions and back.
 */
namespace IxmeLio.Gravitas
{
    public enum KeyboardButtons
    {
        PrimaryFire,
        SecondaryFire,
        TertiaryFire,
        QuatenaryFire,
        Left,
        Right,
        Up,
        Down,
        Back
    }
}
