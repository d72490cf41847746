/*
 * Checks that the game starts on the title with battle mode selected and its title screen built,
 * and that setting a display mode fails when the only listed mode does not fit the display's
 * shape.
 */
namespace IxmeLio.Gravitas.Tests
{
    using Xunit;

    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void GameLoadsItsContentAndShowsTheTitle()
        {
            TestGame.ToTitle();
            Assert.Equal(MenuItem.TitleScreenBattleMode, TestGame.Run(() => TestGame.Screens.SelectedItem));
            Assert.NotNull(TestGame.Run(() => TestGame.Screens.TitleScreen));
            // With no listed mode of the display's shape, no mode is set.
            TestGame.Run(() =>
            {
                int[][] modes = Graphics.GraphicsModes;
                Graphics.GraphicsModes = new[] { new[] { 1000, 1000 } };
                try
                {
                    Assert.False(Graphics.InitGraphicsMode(GravitasGame.GraphicsDeviceManager, false));
                }
                finally
                {
                    // The game's own modes are put back so later tests see them.
                    Graphics.GraphicsModes = modes;
                }
            });
        }
    }
}
