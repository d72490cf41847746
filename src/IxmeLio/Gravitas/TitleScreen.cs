/*
 * Runs the title menu. Update moves the selection with menu up and down and acts on confirmation,
 * and Draw renders the logo, the menu rows and the bottom notice. The Stats row is drawn and
 * reachable only when StatsScreen.StatsAvailable finds data in StatsManager.HistoricalData. Both
 * methods test this, so navigation and drawing skip the row together. Confirming an item mostly
 * sets screenManager.NextScreen, and Exit ends the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace IxmeLio.Gravitas
{
    public class TitleScreen
    {
        protected ScreenManager screenManager;

        #region TitleScreen Graphics

        protected Texture2D logo;

        #endregion TitleScreen Graphics

        public TitleScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            // The logo texture is loaded once, when the screen is constructed.
            this.logo = GravitasGame.Instance.Content.Load<Texture2D>("gravitaslogo");
        }

        public void Update(float elapsed)
        {
            // This runs on every update, before any menu input is read.
            PurchaseScreen.CheckShowScreen();
            Keyboard.GetState();

            // Down cycles Battle Mode, Stats, Tutorial, About and Exit, then wraps back to Battle
            // Mode. Stats is skipped when no stats are available.
            if (screenManager.MenuDown())
            {
                switch (screenManager.SelectedItem)
                {
                    case MenuItem.TitleScreenBattleMode:
                        if(StatsScreen.StatsAvailable(GravitasGame.StatsManager.HistoricalData))
                            screenManager.SelectedItem = MenuItem.TitleScreenStats;
                        else
                            screenManager.SelectedItem = MenuItem.TitleScreenTutorial;
                        break;

                    case MenuItem.TitleScreenStats:
                        screenManager.SelectedItem = MenuItem.TitleScreenTutorial;
                        break;

                    case MenuItem.TitleScreenTutorial:
                        screenManager.SelectedItem = MenuItem.TitleScreenAbout;
                        break;

                    case MenuItem.TitleScreenAbout:
                        screenManager.SelectedItem = MenuItem.TitleScreenExit;
                        break;

                    case MenuItem.TitleScreenExit:
                        screenManager.SelectedItem = MenuItem.TitleScreenBattleMode;
                        break;
                }
            }
            // Up walks the same cycle backwards. From Tutorial it goes to Stats, or straight to
            // Battle Mode when there are no stats, and Battle Mode wraps to Exit.
            if (screenManager.MenuUp())
            {
                switch (screenManager.SelectedItem)
                {
                    case MenuItem.TitleScreenBattleMode:
                        screenManager.SelectedItem = MenuItem.TitleScreenExit;
                        break;

                    case MenuItem.TitleScreenStats:
                        screenManager.SelectedItem = MenuItem.TitleScreenBattleMode;
                        break;

                    case MenuItem.TitleScreenTutorial:
                        if (StatsScreen.StatsAvailable(GravitasGame.StatsManager.HistoricalData))
                            screenManager.SelectedItem = MenuItem.TitleScreenStats;
                        else
                            screenManager.SelectedItem = MenuItem.TitleScreenBattleMode;
                        break;

                    case MenuItem.TitleScreenAbout:
                        screenManager.SelectedItem = MenuItem.TitleScreenTutorial;
                        break;

                    case MenuItem.TitleScreenExit:
                        screenManager.SelectedItem = MenuItem.TitleScreenAbout;
                        break;
                }
            }
            if (screenManager.MenuConfirmation())
            {
                switch (screenManager.SelectedItem)
                {
                    case MenuItem.TitleScreenAbout:
                        screenManager.NextScreen = Screen.About;
                        break;

                    case MenuItem.TitleScreenStats:
                        screenManager.NextScreen = Screen.Stats;
                        // Hands the historical records to the stats screen before it opens.
                        StatsScreen.Data = GravitasGame.StatsManager.HistoricalData;
                        break;

                    case MenuItem.TitleScreenControls:
                        screenManager.NextScreen = Screen.Controls;
                        break;

                    case MenuItem.TitleScreenTutorial:
                        screenManager.NextScreen = Screen.Tutorial;
                        break;

                    case MenuItem.TitleScreenPuzzleMode:
                        break;

                    case MenuItem.TitleScreenBattleMode:
                        // Both lobby entries open Screen.GameLobby and differ only in GameMode;
                        // the training entry also resets ArenaStatic first.
                        Arena.GameArena.GameMode = GameMode.Battle;
                        screenManager.NextScreen = Screen.GameLobby;
                        break;

                    case MenuItem.TitleScreenTrainingMode:
                        Arena.GameArena.GameMode = GameMode.Training;
                        ArenaStatic.Reset();
                        screenManager.NextScreen = Screen.GameLobby;
                        break;

                    case MenuItem.TitleScreenExit:
                        GravitasGame.Instance.Exit();
                        break;
                }
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Rows start at y 450 and move down by MenuStepHeight each. The Stats row adds a step
            // only when it is shown, so with step h, Exit sits at 450 + 3h without stats and 450 +
            // 4h with them.
            int top = 450;
            Vector2 center = Vector2.Zero;

            // Begins the batch that the End call at the bottom closes; everything here is drawn
            // into it.
            screenManager.SpriteBatchBeginMenu(spriteBatch);
            // The logo is stretched into a 1280 by 320 rectangle at the top, 320 pixels from the
            // left edge.
            spriteBatch.Draw(this.logo, new Rectangle(320, 0, 1280, 320), Color.White);

            screenManager.MenuItemDraw(spriteBatch, MenuItem.TitleScreenBattleMode, top);
            top += ScreenManager.MenuStepHeight;

            // This is the same test Update uses, so the drawn rows match the rows the selection
            // can reach.
            if(StatsScreen.StatsAvailable(GravitasGame.StatsManager.HistoricalData))
            { 
                screenManager.MenuItemDraw(spriteBatch, MenuItem.TitleScreenStats, top);
                top += ScreenManager.MenuStepHeight;
            }

            screenManager.MenuItemDraw(spriteBatch, MenuItem.TitleScreenTutorial, top);
            top += ScreenManager.MenuStepHeight;

            screenManager.MenuItemDraw(spriteBatch, MenuItem.TitleScreenAbout, top);
            top += ScreenManager.MenuStepHeight;

            screenManager.MenuItemDraw(spriteBatch, MenuItem.TitleScreenExit, top);

            ScreenStyle.Default.DrawBottomText(spriteBatch, new string[] { Strings._copyright_notice });

            PurchaseScreen.PurchaseButtonDraw(spriteBatch, PurcaseButtonPosition.Left);

            spriteBatch.End();

        }
    }
}
