/*
 * Stands in for Microsoft.Xna.Framework.GamerServices.SignedInGamer, GamerPrivileges and
 * GamerProfile (XNA's LIVE profiles, absent from MonoGame). Each gamer named by the setting is
 * signed in to LIVE and may buy content; nobody signs out while the game runs.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using Microsoft.Xna.Framework;

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        /// <summary>
        /// Never raised: nobody signs out here, so handlers are not kept.
        /// </summary>
        public event EventHandler SignedOut
        {
            add { }
            remove { }
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsSignedInToLive
        {
            get { return true; }
        }

        public GamerPrivileges Privileges { get; private set; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The game keeps a gamer's profile but reads none of its members.
    /// </summary>
    public sealed class GamerProfile
    {
    }
}
