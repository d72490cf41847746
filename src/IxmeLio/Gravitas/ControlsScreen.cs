/*
 * Shows the gamepad controls help and goes back to the title screen on confirm or back. Draw works
 * in the 1920-wide design space inside one menu sprite batch. It draws a centred panel with a thin
 * vertical divider and a title line. Below them come five rows, each with its left text
 * right-justified 22 pixels left of centre and its right text left-justified 22 pixels right of
 * centre.
 */
namespace IxmeLio.Gravitas
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	using IxmeLio.Xna;

	public class ControlsScreen
	{
		/// <summary>
		/// ScreenManager
		/// </summary>
		protected ScreenManager screenManager;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="screenManager">Screen manager</param>
		public ControlsScreen(ScreenManager screenManager)
		{
			this.screenManager = screenManager;
		}

		/// <summary>
		/// Update
		/// </summary>
		public void Update()
		{
			// Confirm and back both lead to the same title screen; this is checked on every
			// update.
			if (screenManager.MenuConfirmation() || screenManager.MenuBack())
			{
				screenManager.NextScreen = Screen.Title;
			}
		}

		/// <summary>
		/// Draw
		/// </summary>
		public void Draw(SpriteBatch spriteBatch)
		{
			Rectangle decor = Rectangle.Empty;
			decor.Height = 225;
			decor.Width = 4;

			Rectangle area = Rectangle.Empty;
			int startY = 390;
			area.Width = 870;
			area.Height = 360;

			screenManager.SpriteBatchBeginMenu(spriteBatch);

			area.Y = startY - 45;
			// The panel is centred at X (1920 - 870) / 2 = 525, with Y at 390 - 45 = 345; the
			// background is drawn 4 pixels higher, at 341.
			area.X = (Graphics.DEV_WIDTH - area.Width) / 2;
			screenManager.Background.Draw(spriteBatch, area.X, area.Y - 4, area.Width, area.Height, ScreenManager.GalaxiaColor);
			decor.Y = startY + 54;
			// The 4-pixel divider covers X 958 to 961 around the centre column 960. It starts at Y
			// 444 and is 225 tall, the span of five 45-pixel rows.
			decor.X = 958;
			spriteBatch.Draw(screenManager.Flat, decor, ScreenManager.GalaxiaColor);

			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, Graphics.DEV_WIDTH / 2, startY, Strings.GamePad_Controls, Color.LightGray, Justify.Center);
			// Rows step by 45 pixels: the title is at 390 and the control rows are at 435, 480,
			// 525, 570 and 615.
			startY += 45;
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) - 22, startY, Strings._gamepad_controls_1_left, Color.LightGray, Justify.Right);
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) + 22, startY, Strings._gamepad_controls_1_right, Color.LightGray, Justify.Left);
			startY += 45;
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) - 22, startY, Strings._gamepad_controls_2_left, Color.LightGray, Justify.Right);
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) + 22, startY, Strings._gamepad_controls_2_right, Color.LightGray, Justify.Left);
			startY += 45;
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) - 22, startY, Strings._gamepad_controls_3_left, Color.LightGray, Justify.Right);
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) + 22, startY, Strings._gamepad_controls_3_right, Color.LightGray, Justify.Left);
			startY += 45;
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) - 22, startY, Strings._gamepad_controls_4_left, Color.LightGray, Justify.Right);
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) + 22, startY, Strings._gamepad_controls_4_right, Color.LightGray, Justify.Left);
			startY += 45;
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) - 22, startY, Strings._gamepad_controls_5_left, Color.LightGray, Justify.Right);
			spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, (Graphics.DEV_WIDTH / 2) + 22, startY, Strings._gamepad_controls_5_right, Color.LightGray, Justify.Left);

			// The heading is drawn last, centred at X 960 (half of DEV_WIDTH) at the top of the
			// design space.
			spriteBatch.TextDrawJustified(screenManager.HeadingFont, Graphics.DEV_WIDTH / 2, 0, Strings.Controls, ScreenManager.GalaxiaBrightColor, Justify.HorizontalCenter);

			screenManager.MenuItemDraw(spriteBatch, MenuItem.ControlsScreenBack, ScreenManager.MenuBottom);
			// End closes the batch opened by SpriteBatchBeginMenu at the start of Draw.
			spriteBatch.End();
		}//Draw
	}//ControlsScreen
}//IxmeLio.Gravitas
