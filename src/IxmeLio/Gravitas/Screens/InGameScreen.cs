/*
 * On each update, if the pause input fires, sets Screen.Pause as the screen manager's
 * ReturnScreen.
 */
namespace IxmeLio.Gravitas.Screens
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	
	public class InGameScreen
	{
		public void Update(float elapsed)
		{
			if (GravitasGame.ScreenManager.MenuPause())
			{
				GravitasGame.ScreenManager.ReturnScreen = Screen.Pause;
			}
		}
	}
}
