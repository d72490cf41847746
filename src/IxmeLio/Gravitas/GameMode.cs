namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Defines what mode the game is in. Matters when pausing and a number of other things.
    /// </summary>
    public enum GameMode
    {
        /// <summary>
        /// Battle Mode: of 2-4 players playing the standard rules.
        /// </summary>
        Battle,
        /// <summary>
        /// Training Mode: of 1-2 players playing with just the planet.
        /// </summary>
        Training,
        /// <summary>
        /// Tutorial: Playing in tutorial mode, one player.
        /// </summary>
        Tutorial
    }
}
