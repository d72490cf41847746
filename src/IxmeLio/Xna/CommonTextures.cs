/*
 * Textures made in code and shared across the game.
 */
namespace IxmeLio.Xna
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public static class CommonTextures
    {
        private static Texture2D flat;

        /// <summary>
        /// One shared 1x1 white texture, for filling rectangles in any colour.
        /// </summary>
        public static Texture2D Flat(Game game)
        {
            if (flat == null)
            {
                flat = new Texture2D(game.GraphicsDevice, 1, 1);
                flat.SetData(new[] { Color.White });
            }
            return flat;
        }
    }
}
