/*
 * A panel texture cut into thirds each way: drawn into a rectangle, the corners keep their size
 * (shrunk only when the rectangle is smaller than two corners) while the edges and middle stretch.
 */
namespace IxmeLio.Xna
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class NinePatch
    {
        protected Game game;
        protected string asset;
        protected Texture2D texture;

        public NinePatch(Game game, string asset)
        {
            this.game = game;
            this.asset = asset;
        }

        public void Load()
        {
            this.texture = this.game.Content.Load<Texture2D>(this.asset);
        }

        public void Draw(SpriteBatch spriteBatch, int x, int y, int width, int height, Color color)
        {
            int tw = this.texture.Width, th = this.texture.Height;
            int cw = Math.Min(tw / 3, width / 2), ch = Math.Min(th / 3, height / 2);
            int[] sx = { 0, tw / 3, tw - tw / 3, tw }, sy = { 0, th / 3, th - th / 3, th };
            int[] dx = { x, x + cw, x + width - cw, x + width }, dy = { y, y + ch, y + height - ch, y + height };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    spriteBatch.Draw(this.texture,
                        new Rectangle(dx[i], dy[j], dx[i + 1] - dx[i], dy[j + 1] - dy[j]),
                        new Rectangle(sx[i], sy[j], sx[i + 1] - sx[i], sy[j + 1] - sy[j]), color);
                }
            }
        }
    }
}
