/*
 * Rules the game rests on: pooled torpedoes, ships and drones coming back for later turns, the
 * predicted path, the torpedo's hit tests and the stats ratios.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System.Reflection;
    using IxmeLio.Xna;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    [Collection("Game")]
    public class RuleTests
    {
        [Fact]
        public void FinishedTorpedosAreHandedOutAgain()
        {
            Battle.Start(2, 0, 0);
            TestGame.Run(() =>
            {
                Battle.Place(Battle.Ship(0), -300, 0, MathHelper.Pi);
                Battle.Place(Battle.Ship(1), 300, 0, 0);
                Battle.Planets(new Vector3(-400, 0, 30), new Vector3(400, 0, 30));
            });
            int fired = 0;
            // Two shots a turn over eleven turns make 22, more than the pool's 20, so the count is
            // reached only if finished torpedoes are handed out again.
            for (int turn = 0; turn < 11; turn++)
            {
                TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600, Keys.F);
                TestGame.Press(Keys.Space, Keys.RightControl);
                // Each ship's torpedoes are counted just after both fire.
                fired += TestGame.Run(() => Battle.Torpedos(Battle.Ship(0)).Length + Battle.Torpedos(Battle.Ship(1)).Length);
            }
            // The pool holds 20.
            Assert.Equal(22, fired);
        }

        [Fact]
        public void ManyStepsMovesThenAddsThePullAndFriction()
        {
            TestGame.ToTitle();
            TestGame.Run(() =>
            {
                // The arena is cleared first, so only this planet pulls.
                Arena.GameArena.Clear();
                // Radius 40 gives mass 128000, a pull of 640 over the distance.
                Battle.Planets(new Vector3(0, 200, 40));
                Vector2 start = Vector2.Zero, velocity = Vector2.Zero;
                Vector2[] path = new Vector2[3];
                // Three path points are asked for with a time step of 0.1, from rest at the
                // origin.
                Gravity.ManySteps(ref start, ref velocity, GravitasGame.ObjectManager.Planets, ref path, 3, 0.1f);
                // The arena is cleared before the asserts, so a failing assert leaves no planet
                // behind.
                Arena.GameArena.Clear();
                // Step 1 moves at the old speed, 0; the pull there, 3.2, adds 32 less friction.
                Assert.Equal(Vector2.Zero, path[1]);
                Assert.Equal(0, path[2].X);
                Assert.Equal(31.968f * 0.1f, path[2].Y, 3);
                // Step 2 moves at 31.968 for 0.1 to y 3.1968, where the pull, 640 over 196.8032 or
                // about 3.252, adds about 32.52, and friction 0.999 scales the sum to about 64.42.
                Assert.Equal((31.968f + 100 * 0.1f * 640 / (200 - 3.1968f)) * 0.999f, velocity.Y, 3);
            });
        }

        [Fact]
        public void CollisionChecksFindWhatAPointIsInside()
        {
            TestGame.ToTitle();
            TestGame.Run(() =>
            {
                Arena.GameArena.Clear();
                Battle.Planets(new Vector3(0, 0, 40));
                Ship near = addShip(100), far = addShip(300);
                Drone drone = GravitasGame.ObjectManager.Drones.Get();
                drone.PoolState = PoolState.Active;
                drone.ArenaState = ShipArenaState.Aiming;
                drone.WorldPosition = new Vector2(0, -100);
                // The edge point is about 42.4 from the planet's centre, outside radius 40, the
                // in-planet point about 28.3, inside, and the ship and drone points are each 10
                // from their targets.
                Vector2 edge = new Vector2(30, 30), inPlanet = new Vector2(20, 20), inShip = new Vector2(110, 0), between = new Vector2(200, 0), inDrone = new Vector2(0, -110);
                float closest = 0;
                Planet planet = Torpedo.CheckGravitySourceCollision(ref inPlanet);
                Ship hit = Torpedo.CheckShipCollision(ref inShip, ref closest, null);
                // With far skipped, nothing is hit at x 200, and closest gets the squared distance
                // to near, 100 away, so 10000.
                Ship missed = Torpedo.CheckShipCollision(ref between, ref closest, far);
                float closestToOthers = closest;
                // Once near is exploding, the same point no longer hits it.
                near.ArenaState = ShipArenaState.Exploding;
                Ship exploding = Torpedo.CheckShipCollision(ref inShip, ref closest, null);
                Drone hitDrone = Torpedo.CheckDroneCollision(ref inDrone, ref closest);
                Planet edgePlanet = Torpedo.CheckGravitySourceCollision(ref edge);
                Arena.GameArena.Clear();

                Assert.NotNull(planet);
                Assert.Null(edgePlanet);
                Assert.Same(near, hit);
                Assert.Null(missed);
                Assert.Equal(100f * 100f, closestToOthers);
                Assert.Null(exploding);
                Assert.Same(drone, hitDrone);
            });
        }

        [Fact]
        public void PooledShipsAndDronesShowTheirShockwaveOnEveryExplosion()
        {
            Battle.Start(2, 0, 0);
            TestGame.Run(() =>
            {
                Ship ship = GravitasGame.ObjectManager.Ships.Get();
                Drone drone = GravitasGame.ObjectManager.Drones.Get();
                // The second explosion checks that the same pooled ship and drone start their
                // shockwave at full strength again.
                for (int explosion = 0; explosion < 2; explosion++)
                {
                    ship.PoolState = drone.PoolState = PoolState.Active;
                    ship.ArenaState = drone.ArenaState = ShipArenaState.Exploding;
                    ship.Update(1 / 60f);
                    drone.Update(1 / 60f);
                    // Alpha 255 less one step.
                    Assert.Equal(249, shockwaveAlpha(ship));
                    Assert.Equal(249, shockwaveAlpha(drone));
                    // Each is updated until its explosion ends, so the next pass starts from a
                    // finished state.
                    while (ship.ArenaState == ShipArenaState.Exploding)
                        ship.Update(1 / 60f);
                    while (drone.ArenaState == ShipArenaState.Exploding)
                        drone.Update(1 / 60f);
                }
                Arena.GameArena.Clear();
            });
        }

        static byte shockwaveAlpha(object exploding)
        {
            // The alpha is read from the private shockwaveColor field, since nothing public
            // exposes it.
            return ((Color)exploding.GetType().GetField("shockwaveColor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(exploding)).A;
        }

        /// <summary>
        /// A ship is taken from the pool and made active and aiming, so the collision checks treat
        /// it as live.
        /// </summary>
        static Ship addShip(float x)
        {
            Ship ship = GravitasGame.ObjectManager.Ships.Get();
            ship.PoolState = PoolState.Active;
            ship.ArenaState = ShipArenaState.Aiming;
            ship.WorldPosition = new Vector2(x, 0);
            return ship;
        }

        [Fact]
        public void KillDeathRatiosCountEveryKindAndAreZeroWithoutDeaths()
        {
            PlayerSaveData data = new PlayerSaveData { VsAIKills = 3, VsAIDeaths = 2, VsAnonymousPlayerKills = 1, Suicides = 1 };
            data.VsPlayerKills.AddOrUpdate("Ada", 2);
            data.VsPlayerDeaths.AddOrUpdate("Ada", 4);
            data.VsPlayerKills.AddOrUpdate("Bob", 2);
            data.VsPlayerDeaths.AddOrUpdate("Bob", 0);
            // Kills are 3 against AI, 1 anonymous and 2 against each of two named players, 8 in
            // all; deaths are 2, 4, 0 and a suicide, 7 in all.
            Assert.Equal(8f / 7f, data.TotalKillDeathRatio());
            Assert.Equal(1.5f, data.VsAIKillDeathRatio());
            // The first named player's ratio is 2 over 4; with no deaths, or an unknown name, the
            // ratio is 0 rather than a division by zero.
            Assert.Equal(0.5f, data.VsPlayerKillDeathRatio("Ada"));
            Assert.Equal(0f, data.VsPlayerKillDeathRatio("Bob"));
            Assert.Equal(0f, data.VsPlayerKillDeathRatio("Cy"));
            PlayerSaveData unbeaten = new PlayerSaveData { VsAIKills = 2 };
            // Kills with no deaths give 0 in total and against AI.
            Assert.Equal(0f, unbeaten.TotalKillDeathRatio());
            Assert.Equal(0f, unbeaten.VsAIKillDeathRatio());
        }
    }
}
