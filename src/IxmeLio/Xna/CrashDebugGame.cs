/*
 * A stand-in game run after the real one fails: a window, titled with the exception's message,
 * showing the exception's text until it is closed.
 */
namespace IxmeLio.Xna
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class CrashDebugGame : Game
    {
        protected Exception exception;
        protected string fontAsset;
        protected SpriteBatch spriteBatch;
        protected SpriteFont font;

        public CrashDebugGame(Exception exception, string contentRoot, string fontAsset)
        {
            this.exception = exception;
            this.fontAsset = fontAsset;
            // MonoGame queues the failed game's GL context to be deleted at this game's first
            // frame, after the failed game has shut its window down, and deleting it there crashes
            // the process; it is dropped from the queue instead.
            ((List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            new GraphicsDeviceManager(this);
            this.Content.RootDirectory = contentRoot;
            this.Window.Title = exception.Message;
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
            this.font = this.Content.Load<SpriteFont>(this.fontAsset);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.Black);
            this.spriteBatch.Begin();
            this.spriteBatch.DrawString(this.font, this.exception.ToString(), new Vector2(10, 10), Color.White);
            this.spriteBatch.End();
        }
    }
}
