/*
 * Runs the pre-match lobby, with six slots: slots 0 to 3 follow the four gamepads in PlayerIndex
 * order and slots 4 and 5 follow keyboard players by KeyboardIndex, as mapped by playerActive and
 * playerFromIndex. Init takes one ship per slot from the object pool and clears every player's
 * ready flag, so it must run before Update or Draw. Update reads sign-in, storage and back input
 * each frame and, once every joined player is ready, releases the ships and requests a storage
 * device before moving to match options. Draw lays the slots out in a two-column grid, each with
 * its ship and a join or ready prompt.
 */
using System;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
	public class GameLobbyScreen
	{
		/// <summary>
		/// Number of gamepad slots. It is also passed to the sign-in dialog and is the bound below
		/// which a slot maps to a gamepad.
		/// </summary>
		protected const int localPlayers = 4;
		protected const string separator = " : ";
		
		/// <summary>
		/// First keyboard slot: a keyboard player with KeyboardIndex k sits in slot 4 + k, so the
		/// two keyboard prompts cover slots 4 and 5.
		/// </summary>
		protected const int keyboardPlayerIndex = 4;
		
		protected ScreenManager screenManager;
		
		/// <summary>
		/// Set while the device request made at match start is pending; Update returns at once
		/// while it is set, and that request's callback clears it.
		/// </summary>
		protected bool waitingForLoad;
		
		protected Ship[] ships = new Ship[6];
		
		public GameLobbyScreen(ScreenManager screenManager)
		{
			this.screenManager = screenManager;
		}
		
		public void Load()
		{
		}
		
		public void Init()
		{
			waitingForLoad = false;
			
			Arena.GameArena.State = ArenaState.AwaitingPlayers;
			
			// Each time the lobby opens, every player must press ready again, because Update only
			// moves on once all flags are set.
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				p.LobbyReady = false;
			}
			
			for(int i = 0; i < ships.Length; i++)
			{
				ships[i] = GravitasGame.ObjectManager.Ships.Get();
				ships[i].PoolState = PoolState.Alive;
				ships[i].ArenaState = ShipArenaState.Menu;
				ships[i].Rotation = (float)-Math.PI/2f;
			}
		}
		
		public void Update(float elapsed)
		{
			if(waitingForLoad)
			{
				return;
			}
			
			// minPlayers is 0 in either mode, so the count check below only needs one joined
			// player.
			int minPlayers;
			if(Arena.GameArena.GameMode == GameMode.Training)
			{
				minPlayers = 0;
			}
			else
			{
				minPlayers = 0;
			}
			
			// With nobody joined, the back input returns to the title screen, and the ships go
			// back to the pool first.
			if(GravitasGame.PlayerManager.Players.Count == 0)
			{
				if(screenManager.MenuBack())
				{
					for(int i = 0; i < ships.Length; i++)
					{
						GravitasGame.ObjectManager.Ships.Release(ships[i]);
					}
					screenManager.NextScreen = Screen.Title;
				}
			}
			
			for(int i = 0; i < ships.Length; i++)
			{
				ships[i].Update(elapsed);
			}
			
			// While the system guide is open, ships still update but no lobby input is read.
			if(Guide.IsVisible)
			{
				return;
			}
			// Y on any pad opens the sign-in dialog for up to four players and ends this frame's
			// update.
			if(InputManager.GamePadState(PlayerIndex.One).IsButtonDown(Buttons.Y) ||
			   InputManager.GamePadState(PlayerIndex.Two).IsButtonDown(Buttons.Y) ||
			   InputManager.GamePadState(PlayerIndex.Three).IsButtonDown(Buttons.Y) ||
			   InputManager.GamePadState(PlayerIndex.Four).IsButtonDown(Buttons.Y))
			{
				DeviceManager.ShowSignIn(localPlayers, true);
				return;
			}
			
			// X on any pad requests a storage device and, in the callback, resets and reloads
			// every player's stats. Unlike the match-start request, this one passes true and does
			// not set waitingForLoad.
			if(InputManager.GamePadState(PlayerIndex.One).IsButtonDown(Buttons.X) ||
			   InputManager.GamePadState(PlayerIndex.Two).IsButtonDown(Buttons.X) ||
			   InputManager.GamePadState(PlayerIndex.Three).IsButtonDown(Buttons.X) ||
			   InputManager.GamePadState(PlayerIndex.Four).IsButtonDown(Buttons.X))
			{
				GravitasGame.DeviceManager.GetDevice(delegate {
					GravitasGame.StatsManager.ResetPlayers();
					GravitasGame.StatsManager.CheckLoadAllPlayers();
				}, true);
				return;
			}
			
			// Picks up gamers who signed in after joining: a player not yet marked signed in,
			// whose pad slot now has a signed-in gamer, is checked again.
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				if(!p.SignedIn)
				{
					if(Gamer.SignedInGamers[p.PlayerIndex] != null)
					{
						p.CheckGamer();
					}
				}
			}
			
			// Because minPlayers is 0, an empty lobby stops here, so a match never starts with no
			// players.
			if(GravitasGame.PlayerManager.Players.Count <= minPlayers)
			{
				return;
			}
			
			// One player without LobbyReady holds up the whole lobby.
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				if(!p.LobbyReady)
				{
					return;
				}
			}
			
			for(int i = 0; i < ships.Length; i++)
			{
				GravitasGame.ObjectManager.Ships.Release(ships[i]);
			}
			if(!waitingForLoad)
			{
				// Stats are reset and loaded only in the device callback, and only then does the
				// screen switch to match options and leave the waiting state.
				GravitasGame.DeviceManager.GetDevice(delegate {
					GravitasGame.StatsManager.ResetPlayers();
					GravitasGame.StatsManager.CheckLoadAllPlayers();
					
					screenManager.NextScreen = Screen.MatchOptions;
					waitingForLoad = false;
					}, false);
				// Set after the request is made, so later frames return at the top of Update until
				// the callback runs.
				waitingForLoad = true;
			}
		}
		
		protected static readonly PlayerIndex[] playerIndices = new PlayerIndex[] { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };
		/// <summary>
		/// One builder per slot, cleared and refilled each frame, so prompts are not built as new
		/// strings on every draw.
		/// </summary>
		protected static StringBuilder[] lobbyText = new StringBuilder[] { new StringBuilder(64), new StringBuilder(64), new StringBuilder(64), new StringBuilder(64), new StringBuilder(64), new StringBuilder(64) };
		public void Draw(SpriteBatch spriteBatch)
		{
			int height = 760;
			int margin = 16;
			int padding = 16;
			int border = 8;
			Color color = Color.Black;
			
			bool keyboard;
			
			Player player = null;
			
			screenManager.SpriteBatchBeginMenu(spriteBatch);
			
			ScreenStyle.Default.DrawMenuHeading(spriteBatch, Strings.Battle_Mode);
			
			// Three rows share the height: (760 − 16·2·2) / 3 = 696 / 3 = 232 per panel.
			height = (height - margin*2*2) / 3;
			
			Rectangle rectangle = Rectangle.Empty;
			Rectangle rectangle2 = Rectangle.Empty;
			// Two panels per row, each (DEV_WIDTH − 96) / 2 wide. The first panel starts at X = 32
			// and Y = 32 + 180 = 212, below the heading.
			rectangle.Width = (Graphics.DEV_WIDTH - margin*4 - padding*2) / 2;
			rectangle.Height = height;
			rectangle.X = margin + padding;
			rectangle.Y = margin + padding + /* Adjust for Heading */ 180;
			
			for(int i = 0; i < ships.Length; i++)
			{
				if(playerActive(i))
				{
					player = playerFromIndex(i);
					
					color = player.Color;
				}
				else
				{
					player = null;
					
					color = Color.Gray;
				}
				
				keyboard = i >= keyboardPlayerIndex;
				
				// The inner rectangle is the panel shrunk by 8 on every side, and the ship and
				// text are placed inside it.
				rectangle2 = rectangle;
				rectangle2.X += border;
				rectangle2.Y += border;
				rectangle2.Width -= border*2;
				rectangle2.Height -= border*2;
				
				screenManager.Background.Draw(spriteBatch, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, color);
				
				// Ship
				ships[i].WorldPosition.X = rectangle2.Left + 100;
				ships[i].WorldPosition.Y = rectangle2.Center.Y;
				ships[i].Draw(spriteBatch);
				
				lobbyText[i].Length = 0;
				
				if(player != null)
				{
					ships[i].ChangeColor(player.Color, player.ColorLight);
					
					if(player.LobbyReady)
					{
						lobbyText[i].Append(Strings.Ready);
					}
					else
					{
						if(keyboard)
						{
							switch(i - keyboardPlayerIndex)
							{
								case 0:
									lobbyText[i].Append(Strings.Press_Space_when_ready);
									break;
								case 1:
									lobbyText[i].Append(Strings.Press_Right_Ctrl_when_ready);
									break;
							}
						}
						else
						{
							lobbyText[i].Append(Strings.Press_A_when_ready);
						}
					}
					
					// A ready slot shows the name just above the center line and the status just
					// below it. A slot that is not ready shows the name 30 above, the prompt
					// right-aligned on the center line and the color hint 30 below. All text is
					// anchored 65 right of the inner center.
					if(player.LobbyReady)
					{
						spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
									      rectangle2.X+rectangle2.Width/2+65,
									      rectangle2.Y+rectangle2.Height/2-5,
						                              player.Name, Color.LightGray, 
						                              Justify.Center);
						
						spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
									      rectangle2.X+rectangle2.Width/2+65,
									      rectangle2.Y+rectangle2.Height/2+5,
						                              lobbyText[i], Color.LightGray, 
						                              Justify.Left);
					}
					else
					{
						spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
									      rectangle2.X+rectangle2.Width/2+65,
									      rectangle2.Y+rectangle2.Height/2-30,
						                              player.Name, Color.LightGray, 
						                              Justify.Center);
						
						spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
									      rectangle2.X+rectangle2.Width/2+65,
									      rectangle2.Y+rectangle2.Height/2,
						                              lobbyText[i], Color.LightGray, 
						                              Justify.Right);
						
						spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
									      rectangle2.X+rectangle2.Width/2+65,
									      rectangle2.Y+rectangle2.Height/2+30,
						                              Strings._change_color, Color.LightGray,
						                               Justify.Left);
					}
				}
				else
				{
					ships[i].ChangeColor(Color.Gray, Color.White);
					
					if(keyboard)
					{
						switch(i - keyboardPlayerIndex)
						{
							case 0:
								lobbyText[i].Append(Strings.Press_1_to_join);
								break;
							case 1:
								lobbyText[i].Append(Strings.Press_2_to_join);
								break;
						}
					}
					else
					{
						lobbyText[i].Append(Strings.Press_Start_to_join);
					}
					spriteBatch.TextDrawJustified(screenManager.MenuInfoFont, 
							      rectangle2.X+rectangle2.Width/2+65,
							      rectangle2.Y+rectangle2.Height/2,
							                  lobbyText[i], Color.LightGray, 
							                  Justify.Right);
				}
				
				// Each panel moves X by width + 32. After slots 1 and 3, X returns to 32 and Y
				// drops by 232 + 32 = 264, which gives the rows {0,1}, {2,3} and {4,5}.
				rectangle.X += rectangle.Width + 2*margin;
				if(i == 1 || i == 3)
				{
					rectangle.X = margin + padding;
					rectangle.Y += rectangle.Height + 2*margin;
				}
			}
			
			spriteBatch.End();
		}
		
		/// <summary>
		/// Checks whether or not a specific player position is in the game. Specifically for the lobby.
		/// </summary>
		/// <param name="playerIndex"></param>
		/// <returns></returns>
		protected bool playerActive(int playerIndex)
		{
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				// A keyboard player matches slot 4 + KeyboardIndex, and a gamepad player matches
				// the slot of its pad. The first matching player's InGame is the result, and a
				// slot with no match is inactive.
				if((playerIndex == keyboardPlayerIndex + p.KeyboardIndex) && p.IsKeyboard)
				{
					return p.InGame;
				}
				else if(playerIndex < localPlayers && p.PlayerIndex == playerIndices[playerIndex] && !p.IsKeyboard)
				{
					return p.InGame;
				}
			}
			return false;
		}
		
		protected Player playerFromIndex(int playerIndex)
		{
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				// Uses the same slot rules as playerActive but returns the player itself, or null.
				// A non-keyboard player whose KeyboardIndex points at this slot is skipped.
				if(playerIndex == keyboardPlayerIndex + p.KeyboardIndex)
				{
					if(!p.IsKeyboard)
					{
						continue;
					}
					return p;
				}
				else if(playerIndex < localPlayers && p.PlayerIndex == playerIndices[playerIndex])
				{
					return p;
				}
			}
			return null;
		}
	}
}
