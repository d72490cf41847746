/*
 * The title menu, the about screen and the pause menu, driven through the menu keys.
 */
namespace IxmeLio.Gravitas.Tests
{
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    [Collection("Game")]
    public class MenuTests
    {
        /// <summary>
        /// The selected item is read on the game's thread, where the screen manager lives.
        /// </summary>
        static MenuItem selected()
        {
            return TestGame.Run(() => TestGame.Screens.SelectedItem);
        }

        [Fact]
        public void TitleMenuCyclesAndOpensTheSelectedScreen()
        {
            TestGame.ToTitle();
            // From battle mode, Down runs through tutorial, about and exit, then wraps to battle
            // mode; Up runs the same order backwards, so both ends wrap.
            MenuItem[] down = { MenuItem.TitleScreenTutorial, MenuItem.TitleScreenAbout, MenuItem.TitleScreenExit, MenuItem.TitleScreenBattleMode };
            MenuItem[] up = { MenuItem.TitleScreenExit, MenuItem.TitleScreenAbout, MenuItem.TitleScreenTutorial, MenuItem.TitleScreenBattleMode };
            foreach (MenuItem item in down)
            {
                TestGame.Press(Keys.Down);
                Assert.Equal(item, selected());
            }
            foreach (MenuItem item in up)
            {
                TestGame.Press(Keys.Up);
                Assert.Equal(item, selected());
            }

            // Both cycles end on battle mode, so Enter opens the lobby.
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.GameLobby, TestGame.Screen);
            TestGame.ToTitle();
            // S moves down like the Down key, selecting the tutorial, and Space confirms it like
            // Enter.
            TestGame.Press(Keys.S);
            TestGame.Press(Keys.Space);
            Assert.Equal(Screen.Tutorial, TestGame.Screen);
            TestGame.ToTitle();
            // Two Ups from battle mode wrap to exit and then about.
            TestGame.Press(Keys.Up);
            TestGame.Press(Keys.Up);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.About, TestGame.Screen);
        }

        [Fact]
        public void AboutGoesBackToTheTitle()
        {
            TestGame.ToTitle();
            // Setting NextScreen directly skips the menu; two frames let the change take hold.
            TestGame.Run(() => { TestGame.Screens.NextScreen = Screen.About; });
            TestGame.Frames(2);
            Assert.Equal(Screen.About, TestGame.Screen);
            TestGame.Press(Keys.Escape);
            Assert.Equal(Screen.Title, TestGame.Screen);
        }

        [Fact]
        public void EscapePausesAndResumesAndConfirmingEndsTheMatch()
        {
            Match.Start();
            // In play, Escape opens the pause menu, and Escape there resumes with the arena still
            // aiming.
            TestGame.Press(Keys.Escape);
            Assert.Equal(Screen.Pause, TestGame.Screen);
            TestGame.Press(Keys.Escape);
            Assert.Equal(Screen.InGame, TestGame.Screen);
            Assert.Equal(ArenaState.Aiming, TestGame.Run(() => Arena.GameArena.State));
            // Pausing again and pressing Enter ends the match and goes straight to the results.
            TestGame.Press(Keys.Escape);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.BattleResults, TestGame.Screen);
        }
    }
}
