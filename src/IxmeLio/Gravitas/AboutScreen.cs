/*
 * Shows a fixed about page and returns to the title screen on either a confirm or a back input.
 * Update only requests the change through NextScreen on the shared ScreenManager; Draw renders the
 * heading, nine lines of centred text and the back item inside one sprite batch.
 */
namespace IxmeLio.Gravitas
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using IxmeLio.Xna;

    public class AboutScreen
    {
        protected ScreenManager screenManager;

        public AboutScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        /// <summary>
        /// Confirm and back do the same thing here, so the page has no other selectable item to act
        /// on.
        /// </summary>
        public void Update()
        {
            if (this.screenManager.MenuConfirmation() || this.screenManager.MenuBack())
            {
                this.screenManager.NextScreen = Screen.Title;
            }
        }

        /// <summary>
        /// Lines start at y 200 and step down by 65 inside a group and by 110 between groups, which
        /// splits the nine lines into groups of two, one, five and one.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            var y = 200;
            // The batch opened here stays open for every draw below and has to be closed by the
            // End call at the bottom of the method.
            this.screenManager.SpriteBatchBeginMenu(spriteBatch);
            spriteBatch.TextDrawJustified(this.screenManager.HeadingFont, 960f, 0f, Strings.About, ScreenManager.GalaxiaBrightColor, Justify.Center);
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_1, Color.LightGray, Justify.Center);
            y += 65;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_2, Color.LightGray, Justify.Center);
            y += 110;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_3, Color.LightGray, Justify.Center);
            y += 110;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_4, Color.LightGray, Justify.Center);
            y += 65;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_5, Color.LightGray, Justify.Center);
            y += 65;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_6, Color.LightGray, Justify.Center);
            y += 65;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_7, Color.LightGray, Justify.Center);
            y += 65;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_8, Color.LightGray, Justify.Center);
            y += 110;
            spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._about_9, Color.LightGray, Justify.Center);
            // The back item is drawn at the shared bottom menu position rather than from the
            // running y, so it stays put if lines are added above it.
            this.screenManager.MenuItemDraw(spriteBatch, MenuItem.AboutScreenBack, ScreenManager.MenuBottom);
            spriteBatch.End();
        }
    }
}
