/*
 * The results screen's ranking and the match stats screen, reached from the results as a player
 * would after a two-round match.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Microsoft.Xna.Framework.Input;
    using Xunit;

    [Collection("Game")]
    public class ResultsAndStatsTests
    {
        [Fact]
        public void ResultsRankPlayersByScore()
        {
            Battle.Start(1, 2, 0);
            TestGame.Run(() =>
            {
                AIPlayer[] ai = Battle.AIPlayers();
                ((Player)GravitasGame.PlayerManager.Players[0]).Score = 2;
                ai[0].Score = 1;
                ai[1].Score = 3;
                // Scores are set directly, and the results screen is opened after that, with two
                // frames for it to take over.
                TestGame.Screens.NextScreen = Screen.BattleResults;
            });
            TestGame.Frames(2);
            TestGame.Run(() =>
            {
                // The ranking is the screen's private players field; highest first puts the
                // player, with 2, between the AI scores 3 and 1.
                var ranked = (List<IGravitasPlayer>)typeof(BattleResultsScreen).GetField("players", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestGame.Screens.BattleResultsScreen);
                Assert.Equal(new[] { 3, 2, 1 }, ranked.Select(p => p.Score));
                Assert.IsType<Player>(ranked[1]);
            });
        }

        [Fact]
        public void MatchStatsShowAndScrollingStopsAtBothEnds()
        {
            Battle.Start(2, 0, 2);
            Player player = TestGame.Run(() => (Player)GravitasGame.PlayerManager.Players[0]);
            // Round one: a warp, then a kill; round two: a shot at no power, a suicide. Ship 1
            // fires into the planet ahead of it each turn.
            Battle.Duel();
            TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600);
            // E with right control is round one's warp, taken once the arena is aiming.
            TestGame.Press(Keys.E, Keys.RightControl);
            TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600, Keys.F);
            Battle.Duel();
            // Space with right control fires the shot that kills; waiting for one round played
            // closes round one.
            TestGame.Press(Keys.Space, Keys.RightControl);
            TestGame.Until(() => ArenaStatic.RoundsPlayed == 1, 900, Keys.F);
            Battle.Duel();
            // S is held for 100 frames, then one frame with no key releases it before the round
            // two shot.
            TestGame.Frames(100, Keys.S);
            TestGame.Frames(1);
            TestGame.Until(() => Arena.GameArena.State == ArenaState.Aiming, 600);
            TestGame.Press(Keys.Space, Keys.RightControl);
            TestGame.Until(() => TestGame.Screens.Screen == Screen.BattleResults, 900, Keys.F);
            TestGame.Press(Keys.Enter);
            TestGame.Frames(2);
            TestGame.Run(() =>
            {
                Assert.Equal(Screen.Stats, TestGame.Screens.Screen);
                PlayerSaveData data = StatsScreen.Data[player];
                // Shots are three, the warp and both torpedo shots, and the suicide is also the
                // one death, over two rounds.
                Assert.Equal(new[] { 1, 1, 1, 3, 1, 2 }, new[] { data.TotalKills, data.TotalDeaths, data.Suicides, data.Shots, data.Warps, data.TotalRounds });
            });
            FieldInfo scroll = typeof(StatsScreen).GetField("scrollStart", BindingFlags.NonPublic | BindingFlags.Instance);
            // Twenty Downs are more than the scroll range, so the start stops at the last full
            // view: 21 rows plus 3 for each of two players, less 10 shown, is 17.
            for (int i = 0; i < 20; i++)
                TestGame.Press(Keys.Down);
            // 21 rows and 3 per player, 10 in view.
            Assert.Equal(21 + 3 * 2 - 10, TestGame.Run(() => scroll.GetValue(TestGame.Screens.StatsScreen)));
            for (int i = 0; i < 20; i++)
                TestGame.Press(Keys.Up);
            // As many Ups bring the start back to 0 and no lower.
            Assert.Equal(0, TestGame.Run(() => scroll.GetValue(TestGame.Screens.StatsScreen)));
        }
    }
}
