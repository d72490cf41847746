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
        }
    }
}
