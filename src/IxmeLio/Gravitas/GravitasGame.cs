/*
 * Hosts the XNA game and holds the shared managers in static fields, so other code such as Ship
 * reaches them without passing references. The constructor registers gamer services and the shared
 * save device as components, and Initialize builds the managers in order. Each frame, Update
 * advances screens, sound and stats, and Draw clears to black before the screen manager renders.
 */
namespace IxmeLio.Gravitas
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using IxmeLio.Xna;
    using EasyStorage;

    public class GravitasGame : Game
    {
        /// <summary>
        /// When true, Ship.Update fires a spread of test torpedoes instead of a single shot.
        /// </summary>
        public static readonly bool FireTest = false;

        public static GraphicsDeviceManager GraphicsDeviceManager;
        public static GravitasGame Instance;
        public static ObjectManager ObjectManager;
        public static PlayerManager PlayerManager;
        public static ScreenManager ScreenManager;
        public static SoundManager SoundManager;
        public static StatsManager StatsManager;
        public static DeviceManager DeviceManager;
        public static SharedSaveDevice SharedSave;
        public static string Version = "Silverlight";

        public GravitasGame()
        {
            GraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Instance is set in the constructor, so objects created later, such as Ship sprites,
            // can pass it as their game.
            GravitasGame.Instance = this;

            Components.Add(new GamerServicesComponent(this));

            GravitasGame.SharedSave = new SharedSaveDevice();
            Components.Add(GravitasGame.SharedSave);
        }

        protected override void Initialize()
        {
            // Game objects are created and loaded first, and the graphics mode is set before the
            // screen manager calculates its draw matrix.
            GravitasGame.ObjectManager = new ObjectManager();
            GravitasGame.ObjectManager.LoadAll();

            GravitasGame.PlayerManager = new PlayerManager(this, new GravitasPlayerManagerHandler());
            GravitasGame.SoundManager = new SoundManager();
            GravitasGame.SoundManager.Initialize();

            Graphics.InitGraphicsMode(GravitasGame.GraphicsDeviceManager, false);

            GravitasGame.ScreenManager = new ScreenManager();
            GravitasGame.ScreenManager.DrawMatrixCalculate();

            GravitasGame.StatsManager = new StatsManager();
            GravitasGame.DeviceManager = new DeviceManager();

            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            // Frame time is passed on to the managers as seconds.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            GravitasGame.ScreenManager.Update(elapsed);

            GravitasGame.SoundManager.Update(gameTime);

            GravitasGame.StatsManager.Update();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.Black);
            GravitasGame.ScreenManager.Draw(false);

            base.Draw(gameTime);
        }

        /// <summary>
        /// The managers are null-checked because this can run before Initialize creates them.
        /// </summary>
        public void WindowSizeChanged()
        {
            Graphics.InitGraphicsMode(GravitasGame.GraphicsDeviceManager, false);
            if (GravitasGame.PlayerManager != null)
            {
                GravitasGame.PlayerManager.WindowSizeChanged();
            }
            if (GravitasGame.ScreenManager != null)
            {
                GravitasGame.ScreenManager.WindowSizeChanged();
            }
        }

        /// <summary>
        /// Reports the gamer services trial flag.
        /// </summary>
        public bool IsTrialMode()
        {
            return Guide.IsTrialMode;
        }
    }
}
