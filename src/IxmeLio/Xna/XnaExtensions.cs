/*
 * Drawing and layout helpers: justified text, numbers drawn without new strings, word wrap, a
 * sprite batch start with alpha blending and centred rectangles.
 */
namespace IxmeLio.Xna
{
    using System;
    using System.Text;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public static class XnaExtensions
    {
        public static readonly char[] CharDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        private static readonly StringBuilder number = new StringBuilder(11);

        public static void TextDrawJustified(this SpriteBatch spriteBatch, SpriteFont font, float x, float y, string text, Color color, Justify justify)
        {
            if (justify != Justify.CenterMiddle)
            {
                spriteBatch.DrawString(font, text, place(font.MeasureString(text), x, y, justify), color);
                return;
            }
            y -= font.MeasureString(text).Y / 2;
            foreach (string line in text.Split('\n'))
            {
                spriteBatch.DrawString(font, line, new Vector2(x - font.MeasureString(line).X / 2, y), color);
                y += font.LineSpacing;
            }
        }

        public static void TextDrawJustified(this SpriteBatch spriteBatch, SpriteFont font, float x, float y, StringBuilder text, Color color, Justify justify)
        {
            if (justify == Justify.CenterMiddle)
            {
                spriteBatch.TextDrawJustified(font, x, y, text.ToString(), color, justify);
                return;
            }
            spriteBatch.DrawString(font, text, place(font.MeasureString(text), x, y, justify), color);
        }

        /// <summary>
        /// The top-left corner for text of the given size justified about (x, y).
        /// </summary>
        private static Vector2 place(Vector2 size, float x, float y, Justify justify)
        {
            switch (justify)
            {
                case Justify.Right:
                    return new Vector2(x - size.X, y);
                case Justify.BottomRight:
                    return new Vector2(x - size.X, y - size.Y);
                case Justify.Center:
                    return new Vector2(x - size.X / 2, y - size.Y / 2);
                case Justify.HorizontalCenter:
                    return new Vector2(x - size.X / 2, y);
                default:
                    return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Draws the number with its top-left corner at position.
        /// </summary>
        public static void DrawInt32(this SpriteBatch spriteBatch, SpriteFont font, int value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, number.Clear().Append(value), position, color);
        }

        public static void BeginSimpleWithAlpha(this SpriteBatch spriteBatch, SpriteSortMode sortMode, Matrix transform)
        {
            spriteBatch.Begin(sortMode, BlendState.NonPremultiplied, null, null, null, null, transform);
        }

        /// <summary>
        /// Appends the text to output with line breaks between words so no line is wider than
        /// bounds. Line breaks already in the text are kept.
        /// </summary>
        public static void WrapWord(this string text, StringBuilder output, SpriteFont font, Rectangle bounds)
        {
            float space = font.MeasureString(" ").X;
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                float width = 0;
                if (i > 0)
                {
                    output.Append('\n');
                }
                foreach (string word in lines[i].Split(' '))
                {
                    float w = font.MeasureString(word).X;
                    if (width > 0)
                    {
                        bool fits = width + space + w <= bounds.Width;
                        output.Append(fits ? ' ' : '\n');
                        width = fits ? width + space : 0;
                    }
                    output.Append(word);
                    width += w;
                }
            }
        }

        /// <summary>
        /// A width by height rectangle centred in an outer rectangle at the origin.
        /// </summary>
        public static Rectangle CenteredRectangle(int outerWidth, int outerHeight, int width, int height)
        {
            return new Rectangle((outerWidth - width) / 2, (outerHeight - height) / 2, width, height);
        }
    }
}
