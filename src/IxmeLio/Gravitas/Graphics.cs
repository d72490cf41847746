/*
 * Selects a screen mode and works out the static sizes and scales that the rest of the game uses
 * for layout. The best-fit overload walks GraphicsModes from largest to smallest and calls the
 * specific overload until one is accepted. A mode is accepted only when its width/height ratio
 * equals the display's aspect ratio and the default adapter lists that exact size. On acceptance
 * the back buffer is applied and Scale, ScaleHeight, FullArea, TitleSafeArea, HudTitleSafeArea and
 * HudScale are filled in. Anything that reads them must run after a mode has been set.
 */
namespace IxmeLio.Gravitas
{
	using System.Linq;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// Helper methods for working with window size and mode stuff
	/// </summary>
	public class Graphics
	{
		/// <summary>
		/// Desired small dimension for a graphics widescreen mode
		/// </summary>
		public const int DEV_WIDTH = 1920;

		/// <summary>
		/// Desired large dimension for a graphics widescreen mode
		/// </summary>
		public const int DEV_HEIGHT = 1080;

		/// <summary>
		/// Standard list of modes we really want when widescreen
		/// </summary>
		public static int[][] GraphicsModes = new int[][] {
			new int[]{ 1920, 1080 },
			new int[]{ 1680, 1050 },
			new int[]{ 1600, 1200 },
			new int[]{ 1440, 900 },
			new int[]{ 1360, 768 },
			new int[]{ 1280, 1024 },
			new int[]{ 1280, 854 },
			new int[]{ 1280, 800 },
			new int[]{ 1280, 720 },
			new int[]{ 1152, 768 },
			new int[]{ 1024, 768 },
			new int[]{ 800, 600 },
			new int[]{ 768, 576 },
			new int[]{ 852, 480 },
			new int[]{ 848, 480 },
			new int[]{ 720, 480 },
			new int[]{ 640, 480 }
		};

		/// <summary>
		/// Calculated scale between DEV_WIDTH and actual graphics width
		/// </summary>
		public static float Scale;

		/// <summary>
		/// Calculated scale between DEV_HEIGHT and actual graphics height
		/// </summary>
		public static float ScaleHeight;

		/// <summary>
		/// Title safe area in actual pixel dimensions
		/// </summary>
		public static Rectangle TitleSafeArea;

		/// <summary>
		/// Playable area in actual pixel dimensions
		/// </summary>
		public static Rectangle FullArea;

		/// <summary>
		/// Increasing to account for font stuff being targeted at 1280x720
		/// </summary>
		public static Matrix HudScale;

		/// <summary>
		/// Title safe scaled by UpdateMatrix
		/// </summary>
		public static Rectangle HudTitleSafeArea;

