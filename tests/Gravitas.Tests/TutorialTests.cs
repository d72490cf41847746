/*
 * The tutorial: a player joins, each step sets up its own arena, and the player moves between the
 * steps and out to the title.
 */
namespace IxmeLio.Gravitas.Tests
{
    using Microsoft.Xna.Framework.Input;
    using IxmeLio.Xna;
    using Xunit;

    /// <summary>
    /// xUnit runs tests in the same named collection one at a time, so the shared game state is not
    /// touched by another test at once.
    /// </summary>
    [Collection("Game")]
    public class TutorialTests
    {
        /// <summary>The step, then active ships and planets, aim lines, firing and torpedo lifespan.</summary>
        static string step()
        {
            return TestGame.Run(() =>
            {
                ObjectManager objects = GravitasGame.ObjectManager;
                ArenaSettings settings = Arena.GameArena.ArenaSettings;
                // Only items whose PoolState is Active are counted, so other entries in the pool
                // do not add to the totals.
                int ships = System.Array.FindAll(objects.Ships.Items, s => s.PoolState == PoolState.Active).Length;
                int planets = System.Array.FindAll(objects.Planets.Items, p => p.PoolState == PoolState.Active).Length;
                // Values are joined by single spaces, so a whole step can be checked against one
                // expected string.
                return TestGame.Screens.TutorialScreen.State + " " + ships + " " + planets + " " + settings.DrawAimLines + " " + settings.FiringAllowed + " " + settings.TorpedoLifespan;
            });
        }

        [Fact]
        public void PlayerJoinsAndStepsThroughTheTutorialToTheTitle()
        {
            TestGame.ToTitle();
            TestGame.Press(Keys.Down);
            TestGame.Press(Keys.Enter);
            Assert.Equal(TutorialState.Welcome, TestGame.Run(() => TestGame.Screens.TutorialScreen.State));
            // Only the step name is checked here, because the other fields of the Introduction
            // step are not asserted.
            TestGame.Press(Keys.D1);
            Assert.Equal("Introduction", step().Split(' ')[0]);

            // Each entry follows step's order; for example, "Firing 1 0 True True 3" means one
            // ship, no planets, aim lines on, firing allowed and torpedo lifespan 3.
            string[] steps =
            {
                "YourShip 1 0 False False 0",
                "Power 1 0 True False 0",
                "Firing 1 0 True True 3",
                "Gravity 1 3 True True 0",
                "Gameplay 2 3 True True 0",
            };
            foreach (string expected in steps)
            {
                TestGame.Press(Keys.Enter);
                Assert.Equal(expected, step());
            }
            TestGame.Press(Keys.Escape);
            // Escape from Gameplay is expected to go back one step, to Gravity.
            Assert.Equal(steps[3], step());
            // The first Enter returns to Gameplay, and the second leaves the tutorial for the
            // title.
            TestGame.Press(Keys.Enter);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.Title, TestGame.Screen);
        }
    }
}
