/*
 * Stands in for Microsoft.Xna.Framework.GamerServices.Guide (XNA's system overlay, absent from
 * MonoGame). As a billing stand-in it answers unpaid: the game is always in trial and the
 * marketplace buys nothing. There is no overlay, so it is never visible and sign-in shows nothing.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    using Microsoft.Xna.Framework;

    public static class Guide
    {
        public static bool IsTrialMode
        {
            get { return true; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
