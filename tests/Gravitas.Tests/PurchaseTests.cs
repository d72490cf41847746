/*
 * The purchase screen: in trial, with a gamer signed in, it follows the stats after a match.
 */
namespace IxmeLio.Gravitas.Tests
{
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    [Collection("Game")]
    public class PurchaseTests
    {
        [Fact]
        public void PurchaseFollowsTheStatsBuyStaysInTrialContinueReturns()
        {
            // Ending a started match from the pause menu leads through the results and the stats
            // to purchase, as the game runs in trial with a gamer signed in.
            Match.Start();
            TestGame.Press(Keys.Escape);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.BattleResults, TestGame.Screen);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.Stats, TestGame.Screen);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.Purchase, TestGame.Screen);

            // Up selects buy; choosing it leaves the game in trial and stays on this screen.
            TestGame.Press(Keys.Up);
            Assert.Equal(MenuItem.PurchaseScreenBuy, TestGame.Run(() => TestGame.Screens.SelectedItem));
            TestGame.Press(Keys.Enter);
            Assert.True(TestGame.Run(() => TestGame.Game.IsTrialMode()));
            Assert.Equal(Screen.Purchase, TestGame.Screen);

            // Down moves on to the other item, which returns to the title.
            TestGame.Press(Keys.Down);
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.Title, TestGame.Screen);
        }
    }
}
