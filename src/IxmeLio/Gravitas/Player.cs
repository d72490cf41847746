/*
 * Represents one local player, driven by a gamepad or by one of two keyboard halves. It holds the
 * player's name and signed-in gamer, and a lobby color taken from a shared static palette that
 * skips colors already held by other players or by active AI ships. Each Input call turns gamepad
 * and keyboard state into lobby actions (join, ready, leave, change color), fast-forward speed, or
 * pending actions on the player's Ship. Init reads IsKeyboard, KeyboardIndex and PlayerIndex, so
 * those must be set before it runs. Lobby state and AI colors are read from GravitasGame's static
 * managers and from Arena.GameArena.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

using System.Text;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
	// A player is a player.
	public class Player : IPlayer, IDisposable, IGravitasPlayer
	{
		// color theme's index for local player colors
		public const int NumberOfColors = 9;
		
		// 1:1 Overrides
		public Ship Ship;
		/// <summary>
		/// Lobby ready, leave and color input is handled only while this is true; until then the
		/// player can only join.
		/// </summary>
		public bool InGame;
		/// <summary>
		/// Recomputed on every Input call, so it is true only while the left trigger or H is held.
		/// </summary>
		public bool HighContrast;
		
		// Local Only
		public float FastForward = 1f;
		/// <summary>
		/// Reused buffer that CheckGamer clears with Length = 0 and refills, rather than a new
		/// instance each time.
		/// </summary>
		public StringBuilder Name = new StringBuilder("Player", 16);
		public bool LobbyReady;
		public SignedInGamer SignedInGamer;
		public GamerProfile GamerProfile;
		public int LobbyColorIndex;
		/// <summary>
		/// Starts true, so presses in the first Input call are ignored. It is read before Input
		/// updates it at the end, so it holds the previous call's state. Edge-triggered actions
		/// therefore need a frame with none of the tracked inputs held before they fire again.
		/// </summary>
		public bool ButtonDown = true;
		
		public IPlayerHud Hud { get; set; }
		
		// PROPERTIES
		
		// Game Part, Individual, Seemingly Infinite
		
		public int Score { get; set; }
		public int HostileKills { get; set; }
		public int FriendlyKills { get; set; }
		
		public Color Color { get; set; }
		public Color ColorLight { get; set; }
		
		public int PlayerManagerIndex
		{
			get
			{
				return GravitasGame.PlayerManager.Players.IndexOf(this);
			}
		}
		public int WarpCount { get; set; }
		public FireType FireType { get; set; }
		
		public bool SignedIn
		{
			get
			{
				return SignedInGamer != null;
			}
		}
		/// <summary>
		/// Dereferences SignedInGamer without a check, so read this only when SignedIn is true.
		/// </summary>
		public string SignedInName
		{
			get
			{
				return SignedInGamer.Gamertag;
			}
		}
		
		public PlayerIndex PlayerIndex { get; set; }
		public bool Active { get; set; }
		public int KeyboardIndex { get; set; }
		
		public static Color[] Colors;
		public static Color[] ColorsLight;
		/// <summary>
		/// ColorsLight[i] is Colors[i] moved 30% toward white, using the same index, so one
		/// LobbyColorIndex selects both shades.
		/// </summary>
		static Player()
		{
			Colors = new Color[] {
				Color.CornflowerBlue,
				Color.Red,
				Color.Yellow,
				Color.Green,
				Color.Cyan,
				Color.DarkOrange,
				Color.Magenta,
				Color.White,
				Color.Olive,
			};
			
			ColorsLight = new Color[NumberOfColors];
			for(int i = 0; i < NumberOfColors; i++)
			{
				ColorsLight[i] = Color.Lerp(Colors[i], Color.White, 0.3f);
			}
		}
		/// <summary>
		/// Adding NumberOfColors+1 and taking the modulo steps forward by one with wraparound, e.g.
		/// 8 gives 18 % 9 = 0. Passing p lets p's own current color count as free, so p can keep
		/// it.
		/// </summary>
		public static int CheckColor(int color, Player p)
		{
			while(IsColorTaken(color, p))
			{
				color += NumberOfColors+1;
				color %= NumberOfColors;
			}

			return color;
		}
		/// <summary>
		/// Passes null, so even the caller's own current color counts as taken and the search moves
		/// at least one step from it. Adding NumberOfColors keeps the sum non-negative when
		/// direction is -1, e.g. 0 gives 8 % 9 = 8.
		/// </summary>
		public static int NextColor(int color, int direction)
		{
			while(IsColorTaken(color, null))
			{
				color += direction+NumberOfColors;
				color %= NumberOfColors;
			}
			
			return color;
		}
		
		// Checks for existing ships in the game before choosing a new one, not necesarrily the same as what the lobby is showing.
		public static bool IsColorTaken(int color, Player player)
		{
			// Only the first human player found with this color decides the result; it returns
			// false when that player is the one being asked about.
			foreach(Player p in GravitasGame.PlayerManager.Players)
			{
				if(p.Color == Player.Colors[color])
				{
					return (player != p);
				}
			}
			
			// Scans every pool slot up to Capacity but counts only entries whose PoolState is
			// Active.
			for(int i = 0; i < GravitasGame.ObjectManager.AIPlayers.Capacity; i++)
			{
				if(GravitasGame.ObjectManager.AIPlayers.Items[i].PoolState == PoolState.Active
				   && GravitasGame.ObjectManager.AIPlayers.Items[i].Color == Player.Colors[color])
				{
					return true;
				}
			}
			return false;
		}

		#region ClassInit
		public void Init()
		{
			Score = 0;
			
			// Keyboard halves prefer palette slots 4 and 5, and gamepads prefer 0 to 3 by
			// PlayerIndex. Either choice is only a starting point that the CheckColor call below
			// moves off colors already in use.
			if(IsKeyboard)
			{
				Color = Player.Colors[4+KeyboardIndex];
				ColorLight = Player.ColorsLight[4+KeyboardIndex];
				LobbyColorIndex = 4+KeyboardIndex;
			}
			else
			{
				switch(PlayerIndex)
				{
					case PlayerIndex.One:
						Color = Player.Colors[0];
						ColorLight = Player.ColorsLight[0];
						LobbyColorIndex = 0;
						break;
					case PlayerIndex.Two:
						Color = Player.Colors[1];
						ColorLight = Player.ColorsLight[1];
						LobbyColorIndex = 1;
						break;
					case PlayerIndex.Three:
						Color = Player.Colors[2];
						ColorLight = Player.ColorsLight[2];
						LobbyColorIndex = 2;
						break;
					case PlayerIndex.Four:
						Color = Player.Colors[3];
						ColorLight = Player.ColorsLight[3];
						LobbyColorIndex = 3;
						break;
				}
			}
			LobbyColorIndex = Player.CheckColor(LobbyColorIndex, this);
			UpdateColor();
			
			Active = true;
			
			// A new PlayerHud is built on every Init call.
			Hud = new PlayerHud(this);
			
			CheckGamer();
			if(Ship != null)
			{
				Ship.Init(this, Arena.GameArena);
			}
			// When the arena is already waiting for players, the player enters the lobby at once
			// without pressing join.
			if(Arena.GameArena.State == ArenaState.AwaitingPlayers)
			{
				InGame = true;
			}
		}
		/// <summary>
		/// Rebuilds Name, SignedInGamer and GamerProfile from scratch. It runs from Init and again
		/// whenever a subscribed gamer signs out.
		/// </summary>
		public void CheckGamer()
		{
			if(IsKeyboard)
			{
				SignedInGamer = null;
				GamerProfile = null;
				
				Name.Length = 0;
				
				if(KeyboardIndex == 0)
				{
					Name.Append(Strings.Keyboard_Left);
				}
				else
				{
					Name.Append(Strings.Keyboard_Right);
				}
			}
			else
			{
				// The pad name set here stays only if no signed-in gamer matches this PlayerIndex;
				// otherwise the gamertag replaces it.
				Name.Length = 0;
				switch(PlayerIndex)
				{
					case PlayerIndex.One:
						Name.Append(Strings.Gamepad_One);
					break;
					case PlayerIndex.Two:
						Name.Append(Strings.Gamepad_Two);
					break;
					case PlayerIndex.Three:
						Name.Append(Strings.Gamepad_Three);
					break;
					case PlayerIndex.Four:
						Name.Append(Strings.Gamepad_Four);
					break;
				}
				
				foreach(SignedInGamer gamer in SignedInGamer.SignedInGamers)
				{
					if(gamer.PlayerIndex == PlayerIndex)
					{
						SignedInGamer = gamer;
						// Removing the handler before adding it means repeated CheckGamer calls
						// for the same gamer leave exactly one subscription.
						SignedInGamer.SignedOut -= gamerSignedOut;
						SignedInGamer.SignedOut += gamerSignedOut;
						GamerProfile = gamer.GetProfile();
						
						Name.Length = 0;
						Name.Append(gamer.Gamertag);
						return;
					}
				}
				
				// Clearing both when no gamer matches makes SignedIn false, for example after a
				// sign-out.
				GamerProfile = null;
				SignedInGamer = null;
			}
		}
		#endregion
		
		#region Input
		public bool IsKeyboard { get; set; }
		
		/// <summary>
		/// Handles the arena state first, then ship controls, then refreshes ButtonDown and
		/// HighContrast. ButtonDown must be written last so that the checks above still see the
		/// previous frame's value.
		/// </summary>
		public void Input(GamePadState gp, KeyboardState kb, MouseState mouse)
		{
			switch(Arena.GameArena.State)
			{
				case ArenaState.AwaitingPlayers:
					if(InGame)
					{
						if((!ButtonDown) && GravitasGame.ScreenManager.Screen != Screen.Tutorial)
						{
							if(!LobbyReady)
							{
								if(gp.IsButtonDown(Buttons.A)
								   || isButtonDown(KeyboardButtons.PrimaryFire, kb))
								{
									LobbyReady = true;
									// Stats are saved when the player marks ready.
									GravitasGame.StatsManager.Save();
								}
								else if(gp.IsButtonDown(Buttons.B)
								   || isButtonDown(KeyboardButtons.Back, kb))
								{
									GravitasGame.PlayerManager.RemovePlayer(this);
								}
								
								if(isButtonDown(KeyboardButtons.Left, kb)
								   || gp.IsButtonDown(Buttons.DPadLeft)
								   || GravitasGame.ScreenManager.StickLeft(gp))
								{
									// Each color step goes through NextColor and UpdateColor, and
									// the new color is reported to StatsManager.
									LobbyColorIndex = NextColor(LobbyColorIndex, -1);
									UpdateColor();
									GravitasGame.StatsManager.SetColor(this);
								}
								else if(isButtonDown(KeyboardButtons.Right, kb)
								   || gp.IsButtonDown(Buttons.DPadRight)
								   || GravitasGame.ScreenManager.StickRight(gp))
								{
									LobbyColorIndex = NextColor(LobbyColorIndex, 1);
									UpdateColor();
									GravitasGame.StatsManager.SetColor(this);
								}
							}
							else
							{
								if(gp.IsButtonDown(Buttons.B)
								   || isButtonDown(KeyboardButtons.Back, kb))
								{
									LobbyReady = false;
								}
							}
						}
					}
					else
					{
						if(!ButtonDown)
						{
							if(gp.IsButtonDown(Buttons.Start)
							   || isButtonDown(KeyboardButtons.PrimaryFire, kb))
							{
								InGame = true;
							}
						}
					}
					break;
				case ArenaState.Firing:
					if(kb.IsKeyDown(Keys.F))
					{
						FastForward = 3f;
					}
					else
					{
						if(gp.Triggers.Right > 0f)
						{
							// For example, a half-pulled trigger at 0.5 gives 2.5, and a full pull
							// gives 4.
							FastForward = 1f + (3f * gp.Triggers.Right);
						}
						else
						{
							FastForward = 1f;
						}
					}
					break;
			}
			
			if(Ship != null)
			{
				// Aiming input is ignored once the ship is committed to any ready state.
				if(!(Ship.ArenaState == ShipArenaState.ReadyToFire
				     || Ship.ArenaState == ShipArenaState.ReadyToTripleFire
				     || Ship.ArenaState == ShipArenaState.ReadyToWarp
				     || Ship.ArenaState == ShipArenaState.ReadyToFireAndWarp))
				{
					// Keyboard rotation is tested on its own, so it can combine with one action
					// from the chain below. In that chain a calibrated stick beats the d-pad, the
					// d-pad beats power changes, and power beats right-stick pointing.
					if(isButtonDown(KeyboardButtons.Left, kb))
					{
						Ship.PendingActions |= ShipActions.RotateLeft;
					}
					else if(isButtonDown(KeyboardButtons.Right, kb))
					{
						Ship.PendingActions |= ShipActions.RotateRight;
					}
					float angle = stickCalibrate(gp.ThumbSticks.Left.X);
					if(angle != 0f)
					{
						Ship.PendingRotate = angle;
					}
					else if(gp.IsButtonDown(Buttons.DPadLeft))
					{
						Ship.PendingActions |= ShipActions.RotateLeft | ShipActions.RotateLittle;
					}
					else if(gp.IsButtonDown(Buttons.DPadRight))
					{
						Ship.PendingActions |= ShipActions.RotateRight | ShipActions.RotateLittle;
					}
					else if(isButtonDown(KeyboardButtons.Up, kb)
					   || gp.IsButtonDown(Buttons.LeftThumbstickUp)
					   || gp.IsButtonDown(Buttons.DPadUp))
					{
						Ship.PendingActions |= ShipActions.IncreasePower;
					}
					else if(isButtonDown(KeyboardButtons.Down, kb)
					   || gp.IsButtonDown(Buttons.LeftThumbstickDown)
					   || gp.IsButtonDown(Buttons.DPadDown))
					{
						Ship.PendingActions |= ShipActions.DecreasePower;
					}
					else if(Math.Abs(gp.ThumbSticks.Right.X) > 0.5f
					   || Math.Abs(gp.ThumbSticks.Right.Y) > 0.5f)
					{
						// The raw right-stick vector is stored only when either axis passes 0.5.
						Ship.PendingPoint = gp.ThumbSticks.Right;
					}
					
					switch(Ship.ArenaState)
					{
						case ShipArenaState.Aiming:
							if(!ButtonDown)
							{
								if(GravitasGame.ScreenManager.Screen == Screen.InGame
								   || GravitasGame.ScreenManager.Screen == Screen.Tutorial)
								{
									if(Arena.GameArena.ArenaSettings.FiringAllowed)
									{
										// These four checks are separate ifs, so if several are
										// pressed in the same frame the last one allowed decides.
										// For example, A with Y and enough WarpCount ends in
										// ReadyToTripleFire. Every change calls CheckReadyToFire.
										if(isButtonDown(KeyboardButtons.PrimaryFire, kb)
											|| gp.IsButtonDown(Buttons.A))
										{
											Ship.ArenaState = ShipArenaState.ReadyToFire;
											ArenaStatic.CheckReadyToFire();
										}
										
										// The special shots unlock when WarpCount reaches the
										// ship's NormalWarp, FireAndWarp or TripleFire threshold.
										if(WarpCount >= Ship.NormalWarp)
										{	
											if(isButtonDown(KeyboardButtons.SecondaryFire, kb)
											   || gp.IsButtonDown(Buttons.B))
											{
												Ship.ArenaState = ShipArenaState.ReadyToWarp;
												ArenaStatic.CheckReadyToFire();
											}
										}
										
										if(WarpCount >= Ship.FireAndWarp)
										{	
											if(isButtonDown(KeyboardButtons.TertiaryFire, kb)
										   		|| gp.IsButtonDown(Buttons.X))
											{
												Ship.ArenaState = ShipArenaState.ReadyToFireAndWarp;
												ArenaStatic.CheckReadyToFire();
											}
										}
										
										if(WarpCount >= Ship.TripleFire)
										{
											if(isButtonDown(KeyboardButtons.QuatenaryFire, kb)
											   || gp.IsButtonDown(Buttons.Y))
											{
												Ship.ArenaState = ShipArenaState.ReadyToTripleFire;
												ArenaStatic.CheckReadyToFire();
											}
										}
									}
								}
							}
							break;
					}
				}
			}
			
			// Any of these gamepad buttons, left-stick menu moves or keyboard keys marks this
			// frame as held for the next call.
			if(gp.IsButtonDown(Buttons.A) ||
			    gp.IsButtonDown(Buttons.B) ||
			    gp.IsButtonDown(Buttons.X) ||
			    gp.IsButtonDown(Buttons.Y) ||
			    gp.IsButtonDown(Buttons.DPadLeft) ||
			    gp.IsButtonDown(Buttons.DPadRight) ||
			    		GravitasGame.ScreenManager.StickLeft(gp) ||
			    		GravitasGame.ScreenManager.StickRight(gp) ||
			    isButtonDown(KeyboardButtons.Down, kb) ||
			    isButtonDown(KeyboardButtons.Up, kb) ||
			    isButtonDown(KeyboardButtons.Left, kb) ||
			    isButtonDown(KeyboardButtons.Right, kb) ||
			    isButtonDown(KeyboardButtons.PrimaryFire, kb) ||
			    isButtonDown(KeyboardButtons.Back, kb)
			    )
			{
				ButtonDown = true;
			}
			else
			{
				ButtonDown = false;
			}
			
			if(gp.IsButtonDown(Buttons.LeftTrigger) || kb.IsKeyDown(Keys.H))
			{
				HighContrast = true;
			}else{
				HighContrast = false;
			}
		}
		/// <summary>
		/// LobbyColorIndex must be in 0 to NumberOfColors-1, since it indexes both palettes
		/// directly.
		/// </summary>
		public void UpdateColor()
		{
			Color = Player.Colors[LobbyColorIndex];
			ColorLight = Player.ColorsLight[LobbyColorIndex];
		}
		/// <summary>
		/// Reads the arrow key directly, whatever the KeyboardIndex, unlike isButtonDown.
		/// </summary>
		protected bool menuLeft(GamePadState gp, KeyboardState kb)
		{
			return (gp.IsButtonDown(Buttons.DPadLeft) ||
				    gp.IsButtonDown(Buttons.LeftThumbstickLeft) ||
				    kb.IsKeyDown(Keys.Left)
			       );
		}
		protected bool menuRight(GamePadState gp, KeyboardState kb)
		{
			return (gp.IsButtonDown(Buttons.DPadRight) ||
				    gp.IsButtonDown(Buttons.LeftThumbstickRight) ||
				    kb.IsKeyDown(Keys.Right)
			       );
		}
		public void WindowSizeChanged()
		{
			if(Hud != null)
			{
				Hud.WindowSizeChanged();
			}
		}
		#endregion
		/// <summary>
		/// Unsubscribes the sign-out handler that CheckGamer attached.
		/// </summary>
		public void Dispose()
		{
			if(SignedInGamer != null)
			{
				SignedInGamer.SignedOut -= gamerSignedOut;
			}
		}
		
		/// <summary>
		/// Rescans the signed-in gamers, so the name falls back to the pad name if this index is no
		/// longer signed in.
		/// </summary>
		protected void gamerSignedOut(object sender, EventArgs e)
		{
			CheckGamer();
		}
		
		/// <summary>
		/// Applies a 0.3 dead zone and rescales the rest to the full range. For example, 0.65 gives
		/// 0.35/0.7 = 0.5, -0.2 gives 0, and ±1 stays ±1.
		/// </summary>
		protected static float stickCalibrate(float value)
		{
			if(value > 0f)
			{
				return (Math.Max(0f, value - 0.3f)/0.7f);
			}
			else
			{
				return (Math.Min(0f, value + 0.3f)/0.7f );
			}
		}
		
		/// <summary>
		/// KeyboardIndex 0 uses Space/E/Q/Z, WASD and D1; KeyboardIndex 1 uses right Ctrl/right
		/// Shift/P/L, the arrows and D2. Any other index or unmapped button returns false.
		/// </summary>
		protected bool isButtonDown(KeyboardButtons button, KeyboardState kb)
		{
			switch(KeyboardIndex)
			{
				case 0:
					switch(button)
					{
						case KeyboardButtons.PrimaryFire:
							return kb.IsKeyDown(Keys.Space);
						case KeyboardButtons.SecondaryFire:
							return kb.IsKeyDown(Keys.E);
						case KeyboardButtons.TertiaryFire:
							return kb.IsKeyDown(Keys.Q);
						case KeyboardButtons.QuatenaryFire:
							return kb.IsKeyDown(Keys.Z);
						
						case KeyboardButtons.Left:
							return kb.IsKeyDown(Keys.A);
						case KeyboardButtons.Right:
							return kb.IsKeyDown(Keys.D);
						case KeyboardButtons.Up:
							return kb.IsKeyDown(Keys.W);
						case KeyboardButtons.Down:
							return kb.IsKeyDown(Keys.S);
						case KeyboardButtons.Back:
							return kb.IsKeyDown(Keys.D1);
					}
					break;
				case 1:
					switch(button)
					{
						case KeyboardButtons.PrimaryFire:
							return kb.IsKeyDown(Keys.RightControl);
						case KeyboardButtons.SecondaryFire:
							return kb.IsKeyDown(Keys.RightShift);
						case KeyboardButtons.TertiaryFire:
							return kb.IsKeyDown(Keys.P);
						case KeyboardButtons.QuatenaryFire:
							return kb.IsKeyDown(Keys.L);
						
						case KeyboardButtons.Left:
							return kb.IsKeyDown(Keys.Left);
						case KeyboardButtons.Right:
							return kb.IsKeyDown(Keys.Right);
						case KeyboardButtons.Up:
							return kb.IsKeyDown(Keys.Up);
						case KeyboardButtons.Down:
							return kb.IsKeyDown(Keys.Down);
						case KeyboardButtons.Back:
							return kb.IsKeyDown(Keys.D2);
					}
					break;
			}
			
			return false;
		}
	}
}
