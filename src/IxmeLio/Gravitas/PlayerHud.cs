namespace IxmeLio.Gravitas {
    using System.Text;
    using Xna;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Math = System.Math;
    
    /// <summary>
    /// Class representing the heads-up display for a given player
    /// </summary>
    public class PlayerHud : IPlayerHud {
        
        /// <summary>
        /// Drawing logic for each player's hud
        /// </summary>
        public struct HudDetails {
            
            /// <summary>
            /// Padding between sections
            /// </summary>
            public const int Padding = 2;
            
            /// <summary>
            /// Height of each powerBar piece
            /// </summary>
            public const int Height = 16;
            
            /// <summary>
            /// Margin between power bar and edge of hud
            /// </summary>
            public const int Margin = 2;
            
            /// <summary>
            /// Size of single warp indicator
            /// </summary>
            public const int SingleWarpSize = 8;
            
            /// <summary>
            /// 8px width allocated per warp, 10px including padding
            /// </summary>
            public const int WarpSize = 80;
            
            /// <summary>
            /// Line height used for hints
            /// </summary>
            public const int LineHeight = 16;
            
            /// <summary>
            /// Height of hint area if it displays over two lines
            /// </summary>
            public int ExtraHeight;
            
            /// <summary>
            /// Hints relating to button presses for this player available at present
            /// </summary>
            public string[] HintStrings;
            
            /// <summary>
            /// Graphical ui for button hints
            /// </summary>
            public Texture2D[] HintGraphics;
            
            /// <summary>
            /// Number of button hints to display
            /// </summary>
            public int Hints;
            
            /// <summary>
            /// Represents the full length and width of the power bar outer area
            /// </summary>
            public Rectangle PowerBarOuter;
            
            /// <summary>
            /// Represents the full length and width of the power bar inner area
            /// </summary>
            public Rectangle PowerBarInner;
            
            /// <summary>
            /// Represents the player's current power level
            /// </summary>
            public Rectangle PowerBarPower;
            
            /// <summary>
            /// Track when ship's arena state changes and the whole of the hud needs updating
            /// </summary>
            public ShipArenaState LastState;
            
            /// <summary>
            /// Icon based on player index and whether player is joypad or keyboard
            /// </summary>
            public Texture2D PlayerIcon;

            /// <summary>
            /// Calculate infrequent updates (button hints, player icon for input type)
            /// </summary>
            /// <param name="p">Player for which to calculate the hud</param>
            /// <param name="rect">The full area available for the hud</param>
            public void CalculateAll(Player p, Rectangle rect) {
                // Create power bars and button hints
                if (HintStrings == null) HintStrings = new string[4];
                if (HintGraphics == null) HintGraphics = new Texture2D[4];

                ExtraHeight = 20;

                if (!Arena.GameArena.ArenaSettings.FiringAllowed) {
                    Hints = 0;
                } else {

                    // Fire (Always available)
                    HintStrings[0] = Strings.Fire;
                    if (p.IsKeyboard && p.KeyboardIndex == 0)
                        HintGraphics[0] = GravitasGame.ScreenManager.ButtonGraphicKeySpace;
                    else if (p.IsKeyboard && p.KeyboardIndex == 1)
                        HintGraphics[0] = GravitasGame.ScreenManager.ButtonGraphicKeyCtrl;
                    else HintGraphics[0] = GravitasGame.ScreenManager.ButtonGraphicA;
                    Hints = 1;

                    // Fire and warp (Available from 4)
                    if (p.WarpCount >= Ship.FireAndWarp) {
                        if (PlayerHud.HudWidth == HudWidthFull)
                            HintStrings[Hints] = Strings.Fire_and_Warp;
                        else HintStrings[Hints] = Strings.Fire_Warp;
                        if (p.IsKeyboard && p.KeyboardIndex == 0)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyQ;
                        else if (p.IsKeyboard && p.KeyboardIndex == 1)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyP;
                        else HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicX;
                        Hints++;
                    }

                    // Warp (Available from 2)
                    if (p.WarpCount >= Ship.NormalWarp) {
                        HintStrings[Hints] = Strings.Warp;
                        if (p.IsKeyboard && p.KeyboardIndex == 0)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyE;
                        else if (p.IsKeyboard && p.KeyboardIndex == 1)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyShift;
                        else HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicB;
                        Hints++;
                    }

                    // Multi-shot (Available from 3)
                    if (p.WarpCount >= Ship.TripleFire) {
                        HintStrings[Hints] = Strings.Triple_Shot;
                        if (p.IsKeyboard && p.KeyboardIndex == 0)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyZ;
                        else if (p.IsKeyboard && p.KeyboardIndex == 1)
                            HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicKeyL;
                        else HintGraphics[Hints] = GravitasGame.ScreenManager.ButtonGraphicY;
                        Hints++;
                    }
                    if (Hints > 2) ExtraHeight += HudDetails.LineHeight;
                }

                // Player icon
                if (p.IsKeyboard) {

                    // This player is a keyboard player
                    if (p.KeyboardIndex == 0)
                        PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerWasd;
                    else PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerCursor;

                } else {

                    // This is a joypad player
                    switch (p.PlayerIndex) {
                        case PlayerIndex.One: PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerPad1; break;
                        case PlayerIndex.Two: PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerPad2; break;
                        case PlayerIndex.Three: PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerPad3; break;
                        case PlayerIndex.Four: PlayerIcon = GravitasGame.ScreenManager.ButtonGraphicPlayerPad4; break;
                    }

                }

                PowerBarOuter = rect;
                PowerBarOuter.Width = ((HudWidth - (2*Margin) - (2*Margin) - Padding) - WarpSize + 2);
                PowerBarOuter.Height = 14;
                PowerBarOuter.X += ((rect.Width - PowerBarOuter.Width) - (2*Margin));
                PowerBarOuter.Y += 26;
                PowerBarInner = PowerBarOuter;
                PowerBarInner.Width -= 4;
                PowerBarInner.Height -= 4;
                PowerBarInner.X += 2;
                PowerBarInner.Y += 2;

                if (p.Ship != null)
                {
                    LastState = p.Ship.ArenaState;
                    CalculatePower(p);
                }
            }

            /// <summary>
            /// Update the power hud to a new level
            /// </summary>
            /// <param name="p">Player to calculate</param>
            public void CalculatePower(Player p)
            {
                PowerBarPower = PowerBarOuter;
                PowerBarPower.Width = (int) (PowerBarPower.Width*p.Ship.Power);
            }
        }

        
        public static int HudWidth = HudWidthFull;

        /// <summary>
        /// Full hud width, used for one and two player
        /// </summary>
        public const int HudWidthFull = 220;

        /// <summary>
        /// Condensed hud width, used when more than two players
        /// </summary>
        public const int HudWidthCondensed = 144;

        /// <summary>
        /// Height of hud
        /// </summary>
        public const int HudHeight = 66;

        /// <summary>
        /// Max height of hud
        /// </summary>
        public static int HudHeightMax { get { return 110; } }
        
        /// <summary>
        /// Player whose hud we are drawing
        /// </summary>
        protected Player player;

        /// <summary>
        /// Position of hud
        /// </summary>
        protected HudPosition position;

        /// <summary>
        /// Position of hud's x
        /// </summary>
        protected int drawX;

        /// <summary>
        /// Justification of hud name text
        /// </summary>
        protected Justify drawJustification;

        /// <summary>
        /// State of ship as being drawn
        /// </summary>
        protected StringBuilder state = new StringBuilder("", 12);

        /// <summary>
        /// Drawing logic for each player's hud
        /// </summary>
        protected HudDetails hud = new HudDetails();

        /// <summary>
        /// Determine the hud position
        /// </summary>
        protected Rectangle rect;

        /// <summary>
        /// Progress of the hints fading in/out
        /// </summary>
        protected float transition = 0;

        /// <summary>
        /// Whether to show hints for player
        /// </summary>
        protected bool showHints = false;

        /// <summary>
        /// Scale for transitioning hints
        /// </summary>
        protected Vector2 scale;

        /// <summary>
        /// If we need to update things
        /// </summary>
        protected bool updateRequired = false;
        
        public PlayerHud(Player player) {
            this.player = player;

            HudPositionUpdate();
        }
        
        /// <summary>
        /// Update logic to recalculate our hud position
        /// </summary>
        public void WindowSizeChanged() {
            HudPositionUpdate();
        }

        /// <summary>
        /// Decide on the full width of the hud
        /// </summary>
        protected static void hudWidthUpdate()
        {
            int players = GravitasGame.PlayerManager.Players.Count;
            if (players * HudWidthFull + Graphics.TitleSafeArea.X > Graphics.HudTitleSafeArea.Right)
                PlayerHud.HudWidth = HudWidthCondensed;
            else
                PlayerHud.HudWidth = HudWidthFull;

        }

        /// <summary>
        /// Recalculate player hud on screen location logic based
        /// on number of people playing
        /// </summary>
        public void HudPositionUpdate()
        {
            // Calculate available hud width
            hudWidthUpdate();

            // Variables
            rect.Width = HudWidth;
            rect.Height = HudHeight;

            int players = GravitasGame.PlayerManager.Players.Count;
            int index = this.player.PlayerManagerIndex;
            int availableWidth = Graphics.HudTitleSafeArea.Width - (players*HudWidth);

            /* 1 Player: Left hand side of screen
             * 2 Players: Fill left and right side of screen
             * 3 Players: Fill left, centre and right of screen
             * 4 Players: Spread evenly across the top of screen */

            // Single player
            if (players == 1)
            {
                this.drawX = Graphics.TitleSafeArea.X;
                rect.Y = Graphics.TitleSafeArea.Y;
                rect.X = drawX;
            } else 
            {
                // Multiple players
                int spacer = availableWidth / (players-1);

                drawX = (Graphics.HudTitleSafeArea.X) + (index * (HudWidth + spacer));

                drawJustification = Justify.TopLeft;
                
                rect.Y = Graphics.HudTitleSafeArea.Y;
                rect.X = drawX;
            }

            UpdateAll();
        }

        /// <summary>
        /// Update scale and state strings
        /// </summary>
        /// <param name="elapsed">Elapsed time</param>
        public void Update(float elapsed) {
            // Recalculate hints for game
            if (this.updateRequired) {
                this.updateRequired = false;
                HudPositionUpdate();
            }

            state.Length = 0;
            switch (this.player.Ship.ArenaState) {
                case ShipArenaState.Aiming:
                    state.Append(Strings.Aiming);
                    break;
                case ShipArenaState.ReadyToFire:
                    case ShipArenaState.ReadyToWarp:
                    case ShipArenaState.ReadyToFireAndWarp:
                    state.Append(Strings.Ready);
                    break;
                case ShipArenaState.Firing:
                    state.Append(Strings.Firing);
                    break;
                case ShipArenaState.ReadyToPass:
                    state.Append(Strings.Time_out);
                    break;
                case ShipArenaState.Inactive:
                case ShipArenaState.Exploding:
                    state.Append(Strings.Destroyed);
                    break;
            }

            // Update hints
            if (this.player.Ship != null && this.player.Ship.ArenaState == ShipArenaState.Aiming) {
                this.showHints = true;
                if (transition < 1)
                    transition += 2*elapsed;
                if (transition > 1) {
                    transition = 1;
                    return;
                }
            } else {
                this.showHints = false;
                if (transition > 0)
                    transition -= 2*elapsed;
                if (transition < 0)
                    transition = 0;
            }
        }

        /// <summary>
        /// Update the player hud
        /// </summary>
        public void UpdateAll() {
            this.hud.CalculateAll(this.player, this.rect);
        }

        /// <summary>
        /// Update only the power state aspect of the hud
        /// </summary>
        public void UpdatePower() {
            this.hud.CalculatePower(this.player);
        }
        
        /// <summary>
        /// Draw states and hints for player
        /// </summary>
        /// <param name="spriteBatch">Current Spritebatch</param>
        public void Draw(SpriteBatch spriteBatch) {
            
            // Hud area
            Rectangle dest = rect;
            
            // Check the power, as we should always update the powerbar drawing
            // but only need to recalculate it when the state changes
            const int noPowerHintsSlide = 48;
            Rectangle power = rect;
            if (this.hud.LastState!=this.player.Ship.ArenaState) {
                if (this.transition<=0 || this.transition>=1)
                    this.UpdateAll();
            }

            // Hints
            if (this.transition > 0.05f)
            {
            int slide = 0;
            if (PlayerHud.HudWidth == PlayerHud.HudWidthCondensed && 
                this.hud.Hints > 3) slide = -3;

            Rectangle hints = new Rectangle(
                rect.X, 
                (int) (dest.Y + noPowerHintsSlide*this.transition), 
                dest.Width,
                (2*PlayerHud.HudDetails.Height)
                + this.hud.ExtraHeight
                - (4*PlayerHud.HudDetails.Padding));

            int hintsTextY = hints.Y + PlayerHud.HudDetails.Margin + HudDetails.LineHeight
                             + (2*HudDetails.Padding);

            Justify hintsJustification = Justify.TopLeft;

            GravitasGame.ScreenManager.BackgroundSmall.Draw(spriteBatch,
                hints.X - PlayerHud.HudDetails.Padding, hints.Y,
                hints.Width + (2*PlayerHud.HudDetails.Padding),
                hints.Height,
                this.player.Color);

            spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFontSmall,
                hints.X + 6 + Math.Abs(HudDetails.LineHeight) + (2*PlayerHud.HudDetails.Padding) + slide, hintsTextY,
                this.hud.HintStrings[0], Color.LightGray, hintsJustification);

            spriteBatch.Draw(this.hud.HintGraphics[0],
                MathExtra.SafeSquare(hints.X + 6 + 1 + slide, hintsTextY + 1,
                Math.Abs(PlayerHud.HudDetails.LineHeight)),
                Color.White);

            if (this.hud.Hints > 1)
            {
                spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFontSmall,
                    hints.X + 6 + ((2 * hints.Width) / 5) + Math.Abs(HudDetails.LineHeight) + (2*PlayerHud.HudDetails.Padding) + slide, hintsTextY,
                    this.hud.HintStrings[1], Color.LightGray, hintsJustification);

                spriteBatch.Draw(this.hud.HintGraphics[1],
                    MathExtra.SafeSquare(
                    hints.X + ((2 * hints.Width) / 5) + 6 + 1+ slide, hintsTextY + 1,
                    Math.Abs(PlayerHud.HudDetails.LineHeight)),
                    Color.White);
            }

            if (this.hud.Hints > 2)
            {
                spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFontSmall,
                    hints.X + 6 + Math.Abs(HudDetails.LineHeight) + (2*PlayerHud.HudDetails.Padding) + slide, hintsTextY + Math.Abs(HudDetails.LineHeight),
                    this.hud.HintStrings[2], Color.LightGray, hintsJustification);
                spriteBatch.Draw(this.hud.HintGraphics[2],
                    MathExtra.SafeSquare(hints.X + 6 + 1 + slide, hintsTextY + Math.Abs(HudDetails.LineHeight) + 1,
                    Math.Abs(PlayerHud.HudDetails.LineHeight)),
                    Color.White);
            }

            if (this.hud.Hints > 3)
            {
                spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFontSmall,
                    hints.X + 6 + ((2 * hints.Width) / 5) + Math.Abs(HudDetails.LineHeight) + (2*PlayerHud.HudDetails.Padding) + slide, hintsTextY + Math.Abs(HudDetails.LineHeight),
                    this.hud.HintStrings[3], Color.LightGray, hintsJustification);
                spriteBatch.Draw(this.hud.HintGraphics[3],
                    MathExtra.SafeSquare(
                    hints.X + ((2 * hints.Width) / 5) + 6 + 1 + slide, hintsTextY + Math.Abs(HudDetails.LineHeight) + 1,
                    Math.Abs(PlayerHud.HudDetails.LineHeight)), 
                    Color.White);

            }
            }

            // Player background
            GravitasGame.ScreenManager.BackgroundSmall.Draw(spriteBatch,
                    dest.X - PlayerHud.HudDetails.Padding, dest.Y - PlayerHud.HudDetails.Padding,
                    dest.Width + (2*PlayerHud.HudDetails.Padding),
                    dest.Height + (2*PlayerHud.HudDetails.Padding),
                    this.player.Color);
            
            // Warp indicators
            for (int i = 0; i < Ship.MaxWarp; i++) {
                power = new Rectangle(
                    rect.X + HudDetails.Margin + 2 + (HudDetails.SingleWarpSize + 2)*i,
                    this.hud.PowerBarPower.Y,
                    PlayerHud.HudDetails.SingleWarpSize,
                    this.hud.PowerBarPower.Height);

                spriteBatch.Draw(
                    GravitasGame.ScreenManager.Flat,
                    power,
                    this.player.Ship.Color);

                // Blank out unavailable warps
                if (i >= this.player.WarpCount) {
                    power.Height -= 4;
                    power.Width -= 4;
                    power.X += 2;
                    power.Y += 2;
                    spriteBatch.Draw(
                        GravitasGame.ScreenManager.Flat,
                        power,
                        Color.Black);
                }
            }

            // Power
            spriteBatch.Draw(
                GravitasGame.ScreenManager.Flat,
                this.hud.PowerBarOuter,
                this.player.Ship.Color);
            spriteBatch.Draw(
                GravitasGame.ScreenManager.Flat,
                this.hud.PowerBarInner,
                Color.Black);

            spriteBatch.Draw(
                GravitasGame.ScreenManager.Flat,
                this.hud.PowerBarPower,
                this.player.Ship.Color);
            
            // Player and numbers
            spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont,
                rect.X + 3 + HudDetails.Margin + 2, rect.Y,
                this.player.Name, Color.LightGray, Justify.TopLeft);
            spriteBatch.DrawInt32(GravitasGame.ScreenManager.HudFont,
                this.player.Score,
                new Vector2(rect.X + HudDetails.Margin + 2 + (2+1), rect.Y + 40),
                Color.LightGray);

            spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont,
                    rect.X + rect.Width - HudDetails.Margin - 2 - 2, rect.Y + 3 + rect.Height - HudDetails.Margin - 2,
                state, Color.LightGray, Justify.BottomRight);
            
            // Player icon
            var iconDest = new Rectangle(
                dest.X + dest.Width - 30 - (2*HudDetails.Padding),
                dest.Y + 3,
                30,
                20);
            
            spriteBatch.Draw(this.hud.PlayerIcon, iconDest, Color.White);

        }
    }
}
