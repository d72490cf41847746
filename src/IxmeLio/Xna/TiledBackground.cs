/*
 * A texture repeated to fill a rectangle; the last row and column are cut to fit.
 */
namespace IxmeLio.Xna
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class TiledBackground
    {
        protected Game game;
        protected string asset;
        protected Texture2D texture;

        public TiledBackground(Game game, string asset)
        {
            this.game = game;
            this.asset = asset;
        }

        public void Load()
        {
            this.texture = this.game.Content.Load<Texture2D>(this.asset);
        }

        /// <summary>
        /// Tiles start at (x, y) and step by the texture's size. A width or height of zero or less
        /// draws nothing.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int x, int y, int width, int height)
        {
            for (int ty = 0; ty < height; ty += this.texture.Height)
            {
                for (int tx = 0; tx < width; tx += this.texture.Width)
                {
                    // For the last column or row, the source rectangle is cut to the same w and h
                    // as the destination, so the tile is cropped rather than squeezed. For
                    // example, with width 100 and a 64-wide texture, the tiles are 64 and then 36
                    // wide.
                    int w = Math.Min(this.texture.Width, width - tx), h = Math.Min(this.texture.Height, height - ty);
                    spriteBatch.Draw(this.texture, new Rectangle(x + tx, y + ty, w, h), new Rectangle(0, 0, w, h), Color.White);
                }
            }
        }
    }
}
