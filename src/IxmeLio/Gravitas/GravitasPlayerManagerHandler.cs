/*
 * Creates players for the player manager, one per gamepad or keyboard index, and forwards
 * deactivated players to ArenaStatic.CheckPlayersActive.
 */
using Microsoft.Xna.Framework;

namespace IxmeLio.Gravitas
{
	class GravitasPlayerManagerHandler : IPlayerManagerHandler
	{
		public IPlayer CreateGamePadPlayer(PlayerIndex pi)
		{
			Player p = new Player();
			p.PlayerIndex = pi;
			p.IsKeyboard = false;
			// Init runs only after the index and IsKeyboard are assigned.
			p.Init();
			return p;
		}

		public IPlayer CreateKeyboardPlayer(int ki)
		{
			Player p = new Player();
			p.KeyboardIndex = ki;
			p.IsKeyboard = true;
			p.Init();
			return p;
		}

		public void PlayerDeactivated(IPlayer p)
		{
			ArenaStatic.CheckPlayersActive(p);
		}
	}
}
