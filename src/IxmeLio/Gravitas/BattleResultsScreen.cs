/*
 * Shows the end-of-match ranking. Init orders human players and active AI players by score, Draw
 * lists them above one menu item, and Update leaves for the stats or title screen, stopping the
 * match either way. Init must run before Draw, because Draw divides the row space by the player
 * count.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class BattleResultsScreen
   {
      protected ScreenManager screenManager;
      protected List<IGravitasPlayer> players = new List<IGravitasPlayer>();

      public BattleResultsScreen(ScreenManager screenManager)
      {
         this.screenManager = screenManager;
      }
      public void Init()
      {
         calculateRank();
      }

      public void Update()
      {
         // Confirm and back behave the same; only the two menu items below react.
         if (screenManager.MenuConfirmation() || screenManager.MenuBack())
         {
            if (screenManager.SelectedItem == MenuItem.BattleResultsScreenStats)
            {
               ArenaStatic.StopMatch();
               screenManager.NextScreen = Screen.Stats;
               StatsScreen.Data = GravitasGame.StatsManager.FreshData;
            }
            else if (screenManager.SelectedItem == MenuItem.BattleResultsScreenTitle)
            {
               ArenaStatic.StopMatch();
               screenManager.NextScreen = Screen.Title;
            }
         }
      }

      /// <summary>
      /// Insertion sort, highest first: each player goes before the first entry with a strictly
      /// lower score. Ties therefore keep insertion order, so humans, added first, stay above AI
      /// players with equal scores. Only AI pool slots whose PoolState is Active are ranked.
      /// </summary>
      protected void calculateRank()
      {
         players = new List<IGravitasPlayer>();
         bool inserted;
         Player player;

         foreach (IPlayer playerEntry in GravitasGame.PlayerManager.Players)
         {
            inserted = false;
            player = playerEntry as Player;
            for (int i = 0; i < players.Count; i++)
            {
               if (player.Score > players[i].Score)
               {
                  players.Insert(i, player);
                  inserted = true;
                  break;
               }
            }
            if (!inserted)
            {
               players.Add(player);
            }
         }
         {
            for (int i = 0; i < GravitasGame.ObjectManager.AIPlayers.Capacity; i++)
            {
               if (GravitasGame.ObjectManager.AIPlayers.Items[i].PoolState == PoolState.Active)
               {
                  inserted = false;
                  for (int p = 0; p < players.Count; p++)
                  {
                     if (GravitasGame.ObjectManager.AIPlayers.Items[i].Score > players[p].Score)
                     {
                        players.Insert(p, GravitasGame.ObjectManager.AIPlayers.Items[i]);
                        inserted = true;
                        break;
                     }
                  }
                  if (!inserted)
                  {
                     players.Add(GravitasGame.ObjectManager.AIPlayers.Items[i]);
                  }
               }
            }
         }
      }

      public void Draw(SpriteBatch spriteBatch)
      {
         screenManager.SpriteBatchBeginMenu(spriteBatch);

         Vector2 position = Vector2.Zero;

         // Rows share 580 pixels starting at y 290; four players get 145 each.
         int rowHeight = (int)(580f / players.Count);

         position.Y = 290f;

         foreach (IGravitasPlayer player in players)
         {
            position.X = 300f;
            // Humans show their name; AI rows show "AI".
            if (player is Player)
            {
               spriteBatch.DrawString(screenManager.MenuInfoFont, (player as Player).Name, position, player.Color);
            }
            else
            {
               spriteBatch.DrawString(screenManager.MenuInfoFont, "AI", position, player.Color);
            }
            position.X = 1570f;
            spriteBatch.DrawInt32(screenManager.MenuInfoFont, player.Score, position, player.Color);
            position.Y += rowHeight;
         }

         spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, 0, Strings.Match_Over, ScreenManager.GalaxiaBrightColor, Justify.Center);

         // Only one item is drawn: stats when fresh stats exist, otherwise title. Update compares
         // SelectedItem against these two items.
         if (StatsScreen.StatsAvailable(GravitasGame.StatsManager.FreshData))
         {
            screenManager.MenuItemDraw(spriteBatch, MenuItem.BattleResultsScreenStats, ScreenManager.MenuBottom);
         }
         else
         {
            screenManager.MenuItemDraw(spriteBatch, MenuItem.BattleResultsScreenTitle, ScreenManager.MenuBottom);
         }

         spriteBatch.End();
      }
   }
}
