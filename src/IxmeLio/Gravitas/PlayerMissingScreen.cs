/*
 * Shows a centred panel that lists each inactive player by name and colour, under a singular or
 * plural heading, with an exit item. Draw recounts the missing players every frame. Update reads
 * that count on the next frame: at zero it plays the menu sound and moves to the pause screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class PlayerMissingScreen
    {
        protected ScreenManager screenManager;
        /// <summary>
        /// Starts at 1 so that an Update running before any Draw has counted does not leave for the
        /// pause screen.
        /// </summary>
        protected int numberOfPlayersMissing = 1;

        public PlayerMissingScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        public void Update()
        {
            if (numberOfPlayersMissing == 0)
            {
                screenManager.MenuSoundPlay();
                screenManager.NextScreen = Screen.Pause;
            }

            // This check runs after the zero-missing test, so a confirmation in the same frame
            // replaces the pause target with battle results.
            if (screenManager.MenuConfirmation())
                screenManager.NextScreen = Screen.BattleResults;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Rectangle r = Rectangle.Empty;
            r.Width = 1200;
            r.Height = 800;
            r.X = (Graphics.DEV_WIDTH - r.Width) / 2;
            r.Y = (Graphics.DEV_HEIGHT - r.Height) / 2;

            screenManager.SpriteBatchBeginMenu(spriteBatch);
            screenManager.Background.Draw(spriteBatch, r.X, r.Y, r.Width, r.Height, ScreenManager.GalaxiaColor);

            // This uses the count from the previous Draw, because the recount below has not run
            // yet this frame.
            if (numberOfPlayersMissing > 1)
                spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, r.Y + 60, Strings.Players_Missing, ScreenManager.GalaxiaBrightColor, Justify.Center);
            else
                spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, r.Y + 60, Strings.Player_Missing, ScreenManager.GalaxiaBrightColor, Justify.Center);

            int position = r.Y + 300;
            numberOfPlayersMissing = 0;

            foreach (Player p in ArenaStatic.Players)
            {
                if (!p.Active)
                {
                    numberOfPlayersMissing++;
                    spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 960, position, p.Name, p.Color, Justify.Right);
                    position += 80;
                }
            }

            screenManager.MenuItemDraw(spriteBatch, MenuItem.PauseMenuExit, r.Y + r.Height - 100);

            spriteBatch.End();
        }

    }
}
