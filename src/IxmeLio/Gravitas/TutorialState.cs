/*
 * Tutorial steps; Uninitialized is fixed at 0, and the rest follow as 1 to 7.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Describes possible tutorial states.
    /// </summary>
    public enum TutorialState
    {
        Uninitialized = 0,
        Welcome,
        Introduction,
        YourShip,
        Power,
        Firing,
        Gravity,
        Gameplay
    }
}
