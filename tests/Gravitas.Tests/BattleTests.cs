/*
 * Battle and AI play. Battle.Start joins keyboard players through the lobby and starts the match as
 * the match options screen does; tests then lay out ships and planets where they need them.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System;
    using System.Linq;
    using IxmeLio.Xna;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    static class Battle
    {
        /// <summary>Joins keyboard players with 1 (and 2), readies them and starts a match.</summary>
        public static void Start(int humans, int aiPlayers, int roundLimit)
        {
            Match.ToLobby();
            TestGame.Press(Keys.D1);
            if (humans > 1)
                TestGame.Press(Keys.D2);
            // Both keys go in one press, to ready one or two joined players. The assert below
            // checks that the lobby has moved on to match options.
            TestGame.Press(Keys.Space, Keys.RightControl);
            Assert.Equal(Screen.MatchOptions, TestGame.Screen);
            TestGame.Run(() =>
            {
                Arena.GameArena.Clear();
                // The settings are replaced before StartMatch runs, so the match uses them. The
                // score-limit and AI tests pass a round limit of 0.
                ArenaStatic.MatchSettings = new MatchSettings { EnableAimLine = true, AIPlayers = aiPlayers, RoundLimit = roundLimit };
                ArenaStatic.StartMatch();
                TestGame.Screens.NextScreen = Screen.InGame;
            });
            TestGame.Frames(1);
        }

        public static Ship Ship(int human)
        {
            // The cast expects a Player at that index, so pass only the index of a joined human
            // (0, or 1 when two joined).
            return ((Player)GravitasGame.PlayerManager.Players[human]).Ship;
        }

        public static AIPlayer[] AIPlayers()
        {
            // The pool keeps every AIPlayer it built, so only the Active ones count as playing.
            return GravitasGame.ObjectManager.AIPlayers.Items.Where(a => a.PoolState == PoolState.Active).ToArray();
        }

        public static void Place(Ship ship, float x, float y, float rotation)
        {
            ship.WorldPosition = new Vector2(x, y);
            ship.Rotation = rotation;
        }

        /// <summary>Replaces the planets with these, each given as x, y and radius.</summary>
        public static void Planets(params Vector3[] planets)
        {
            // Each planet must be marked Active before the next Get. Otherwise Get returns the
            // same first Free planet again.
            GravitasGame.ObjectManager.Planets.ReleaseAll();
            foreach (Vector3 p in planets)
            {
                Planet planet = GravitasGame.ObjectManager.Planets.Get();
                planet.ChangeType(PlanetType.Moon1);
                // Z is the radius, truncated to whole pixels.
                planet.ChangeSize((int)p.Z);
                planet.WorldPosition = new Vector2(p.X, p.Y);
                planet.PoolState = PoolState.Active;
            }
        }

        public static Torpedo[] Torpedos(Ship owner)
        {
            // Only Active torpedos count, since released ones stay in the pool's items with their
            // old owner.
            return GravitasGame.ObjectManager.Torpedos.Items.Where(t => t.PoolState == PoolState.Active && t.Owner == owner).ToArray();
        }

        /// <summary>
        /// Ship 0 at (-300, 0) aims at ship 1 at (300, 0), which faces a planet just ahead; a
        /// planet below bends ship 0's shot, and one behind ship 0 ends its shots of no power.
        /// </summary>
        public static void Duel()
        {
            TestGame.Run(() =>
            {
                Place(Ship(0), -300, 0, 0);
                Place(Ship(1), 300, 0, 0);
                Ship(0).Power = Ship(1).Power = 1;
                // Each planet has radius 30. The one at (0, 400) lies under the midpoint between
                // the ships. The one at (400, 0) is 100 ahead of ship 1, and the one at (-400, 0)
                // is 100 behind ship 0. Both ships face rotation 0.
                Planets(new Vector3(0, 400, 30), new Vector3(400, 0, 30), new Vector3(-400, 0, 30));
            });
        }
    }

    [Collection("Game")]
    public class BattleTests
    {
        [Fact]
        public void HitsScoreAndTheRoundLimitEndsTheMatch()
        {
            Battle.Start(2, 0, 2);
            Player shooter = TestGame.Run(() => (Player)GravitasGame.PlayerManager.Players[0]);
            for (int round = 0; round < 2; round++)
            {
                Battle.Duel();
                Ship target = TestGame.Run(() => Battle.Ship(1));
                TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600);
                if (round == 0)
                {
                    // A committed triple shot keeps its aim.
                    TestGame.Press(Keys.L);
                    // The keys are held for ten frames. Ship 1 must still read rotation 0 and
                    // power 1, as Duel set them.
                    TestGame.Frames(10, Keys.Left, Keys.Down);
                    Assert.Equal(new Vector2(0, 1), TestGame.Run(() => new Vector2(target.Rotation, target.Power)));
                }
                TestGame.Press(Keys.Space, Keys.RightControl);
                TestGame.Frames(10);
                // Pulled toward the planet below.
                TestGame.Run(() =>
                {
                    Torpedo torpedo = Battle.Torpedos(shooter.Ship).Single();
                    // The planet below sits at y 400. Ten frames after firing, a positive Y
                    // velocity and position show the shot has bent toward it.
                    Assert.True(torpedo.Velocity.Y > 0 && torpedo.WorldPosition.Y > 0);
                });
                TestGame.Until(() => target.ArenaState == ShipArenaState.Exploding, 120);
                TestGame.Run(() =>
                {
                    // The hit gives 1 point in round 0. The last-ship bonus then brings it to 2,
                    // and round 1's hit makes 3.
                    Assert.Equal(2 * round + 1, shooter.Score);
                    Assert.Contains(GravitasGame.ObjectManager.FloatyMessages.Items, m => m.PoolState == PoolState.Active && m.Message.ToString() == "+1");
                });
                // One more as the last ship standing, and a new round.
                if (round == 0)
                {
                    // With a round limit of 2, the first round ending must leave the game InGame
                    // with ship 1 aiming again.
                    TestGame.Until(() => ArenaStatic.RoundsPlayed == 1, 900);
                    TestGame.Run(() =>
                    {
                        Assert.Equal(2, shooter.Score);
                        Assert.Equal(Screen.InGame, TestGame.Screens.Screen);
                        Assert.Equal(ShipArenaState.Aiming, Battle.Ship(1).ArenaState);
                    });
                }
            }
            TestGame.Until(() => TestGame.Screens.Screen == Screen.BattleResults, 900);
            // The sum is 2 per round for both rounds: a hit plus the last-ship point.
            Assert.Equal(4, TestGame.Run(() => shooter.Score));
            // The next match does not end, nor save, on the last one's rounds.
            TestGame.Run(() =>
            {
                ArenaStatic.StartMatch();
                // StartMatch runs straight after a finished match, and Pending must be empty at
                // that moment.
                Assert.Empty(GravitasGame.StatsManager.Pending);
            });
        }

        [Fact]
        public void TheScoreLimitEndsTheMatchWithNoNewRound()
        {
            Battle.Start(2, 0, 0);
            // The round limit is 0 here, so only this score limit of 1 can end the match.
            TestGame.Run(() => { ArenaStatic.MatchSettings.ScoreLimit = 1; });
            Battle.Duel();
            TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600);
            TestGame.Press(Keys.Space, Keys.RightControl);
            TestGame.Until(() => TestGame.Screens.Screen == Screen.BattleResults, 900, Keys.F);
            // The match ends on the first hit, before any round counts as played.
            Assert.Equal(0, TestGame.Run(() => ArenaStatic.RoundsPlayed));
        }

        [Fact]
        public void PlanetsDrawTheirAtmosphere()
        {
            TestGame.ToTitle();
            TestGame.Run(() =>
            {
                Arena.GameArena.Clear();
                Battle.Planets(new Vector3(0, 0, 40));
                ObjectManager objects = GravitasGame.ObjectManager;
                // Explosions and warp effects are cleared so that nothing else is drawn over the
                // sampled pixel.
                objects.Explosions.ReleaseAll();
                objects.WarpEffects.ReleaseAll();
                objects.Planets.Items[0].Rotation = 0;
                objects.Planets.Items[0].Update(0);
                // Zoom 1 with the centre at the origin puts the planet's centre at the arena's
                // centre, with one world unit per pixel.
                objects.Zoom = 1;
                objects.Center = Vector2.Zero;
                GravitasGame.Instance.GraphicsDevice.Clear(Color.Black);
                objects.Draw(Arena.GameArena);
                // Beyond the body's radius, within the ring's.
                Rectangle bounds = Arena.GameArena.ArenaSettings.FullBounds;
                Color[] pixel = new Color[1];
                // The sample is taken 46 pixels right of the centre: 6 past the body's radius of
                // 40.
                GravitasGame.Instance.GraphicsDevice.GetBackBufferData(new Rectangle(bounds.X + bounds.Width / 2 + 46, bounds.Y + bounds.Height / 2, 1, 1), pixel, 0, 1);
                Assert.Equal(Color.LightGray, pixel[0]);
            });
        }

        [Fact]
        public void AnAIShipAimsAndFires()
        {
            Battle.Start(1, 1, 0);
            AIPlayer ai = TestGame.Run(() => Battle.AIPlayers().Single());
            TestGame.Run(() =>
            {
                // The AI ship faces away from the player's, down and to its right, which faces a
                // planet.
                Battle.Place(ai.Ship, -300, 0, MathHelper.Pi);
                Battle.Place(Battle.Ship(0), 0, 300, 0);
                Battle.Planets(new Vector3(100, 300, 30));
                // Reset is called only after the ships and the planet are placed.
                ai.Reset();
            });
            TestGame.Press(Keys.Space);
            TestGame.Until(() => Battle.Torpedos(ai.Ship).Length > 0, 900);
            // From (-300, 0) to the player's ship at (0, 300), both offsets are 300, which gives
            // an angle of PiOver4. WrapAngle maps the rotation, which started at Pi, into -Pi to
            // Pi before the 0.3 tolerance is checked.
            Assert.InRange(TestGame.Run(() => MathHelper.WrapAngle(ai.Ship.Rotation)), MathHelper.PiOver4 - 0.3f, MathHelper.PiOver4 + 0.3f);
        }
    }
}