		/// <summary>
		/// Try to set a specific graphics mode
		/// </summary>
		/// <param name="graphics">GraphicsDeviceManager</param>
		/// <param name="width">Proposed width</param>
		/// <param name="height">Proposed height</param>
		/// <param name="fullScreen">Is full screen?</param>
		/// <returns>True if setting succeeded otherwise false</returns>
		public static bool InitGraphicsMode(GraphicsDeviceManager graphics, int width, int height, bool fullScreen)
		{
			//Force full screen
			fullScreen = true;
			
			//Get current aspect ratio
			float ratio = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.AspectRatio;

			//Hack for CRT's that use 853x480 like true 16:9. Example Hyundai Widescreen GK-1210MU
			if (GraphicsAdapter.DefaultAdapter.IsWideScreen && GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height == 480)
			{
				//Assume like a real 16:9
				ratio = 1.7666667f;
			}

			//What would proposed aspect ratio be
			float par = (float)width / height;

			//Force full screen mode to use native aspect ratio only
			if (fullScreen && par != ratio)
			{
				//Because there are several central features that rely on a 1280x720 resolution, the override is not supported
				return false;
			}

			//Is full screen?
			if (fullScreen)
			{
				//Iterate through available display modes
				foreach (DisplayMode mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
				{
					// Only an exact width and height match among the adapter's supported modes is
					// applied; if none matches, the loop ends and the method falls through to
					// return false.
					if (mode.Width == width && mode.Height == height)
					{
						graphics.PreferredBackBufferWidth = width;
						graphics.PreferredBackBufferHeight = height;
						graphics.IsFullScreen = fullScreen;
						// ApplyChanges commits the preferred size and the full-screen flag to the
						// device before the layout statics below are worked out.
						graphics.ApplyChanges();

						//Work out screen width ratio
						Scale = ((float)width / DEV_WIDTH);

						//Work out screen height ratio
						ScaleHeight = ((float)height / DEV_HEIGHT) / Scale;

						// FullArea covers the whole back buffer. The scales above give Scale =
						// 1280/1920 ≈ 0.667 and ScaleHeight = (720/1080)/0.667 = 1 for 1280x720,
						// so ScaleHeight is 1 for any 16:9 mode, while 1680x1050 gives Scale 0.875
						// and ScaleHeight about 1.11.
						FullArea = new Rectangle(0, 0, width, height);

						//Full screen keeps a wide margin
						TitleSafeArea = new Rectangle(width * 10 / 100, height * 10 / 100, width * 80 / 100, height * 80 / 100);

						//Hack for anything relying on a SpriteBatch with just 1280x720
						if (width < 900)
						{
							//What's needed to get to 1280px pixels from current verical size at design resolutions
							float hudScale = 1.5f;

							//Copy and scale
							HudTitleSafeArea = TitleSafeArea;
							// The title-safe rectangle is multiplied into HUD space, and HudScale
							// later shrinks it back. For 848x480 the integer 10% and 80%
							// arithmetic gives a safe area of (84, 48, 678, 384), which becomes
							// (126, 72, 1017, 576) here; a scale of 1/1.5 then maps those values
							// back to about the original pixels.
							HudTitleSafeArea.X = (int)(hudScale * HudTitleSafeArea.X);
							HudTitleSafeArea.Y = (int)(hudScale * HudTitleSafeArea.Y);
							HudTitleSafeArea.Width = (int)(hudScale * HudTitleSafeArea.Width);
							HudTitleSafeArea.Height = (int)(hudScale * HudTitleSafeArea.Height);

							//Transform give hud screen
							Matrix.CreateScale(1 / hudScale, out HudScale);
						}
						else
						{
							//Copy and don't scale
							HudTitleSafeArea = TitleSafeArea;
							// At 900 pixels wide and above, the HUD draws unscaled:
							// HudTitleSafeArea equals TitleSafeArea and HudScale is the identity.
							Matrix.CreateScale(1, out HudScale);
						}

						//Success!
						return true;
					}
				}
			}
			else
			{
				//Check if window size will fit nicely
				if (width < GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width && height < GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height - 50)
				{
					graphics.PreferredBackBufferWidth = width;
					graphics.PreferredBackBufferHeight = height;
					graphics.IsFullScreen = fullScreen;
					graphics.ApplyChanges();

					//Work out screen width ratio
					Scale = ((float)width / DEV_WIDTH);

					//Work out screen height ratio
					ScaleHeight = ((float)height / DEV_HEIGHT) / Scale;

					FullArea = new Rectangle(0, 0, width, height);

					//Window keeps some padding
					TitleSafeArea = new Rectangle(16, 16, width - 32, height - 32);

					//Hack for anything relying on a SpriteBatch with just 1280x720
					if (width < 900)
					{
						//What's needed to get to 1280px pixels from current verical size at design resolutions
						float hudScale = 1.5f;

						//Copy and scale
						HudTitleSafeArea = TitleSafeArea;
						HudTitleSafeArea.X = (int)(hudScale * HudTitleSafeArea.X);
						HudTitleSafeArea.Y = (int)(hudScale * HudTitleSafeArea.Y);
						HudTitleSafeArea.Width = (int)(hudScale * HudTitleSafeArea.Width);
						HudTitleSafeArea.Height = (int)(hudScale * HudTitleSafeArea.Height);

						//Transform give hud screen
						Matrix.CreateScale(1 / hudScale, out HudScale);
					}
					else
					{
						//Copy and don't scale
						HudTitleSafeArea = TitleSafeArea;
						Matrix.CreateScale(1, out HudScale);
					}

					//Success!
					return true;
				}
			}

			//Could not set the requested mode
			return false;
		}//InitGraphicsMode

		/// <summary>
		/// Try to set a best fit for a graphics mode
		/// </summary>
		/// <param name="graphics">GraphicsDeviceManager</param>
		/// <param name="fullScreen">Is full screen?</param>
		public static bool InitGraphicsMode(GraphicsDeviceManager graphics, bool fullScreen)
		{
			// Order matters here: the first listed mode that the specific overload accepts wins,
			// so larger modes are preferred.
			foreach (int[] g in GraphicsModes)
			{
				// Each attempt returns false when the ratio differs from the display's or the
				// adapter lacks that exact size, and a rejected attempt leaves the graphics
				// statics untouched.
				if(Graphics.InitGraphicsMode(graphics, g[0], g[1], fullScreen))
				{
					return true;
				}
			}
			return false;
		}//InitGraphicsMode
	}//Graphics
}//IxmeLio.Gravitas
