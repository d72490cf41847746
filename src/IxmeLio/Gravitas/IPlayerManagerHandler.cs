/*
 * Callbacks that build gamepad or keyboard players and hear when one is deactivated.
 */
using Microsoft.Xna.Framework;

namespace IxmeLio.Gravitas
{
    public interface IPlayerManagerHandler
    {
        IPlayer CreateGamePadPlayer(PlayerIndex pi);
        IPlayer CreateKeyboardPlayer(int ki);
        void PlayerDeactivated(IPlayer p);
    }
}
