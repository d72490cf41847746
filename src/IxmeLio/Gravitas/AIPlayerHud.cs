/*
 * Lays out and draws a computer-controlled player's status box: a frame tinted in the player's
 * color, the score, and eight warp-charge slots. Its place comes from its index among the boxes
 * and the box count, which are kept so the layout can be redone when the window size changes.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class AIPlayerHud : IPlayerHud
    {
        public const int HudWidth = 140; //how wide and tall the player's hud box is
        public const int HudHeight = 30;
        protected AIPlayer player;
        protected Rectangle rect;
        protected int index;
        protected int count;

        protected StringBuilder state = new StringBuilder("", 12);

        #region Initialization
        public AIPlayerHud(AIPlayer player, int index, int count)
        {
            this.player = player;
            this.index = index;
            this.count = count;

            HudPositionUpdate(index, count);
        }
        #endregion

        public void WindowSizeChanged()
        {
            HudPositionUpdate(index, count);
        }

        public void UpdatePower()
        {
        }

        public void UpdateAll()
        {
        }

        public void Update(float elapsed)
        {
        }
        #region Methods

        /// <summary>
        /// Boxes sit 232 px right of the safe area's left edge, 150 px apart. If one row would pass
        /// its right edge, even indexes stay on the bottom row and odd ones move 40 px up, each
        /// pair sharing a column. Example: index 3 folded gives X = safe X + 382 and Y = Bottom -
        /// 70.
        /// </summary>
        public void HudPositionUpdate(int index, int count)
        {
            rect.Width = HudWidth;
            rect.Height = HudHeight;

            int normIndex = index;
            int yModifier = 0;
            if (232 + (150 * count) + HudWidth > Graphics.HudTitleSafeArea.Right)
            {
                normIndex = index / 2;
                yModifier = index % 2;
            }

            rect.X = Graphics.HudTitleSafeArea.X + 232 + (150 * normIndex);
            rect.Y = Graphics.HudTitleSafeArea.Bottom - HudHeight - (yModifier * 40);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            //Draw the hud box
            GravitasGame.ScreenManager.BackgroundSmall.Draw(spriteBatch, rect.X - 2, rect.Y - 2,
                rect.Width + 4, rect.Height + 4, player.Color);

            //Draw the score
            spriteBatch.DrawInt32(GravitasGame.ScreenManager.HudFont, player.Score, new Vector2(rect.X + 6, rect.Y + 1 + 2),
                Color.LightGray);

            //Draw the shield rects
            Rectangle shieldRect = Rectangle.Empty;
            for (int i = 0; i < Ship.MaxWarp; i++)
            {
                shieldRect.Width = 8;
                shieldRect.Height = 12;
                // Slots are 10 px apart: i = 0 starts at rect.X + 54, and i = 7 ends 8 px inside
                // the right edge.
                shieldRect.X = rect.X + rect.Width - 4 - 2 - 10 * (Ship.MaxWarp - i);
                shieldRect.Y = rect.Y + 4 + 4;

                spriteBatch.Draw(GravitasGame.ScreenManager.Flat, shieldRect, player.Ship.Color);

                // Slots from WarpCount on get a black inset that leaves a 2 px outline, so the
                // filled slots count the remaining charges.
                if (i >= player.WarpCount)
                {
                    shieldRect.Height -= 4;
                    shieldRect.Width -= 4;

                    shieldRect.X += 2;
                    shieldRect.Y += 2;

                    spriteBatch.Draw(GravitasGame.ScreenManager.Flat, shieldRect, Color.Black);
                }
            }
        }
        #endregion
    }
}
