/*
 * Holds the shared GameArena and its per-round settings, and sets up rounds. Clear releases every
 * pooled object and resets the settings; StartingPosition then picks spawn points, and players or
 * tutorial planets are added. ArenaSettings keeps copies of the Graphics rectangles, which are
 * structs, so Clear or UpdateTitleSafeBounds must run after a graphics mode is set to pick up the
 * real sizes. FastForward and HighContrast combine per-player options and count only players whose
 * ship is active.
 */
namespace IxmeLio.Gravitas
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input;
	
	using IxmeLio.Xna;
	
	/// <summary>
	/// Contains the Gravitas Arena
	/// </summary>
	public class Arena
	{
		/// <summary>
		/// Arena statics
		/// </summary>
		public static Arena GameArena = new Arena();

		/// <summary>
		/// Arena settings
		/// </summary>
		public ArenaSettings ArenaSettings = new ArenaSettings {
			AccountForHud = true,
			TitleSafeBounds = Graphics.TitleSafeArea,
			FullBounds = Graphics.FullArea,
			DrawAimLines = true,
			AccountForTorpedos = true,
			TorpedoLifespan = 0f,
			RecordStats = true,
			FiringAllowed = true,
		};

		/// <summary>
		/// Link to tutorial screen for ease
		/// </summary>
		protected TutorialScreen tutorial;

		/// <summary>
		/// Game mode
		/// </summary>
		public GameMode GameMode;

		/// <summary>
		/// State of Arena
		/// </summary>
		public ArenaState State;

		/// <summary>
		/// Draw the arena
		/// </summary>
		public void Draw()
		{
			GravitasGame.ObjectManager.Draw(this);
		}//Draw

		/// <summary>
		/// Update arena title safe bounds offset for hud stuff
		/// </summary>
		public void UpdateTitleSafeBounds()
		{
			// Each call starts again from the full title-safe rectangle, so repeated calls do not
			// shrink the bounds any further.
			ArenaSettings.TitleSafeBounds = Graphics.TitleSafeArea;

			//Hud present?
			if (GravitasGame.PlayerManager.Players.Count > 0)
			{
				//Move down a bit
				ArenaSettings.TitleSafeBounds.Y += (int)(PlayerHud.HudHeightMax * Graphics.HudScale.M11);
				// HUD heights are in HUD space, and HudScale.M11 (1, or 1/1.5 below 900 pixels
				// wide) converts them to pixels. Y and Height change by the same amount, so the
				// bottom edge stays put; a height of 90 at an M11 of 1/1.5 trims 60 pixels.
				ArenaSettings.TitleSafeBounds.Height -= (int)(PlayerHud.HudHeightMax * Graphics.HudScale.M11);
			}

			// The bottom is trimmed by ArenaStatic.HudHeight whether or not any players are
			// present.
			ArenaSettings.TitleSafeBounds.Height -= (int)(ArenaStatic.HudHeight * Graphics.HudScale.M11);
		}

		/// <summary>
		/// Clean up stuff
		/// </summary>
		public void Clear()
		{
			//Clean arena
			ArenaStatic.Players = new List<Player>();

			//Update immediately
			GravitasGame.ObjectManager.ViewTargetUpdateImmediately = true;

			//Init object manager
			GravitasGame.ObjectManager.Torpedos.ReleaseAll();
			GravitasGame.ObjectManager.FloatyMessages.ReleaseAll();
			GravitasGame.ObjectManager.Planets.ReleaseAll();
			GravitasGame.ObjectManager.Drones.ReleaseAll();
			GravitasGame.ObjectManager.Ships.ReleaseAll();

			//Init arena settings
			ArenaSettings.AccountForHud = true;
			// The settings go back to the field initialiser's values, and the Graphics rectangles
			// are read again so that a mode set since start-up is picked up.
			ArenaSettings.TitleSafeBounds = Graphics.TitleSafeArea;
			ArenaSettings.FullBounds = Graphics.FullArea;
			ArenaSettings.DrawAimLines = true;
			ArenaSettings.AccountForTorpedos = true;
			ArenaSettings.TorpedoLifespan = 0f;
			ArenaSettings.RecordStats = true;
			ArenaSettings.FiringAllowed = true;
		}//Clear

		/// <summary>
		/// Add a player to the arena and create a ship too.
		/// </summary>
		/// <param name="player">Player to add</param>
		/// <param name="position">Spawn position of ship or Vector2.Zero for game to decide</param>
		public void AddPlayerWithShip(Player player, ref Vector2 position)
		{
			//Preset heading
			float rotation = 0f;

			//Grab a ship
			Ship newShip = GravitasGame.ObjectManager.Ships.Get();

			//heading for look at next to center
			if (position != Vector2.Zero)
			{
				// Atan2 of the negated position points the ship at the arena origin; a ship at
				// (100, 0) gets π and faces left toward the centre. A zero position keeps heading
				// 0.
				rotation = (float)Math.Atan2(-position.Y, -position.X);
			}

			((PlayerHud)player.Hud).HudPositionUpdate();

			newShip.WorldPosition = position;
			newShip.Rotation = rotation;
			newShip.PoolState = PoolState.Active;
			newShip.ArenaState = ShipArenaState.Aiming;
			player.Ship = newShip;
			// Init runs after the position, rotation and states are set. Spawn is OR-ed in so that
			// any actions already pending are kept.
			player.Ship.Init(player, this);
			player.Ship.PendingActions |= ShipActions.Spawn;
		}//AddPlayerWithShip
		
		/// <summary>
		/// Add an AI player to the arena and create a ship too.
		/// </summary>
		/// <param name="position">Spawn position of ship or Vector2.Zero for game to decide</param>
		public void AddAIPlayerWithShip(ref Vector2 position)
		{
			// Creates exactly one AI player through ArenaStatic, passing the given position.
			ArenaStatic.CreateAIPlayers(1, position);
		}//AddAIPlayerWithShip
		
		/// <summary>
		/// Adds 3 planets in a known position for the tutorial
		/// </summary>
		public void AddTutorialGravitySources()
		{
			//Known position and initialised to the required size
			Vector2[] knowPosition = new Vector2[] {
				new Vector2(300, 0),
				new Vector2(-400, -200),
				new Vector2(-450, 200)
			};

			//Create 3 planets
			for (int i = 0; i < 3; i++)
			{
				//Grab planet
				Planet p = GravitasGame.ObjectManager.Planets.Get();

				//Set state
				p.ChangeType((PlanetType)(i * 3));
				// The three planets get PlanetType values 0, 3 and 6 and sizes 70, 65 and 60, in
				// that order.
				p.ChangeSize(70 - (5 * i));

				//Move into known position
				p.WorldPosition = knowPosition[i];

				//Time advancement to trigger shapen effect
				p.Update(1);

				//Enable
				p.PoolState = PoolState.Active;
			}
		}//AddTutorialGravitySources

		/// <summary>
		/// Find a safe starting positions
		/// </summary>
		/// <param name="position">Found starting position</param>
		public void StartingPosition(out Vector2 position)
		{
			float distMin = 2000;
			position = Vector2.Zero;
			// The position starts at zero, so the loop always runs at least once. Each random pick
			// is tested against a threshold 10 lower than the one before, which relaxes both the
			// spacing from ships, drones and gravity sources and the LengthSquared check against
			// the centre.
			while (position.LengthSquared() < distMin || ArenaStatic.NearShips(ref position, distMin, null) || ArenaStatic.NearDrones(ref position, distMin) || ArenaStatic.NearGravitySources(ref position, distMin))
			{
				//Find expected random position
				ArenaStatic.RandomPosition(ref position);

				//Reduce distance to valid random position for the next iteraton
				distMin = distMin - 10;

				//If distance too small just allow anything
				if (distMin < 0)
				{
					//Reset
					distMin = 2000;

					//Increase arena size
					ArenaStatic.Height = ArenaStatic.Height + 5;
					// After 201 rejected picks the threshold would go negative, so it resets to
					// 2000 and the arena grows by 10 wide and 5 high to make room.
					ArenaStatic.Width = ArenaStatic.Width + 10;
				}
			}
		}

		/// <summary>
		/// Get highest multiplier of all human players involved
		/// </summary>
		public float FastForward()
		{
			// Starts at 4 and keeps the lowest FastForward among players with active ships, so the
			// slowest request wins; 4 is returned when no ship is active.
			float propFastForward = 4.0f;
			foreach (Player p in GravitasGame.PlayerManager.Players)
			{
				//If ship in play ?
				if (p.Ship != null && p.Ship.PoolState == PoolState.Active)
				{
					//Take lowest proposed
					propFastForward = Math.Min(propFastForward, p.FastForward); 
				}
			}
			//Examine all players fast forward requirements
			return propFastForward;
		}//FastForward

		/// <summary>
		/// If any players ships have the high contrast options set
		/// </summary>
		public bool HighContrast()
		{
			// Returns true at the first active ship whose player wants high contrast; no players
			// gives false.
			foreach (Player p in GravitasGame.PlayerManager.Players)
			{
				//If ship in play and it needs to be visible against galaxia background
				if (p.Ship != null && p.Ship.PoolState == PoolState.Active && p.HighContrast)
				{
					//At least one player needs help
					return true;
				}
			}

			//No ships are asking for a high contrast help
			return false;
		}//HighContrast
	}//Arena
}//IxmeLio.Gravitas
