/*
 * Runs the game; if creating or running it throws, a crash game shows the exception, using the
 * Content folder and a small HUD font.
 */
namespace IxmeLio.Gravitas
{
    using System;
    using IxmeLio.Xna;

    /// <summary>
    /// Entry point.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            try
            {
                using (GravitasGame game = new GravitasGame())
                {
                    game.Run();
                }
            }

            catch (Exception ex)
            {
                using (CrashDebugGame crashGame = new CrashDebugGame(ex, "Content", @"Fonts/HudFontSmall"))
                {
                    crashGame.Run();
                }
            }
        }
    }
}
