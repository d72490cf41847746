/*
 * Draws a scrollable table of per-player statistics from the shared static Data dictionary, with
 * one column per player and one row per statistic, and handles the input that scrolls or leaves
 * it. Init loads the arrow textures that Draw needs. Draw recomputes scrollTotal from the number
 * of players and skips every row whose running index falls outside the ten-row window that starts
 * at scrollStart. Update moves that window and clamps it against the scrollTotal left by the last
 * Draw. Formatted cells share one StringBuilder, which the string helpers clear and refill before
 * each draw call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using IxmeLio.Xna;
using StringLeak;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace IxmeLio.Gravitas
{
    public class StatsScreen
    {
        protected ScreenManager screenManager;
        /// <summary>
        /// Compared by reference with the stats manager's FreshData and HistoricalData to choose
        /// the heading and whether the matches row appears. Draw reads Count without a null check,
        /// so this must be set before the screen draws.
        /// </summary>
        public static Dictionary<Player, PlayerSaveData> Data;

        /// <summary>
        /// Index of the first visible row. Update keeps it between 0 and scrollTotal - scrollCount.
        /// </summary>
        protected int scrollStart;
        /// <summary>
        /// Recomputed in every Draw. The initial 10 equals scrollCount, so until the first Draw the
        /// down input cannot move the window.
        /// </summary>
        protected int scrollTotal = 10;
        /// <summary>
        /// Number of rows visible at once.
        /// </summary>
        protected const int scrollCount = 10;

        protected Texture2D downArrow;
        protected Texture2D upArrow;

        /// <summary>
        /// Reused for every formatted cell. Each helper clears it first, so its text must be drawn
        /// before the next helper call overwrites it.
        /// </summary>
        protected StringBuilder sb = new StringBuilder(16);

        public StatsScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }

        /// <summary>
        /// Loading textures is the only initialisation. scrollStart is not reset here, so a
        /// reopened screen keeps its last scroll position.
        /// </summary>
        public void Init()
        {
            Load();
        }

        /// <summary>
        /// Must run before Draw, which draws these textures whenever the window can scroll up or
        /// down.
        /// </summary>
        public void Load()
        {
            downArrow = GravitasGame.Instance.Content.Load<Texture2D>("downarrow");
            upArrow = GravitasGame.Instance.Content.Load<Texture2D>("uparrow");
        }

        /// <summary>
        /// Returns true only for a non-empty dictionary that is not the historical data. Null,
        /// empty or historical input all count as nothing to show.
        /// </summary>
        public static bool StatsAvailable(Dictionary<Player, PlayerSaveData> data)
        {
            if (data == null || data.Count <= 0 || data == GravitasGame.StatsManager.HistoricalData)
                return false;
            return true;
        }

        /// <summary>
        /// Confirm and back are handled the same way and act only while the stats-screen title item
        /// is selected. Because of the else-if chain, they also suppress scrolling in that frame,
        /// and up takes priority over down.
        /// </summary>
        public void Update()
        {
            if (screenManager.MenuConfirmation() || screenManager.MenuBack())
            {
                if (screenManager.SelectedItem == MenuItem.StatsScreenTitle)
                {
                    // Stops the match before leaving. If purchasing is possible, the route goes
                    // through the purchase screen, which is told to return to the title
                    // afterwards.
                    ArenaStatic.StopMatch();
                    if (PurchaseScreen.CanPurchase())
                    {
                        GravitasGame.ScreenManager.NextScreen = Screen.Purchase;
                        PurchaseScreen.ReturnScreen = Screen.Title;
                    }
                    else
                        GravitasGame.ScreenManager.NextScreen = Screen.Title;
                }
            }
            else if (screenManager.MenuUp())
            {
                // Stepping up from the first row is clamped back to 0, so the window never starts
                // before row 0.
                scrollStart--;
                if (scrollStart < 0)
                    scrollStart = 0;
            }
            else if (screenManager.MenuDown())
            {
                scrollStart++;
                // Example: with 4 players and fresh data, scrollTotal is 33, so scrollStart stops
                // at 23 and the last window shows rows 23 to 32.
                if (scrollStart > scrollTotal - scrollCount)
                    scrollStart = scrollTotal - scrollCount;
            }
        }

        /// <summary>
        /// True when a row's running index lies in the half-open range [scrollStart, scrollStart +
        /// scrollCount). With scrollStart 5, rows 5 through 14 are drawn.
        /// </summary>
        protected bool drawElement(int index)
        {
            return index >= scrollStart && index < scrollStart + scrollCount;
        }

        /// <summary>
        /// Draws the player headers, then every statistic row in a fixed order, then the title,
        /// scroll arrows, divider rules and exit item. The number of rows drawn here must match the
        /// count behind scrollTotal, or scrolling will stop early or run past the end.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // e advances for every row whether or not it is drawn, but position.Y advances only
            // for drawn rows. The visible rows therefore pack downward from y = 300 however far
            // the window has scrolled.
            int e = 0;
            // Counts the rows below: 21 fixed rows, plus three per-player blocks of Data.Count
            // rows each, plus one for the matches row shown only with historical data. Example: 3
            // players with fresh data give 21 + 9 = 30 rows.
            scrollTotal = 21 + 3 * Data.Count;
            if (Data == GravitasGame.StatsManager.HistoricalData)
                scrollTotal++;

            screenManager.SpriteBatchBeginMenu(spriteBatch);

            Vector2 position = Vector2.Zero;

            int n = Data.Count;
            int lineHeight = 60;
            // Splits the width inside the 50-pixel margins into Data.Count + 1 equal columns: the
            // first for row labels, then one per player. With 3 players, each column is a quarter
            // of that width.
            int columnWidth = (Graphics.DEV_WIDTH - 2 * 50) / (n + 1);

            position.Y = 180;
            position.X = 50;

            // Name headers start at x = 50 + columnWidth. Data cells below reset x to 100 before
            // adding columnWidth, so each cell lands 50 pixels right of its header.
            foreach (var kvp in Data)
            {
                position.X += columnWidth;
                // The header text comes from the save data's name, and the colour comes from the
                // Player key.
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Name, position, kvp.Key.Color);
            }

            // Matches, points and totals

            position.Y += 2 * lineHeight;

            // The matches row exists only for historical data. When present it takes row index 0
            // and shifts every later row by one, which is why scrollTotal gets the extra 1 above.
            if (Data == GravitasGame.StatsManager.HistoricalData)
            {
                if (drawElement(e++))
                {
                    position.X = 50 + 50;
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Matches, position, Color.LightGray);
                    position.X = 50 + 50;
                    foreach (var kvp in Data)
                    {
                        position.X += columnWidth;
                        spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.TotalMatches, position, kvp.Key.Color);
                    }
                    position.Y += lineHeight;
                }
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Total_Points, position, Color.LightGray);
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Points, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Total_Kills, position, Color.LightGray);
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.TotalKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            // One sub-row per player (kvp), with one cell per column player (kvp2) showing kvp2's
            // kills recorded against kvp's name. The diagonal, where both are the same player,
            // shows 0, as does a name with no entry.
            foreach (var kvp in Data)
            {
                if (drawElement(e++))
                {
                    // Sub-rows are labelled at x = 139, indented from the x = 100 used by main
                    // rows.
                    position.X = 50 + 89;
                    vsString(sb, kvp.Value.Name);
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                    position.X = 50 + 50;
                    foreach (var kvp2 in Data)
                    {
                        position.X += columnWidth;
                        // The 0 case is decided before the dictionary is indexed, so a missing
                        // name never reaches the indexer.
                        if (kvp.Key == kvp2.Key || !kvp2.Value.VsPlayerKills.ContainsKey(kvp.Value.Name))
                            spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, 0, position, kvp2.Key.Color);
                        else
                            spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp2.Value.VsPlayerKills[kvp.Value.Name], position, kvp2.Key.Color);
                    }
                    position.Y += lineHeight;
                }
            }

            if (drawElement(e++))
            {
                position.X = 50 + 89;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Vs_AI, position, Color.Gray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.VsAIKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Total_Deaths, position, Color.LightGray);
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.TotalDeaths, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            // Same layout as the kills block, but it reads VsPlayerDeaths, so each cell is the
            // column player's deaths against the row player's name.
            foreach (var kvp in Data)
            {
                if (drawElement(e++))
                {
                    position.X = 50 + 89;
                    vsString(sb, kvp.Value.Name);
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                    position.X = 50 + 50;
                    foreach (var kvp2 in Data)
                    {
                        position.X += columnWidth;
                        if (kvp.Key == kvp2.Key || !kvp2.Value.VsPlayerDeaths.ContainsKey(kvp.Value.Name))
                            spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, 0, position, kvp2.Key.Color);
                        else
                            spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp2.Value.VsPlayerDeaths[kvp.Value.Name], position, kvp2.Key.Color);
                    }
                    position.Y += lineHeight;
                }
            }

            if (drawElement(e++))
            {
                position.X = 50 + 89;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Vs_AI, position, Color.Gray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.VsAIDeaths, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 89;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Suicides, position, Color.Gray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Suicides, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Kill_Death_Ratio, position, Color.LightGray);
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    // Ratios come from the save data's own methods and pass through decimalString,
                    // which overwrites sb for each cell just before it is drawn.
                    decimalString(sb, kvp.Value.TotalKillDeathRatio());
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            // A ratio cell is computed only when the column player has a deaths entry for the row
            // player's name. Otherwise, and on the diagonal, the cell shows 0 without calling
            // VsPlayerKillDeathRatio.
            foreach (var kvp in Data)
            {
                if (drawElement(e++))
                {
                    position.X = 50 + 89;
                    vsString(sb, kvp.Value.Name);
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                    position.X = 50 + 50;
                    foreach (var kvp2 in Data)
                    {
                        position.X += columnWidth;
                        if (kvp.Key == kvp2.Key || !kvp2.Value.VsPlayerDeaths.ContainsKey(kvp.Value.Name))
                            spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, 0, position, kvp2.Key.Color);
                        else
                        {
                            decimalString(sb, kvp2.Value.VsPlayerKillDeathRatio(kvp.Value.Name));
                            spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp2.Key.Color);
                        }
                    }
                    position.Y += lineHeight;
                }
            }

            if (drawElement(e++))
            {
                position.X = 50 + 89;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Vs_AI, position, Color.Gray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    decimalString(sb, kvp.Value.VsAIKillDeathRatio());
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Survivals, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Survivals, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Double_Kills, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.DoubleKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Triple_Kills, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.TripleKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Multi_Kills, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.MultiKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Shots_Fired, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Shots, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Triple_Shots, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.TripleShots, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Warps, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.Warps, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Warp_and_Fires, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.WarpAndFires, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Warp_Kills, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.WarpKills, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Warp_Deaths, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.WarpDeaths, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }
            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Warp_Suicides, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.WarpSuicides, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.First_Shot_Deaths, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    spriteBatch.DrawInt32(GravitasGame.ScreenManager.MenuInfoFont, kvp.Value.FirstShotDeaths, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            // Each cell goes through millionsString, which switches to the billion format at 1000.
            if (drawElement(e++))
            {
                position.X = 50 + 50;
                spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, Strings.Innocents_Killed, position, Color.LightGray);
                position.X = 50 + 50;
                foreach (var kvp in Data)
                {
                    position.X += columnWidth;
                    millionsString(sb, kvp.Value.MillionsKilled);
                    spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, sb, position, kvp.Key.Color);
                }
                position.Y += lineHeight;
            }

            // Any dictionary other than FreshData, not only HistoricalData, gets the historical
            // heading. The heading is drawn at the top after the rows.
            if (Data == GravitasGame.StatsManager.FreshData)
                spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, 0, Strings.Match_Stats, ScreenManager.GalaxiaBrightColor, Justify.Center);
            else
                spriteBatch.TextDrawJustified(screenManager.HeadingFont, 960, 0, Strings.Historical_Stats, ScreenManager.GalaxiaBrightColor, Justify.Center);

            // The up arrow sits at y = 180 + 90 = 270, with its rule at 286, between the name
            // headers at 180 and the first data row at 300.
            if (scrollStart > 0)
                spriteBatch.Draw(upArrow, new Vector2(50 + 109f, 180 + 1.5f * lineHeight), ScreenManager.GalaxiaBrightColor);

            // The flat texture is stretched into a rule 1830 pixels wide and 2 pixels high.
            spriteBatch.Draw(CommonTextures.Flat(GravitasGame.Instance), new Rectangle(50 + 40, (int)(180 + 1.5f * lineHeight + 16), 1830, 2), ScreenManager.GalaxiaColor);

            // Shown while rows remain below the window. It sits at 180 + 750 - 16 = 914, just
            // below the tenth visible row, which starts at 300 + 9 * 60 = 840.
            if (scrollStart < scrollTotal - scrollCount)
                spriteBatch.Draw(downArrow, new Vector2(50 + 109f, 180 + lineHeight * 12.5f - 16), ScreenManager.GalaxiaBrightColor);

            spriteBatch.Draw(CommonTextures.Flat(GravitasGame.Instance), new Rectangle(50 + 40, (int)(180 + lineHeight * 12.5f - 18), 1830, 2), ScreenManager.GalaxiaColor);

            // The End call below closes the batch opened by SpriteBatchBeginMenu, so every draw in
            // this method must come between them.
            screenManager.MenuItemDraw(spriteBatch, MenuItem.StatsScreenTitle, ScreenManager.MenuBottom);
            spriteBatch.End();
        }

        /// <summary>
        /// value counts millions. Zero prints a plain 0, and 1000 or more is divided by 1000 and
        /// shown in the billion format (2500 becomes 2.5). Anything else uses the million format.
        /// </summary>
        protected void millionsString(StringBuilder sb, float value)
        {
            sb.Length = 0;
            if (value == 0)
                sb.Concat(0);
            else if (value >= 1000)
                sb.ConcatFormat(Strings._stats_billion, value / 1000f);
            else
                sb.ConcatFormat(Strings._stats_million, value);
        }

        /// <summary>
        /// value divided by 1000 gives whole seconds. Below 120 seconds shows seconds, below 7200
        /// shows whole minutes, and beyond that whole hours. For example, 150000 gives 150 seconds,
        /// which becomes 2 minutes by integer division.
        /// </summary>
        protected void timeString(StringBuilder sb, int value)
        {
            sb.Length = 0;

            int seconds = value / 1000;
            if (seconds < 120)
                sb.ConcatFormat(Strings._seconds, (float)seconds);
            else if (seconds < 7200)
                sb.ConcatFormat(Strings._minutes, seconds / 60);
            else
                sb.ConcatFormat(Strings._hours, seconds / 3600);
        }

        /// <summary>
        /// Zero prints a plain 0. Any value strictly between 0.995 and 1.005 prints the fixed text
        /// 1.00 rather than going through the decimal format string.
        /// </summary>
        protected void decimalString(StringBuilder sb, float value)
        {
            sb.Length = 0;
            if (value == 0)
                sb.Concat(0);
            else if (value > 0.995f && value < 1.005f)
                sb.Append("1.00");
            else
                sb.ConcatFormat(Strings._stats_decimal, value);
        }

        /// <summary>
        /// Divides in floating point, so a zero denominator does not throw. A non-zero numerator
        /// gives infinity and zero gives NaN; neither equals 0, so both reach the one-decimal
        /// format.
        /// </summary>
        protected void decimalString(StringBuilder sb, int numerator, int denominator)
        {
            float f = (float)numerator / denominator;
            sb.Length = 0;
            if (f == 0)
                sb.Concat(0);
            else
                sb.ConcatFormat("{0:0.0}", f);
        }

        /// <summary>
        /// Fills sb with the vs-player label for name, which serves as the row label of every
        /// per-player sub-row.
        /// </summary>
        protected void vsString(StringBuilder sb, string name)
        {
            sb.Length = 0; // clear
            sb.ConcatFormat(Strings._vs_player, name);
        }
    }
}
