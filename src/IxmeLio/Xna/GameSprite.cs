/*
 * A tinted texture drawn centred on WorldPosition at a given size. The texture comes from the
 * game's ContentManager on Load.
 */
namespace IxmeLio.Xna
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class GameSprite
    {
        /// <summary>The centre of the sprite.</summary>
        public Vector2 WorldPosition;
        protected Game game;
        protected string asset;
        protected Texture2D texture;
        protected Color color = Color.White;
        protected int width, height;

        public GameSprite(Game game, string asset, int width, int height)
        {
            this.game = game;
            this.asset = asset;
            this.width = width;
            this.height = height;
        }

        public void ChangeColor(Color color)
        {
            this.color = color;
        }

        public void ChangeSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void Load()
        {
            this.texture = this.game.Content.Load<Texture2D>(this.asset);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            this.Draw(spriteBatch, this.texture.Bounds, 0f);
        }

        /// <summary>
        /// Draws the source part of the texture scaled to width by height, turned about its centre.
        /// </summary>
        protected void Draw(SpriteBatch spriteBatch, Rectangle source, float rotation)
        {
            spriteBatch.Draw(this.texture, this.WorldPosition, source, this.color, rotation,
                new Vector2(source.Width / 2f, source.Height / 2f),
                new Vector2((float)this.width / source.Width, (float)this.height / source.Height),
                SpriteEffects.None, 0f);
        }
    }
}
