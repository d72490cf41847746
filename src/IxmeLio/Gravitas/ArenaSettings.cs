using Microsoft.Xna.Framework;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// ArenaSettings define how the arena 
    /// </summary>
    public struct ArenaSettings
    {
        /// <summary>
        /// The bounds rectangle inside of which any objects will be safely visible.
        /// </summary>
        public Rectangle TitleSafeBounds;
        /// <summary>
        /// The exact bounds rectangle of the screen.
        /// </summary>
        public Rectangle FullBounds;
        /// <summary>
        /// The rotation shadow planets by, in radians. (Gives a 3-D effect.)
        /// </summary>
        public float ShadowRotation;
        /// <summary>
        /// A flag that set whether or not to account for the HUD in gravity calculations.
        /// </summary>
        public bool AccountForHud;
        /// <summary>
        /// A flag that sets whether or not to draw aim lines for players.
        /// </summary>
        public bool DrawAimLines;
        /// <summary>
        /// A flag that sets whether or not to account for the torpedos in gravity calculations.
        /// </summary>
        public bool AccountForTorpedos;
        /// <summary>
        /// The number of seconds torpedos will survive for before exploding.
        /// </summary>
        public float TorpedoLifespan;
        /// <summary>
        /// A flag that sets whether or not to record stats for a match.
        /// </summary>
        public bool RecordStats;
        /// <summary>
        /// A flag that sets whether or not to allow players to fire and move around.
        /// </summary>
        public bool FiringAllowed;
    }
}
