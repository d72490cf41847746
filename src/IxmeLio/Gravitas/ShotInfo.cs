/*
 * Holds one candidate shot as a power and angle pair, with its outcome and nearest approach to
 * another ship filled in once the shot is worked out.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Stores information about a specific shot trajectory.
    /// </summary>
    public struct ShotInfo
    {
        /// <summary>
        /// The power of the shot (#/20).
        /// </summary>
        public float Power;
        /// <summary>
        /// The angle of the shot (0-360 clockwise 0 = up).
        /// </summary>
        public float Angle;
        /// <summary>
        /// The result of the shot.
        /// </summary>
        public ShotResult Result;
        /// <summary>
        /// The point on the trajectory closest to another ship.
        /// </summary>
        public float ClosestDistance;

        public ShotInfo(float power, float angle)
        {
            this.Power = power;
            this.Angle = angle;
            // Uncalculated and float.MaxValue mark a shot not yet evaluated, so any real distance
            // found later compares smaller.
            this.Result = ShotResult.Uncalculated;
            this.ClosestDistance = float.MaxValue;
        }
    }
}
