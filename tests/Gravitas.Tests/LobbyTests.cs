/*
 * The battle lobby and the match options screen, and the colours AI players take.
 */
namespace IxmeLio.Gravitas.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using IxmeLio.Xna;
    using Xunit;

    /// <summary>Takes the game from the title to a match, as a player does.</summary>
    static class Match
    {
        /// <summary>
        /// The title menu starts on battle mode, so Enter opens the lobby; the assert stops a
        /// caller going on from the wrong screen.
        /// </summary>
        public static void ToLobby()
        {
            TestGame.ToTitle();
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.GameLobby, TestGame.Screen);
        }

        /// <summary>
        /// Key 1 joins the keyboard player and Space readies them; with that one player ready, the
        /// lobby moves on to the match options.
        /// </summary>
        public static void ToOptions()
        {
            ToLobby();
            TestGame.Press(Keys.D1);
            TestGame.Press(Keys.Space);
            Assert.Equal(Screen.MatchOptions, TestGame.Screen);
        }

        /// <summary>
        /// Enter on the options screen starts a match with whatever settings the screen holds.
        /// </summary>
        public static void Start()
        {
            ToOptions();
            TestGame.Press(Keys.Enter);
            Assert.Equal(Screen.InGame, TestGame.Screen);
        }
    }

    [Collection("Game")]
    public class LobbyTests
    {
        /// <summary>
        /// SingleOrDefault gives null when nobody has joined and throws if more than one has, so
        /// callers expect at most one player.
        /// </summary>
        static Player player()
        {
            return TestGame.Run(() => GravitasGame.PlayerManager.Players.Cast<Player>().SingleOrDefault());
        }

        /// <summary>Whether a lobby ship is drawn in this colour.</summary>
        static bool lobbyShipIn(Color colour)
        {
            // Only alive ships in the menu state count, so a ship in that colour that is in battle
            // or back in the pool does not.
            return TestGame.Run(() => GravitasGame.ObjectManager.Ships.Items.Any(s =>
                s.PoolState == PoolState.Alive && s.ArenaState == ShipArenaState.Menu && s.Color == colour));
        }

        [Fact]
        public void KeyboardPlayerJoinsChangesColourLeavesAndReadies()
        {
            // Each visit takes six of the twenty ships: going back must give them back.
            for (int visit = 0; visit < 6; visit++)
            {
                Match.ToLobby();
                TestGame.Press(Keys.Escape);
                Assert.Equal(Screen.Title, TestGame.Screen);
            }
            Match.ToLobby();
            TestGame.Press(Keys.D1);
            // The same player object is kept, so the later reads of its Color see what the D key
            // changed.
            Player joined = player();
            Assert.True(joined.IsKeyboard && joined.InGame);
            Color before = joined.Color;
            Assert.True(lobbyShipIn(before));
            // D steps the colour, and the drawn lobby ship must follow, so the old colour is
            // checked before and the new one after.
            TestGame.Press(Keys.D);
            Assert.NotEqual(before, joined.Color);
            Assert.True(lobbyShipIn(joined.Color));

            // Pressing 1 again takes the player out: nobody is left, and keyboard slot 0 is no
            // longer active.
            TestGame.Press(Keys.D1);
            Assert.Null(player());
            Assert.False(TestGame.Run(() => GravitasGame.PlayerManager.IsKeyboardActive[0]));

            // Joining again and pressing Space readies the player, and as the only one, moves the
            // lobby on to the options.
            TestGame.Press(Keys.D1);
            TestGame.Press(Keys.Space);
            Assert.True(player().LobbyReady);
            Assert.Equal(Screen.MatchOptions, TestGame.Screen);
        }

        [Fact]
        public void TrialFixesTheLimitsAndStartBringsTheChosenAIShips()
        {
            // Made afresh, as on its first showing, the screen starts at two AI players.
            TestGame.Run(() => { TestGame.Screens.MatchOptionsScreen = null; });
            Match.ToOptions();
            // Each limit row steps to another value, and the AI players row to three.
            foreach (Keys key in new[] { Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Right })
            {
                // Down comes before each key, so each key acts on the row below the one before.
                TestGame.Press(Keys.Down);
                TestGame.Press(key);
            }
            // One more Down after the five rows lands on Start, which is checked before Enter.
            TestGame.Press(Keys.Down);
            Assert.Equal(MenuItem.MatchOptionsScreenStart, TestGame.Run(() => TestGame.Screens.SelectedItem));
            TestGame.Press(Keys.Enter);

            Assert.Equal(Screen.InGame, TestGame.Screen);
            MatchSettings settings = TestGame.Run(() => ArenaStatic.MatchSettings);
            // In trial the limits come out as these values even though each row was stepped, while
            // the AI count is the three chosen.
            Assert.Equal(new[] { 0, 5, 0, 0, 3 }, new[] { settings.ScoreLimit, settings.RoundLimit, settings.TimeLimit, settings.ShotTimeLimit, settings.AIPlayers });
            AIPlayer[] ai = TestGame.Run(() => Battle.AIPlayers());
            Assert.Equal(3, ai.Length);
            // Each AI player brings its own ship, set active for the match.
            Assert.All(ai, a => Assert.Equal(PoolState.Active, a.Ship.PoolState));
        }

        [Fact]
        public void AIPlayersTakeColoursNobodyHas()
        {
            Match.ToLobby();
            TestGame.Press(Keys.D1);
            // With the keyboard player already holding a colour, five AI players are made
            // directly, so all six colours must differ.
            TestGame.Run(() => { ArenaStatic.ClearMatch(); ArenaStatic.CreateAIPlayers(5, Vector2.Zero); });
            List<Color> colours = TestGame.Run(() => Battle.AIPlayers()).Select(a => a.Color).ToList();
            colours.Add(player().Color);
            Assert.Equal(6, colours.Distinct().Count());
            // The match and arena are cleared again, since this test made AI players outside the
            // screens' own flow.
            TestGame.Run(() => { ArenaStatic.ClearMatch(); Arena.GameArena.Clear(); });
        }
    }
}
