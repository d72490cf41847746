/*
 * Shows queued text messages one at a time at the centre of the HUD title-safe area. Callers
 * enqueue into Messages, Update fades the current text each frame and dequeues the next once it
 * has faded, and Draw renders whatever is current.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class ArenaMessageManager
    {
        public Queue<string> Messages = new Queue<string>(8);
        protected string currentMessage = null;
        protected int y;
        protected Color color = Color.White;
        protected Color backgroundColor = ScreenManager.GalaxiaBrightColor;

        public void Update(float elapsed)
        {
            // Alpha drops by 2 per update, then by 4 once below 127. From 255 it reaches 123 after
            // 65 updates and 3 after 30 more, which clears the message.
            color.A -= 2;
            backgroundColor.A -= 1;
            if (color.A < 127)
            {
                color.A -= 2;
                backgroundColor.A -= 1;
            }
            if (color.A <= 4)
                currentMessage = null;
            if (currentMessage == null && Messages.Count > 0)
            {
                currentMessage = Messages.Dequeue();
                color = Color.White;
                backgroundColor = Color.Black;
                backgroundColor.A = 127;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (currentMessage != null)
            {

                spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HeadingFont, Graphics.HudTitleSafeArea.Center.X, Graphics.HudTitleSafeArea.Center.Y, currentMessage, color, IxmeLio.Xna.Justify.Center);
            }

        }
    }
}
