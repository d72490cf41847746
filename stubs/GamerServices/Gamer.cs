/*
 * Stands in for Microsoft.Xna.Framework.GamerServices.Gamer and SignedInGamerCollection (XNA's
 * LIVE profiles, absent from MonoGame). Who is signed in is read once from the environment
 * variable GRAVITAS_GAMERTAGS: gamertags for pads One to Four, separated by commas, an empty entry
 * meaning nobody on that pad. Unset, nobody is signed in.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Microsoft.Xna.Framework;

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = readGamertags();

        public string Gamertag { get; internal set; }

        static SignedInGamerCollection readGamertags()
        {
            var gamers = new List<SignedInGamer>();
            string[] tags = (Environment.GetEnvironmentVariable("GRAVITAS_GAMERTAGS") ?? "").Split(',');
            for (int i = 0; i < tags.Length && i < 4; i++)
            {
                string tag = tags[i].Trim();
                if (tag.Length > 0)
                {
                    gamers.Add(new SignedInGamer(tag, (PlayerIndex)i));
                }
            }
            return new SignedInGamerCollection(gamers);
        }
    }

    /// <summary>
    /// Enumerates the signed-in gamers; indexed by pad, it gives null where nobody is signed in.
    /// </summary>
    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> gamers)
            : base(gamers)
        {
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                    {
                        return gamer;
                    }
                }
                return null;
            }
        }
    }
}
