/*
 * A GameSprite that plays square frames laid side by side in its texture (a texture as wide as it
 * is high is one frame). While Active, Update steps through the frames over the duration, then
 * the sprite turns itself inactive and rewinds, so setting Active again or calling Reset plays it
 * once more. Only an Active sprite is drawn.
 */
namespace IxmeLio.Xna
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class AnimatedGameSprite : GameSprite
    {
        public bool Active;
        public float Rotation;
        protected float duration, spin, time;

        /// <param name="duration">Seconds the whole animation takes.</param>
        /// <param name="spin">Radians per second the sprite turns while it plays.</param>
        public AnimatedGameSprite(Game game, string asset, int width, int height, float duration, float spin)
            : base(game, asset, width, height)
        {
            this.duration = duration;
            this.spin = spin;
        }

        public void Update(float elapsed)
        {
            if (!this.Active)
            {
                return;
            }
            this.time += elapsed;
            this.Rotation += this.spin * elapsed;
            if (this.time >= this.duration)
            {
                this.Active = false;
                this.time = 0f;
            }
        }

        /// <summary>
        /// Rewinds the animation at the given place and arms it to play on the next updates.
        /// </summary>
        public void Reset(Vector2 position, float rotation)
        {
            this.WorldPosition = position;
            this.Rotation = rotation;
            this.time = 0f;
            this.Active = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!this.Active)
            {
                return;
            }
            int size = this.texture.Height;
            int frames = Math.Max(1, this.texture.Width / size);
            int frame = Math.Min(frames - 1, (int)(this.time / this.duration * frames));
            this.Draw(spriteBatch, new Rectangle(frame * size, 0, Math.Min(size, this.texture.Width), size), this.Rotation);
        }
    }
}
