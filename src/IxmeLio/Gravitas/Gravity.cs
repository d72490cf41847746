/*
 * Simulates the pull of the active planets in the object pool. ManySteps predicts a path: at each
 * step it moves a point along its velocity, sums the pull at the new point with SingleStep, adds
 * that pull to the velocity and applies friction. Each planet pulls with strength 0.005 times its
 * mass divided by the distance.
 */
namespace IxmeLio.Gravitas
{
    using System;
    using Microsoft.Xna.Framework;
    using IxmeLio.Xna;

    public class Gravity
    {
        /// <summary>
        /// Velocity is multiplied by this every step, so it loses 0.1 percent of its speed per
        /// step.
        /// </summary>
        public const float Friction = 0.999f;

        /// <summary>
        /// Fills buffer[0] through buffer[steps-1], so buffer must hold at least steps entries;
        /// velocity is left at its value after the last step.
        /// </summary>
        public static void ManySteps(ref Vector2 startPosition, ref Vector2 velocity, ObjectPool<Planet> gravitySources, ref Vector2[] buffer, int steps, float elapsed)
        {
            buffer[0] = startPosition;

            Vector2 gravity;
            Vector2 position;

            for (int step = 1; step < steps; ++step)
            {
                gravity = Vector2.Zero;

                // The position advances before the pull is sampled, so the pull at the new point
                // affects the next move. Example: a planet of mass 1000 at distance 100 pulls with
                // 0.05; with elapsed 0.016 the velocity gains 0.05 * 0.016 * 100 = 0.08 toward it.
                buffer[step] = buffer[step - 1] + (velocity * elapsed);

                position = buffer[step];

                SingleStep(ref position, ref gravity);

                velocity += (elapsed * gravity) * 100;

                velocity *= Gravity.Friction;
            }
        }

        /// <summary>
        /// Adds to totalGravity rather than replacing it, so callers must zero it first; inactive
        /// pool slots are skipped.
        /// </summary>
        public static void SingleStep(ref Vector2 position, ref Vector2 totalGravity)
        {
            ObjectPool<Planet> gravitySources = GravitasGame.ObjectManager.Planets;

            for (int index = 0; index < gravitySources.Capacity; index++)
            {
                if (gravitySources.Items[index].PoolState != PoolState.Active)
                    continue;

                float distance;
                Vector2 gravity = gravitySources.Items[index].WorldPosition - position;

                // The direction to the planet is scaled by 0.005 * Mass and then divided by the
                // distance, so the pull falls off with the inverse of the distance.
                Vector2.Normalize(ref gravity, out gravity);

                Vector2.Multiply(ref gravity, 0.005f * gravitySources.Items[index].Mass, out gravity);

                Vector2.Distance(ref gravitySources.Items[index].WorldPosition, ref position, out distance);

                Vector2.Divide(ref gravity, distance, out gravity);

                totalGravity += gravity;
            }
        }

        /// <summary>
        /// Scales each planet's pull by modifier and moves position by the running total after each
        /// planet.
        /// </summary>
        public static void SingleStep(ref Vector2 position, float modifier)
        {
            Vector2 totalGravity = Vector2.Zero;
            ObjectPool<Planet> gravitySources = GravitasGame.ObjectManager.Planets;

            for (int index = 0; index < gravitySources.Capacity; index++)
            {
                if (gravitySources.Items[index].PoolState != PoolState.Active)
                    continue;

                float distance;
                Vector2 gravity = gravitySources.Items[index].WorldPosition - position;

                Vector2.Normalize(ref gravity, out gravity);

                Vector2.Multiply(ref gravity, 0.005f * gravitySources.Items[index].Mass * modifier, out gravity);

                Vector2.Distance(ref gravitySources.Items[index].WorldPosition, ref position, out distance);

                Vector2.Divide(ref gravity, distance, out gravity);

                totalGravity += gravity;

                position += totalGravity;
            }
        }

        /// <summary>
        /// Returns the length of the summed pull; position is a copy, so moving it inside the loop
        /// does not change the caller's value.
        /// </summary>
        public static float SingleStepValue(Vector2 position)
        {
            Vector2 totalGravity = Vector2.Zero;
            ObjectPool<Planet> gravitySources = GravitasGame.ObjectManager.Planets;

            for (int index = 0; index < gravitySources.Capacity; index++)
            {
                if (gravitySources.Items[index].PoolState != PoolState.Active)
                    continue;

                float distance;
                Vector2 gravity = gravitySources.Items[index].WorldPosition - position;

                Vector2.Normalize(ref gravity, out gravity);

                Vector2.Multiply(ref gravity, 0.005f * gravitySources.Items[index].Mass, out gravity);

                Vector2.Distance(ref gravitySources.Items[index].WorldPosition, ref position, out distance);

                Vector2.Divide(ref gravity, distance, out gravity);

                totalGravity += gravity;

                position += totalGravity;
            }

            return totalGravity.Length();
        }
    }
}
