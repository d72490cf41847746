/*
 * Lets the player pick match rules, each stored as an index into a fixed table of values, and
 * turns them into a new MatchSettings when the match starts. Update handles one menu input per
 * call: up and down move the highlight through a fixed cycle of rows, and left and right step the
 * highlighted row's index with wraparound. After every left or right step, and once in the
 * constructor, checkValidOptions corrects indices the current player count, game mode or trial
 * mode rule out. Draw calls toggleItemDraw for each row, and that lays out a row of option cells;
 * drawSelectionRect and isSelected shade the cell matching the stored index.
 */
namespace IxmeLio.Gravitas
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using IxmeLio.Xna;

    public class MatchOptionsScreen
    {
        protected ScreenManager screenManager;
        /// <summary>
        /// Each SelectionLimit counts the cells in its row: one "None" cell at index 0 plus one per
        /// value, so 6 here for five score values.
        /// </summary>
        protected const int scoreLimitSelectionLimit = 6;
        /// <summary>
        /// Index 0 means no score limit; index n from 1 to 5 picks scoreLimitValues[n - 1]. Starts
        /// at 0.
        /// </summary>
        protected int scoreLimitSelection;
        protected bool gravityMapSelection;
        protected readonly int[] scoreLimitValues = { 10, 20, 30, 50, 100 };
        protected const int roundLimitSelectionLimit = 6;
        /// <summary>
        /// Starts at 1, which maps to roundLimitValues[0], a five-round limit.
        /// </summary>
        protected int roundLimitSelection = 1;
        protected readonly int[] roundLimitValues = { 5, 10, 20, 30, 50 };
        protected const int timeLimitSelectionLimit = 6;
        /// <summary>
        /// Starts at 2, which maps to timeLimitValues[1] (600000), shown as "10 mins".
        /// </summary>
        protected int timeLimitSelection = 2;
        /// <summary>
        /// Starts at 4, the last cell, which maps to shotTimeLimitValues[3] (30000), shown as "30
        /// secs".
        /// </summary>
        protected int shotTimeLimitSelection = 4;
        /// <summary>
        /// The values are milliseconds and match the labels in the string array at the same index:
        /// 5 × 60 × 1000 = 300000 for "5 mins".
        /// </summary>
        protected readonly int[] timeLimitValues = { 300000, 600000, 1200000, 1800000, 3600000 };
        protected readonly string[] timeLimitValuesString = { "5 mins", "10 mins", "20 mins", "30 mins", "1 hour" };
        /// <summary>
        /// Only five cells here, because there are four shot-time values plus "None".
        /// </summary>
        protected const int shotTimeLimitSelectionLimit = 5;
        protected readonly int[] shotTimeLimitValues = { 5000, 10000, 20000, 30000 };
        protected readonly string[] shotTimeLimitValuesString = { "5 secs", "10 secs", "20 secs", "30 secs" };
        protected bool aimLineSelection = true;
        protected const int aiPlayersSelectionLimit = 6;
        /// <summary>
        /// The index is the AI player count itself (0 to 5), with no table lookup. It starts at 2.
        /// </summary>
        protected int aiPlayersSelection = 2;

        public MatchOptionsScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            // Runs with direction 0 so the initial indices are corrected before the first draw.
            // For example, a lone player in Battle mode gets at least one AI player.
            this.checkValidOptions(0);
        }

        /// <summary>
        /// Inputs are checked in a fixed order (back, up, down, left, right, confirm), and each
        /// handled input returns at once, so at most one action happens per call.
        /// </summary>
        public void Update()
        {
            if (this.screenManager.MenuBack())
            {
                // Back sets ReturnScreen on the global ScreenManager, not NextScreen, and leaves
                // every selection as it is.
                GravitasGame.ScreenManager.ReturnScreen = Screen.GameLobby;
                return;
            }
            if (this.screenManager.MenuUp())
            {
                // Rows form a loop: aim line, score, round, time, shot time, AI players, start,
                // then back to aim line. Up walks it backwards and down walks it forwards.
                switch (this.screenManager.SelectedItem)
                {
                    case MenuItem.MatchOptionAimLine:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionsScreenStart;
                        break;
                    case MenuItem.MatchOptionGravityMap:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionAimLine;
                        break;
                    case MenuItem.MatchOptionScoreLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionAimLine;
                        break;
                    case MenuItem.MatchOptionRoundLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionScoreLimit;
                        break;
                    case MenuItem.MatchOptionTimeLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionRoundLimit;
                        break;
                    case MenuItem.MatchOptionShotTimeLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionTimeLimit;
                        break;
                    case MenuItem.MatchOptionAIPlayers:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionShotTimeLimit;
                        break;
                    case MenuItem.MatchOptionsScreenStart:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionAIPlayers;
                        break;
                }
                return;
            }
            if (this.screenManager.MenuDown())
            {
                switch (this.screenManager.SelectedItem)
                {
                    case MenuItem.MatchOptionAimLine:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionScoreLimit;
                        break;
                    case MenuItem.MatchOptionGravityMap:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionScoreLimit;
                        break;
                    case MenuItem.MatchOptionScoreLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionRoundLimit;
                        break;
                    case MenuItem.MatchOptionRoundLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionTimeLimit;
                        break;
                    case MenuItem.MatchOptionTimeLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionShotTimeLimit;
                        break;
                    case MenuItem.MatchOptionShotTimeLimit:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionAIPlayers;
                        break;
                    case MenuItem.MatchOptionAIPlayers:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionsScreenStart;
                        break;
                    case MenuItem.MatchOptionsScreenStart:
                        this.screenManager.SelectedItem = MenuItem.MatchOptionAimLine;
                        break;
                }
                return;
            }
            if (this.screenManager.MenuLeft())
            {
                switch (this.screenManager.SelectedItem)
                {
                    case MenuItem.MatchOptionScoreLimit:
                        // Adding limit - 1 before the modulo keeps the result non-negative,
                        // because C# % keeps the sign of a negative left operand. From 0 this
                        // gives (0 + 6 - 1) % 6 = 5, wrapping to the last cell.
                        this.scoreLimitSelection = (this.scoreLimitSelection + scoreLimitSelectionLimit - 1) % scoreLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionRoundLimit:
                        this.roundLimitSelection = (this.roundLimitSelection + roundLimitSelectionLimit - 1) % roundLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionTimeLimit:
                        this.timeLimitSelection = (this.timeLimitSelection + timeLimitSelectionLimit - 1) % timeLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionShotTimeLimit:
                        this.shotTimeLimitSelection = (this.shotTimeLimitSelection + shotTimeLimitSelectionLimit - 1) % shotTimeLimitSelectionLimit;
                        break;
                    // Booleans have two states, so left and right both just toggle.
                    case MenuItem.MatchOptionAimLine:
                        this.aimLineSelection = !this.aimLineSelection;
                        break;
                    case MenuItem.MatchOptionGravityMap:
                        this.gravityMapSelection = !this.gravityMapSelection;
                        break;
                    case MenuItem.MatchOptionAIPlayers:
                        this.aiPlayersSelection = (this.aiPlayersSelection + aiPlayersSelectionLimit - 1) % aiPlayersSelectionLimit;
                        break;
                }
                // Passing -1 tells checkValidOptions the user moved left, so a forbidden zero is
                // skipped towards the top of the range rather than the bottom.
                this.checkValidOptions(-1);
                return;
            }
            if (this.screenManager.MenuRight())
            {
                switch (this.screenManager.SelectedItem)
                {
                    case MenuItem.MatchOptionScoreLimit:
                        // Wraps forward: from the last index, (5 + 1) % 6 = 0 lands on "None".
                        this.scoreLimitSelection = (this.scoreLimitSelection + 1) % scoreLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionRoundLimit:
                        this.roundLimitSelection = (this.roundLimitSelection + 1) % roundLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionTimeLimit:
                        this.timeLimitSelection = (this.timeLimitSelection + 1) % timeLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionShotTimeLimit:
                        this.shotTimeLimitSelection = (this.shotTimeLimitSelection + 1) % shotTimeLimitSelectionLimit;
                        break;
                    case MenuItem.MatchOptionAimLine:
                        this.aimLineSelection = !this.aimLineSelection;
                        break;
                    case MenuItem.MatchOptionGravityMap:
                        this.gravityMapSelection = !this.gravityMapSelection;
                        break;
                    case MenuItem.MatchOptionAIPlayers:
                        this.aiPlayersSelection = (this.aiPlayersSelection + 1) % aiPlayersSelectionLimit;
                        break;
                }
                this.checkValidOptions(1);
                return;
            }
            // Confirmation starts the match whatever row is highlighted, not only from the start
            // item.
            if (this.screenManager.MenuConfirmation())
            {
                // The arena is cleared and a fresh MatchSettings is built, so no setting from an
                // earlier match carries over; any limit left at "None" keeps the new object's
                // default.
                Arena.GameArena.Clear();
                ArenaStatic.MatchSettings = new MatchSettings();
                ArenaStatic.MatchSettings.EnableAimLine = this.aimLineSelection;
                ArenaStatic.MatchSettings.AllowGravityMap = this.gravityMapSelection;
                ArenaStatic.MatchSettings.AIPlayers = this.aiPlayersSelection;
                // An index of 0 ("None") skips the assignment; otherwise the index is shifted down
                // by one into the value table. For example, index 3 sets a score limit of
                // scoreLimitValues[2] = 30.
                if (this.scoreLimitSelection != 0)
                {
                    ArenaStatic.MatchSettings.ScoreLimit = this.scoreLimitValues[this.scoreLimitSelection - 1];
                }
                if (this.roundLimitSelection != 0)
                {
                    ArenaStatic.MatchSettings.RoundLimit = this.roundLimitValues[this.roundLimitSelection - 1];
                }
                if (this.timeLimitSelection != 0)
                {
                    ArenaStatic.MatchSettings.TimeLimit = this.timeLimitValues[this.timeLimitSelection - 1];
                }
                if (this.shotTimeLimitSelection != 0)
                {
                    ArenaStatic.MatchSettings.ShotTimeLimit = this.shotTimeLimitValues[this.shotTimeLimitSelection - 1];
                }
                // All settings are filled in before StartMatch is called, and only then is the
                // in-game screen requested.
                ArenaStatic.StartMatch();
                GravitasGame.ScreenManager.NextScreen = Screen.InGame;
            }
        }

        /// <summary>
        /// Enforces two rules after any change. With one player or fewer in Battle mode, the AI
        /// count may not be 0: moving left from 1 lands on 5, and moving right from 5 (wrapping to
        /// 0) or the constructor's 0 lands on 1. In trial mode the score, time and shot-time limits
        /// are forced to "None" and the round limit to index 1 (five rounds). The rule runs after
        /// every step, so left or right on those rows never sticks.
        /// </summary>
        protected void checkValidOptions(int direction)
        {
            if (GravitasGame.PlayerManager.Players.Count <= 1 && Arena.GameArena.GameMode == GameMode.Battle && this.aiPlayersSelection < 1)
            {
                if (direction == -1)
                {
                    this.aiPlayersSelection = 5;
                }
                else
                {
                    this.aiPlayersSelection = 1;
                }
            }
            if (GravitasGame.Instance.IsTrialMode())
            {
                this.scoreLimitSelection = 0;
                this.roundLimitSelection = 1;
                this.timeLimitSelection = 0;
                this.shotTimeLimitSelection = 0;
            }
        }

        /// <summary>
        /// Six rows start at y 225 and are spaced 112 apart. After the loop y is 897, which places
        /// the trial notice just below the AI players row.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            var y = 225;
            this.screenManager.SpriteBatchBeginMenu(spriteBatch);
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionAimLine, y);
            y += 112;
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionScoreLimit, y);
            y += 112;
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionRoundLimit, y);
            y += 112;
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionTimeLimit, y);
            y += 112;
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionShotTimeLimit, y);
            y += 112;
            this.toggleItemDraw(spriteBatch, MenuItem.MatchOptionAIPlayers, y);
            y += 112;
            // The heading is drawn after the rows but at y 0, so this order does not change the
            // layout.
            spriteBatch.TextDrawJustified(this.screenManager.HeadingFont, 960f, 0f, Strings.Match_Options, ScreenManager.GalaxiaBrightColor, Justify.Center);
            if (GravitasGame.Instance.IsTrialMode())
            {
                spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 960f, y, Strings._trial_match_options, ScreenManager.GalaxiaBrightColor, Justify.Center);
            }
            this.screenManager.MenuItemDraw(spriteBatch, MenuItem.MatchOptionsScreenStart, ScreenManager.MenuBottom);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws one option row: the label at x 100, then cells starting at x 550. The full row
        /// band runs from x 90 to DEV_WIDTH - 90 with height 90, beginning 15 above the text
        /// baseline y.
        /// </summary>
        protected void toggleItemDraw(SpriteBatch spriteBatch, MenuItem item, int y)
        {
            var rect = Rectangle.Empty;
            rect.Y = y - 15;
            rect.Height = 90;
            rect.X = 90;
            rect.Width = Graphics.DEV_WIDTH - rect.X * 2;
            // In trial mode the four limit rows count as disabled, because checkValidOptions pins
            // their values.
            var disabled = GravitasGame.Instance.IsTrialMode() && (item == MenuItem.MatchOptionRoundLimit || item == MenuItem.MatchOptionTimeLimit || item == MenuItem.MatchOptionScoreLimit || item == MenuItem.MatchOptionShotTimeLimit);
            bool rowSelected;
            Color textColor;
            Color selectionTextColor;
            // The highlighted row gets a GalaxiaColor band behind it and lighter text; other rows
            // use gray text with no band.
            if (item == this.screenManager.SelectedItem)
            {
                textColor = Color.LightGray;
                this.screenManager.BackgroundSolid.Draw(spriteBatch, rect.X, rect.Y, rect.Width, rect.Height, ScreenManager.GalaxiaColor);
                rowSelected = true;
            }
            else
            {
                textColor = Color.Gray;
                rowSelected = false;
            }
            // In disabled rows the value cells use black on the highlighted band or a dark gray
            // otherwise, so they read as inactive.
            if (disabled)
            {
                if (rowSelected)
                {
                    selectionTextColor = Color.Black;
                }
                else
                {
                    selectionTextColor = new Color(60, 60, 60);
                }
                textColor = Color.Gray;
            }
            else
            {
                selectionTextColor = textColor;
            }
            // The band is narrowed into one cell: the width left after removing 462 is split six
            // ways, and the cell is inset 6 pixels top and bottom (height 78). Each later cell is
            // placed by adding rect.Width to rect.X.
            rect.Width = (rect.Width - 462) / 6;
            rect.Height = rect.Height - 12;
            rect.Y = rect.Y + 6;
            rect.X = 550;
            switch (item)
            {
                case MenuItem.MatchOptionAimLine:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Enable_aim_line, textColor, Justify.Left);
                    // For booleans, cell 1 is "Yes" and comes first, and cell 0 is "No", matching
                    // isSelected's rule that selection 1 means true.
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.Yes, textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.No, textColor, Justify.Left);
                    break;
                case MenuItem.MatchOptionGravityMap:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Allow_gravity_map, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.Yes, textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.No, textColor, Justify.Left);
                    break;
                case MenuItem.MatchOptionScoreLimit:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Score_limit, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.None, textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    // Only the first score value is drawn 6 pixels into its cell; every other
                    // value starts 12 pixels in.
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.scoreLimitValues[0], new Vector2(rect.X + 6, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 2, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.scoreLimitValues[1], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 3, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.scoreLimitValues[2], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 4, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.scoreLimitValues[3], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 5, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.scoreLimitValues[4], new Vector2(rect.X + 12, y), selectionTextColor);
                    break;
                case MenuItem.MatchOptionRoundLimit:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Round_limit, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.None, selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.roundLimitValues[0], new Vector2(rect.X + 12, y), textColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 2, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.roundLimitValues[1], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 3, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.roundLimitValues[2], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 4, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.roundLimitValues[3], new Vector2(rect.X + 12, y), selectionTextColor);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 5, rect);
                    spriteBatch.DrawInt32(this.screenManager.MenuInfoFont, this.roundLimitValues[4], new Vector2(rect.X + 12, y), selectionTextColor);
                    break;
                case MenuItem.MatchOptionTimeLimit:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Time_limit, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.None, textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.timeLimitValuesString[0], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 2, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.timeLimitValuesString[1], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 3, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.timeLimitValuesString[2], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 4, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.timeLimitValuesString[3], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 5, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.timeLimitValuesString[4], selectionTextColor, Justify.Left);
                    break;
                case MenuItem.MatchOptionShotTimeLimit:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.Shot_time_limit, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.None, textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.shotTimeLimitValuesString[0], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 2, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.shotTimeLimitValuesString[1], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 3, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.shotTimeLimitValuesString[2], selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 4, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, this.shotTimeLimitValuesString[3], selectionTextColor, Justify.Left);
                    break;
                case MenuItem.MatchOptionAIPlayers:
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, 100f, y, Strings.AI_Players, textColor, Justify.Left);
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 0, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, Strings.None, selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 1, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, "1", textColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 2, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, "2", selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 3, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, "3", selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 4, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, "4", selectionTextColor, Justify.Left);
                    rect.X = rect.X + rect.Width;
                    this.drawSelectionRect(spriteBatch, rowSelected, item, 5, rect);
                    spriteBatch.TextDrawJustified(this.screenManager.MenuInfoFont, rect.X + 12, y, "5", selectionTextColor, Justify.Left);
                    break;
            }
        }

        /// <summary>
        /// Shades only the cell whose index matches the stored value. It uses black on the
        /// highlighted row, to stand out from that row's GalaxiaColor band, and GalaxiaColor on
        /// other rows.
        /// </summary>
        protected void drawSelectionRect(SpriteBatch spriteBatch, bool rowSelected, MenuItem item, int selection, Rectangle rect)
        {
            if (this.isSelected(item, selection))
            {
                if (rowSelected)
                {
                    this.screenManager.BackgroundSolid.Draw(spriteBatch, rect.X, rect.Y, rect.Width, rect.Height, Color.Black);
                    return;
                }
                this.screenManager.BackgroundSolid.Draw(spriteBatch, rect.X, rect.Y, rect.Width, rect.Height, ScreenManager.GalaxiaColor);
            }
        }

        /// <summary>
        /// Index rows compare the cell index directly. Boolean rows treat cell 1 as true and cell 0
        /// as false, so exactly one of the two cells matches. Any other item returns false, so no
        /// cell is shaded.
        /// </summary>
        protected bool isSelected(MenuItem item, int selection)
        {
            switch (item)
            {
                case MenuItem.MatchOptionScoreLimit:
                    return selection == this.scoreLimitSelection;
                case MenuItem.MatchOptionRoundLimit:
                    return selection == this.roundLimitSelection;
                case MenuItem.MatchOptionTimeLimit:
                    return selection == this.timeLimitSelection;
                case MenuItem.MatchOptionShotTimeLimit:
                    return selection == this.shotTimeLimitSelection;
                case MenuItem.MatchOptionAimLine:
                    return (selection == 1) == this.aimLineSelection;
                case MenuItem.MatchOptionGravityMap:
                    return (selection == 1) == this.gravityMapSelection;
                case MenuItem.MatchOptionAIPlayers:
                    return selection == this.aiPlayersSelection;
            }
            return false;
        }
    }
}
