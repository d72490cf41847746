namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Controls what step of the round an arena is in.
    /// </summary>
    public enum ArenaState
    {
        /// <summary>
        /// Waiting for joystick players to respond.
        /// </summary>
        AwaitingPlayers,
        /// <summary>
        /// In aiming phase.
        /// </summary>
        Aiming,
        /// <summary>
        /// In firing phase.
        /// </summary>
        Firing,
        /// <summary>
        /// Round just over.
        /// </summary>
        RoundOver
    }
}
