/*
 * Holds the fonts, colors and line height for menu text, and exposes a shared Default instance
 * that the static constructor builds from the screen manager's fonts. Headings and paragraphs are
 * centered on the point (960, 540) or on a point the caller gives. Bottom text stacks lines upward
 * from ScreenManager.MenuBottom, centered at x 960, 640 or 1280. The static constructor reads
 * GravitasGame.ScreenManager's fonts, so the class must not be touched before those fonts are
 * loaded.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
	public class ScreenStyle
	{
		public static ScreenStyle Default;
		
		public float MenuInfoFontHeight;
		
		protected SpriteFont headingFont;
		protected Color headingColor;
		
		protected SpriteFont bottomTextFont;
		protected Color bottomTextColor;
		protected int bottomTextLineHeight;
		
		protected SpriteFont paragraphFont;
		protected Color paragraphColor;
		
		/// <summary>
		/// Runs once, on the first access to ScreenStyle.
		/// </summary>
		static ScreenStyle()
		{
			Default = new ScreenStyle();
			Default.headingFont = GravitasGame.ScreenManager.HeadingFont;
			Default.headingColor = ScreenManager.GalaxiaBrightColor;
			Default.bottomTextFont = GravitasGame.ScreenManager.MenuInfoFont;
			Default.bottomTextColor = ScreenManager.GalaxiaBrightColor;
			// Line height comes from the measured height of a single "X" in the menu info font.
			// The bottom-text spacing truncates it to an int.
			Vector2 size = GravitasGame.ScreenManager.MenuInfoFont.MeasureString("X");
			Default.MenuInfoFontHeight = size.Y;
			Default.bottomTextLineHeight = (int)size.Y;
			Default.paragraphFont = GravitasGame.ScreenManager.MenuInfoFont;
			Default.paragraphColor = Color.Gray;
		}
		
		public void DrawMenuHeading(SpriteBatch spriteBatch, string text)
		{
			spriteBatch.TextDrawJustified(headingFont, 960f, 0f, text, headingColor, Justify.Center);
		}
		
		public void DrawBottomText(SpriteBatch spriteBatch, params string[] text)
		{
			// Lines are drawn from last to first, so the final string sits on MenuBottom and each
			// earlier string sits one line higher. With three strings and a line height of 30,
			// text[2] lands at MenuBottom, text[1] at MenuBottom - 30 and text[0] at MenuBottom -
			// 60. An empty array draws nothing.
			for (int i = text.Length - 1, j = 0; i >= 0; i--, j++)
				spriteBatch.TextDrawJustified(bottomTextFont, 960f, ScreenManager.MenuBottom - bottomTextLineHeight * j, text[i], bottomTextColor, Justify.Center);
		}

		public void DrawBottomLeftText(SpriteBatch spriteBatch, params string[] text)
		{
			// Uses the same upward stacking, with each line centered on x 640.
			for (int i = text.Length - 1, j = 0; i >= 0; i--, j++)
				spriteBatch.TextDrawJustified(bottomTextFont, 640f, ScreenManager.MenuBottom - bottomTextLineHeight * j, text[i], bottomTextColor, Justify.Center);
		}

		public void DrawBottomRightText(SpriteBatch spriteBatch, params string[] text)
		{
			// Uses the same upward stacking, with each line centered on x 1280.
			for (int i = text.Length - 1, j = 0; i >= 0; i--, j++)
				spriteBatch.TextDrawJustified(bottomTextFont, 1280f, ScreenManager.MenuBottom - bottomTextLineHeight * j, text[i], bottomTextColor, Justify.Center);
		}
		
		/// <summary>
		/// Centers the text on the point (960, 540).
		/// </summary>
		public void DrawParagraphText(SpriteBatch spriteBatch, StringBuilder text)
		{
			DrawParagraphText(spriteBatch, text, 960f, 540f);
		}

		public void DrawParagraphText(SpriteBatch spriteBatch, StringBuilder text, float x, float y)
		{
			spriteBatch.TextDrawJustified(paragraphFont, x, y, text, paragraphColor, Justify.CenterMiddle);
		}

		public void DrawParagraphText(SpriteBatch spriteBatch, string text)
		{
			DrawParagraphText(spriteBatch, text, 960f, 540f);
		}
		
		public void DrawParagraphText(SpriteBatch spriteBatch, string text, float x, float y)
		{
			spriteBatch.TextDrawJustified(paragraphFont, x, y, text, paragraphColor, Justify.CenterMiddle);
		}
	}
}
