/*
 * Per-player game data that can be read and written: score, two colors, warp and kill counts,
 * chosen fire type and HUD.
 */
using Microsoft.Xna.Framework;

namespace IxmeLio.Gravitas
{
    public interface IGravitasPlayer
    {
        int Score { get; set; }
        Color Color { get; set; }
        Color ColorLight { get; set; }
        int WarpCount { get; set; }
        int HostileKills { get; set; }
        int FriendlyKills { get; set; }
        FireType FireType { get; set; }
        IPlayerHud Hud { get; set; }
    }
}
