/*
 * Runs the game's screen state machine. Each Update applies at most one pending screen switch,
 * passes the frame to the active screen, then records whether any menu input is still held, so the
 * Menu* helpers react only to fresh presses. Draw paints a layered space background and then the
 * active screen; the pause and missing-player overlays sit on top of the arena and HUD. Screen
 * objects are created in Init on first entry and reused after that. A NextScreen switch runs Stop
 * for the old screen and Start for the new one, while a ReturnScreen switch runs only Init.
 * MusicPlay queues a song and MusicUpdate fades over to it frame by frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using IxmeLio.Xna;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace IxmeLio.Gravitas
{
    public class ScreenManager
    {
        /// <summary>
        /// The screen being updated and drawn. In this class it changes only inside Update, taken
        /// from NextScreen or ReturnScreen.
        /// </summary>
        public Screen Screen;
        /// <summary>
        /// A pending switch, cleared to None once applied. Starting at Title makes the first Update
        /// enter the title screen through the full Stop, Init, Start path, which queues the menu
        /// music.
        /// </summary>
        public Screen NextScreen = Screen.Title;
        /// <summary>
        /// A pending switch that takes priority over NextScreen and runs only Init, skipping Stop
        /// and Start, so the arena state and music of the screen being left stay as they are. The
        /// in-game pause request uses this path.
        /// </summary>
        public Screen ReturnScreen;

        /// <summary>
        /// True when any listed menu key or button was held at the end of the previous Update. The
        /// Menu* helpers need it false, so a held input fires once and must be released before it
        /// fires again. Starting true keeps input held at launch from triggering the first menu.
        /// </summary>
        public bool ButtonDown = true;

        public SpriteFont TitleFont;
        public SpriteFont MenuInfoFont;
        public SpriteFont HudFont;
        public SpriteFont HudFontSmall;
        public SpriteFont HeadingFont;

        public Song InGameMusic;
        public Song MenuMusic;
        public Song ResultsMusic;

        public GameLobbyScreen GameLobbyScreen;
        public PauseMenuScreen PauseMenuScreen;
        public AboutScreen AboutScreen;
        public ControlsScreen ControlsScreen;
        public BattleResultsScreen BattleResultsScreen;
        public MatchOptionsScreen MatchOptionsScreen;
        public TitleScreen TitleScreen;
        public PlayerMissingScreen PlayerMissingScreen;
        public PurchaseScreen PurchaseScreen;
        public StatsScreen StatsScreen;
        public TutorialScreen TutorialScreen;

        /// <summary>
        /// Vertical spacing of menu rows in virtual pixels. MenuItemDraw uses 105 - 105 / 7 = 90 of
        /// it as the highlight height, which leaves a gap between rows.
        /// </summary>
        public const int MenuStepHeight = 105;
        public const int MenuBottom = 1030;
        /// <summary>
        /// Uniform scale and offset that fit the virtual layout into the title-safe area.
        /// DrawMatrixCalculate sets both and bakes them into drawMatrix.
        /// </summary>
        public float MenuZoom = 0f;
        public Vector3 MenuOffset = Vector3.Zero;

        /// <summary>
        /// The highlighted menu entry. Init resets it for each screen, and MenuItemDraw compares
        /// every item against it to pick the highlight and text colour.
        /// </summary>
        public MenuItem SelectedItem;

        public NinePatch Background;
        public NinePatch BackgroundSmall;
        public NinePatch BackgroundSolid;

        public Texture2D Flat;

        /// <summary>
        /// Fade state shared by MusicPlay and MusicUpdate. volume is the level stepped down during
        /// a fade, nextSong is the song queued or last started, and fadeMusic marks a fade in
        /// progress. volume starts at zero, so the first requested song begins on the next
        /// MusicUpdate with no audible fade.
        /// </summary>
        protected float volume;
        protected Song nextSong;
        protected bool fadeMusic = false;

        protected Texture2D starfield;
        /// <summary>
        /// Scale-then-translate transform used for menu drawing; only DrawMatrixCalculate writes
        /// it.
        /// </summary>
        protected Matrix drawMatrix;
        public static readonly Color GalaxiaColor = new Color(0, 51, 102);
        public static readonly Color GalaxiaBrightColor = new Color(0, 102, 204);
        /// <summary>
        /// White with alpha 119 of 255, about 47 percent opacity.
        /// </summary>
        public static readonly Color SemiTrans = new Color(255, 255, 255, 119);

        protected TiledBackground spaceBackground;

        protected SpriteBatch spriteBatch;

        protected Vector2 backgroundOffset;
        protected Vector2 backgroundOffsetScroll;

        /// <summary>
        /// Needs GravitasGame.Instance and its GraphicsDevice to exist already. The nine-patch
        /// objects are built before Load runs because Load calls their own Load methods.
        /// </summary>
        public ScreenManager()
        {
            spriteBatch = new SpriteBatch(GravitasGame.Instance.GraphicsDevice);
            spaceBackground = new TiledBackground(GravitasGame.Instance, "tilespace");
            spaceBackground.Load();
            Background = new NinePatch(GravitasGame.Instance, "background");
            BackgroundSmall = new NinePatch(GravitasGame.Instance, "backgroundsmall");
            BackgroundSolid = new NinePatch(GravitasGame.Instance, "backgroundsolid");
            Flat = CommonTextures.Flat(GravitasGame.Instance);
            Load();
        }

        /// <summary>
        /// Loads the fonts, music, starfield and button textures into the public fields the screens
        /// read. If any asset is missing, Content.Load throws and the fields after it stay unset.
        /// </summary>
        public void Load()
        {
            starfield = GravitasGame.Instance.Content.Load<Texture2D>("starfield");

            TitleFont = GravitasGame.Instance.Content.Load<SpriteFont>("Fonts/TitleFont");
            MenuInfoFont = GravitasGame.Instance.Content.Load<SpriteFont>("Fonts/MenuInfoFont");
            HudFont = GravitasGame.Instance.Content.Load<SpriteFont>("Fonts/HudFont");
            HudFontSmall = GravitasGame.Instance.Content.Load<SpriteFont>("Fonts/HudFontSmall");
            HeadingFont = GravitasGame.Instance.Content.Load<SpriteFont>("Fonts/HeadingFont");

            Background.Load();
            BackgroundSmall.Load();
            BackgroundSolid.Load();

            MenuMusic = GravitasGame.Instance.Content.Load<Song>("Music/Explorers_full_mix");
            ResultsMusic = GravitasGame.Instance.Content.Load<Song>("Music/Explorers_stinger");
            InGameMusic = GravitasGame.Instance.Content.Load<Song>("Music/Space_Drift_alt_mix");

            PresentationParameters pp = GravitasGame.Instance.GraphicsDevice.PresentationParameters;

            ButtonGraphicA = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttona");
            ButtonGraphicB = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonb");
            ButtonGraphicX = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonx");
            ButtonGraphicY = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttony");
            ButtonGraphicKeyQ = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyq");
            ButtonGraphicKeyP = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyp");
            ButtonGraphicKeyL = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyl");
            ButtonGraphicKeyE = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeye");
            ButtonGraphicKeyZ = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyz");
            ButtonGraphicKeyCtrl = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyctrl");
            ButtonGraphicKeyShift = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyshift");
            ButtonGraphicKeySpace = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyspace");
            ButtonGraphicPlayerWasd = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeywasd");
            ButtonGraphicPlayerCursor = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/buttonkeyarrows");
            ButtonGraphicPlayerPad1 = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/pad1");
            ButtonGraphicPlayerPad2 = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/pad2");
            ButtonGraphicPlayerPad3 = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/pad3");
            ButtonGraphicPlayerPad4 = GravitasGame.Instance.Content.Load<Texture2D>("Buttons/pad4");
        }

        /// <summary>
        /// Each frame runs in this order: apply a pending switch, update the active screen, then
        /// refresh ButtonDown and the music fade. The switch check comes first, so a screen that
        /// sets NextScreen or ReturnScreen during its update is switched at the start of the next
        /// Update, after one more Draw of the old screen.
        /// </summary>
        public void Update(float elapsed)
        {
            transitionUpdate(elapsed);

            // ReturnScreen is checked first. If both are pending, NextScreen stays set and is
            // applied on a later frame.
            if (ReturnScreen != Screen.None && ReturnScreen != Screen)
            {
                DrawToBackBuffer();
                // Screen is assigned before Init because Init switches on the new value.
                Screen = ReturnScreen;
                Init();
                ReturnScreen = Screen.None;
                // Marks every player's input as held, so the press that caused the switch is not
                // read again by player input on the new screen.
                PressPlayers();
            }
            else if (NextScreen != Screen.None && NextScreen != Screen)
            {
                DrawToBackBuffer();
                // Stop runs while Screen still holds the old value and Start after it holds the
                // new one, so the outgoing screen is torn down before the incoming one is set up.
                Stop();
                Screen = NextScreen;
                NextScreen = Screen.None;
                Init();
                Start();
                PressPlayers();
            }

            switch (Screen)
            {
                case Screen.Title:
                    TitleScreen.Update(elapsed);
                    break;
                case Screen.GameLobby:
                    // The lobby, pause and missing-player screens also update the player manager,
                    // so players keep being polled while those screens show.
                    GravitasGame.PlayerManager.Update();
                    GameLobbyScreen.Update(elapsed);
                    break;
                case Screen.InGame:
                    // Start or Escape during play asks for Pause. The request is taken at the
                    // start of the next Update, so the arena still updates once this frame, and
                    // going through ReturnScreen leaves the arena state untouched.
                    if (GravitasGame.ScreenManager.MenuPause())
                    {
                        GravitasGame.ScreenManager.ReturnScreen = Screen.Pause;
                    }
                    // The arena, object and message updates run only here. On the pause and
                    // missing-player screens none of them run, which freezes the match behind
                    // those overlays.
                    ArenaStatic.Update(elapsed);
                    GravitasGame.PlayerManager.Update();
                    GravitasGame.ObjectManager.Update(elapsed, Arena.GameArena);
                    ArenaStatic.ArenaMessageManager.Update(elapsed);
                    break;
                case Screen.Tutorial:
                    TutorialScreen.Update(elapsed);
                    break;
                case Screen.About:
                    AboutScreen.Update();
                    break;
                case Screen.Controls:
                    ControlsScreen.Update();
                    break;
                case Screen.BattleResults:
                    BattleResultsScreen.Update();
                    break;
                case Screen.Stats:
                    StatsScreen.Update();
                    break;
                case Screen.MatchOptions:
                    MatchOptionsScreen.Update();
                    break;
                case Screen.Pause:
                    GravitasGame.PlayerManager.Update();
                    PauseMenuScreen.Update();
                    break;
                case Screen.PlayerMissing:
                    GravitasGame.PlayerManager.Update();
                    PlayerMissingScreen.Update();
                    break;
                case Screen.Purchase:
                    PurchaseScreen.Update();
                    break;
            }

            // Read once here and reused for every key check below.
            KeyboardState keyboard = Keyboard.GetState();

            // Computed after the screens have updated, so during their update they see the
            // previous frame's value. Any one listed input counts: holding Left blocks a press of
            // A in MenuConfirmation until Left is released. Pad X and Y and keys not listed here
            // never set it.
            if (IsButtonDown	(Buttons.DPadLeft) || 
                IsButtonDown	(Buttons.DPadRight) || 
                IsButtonDown	(Buttons.DPadUp) || 
                IsButtonDown	(Buttons.DPadDown) || 
                IsButtonDown	(Buttons.Start) || 
                IsButtonDown	(Buttons.Back) || 
                IsButtonDown	(Buttons.A) || 
                IsButtonDown	(Buttons.B) || 
                IsButtonDown	(Buttons.LeftThumbstickLeft) || 
                IsButtonDown	(Buttons.LeftThumbstickRight) || 
                IsButtonDown	(Buttons.LeftThumbstickUp) || 
                IsButtonDown	(Buttons.LeftThumbstickDown) || 
                keyboard.IsKeyDown(Keys.Left) || 
                keyboard.IsKeyDown(Keys.Right) || 
                keyboard.IsKeyDown(Keys.Up) || 
                keyboard.IsKeyDown(Keys.Down) || 
                keyboard.IsKeyDown(Keys.Enter) || 
                keyboard.IsKeyDown(Keys.A) || 
                keyboard.IsKeyDown(Keys.D) || 
                keyboard.IsKeyDown(Keys.W) || 
                keyboard.IsKeyDown(Keys.S) || 
                keyboard.IsKeyDown(Keys.Space) || 
                keyboard.IsKeyDown(Keys.Escape)) 
            {
                ButtonDown = true;
            }
            else
            {
                ButtonDown = false;
            }

            // The music fade advances here, once per Update.
            MusicUpdate(elapsed);
        }

        /// <summary>
        /// Sets ButtonDown on every player so that each must release and press again after a screen
        /// switch.
        /// </summary>
        public void PressPlayers()
        {
            foreach (Player player in GravitasGame.PlayerManager.Players)
                player.ButtonDown = true;
        }

        protected void transitionUpdate(float elapsed)
        {
            DeviceManager.GuideVisible();
        }

        public void DrawToBackBuffer()
        {
        }

        /// <summary>
        /// Always clears and paints the background first. While the platform guide overlay is
        /// visible, nothing else is drawn. The arena-based screens redraw the arena and HUD each
        /// frame, and the pause and missing-player menus are drawn over them.
        /// </summary>
        public void Draw(bool toBackBuffer)
        {
            BackgroundDraw();

            if (DeviceManager.GuideVisible())
                return;

            switch (Screen)
            {
                case Screen.Title:
                    TitleScreen.Draw(spriteBatch);
                    break;
                case Screen.GameLobby:
                    GameLobbyScreen.Draw(spriteBatch);
                    break;
                case Screen.InGame:
                    Arena.GameArena.Draw();
                    HudDraw();
                    break;
                case Screen.Tutorial:
                    TutorialScreen.Draw(spriteBatch);
                    break;
                case Screen.About:
                    AboutScreen.Draw(spriteBatch);
                    break;
                case Screen.Controls:
                    ControlsScreen.Draw(spriteBatch);
                    break;
                case Screen.BattleResults:
                    BattleResultsScreen.Draw(spriteBatch);
                    break;
                case Screen.Stats:
                    StatsScreen.Draw(spriteBatch);
                    break;
                case Screen.MatchOptions:
                    MatchOptionsScreen.Draw(spriteBatch);
                    break;
                case Screen.Pause:
                    Arena.GameArena.Draw();
                    HudDraw();
                    PauseMenuScreen.Draw(spriteBatch);
                    break;
                case Screen.PlayerMissing:
                    Arena.GameArena.Draw();
                    HudDraw();
                    PlayerMissingScreen.Draw(spriteBatch);
                    break;
                case Screen.Purchase:
                    PurchaseScreen.Draw(spriteBatch);
                    break;
            }
        }


        /// <summary>
        /// Recomputes the menu transform whenever the window or safe area size changes.
        /// </summary>
        public void WindowSizeChanged()
        {
            DrawMatrixCalculate();
        }

        /// <summary>
        /// Fits the virtual canvas (Graphics.DEV_WIDTH by DEV_HEIGHT) into the title-safe area with
        /// one uniform scale. It takes the smaller of the two ratios and centres along the other
        /// axis. Example: with a 1000 by 500 virtual size and an 800 by 600 safe area at the
        /// origin, aspectX is 0.8 and aspectY is 1.2. MenuZoom becomes 0.8, and the 400-pixel-high
        /// result moves down by (600 - 400) / 2 = 100.
        /// </summary>
        public void DrawMatrixCalculate()
        {
            Rectangle r = Graphics.TitleSafeArea;
            const float virtualWidth = Graphics.DEV_WIDTH;
            const float virtualHeight = Graphics.DEV_HEIGHT;
            // The virtual sizes are float constants, so these are float divisions, not integer
            // divisions.
            float aspectX = r.Width / virtualWidth;
            float aspectY = r.Height / virtualHeight;
            Matrix virtualOffset;

            MenuOffset = Vector3.Zero;
            MenuOffset.X = r.X;
            MenuOffset.Y = r.Y;

            // When width is the limiting ratio, the spare height becomes equal bands above and
            // below; otherwise the spare width becomes equal bands left and right.
            if (aspectX < aspectY)
            {
                MenuZoom = aspectX;
                MenuOffset.Y += (r.Height - virtualHeight * MenuZoom) / 2;
            }
            else
            {
                MenuZoom = aspectY;
                MenuOffset.X += (r.Width - virtualWidth * MenuZoom) / 2;
            }

            Matrix.CreateTranslation(ref MenuOffset, out virtualOffset);
            Matrix.CreateScale(MenuZoom, out drawMatrix);
            // The scale comes first in the product, so content is scaled about the origin and then
            // shifted by MenuOffset in screen pixels. The opposite order would scale the offset
            // too.
            Matrix.Multiply(ref drawMatrix, ref virtualOffset, out drawMatrix);
        }

        /// <summary>
        /// Clears to black, draws the tinted starfield, then draws the tiled space layer three
        /// times at scales 1, 1.5 and 3.5. Each scaled pass divides the target size by its scale,
        /// so after the transform the tiles still span the full area, with larger tiles layered
        /// over smaller ones.
        /// </summary>
        public void BackgroundDraw()
        {
            GravitasGame.Instance.GraphicsDevice.Clear(Color.Black);

            this.spriteBatch.Begin();
            Rectangle r = Rectangle.Empty;
            r.Width = Graphics.FullArea.Width;
            r.Height = Graphics.FullArea.Width;

            // In high-contrast mode the starfield gets the darker tint.
            if (Arena.GameArena.HighContrast())
                this.spriteBatch.Draw(this.starfield, r, Color.DarkSlateGray);
            else
                this.spriteBatch.Draw(this.starfield, r, Color.SlateGray);
            this.spriteBatch.End();

            this.spriteBatch.Begin();
            spaceBackground.Draw(this.spriteBatch, 0, 0, Graphics.FullArea.Width, Graphics.FullArea.Height);
            this.spriteBatch.End();
            Matrix scale;
            Matrix.CreateScale(1.5f, out scale);
            // Immediate mode with an explicit scale matrix; the default Begin above it draws
            // unscaled.
            this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, scale);
            spaceBackground.Draw(this.spriteBatch, 0, 0, (int)(Graphics.FullArea.Width / 1.5f), (int)(Graphics.FullArea.Height / 1.5f));
            this.spriteBatch.End();

            Matrix.CreateScale(3.5f, out scale);
            this.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, scale);
            spaceBackground.Draw(this.spriteBatch, 0, 0, (int)(Graphics.FullArea.Width / 3.5f), (int)(Graphics.FullArea.Height / 3.5f));
            this.spriteBatch.End();
        }

        /// <summary>
        /// One batch with Graphics.HudScale draws, in order, each human HUD whose player has both a
        /// HUD and a ship, then the HUDs of active AI players, then the arena HUD and messages.
        /// Messages therefore appear over the player HUDs.
        /// </summary>
        public void HudDraw()
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, Graphics.HudScale);
            foreach (Player player in GravitasGame.PlayerManager.Players)
            {
                if (player.Hud != null && player.Ship != null)
                    player.Hud.Draw(spriteBatch);
            }
            // Walks every slot of the AI pool up to Capacity and draws only those whose PoolState
            // is Active and which have a HUD.
            for (int i = 0; i < GravitasGame.ObjectManager.AIPlayers.Capacity; i++)
            {
                if (GravitasGame.ObjectManager.AIPlayers.Items[i].PoolState == PoolState.Active)
                {
                    if (GravitasGame.ObjectManager.AIPlayers.Items[i].Hud != null)
                        GravitasGame.ObjectManager.AIPlayers.Items[i].Hud.Draw(spriteBatch);
                }
            }
            ArenaStatic.HudDraw(spriteBatch);
            ArenaStatic.ArenaMessageManager.Draw(spriteBatch);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws one menu row centred on y: a box spanning x 660 to 1260 and a label centred at
        /// DEV_WIDTH / 2. The selected item gets a solid GalaxiaColor box and light gray text; the
        /// others get gray text and no box. Items without a case, such as MatchOptionAimLine, draw
        /// no label here.
        /// </summary>
        public void MenuItemDraw(SpriteBatch spriteBatch, MenuItem item, int y)
        {
            Color c;
            Rectangle r = Rectangle.Empty;
            // With MenuStepHeight 105, the height is 105 - 15 = 90 using integer division, so the
            // box starts at y - 45.
            r.Y = y - (MenuStepHeight - (MenuStepHeight / 7)) / 2;
            r.Height = MenuStepHeight - (MenuStepHeight / 7);
            r.X = 660;
            r.Width = 600;
            if (item == SelectedItem)
            {
                c = Color.LightGray;
                BackgroundSolid.Draw(spriteBatch, r.X, r.Y, r.Width, r.Height, GalaxiaColor);
            }
            else
                c = Color.Gray;
            switch (item)
            {
                case MenuItem.TitleScreenBattleMode:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Battle_Mode, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenTrainingMode:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Training_Mode, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenStats:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Stats, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenAbout:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.About, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenControls:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Controls, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenTutorial:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Tutorial, c, Justify.Center);
                    break;
                case MenuItem.AboutScreenBack:
                case MenuItem.ControlsScreenBack:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Back, c, Justify.Center);
                    break;
                case MenuItem.TitleScreenExit:
                case MenuItem.PauseMenuExit:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Exit, c, Justify.Center);
                    break;
                case MenuItem.MatchOptionsScreenStart:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Start_Match, c, Justify.Center);
                    break;
                case MenuItem.PurchaseScreenContinue:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Continue, c, Justify.Center);
                    break;
                case MenuItem.PurchaseScreenBuy:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Buy_Now, c, Justify.Center);
                    break;
                case MenuItem.BattleResultsScreenStats:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Stats, c, Justify.Center);
                    break;
                case MenuItem.BattleResultsScreenTitle:
                case MenuItem.StatsScreenTitle:
                    spriteBatch.TextDrawJustified(MenuInfoFont, Graphics.DEV_WIDTH / 2, y, Strings.Title_Screen, c, Justify.Center);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates the current screen's object on first entry and reuses it after that, then sets
        /// the default highlighted item. Screens with their own Init have it called on every entry,
        /// while GameLobbyScreen.Load runs only once, at creation. Tutorial and GameLobby leave
        /// SelectedItem unchanged, and InGame has no case.
        /// </summary>
        public void Init()
        {
            switch (Screen)
            {
                case Screen.GameLobby:
                    if (GameLobbyScreen == null)
                    {
                        GameLobbyScreen = new GameLobbyScreen(this);
                        GameLobbyScreen.Load();
                    }
                    GameLobbyScreen.Init();
                    break;
                case Screen.Title:
                    if (TitleScreen == null)
                        TitleScreen = new TitleScreen(this);
                    SelectedItem = MenuItem.TitleScreenBattleMode;
                    break;
                case Screen.About:
                    if (AboutScreen == null)
                        AboutScreen = new AboutScreen(this);
                    SelectedItem = MenuItem.AboutScreenBack;
                    break;
                case Screen.Controls:
                    if (ControlsScreen == null)
                        ControlsScreen = new ControlsScreen(this);
                    SelectedItem = MenuItem.ControlsScreenBack;
                    break;
                case Screen.Pause:
                    if (PauseMenuScreen == null)
                        PauseMenuScreen = new PauseMenuScreen(this);
                    // Entering pause plays the menu sound and highlights the exit entry; the
                    // missing-player screen below does the same.
                    MenuSoundPlay();
                    SelectedItem = MenuItem.PauseMenuExit;
                    break;
                case Screen.PlayerMissing:
                    if (PlayerMissingScreen == null)
                        PlayerMissingScreen = new PlayerMissingScreen(this);
                    MenuSoundPlay();
                    SelectedItem = MenuItem.PauseMenuExit;
                    break;
                case Screen.BattleResults:
                    if (BattleResultsScreen == null)
                        BattleResultsScreen = new BattleResultsScreen(this);
                    BattleResultsScreen.Init();
                    // Highlights the stats entry only when fresh stats are available; otherwise it
                    // highlights the title entry.
                    if (StatsScreen.StatsAvailable(GravitasGame.StatsManager.FreshData))
                        SelectedItem = MenuItem.BattleResultsScreenStats;
                    else
                        SelectedItem = MenuItem.BattleResultsScreenTitle;
                    break;
                case Screen.Stats:
                    if (StatsScreen == null)
                        StatsScreen = new StatsScreen(this);
                    StatsScreen.Init();
                    SelectedItem = MenuItem.StatsScreenTitle;
                    break;
                case Screen.Tutorial:
                    if (TutorialScreen == null)
                        TutorialScreen = new TutorialScreen(this);
                    TutorialScreen.Init();
                    break;
                case Screen.MatchOptions:
                    if (MatchOptionsScreen == null)
                        MatchOptionsScreen = new MatchOptionsScreen(this);
                    SelectedItem = MenuItem.MatchOptionAimLine;
                    break;
                case Screen.Purchase:
                    if (PurchaseScreen == null)
                        PurchaseScreen = new PurchaseScreen(this);
                    SelectedItem = MenuItem.PurchaseScreenContinue;
                    break;
            }
        }

        /// <summary>
        /// Runs for the incoming screen, and only on a NextScreen switch. Entering the lobby clears
        /// the previous match, and entering play sets the arena to aiming and queues the in-game
        /// music. Screens without a case keep whatever music is playing.
        /// </summary>
        public void Start()
        {
            switch (Screen)
            {
                case Screen.Title:
                    MusicPlay(MenuMusic);
                    break;
                case Screen.GameLobby:
                    ArenaStatic.ClearMatch();
                    break;
                case Screen.InGame:
                    Arena.GameArena.State = ArenaState.Aiming;
                    MusicPlay(InGameMusic);
                    break;
                case Screen.BattleResults:
                    MusicPlay(ResultsMusic);
                    break;
            }
        }

        /// <summary>
        /// Runs for the outgoing screen, and only on a NextScreen switch. Leaving play or pause
        /// puts the arena back to waiting for players, and leaving the lobby plays the menu sound.
        /// </summary>
        public void Stop()
        {
            switch (Screen)
            {
                case Screen.InGame:
                case Screen.Pause:
                    Arena.GameArena.State = ArenaState.AwaitingPlayers;
                    break;
                case Screen.GameLobby:
                    MenuSoundPlay();
                    break;
            }
        }

        public void MenuSoundPlay()
        {
            GravitasGame.SoundManager.Play(Sound.Warp);
        }

        /// <summary>
        /// Lowers volume by a fixed 0.05 per call, whatever the elapsed time, so a fade from 1.0
        /// takes about 20 Updates and one from 0.8 about 16. At zero it starts nextSong at its full
        /// target level with no fade-in. Results music plays once and other songs loop; in-game
        /// music plays at 0.8 and the rest at 1.0.
        /// </summary>
        public void MusicUpdate(float elapsed)
        {
            if (fadeMusic)
            {
                volume -= 0.05f;
                if (volume <= 0.0f)
                {
                    MediaPlayer.Stop();
                    MediaPlayer.Play(nextSong);
                    if (nextSong == ResultsMusic)
                        MediaPlayer.IsRepeating = false;
                    else
                        MediaPlayer.IsRepeating = true;

                    if (nextSong == InGameMusic)
                        volume = 0.8f;
                    else
                        volume = 1.0f;
                    fadeMusic = false;
                }
                // Set on every fade frame, including the one where the new song starts, so the new
                // target volume takes effect at once.
                MediaPlayer.Volume = volume;
            }
        }

        /// <summary>
        /// Queues a song and starts a fade from the current volume. Asking for the song already
        /// queued or playing does nothing, so going from title to About and back keeps the menu
        /// music running without a restart. A second request during a fade replaces the queued
        /// song, and the fade carries on.
        /// </summary>
        public void MusicPlay(Song song)
        {
            if (nextSong == song)
                return;
            fadeMusic = true;
            nextSong = song;
        }

        /// <summary>
        /// Fires on A or Start on any pad, or on Enter or Space, only when no menu input was held
        /// last frame, and plays the menu sound. ButtonDown is refreshed only at the end of Update,
        /// so repeated calls within one frame all return the same result.
        /// </summary>
        public bool MenuConfirmation()
        {
            KeyboardState keyboard = Keyboard.GetState();
            if (!ButtonDown &&
                (IsButtonDown(Buttons.A) || IsButtonDown(Buttons.Start) || keyboard.IsKeyDown(Keys.Enter) || keyboard.IsKeyDown(Keys.Space)))
            {
                MenuSoundPlay();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same fresh-press rule applied to B, Back or Escape.
        /// </summary>
        public bool MenuBack()
        {
            KeyboardState keyboard = Keyboard.GetState();
            if (!ButtonDown && (IsButtonDown(Buttons.B) || IsButtonDown(Buttons.Back) || keyboard.IsKeyDown(Keys.Escape)))
            {
                MenuSoundPlay();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Start or Escape under the same fresh-press rule, without a sound.
        /// </summary>
        public bool MenuPause()
        {
            KeyboardState keyboard = Keyboard.GetState();
            return !ButtonDown && (IsButtonDown(Buttons.Start) || keyboard.IsKeyDown(Keys.Escape));
        }

        /// <summary>
        /// D-pad up, left stick above 0.4, the Up arrow or W. The other direction helpers follow
        /// the same pattern for their own direction.
        /// </summary>
        public bool MenuUp()
        {
            KeyboardState keyboard = Keyboard.GetState();
            return !ButtonDown && (IsButtonDown(Buttons.DPadUp) || IsButtonDown(Buttons.LeftThumbstickUp) || keyboard.IsKeyDown(Keys.Up) || keyboard.IsKeyDown(Keys.W));
        }

        public bool MenuDown()
        {
            KeyboardState keyboard = Keyboard.GetState();
            return !ButtonDown && (IsButtonDown(Buttons.DPadDown) || IsButtonDown(Buttons.LeftThumbstickDown) || keyboard.IsKeyDown(Keys.Down) || keyboard.IsKeyDown(Keys.S));
        }

        public bool MenuLeft()
        {
            KeyboardState keyboard = Keyboard.GetState();
            return !ButtonDown && (IsButtonDown(Buttons.DPadLeft) || IsButtonDown(Buttons.LeftThumbstickLeft) || keyboard.IsKeyDown(Keys.Left) || keyboard.IsKeyDown(Keys.A));
        }

        public bool MenuRight()
        {
            KeyboardState keyboard = Keyboard.GetState();
            return !ButtonDown && (IsButtonDown(Buttons.DPadRight) || IsButtonDown(Buttons.LeftThumbstickRight) || keyboard.IsKeyDown(Keys.Right) || keyboard.IsKeyDown(Keys.D));
        }

        /// <summary>
        /// True if any of the four pads reports the input, so menus accept every controller. Stick
        /// directions are not read as button flags; the Stick helpers test them against a 0.4
        /// threshold.
        /// </summary>
        public bool IsButtonDown(Buttons button)
        {
            switch (button)
            {
                case Buttons.LeftThumbstickLeft:
                    return StickLeft(InputManager.GamePadState(PlayerIndex.One)) ||
                        StickLeft(InputManager.GamePadState(PlayerIndex.Two)) ||
                        StickLeft(InputManager.GamePadState(PlayerIndex.Three)) ||
                        StickLeft(InputManager.GamePadState(PlayerIndex.Four));
                case Buttons.LeftThumbstickRight:
                    return StickRight(InputManager.GamePadState(PlayerIndex.One)) ||
                        StickRight(InputManager.GamePadState(PlayerIndex.Two)) ||
                        StickRight(InputManager.GamePadState(PlayerIndex.Three)) ||
                        StickRight(InputManager.GamePadState(PlayerIndex.Four));
                case Buttons.LeftThumbstickUp:
                    return StickUp(InputManager.GamePadState(PlayerIndex.One)) ||
                        StickUp(InputManager.GamePadState(PlayerIndex.Two)) ||
                        StickUp(InputManager.GamePadState(PlayerIndex.Three)) ||
                        StickUp(InputManager.GamePadState(PlayerIndex.Four));
                case Buttons.LeftThumbstickDown:
                    return StickDown(InputManager.GamePadState(PlayerIndex.One)) ||
                        StickDown(InputManager.GamePadState(PlayerIndex.Two)) ||
                        StickDown(InputManager.GamePadState(PlayerIndex.Three)) ||
                        StickDown(InputManager.GamePadState(PlayerIndex.Four));
                default:
                    return InputManager.GamePadState(PlayerIndex.One).IsButtonDown(button) ||
                        InputManager.GamePadState(PlayerIndex.Two).IsButtonDown(button) ||
                        InputManager.GamePadState(PlayerIndex.Three).IsButtonDown(button) ||
                        InputManager.GamePadState(PlayerIndex.Four).IsButtonDown(button);
            }
        }

        public bool StickLeft(GamePadState gp)
        {
            // Left stick X below -0.4, so -0.5 counts and -0.3 does not. A diagonal can satisfy
            // two directions at once.
            return gp.ThumbSticks.Left.X < -0.4f;
        }

        public bool StickRight(GamePadState gp)
        {
            return gp.ThumbSticks.Left.X > 0.4f;
        }

        public bool StickDown(GamePadState gp)
        {
            return gp.ThumbSticks.Left.Y < -0.4f;
        }

        public bool StickUp(GamePadState gp)
        {
            return gp.ThumbSticks.Left.Y > 0.4f;
        }

        /// <summary>
        /// Begins a menu batch with the fitted drawMatrix so menus draw in virtual coordinates.
        /// DrawMatrixCalculate, run from WindowSizeChanged, must have set the matrix first.
        /// </summary>
        public void SpriteBatchBeginMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.BeginSimpleWithAlpha(SpriteSortMode.Immediate, drawMatrix);
        }

        /// <summary>
        /// Prompt textures filled by Load; they are null until Load has run.
        /// </summary>
        public Texture2D ButtonGraphicA;
        public Texture2D ButtonGraphicB;
        public Texture2D ButtonGraphicX;
        public Texture2D ButtonGraphicY;
        public Texture2D ButtonGraphicKeyQ;
        public Texture2D ButtonGraphicKeyP;
        public Texture2D ButtonGraphicKeyL;
        public Texture2D ButtonGraphicKeyE;
        public Texture2D ButtonGraphicKeyZ;
        public Texture2D ButtonGraphicKeyCtrl;
        public Texture2D ButtonGraphicKeyShift;
        public Texture2D ButtonGraphicKeySpace;
        public Texture2D ButtonGraphicPlayerWasd;
        public Texture2D ButtonGraphicPlayerCursor;
        public Texture2D ButtonGraphicPlayerPad1;
        public Texture2D ButtonGraphicPlayerPad2;
        public Texture2D ButtonGraphicPlayerPad3;
        public Texture2D ButtonGraphicPlayerPad4;
    }
}
