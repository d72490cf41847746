/*
 * A GameSprite turned by Rotation, in radians; 0 faces +X.
 */
namespace IxmeLio.Xna
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class RotatableGameSprite : GameSprite
    {
        public float Rotation;

        public RotatableGameSprite(Game game, string asset, int width, int height)
            : base(game, asset, width, height)
        {
        }

        /// <summary>
        /// Hands the base Draw the whole texture and Rotation, so the sprite turns about its own
        /// centre and WorldPosition stays that centre at any angle.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            this.Draw(spriteBatch, this.texture.Bounds, this.Rotation);
        }
    }
}
