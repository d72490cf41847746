/*
 * Pause overlay. Pause or back resumes the game through ReturnScreen, and confirmation moves on to
 * battle results. Draw centres an 800 by 500 panel with a heading and the exit item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class PauseMenuScreen
   {
      protected ScreenManager screenManager;

      public PauseMenuScreen(ScreenManager screenManager)
      {
         this.screenManager = screenManager;
      }
      public void Update()
      {
         // Pause and back are checked first, so a frame with both resumes rather than ending.
         if (screenManager.MenuPause() || screenManager.MenuBack())
         {
            screenManager.ReturnScreen = Screen.InGame;
         }
         else if (screenManager.MenuConfirmation())
         {
            screenManager.NextScreen = Screen.BattleResults;
         }
      }

      public void Draw(SpriteBatch spriteBatch)
      {
         Rectangle rect = Rectangle.Empty; 
         rect.Width = 800;
         rect.Height = 500;
         // Centres the panel on the design size, e.g. X = (DEV_WIDTH − 800) / 2.
         rect.X = (Graphics.DEV_WIDTH - rect.Width) / 2;
         rect.Y = (Graphics.DEV_HEIGHT - rect.Height) / 2;

         screenManager.SpriteBatchBeginMenu(spriteBatch);
         
         screenManager.Background.Draw(
            spriteBatch, rect.X, rect.Y, rect.Width, rect.Height, ScreenManager.GalaxiaColor);
         spriteBatch.TextDrawJustified(
            screenManager.HeadingFont, 960, rect.Y + 60, Strings.Paused, ScreenManager.GalaxiaBrightColor, Justify.Center);
         screenManager.MenuItemDraw(spriteBatch, MenuItem.PauseMenuExit, rect.Y + rect.Height - 100);

         spriteBatch.End();
      }
   }
}
