namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Defines the rules for the match we are going to play.
    /// </summary>
    public struct MatchSettings
    {
        /// <summary>
        /// Should the map display a gravity map indicating the gravity strength at any given point.
        /// </summary>
        public bool AllowGravityMap;
        /// <summary>
        /// Should players have the aid of a aim line predicting where shots made will go.
        /// </summary>
        public bool EnableAimLine;
        /// <summary>
        /// How many seconds a match can last, or 0 for no-time limit.
        /// </summary>
        public int TimeLimit;
        /// <summary>
        /// How many points a player needs to be awarded with to win, or 0 for no score limit.
        /// </summary>
        public int ScoreLimit;
        /// <summary>
        /// How many points all players combined need to be awarded to restart a round, or 0 for no limit.
        /// </summary>
        public int CombinedScoreLimit;
        /// <summary>
        /// How many rounds can be played in a match.
        /// </summary>
        public int RoundLimit;
        /// <summary>
        /// How long a player has to shoot their shot, or they automatically fire.
        /// </summary>
        public int ShotTimeLimit;
        /// <summary>
        /// How many AI players will a game be played against.
        /// </summary>
        public int AIPlayers;
    }
}
