using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class PurchaseScreen
   {
      protected ScreenManager screenManager;
      public static Screen NextScreen = Screen.None;
      public static Screen ReturnScreen = Screen.None;
      protected static PlayerIndex currentPlayerIndex;

      public PurchaseScreen(ScreenManager screenManager)
      {
         this.screenManager = screenManager;
      }

      public void Update()
      {
#if WINDOWS
         if (!Guide.IsTrialMode)
         {
            screenManager.NextScreen = Screen.Title;
         }
#endif
    
         if (screenManager.MenuConfirmation())
         {
            switch (screenManager.SelectedItem)
            {
               case MenuItem.PurchaseScreenContinue:
                  if (ReturnScreen != Screen.None)
                  {
                     screenManager.ReturnScreen = ReturnScreen;
                     ReturnScreen = Screen.None;
                  }
                  else if (NextScreen != Screen.None)
                  {
                     screenManager.NextScreen = NextScreen;
                     NextScreen = Screen.None;
                  }
                  break;
               case MenuItem.PurchaseScreenBuy:
                  Guide.ShowMarketplace(currentPlayerIndex);
                  break;
            }
         }
         else if (screenManager.MenuUp() || screenManager.MenuDown())
         {
            switch (screenManager.SelectedItem)
            {
               case MenuItem.PurchaseScreenContinue:
                  screenManager.SelectedItem = MenuItem.PurchaseScreenBuy;
                  break;
               case MenuItem.PurchaseScreenBuy:
                  screenManager.SelectedItem = MenuItem.PurchaseScreenContinue;
                  break;
            }
         }
      }
      public static void CheckShowScreen()
      {
         if (!GravitasGame.Instance.IsTrialMode())
         {
            return;
         }
         if (GravitasGame.ScreenManager.Screen == Screen.Purchase)
         {
            return;
         }
         foreach (SignedInGamer gamer in Gamer.SignedInGamers)
         {
            if (gamer.IsSignedInToLive && gamer.Privileges.AllowPurchaseContent)
            {
               if (InputManager.GamePadState(gamer.PlayerIndex).IsButtonDown(Buttons.X))
               {
                  ReturnScreen = GravitasGame.ScreenManager.Screen;
                  currentPlayerIndex = gamer.PlayerIndex;
                  GravitasGame.ScreenManager.NextScreen = Screen.Purchase;
                  return;
               }
            }
         }
      }
      public static bool CanPurchase()
      {
         if (!GravitasGame.Instance.IsTrialMode())
         {
            return false;
         }
         foreach (SignedInGamer gamer in Gamer.SignedInGamers)
         {
            if (gamer.IsSignedInToLive && gamer.Privileges.AllowPurchaseContent)
            {
               return true;
            }
         }
         return false;
      }
      public static void PurchaseButtonDraw(SpriteBatch spriteBatch, PurcaseButtonPosition position)
      {
         if (!CanPurchase())
         {
            return;
         }
         switch (position)
         {
            case PurcaseButtonPosition.Left:
               spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.MenuInfoFont, 0, 1030, Strings.Press_X_to_buy, Color.LightGray, Justify.None);
               break;
            case PurcaseButtonPosition.Center:
               spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.MenuInfoFont, 960, 1030, Strings.Press_X_to_buy, Color.LightGray, Justify.None);
               break;
         }

      }

      public void Draw(SpriteBatch spriteBatch)
      {
         screenManager.SpriteBatchBeginMenu(spriteBatch);
         spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, 0, Strings.Buy_Gravitas, ScreenManager.GalaxiaBrightColor, Justify.Center);
         ScreenStyle.Default.DrawParagraphText(spriteBatch, Strings._buy_about, 960, 500);
         screenManager.MenuItemDraw(spriteBatch, MenuItem.PurchaseScreenBuy, 925);
         screenManager.MenuItemDraw(spriteBatch, MenuItem.PurchaseScreenContinue, 1030);
         spriteBatch.End();
      }
   }
}
