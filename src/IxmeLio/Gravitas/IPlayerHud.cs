/*
 * A player's on-screen display: advanced by elapsed time, refreshed in whole or just for power,
 * and drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IxmeLio.Gravitas
{
    public interface IPlayerHud
    {
        void Update(float elapsed);
        void UpdateAll();
        void UpdatePower();
        void WindowSizeChanged();
        void Draw(SpriteBatch spriteBatch);
    }
}
