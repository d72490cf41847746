/*
 * Runs matches and rounds for the arena game from static state: the settings, counters, timers,
 * random source and placement bookkeeping. StartMatch resets scores, creates AI players and calls
 * Reset, which releases pooled objects, rebuilds the arena and places ships, drones and planets.
 * Planets go between shuffled pairs of ships or at random spots, and the arena grows when no free
 * spot turns up. Update runs the shot timer. CheckReadyToFire and fire turn ship states into
 * pending actions, and CheckDoneFiring waits for torpedoes before CheckComplete scores the round
 * and resets it or ends the match.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;
using StringLeak;

namespace IxmeLio.Gravitas
{
  /// <summary>
  /// Every member is static, so the settings, counters and placement state are shared by the whole
  /// program rather than held per arena instance.
  /// </summary>
  public class ArenaStatic
  {
    /// <summary>
    /// Starting arena extent; Create restores Width and Height to these every round, undoing any
    /// growth made by the placement loops.
    /// </summary>
    public const int InitialWidth = 1800;
    public const int InitialHeight = 600;
    public static int Width, Height;
    /// <summary>
    /// The static constructor fills this with defaults; a zero limit disables that limit in
    /// CheckMatchOver and in the HUD.
    /// </summary>
    public static MatchSettings MatchSettings;
    public static int RoundsPlayed, ShotsFired;
    /// <summary>
    /// Both grow by Update's elapsed value and are multiplied by 1000 when compared with the
    /// millisecond limits in MatchSettings.
    /// </summary>
    public static float MatchTime, ShotTime;
    protected static Random rand;
    /// <summary>
    /// Set once the Battle survivor bonus is paid, so the next CheckComplete pass ends the round
    /// instead of scoring again; Reset clears it.
    /// </summary>
    protected static bool finalScore;
    protected static float totalMass;
    public static List<Player> Players;
    /// <summary>
    /// Index into guardedPairs; StartingPositionForGravity advances it after each planet, so
    /// successive planets sit between different ship pairs.
    /// </summary>
    protected static int lastGuardedPair;
    protected static List<ShipPair> guardedPairs;
    /// <summary>
    /// Cleared for each planet by AddGravitySource and switched on when guarded placement keeps
    /// failing.
    /// </summary>
    protected static bool useRandom;
    /// <summary>
    /// Reused for every HUD line; its Length is set to zero before each format.
    /// </summary>
    protected static StringBuilder sb;
    public static ArenaMessageManager ArenaMessageManager;
    public static bool HasAIPlayers;
    protected static HudDimensions hud;
    protected static TutorialScreen tutorial;

    static ArenaStatic()
    {
      Width = InitialWidth;
      Height = InitialHeight;
      // Defaults: no time, round or score limit, three AI players and a 5000 ms shot timer.
      MatchSettings = new MatchSettings { AllowGravityMap = true, EnableAimLine = true, TimeLimit = 0, RoundLimit = 0, ScoreLimit = 0, AIPlayers = 3, ShotTimeLimit = 5000 };
      MatchTime = 0f;
      ShotTime = 0f;
      rand = new Random();
      finalScore = false;
      lastGuardedPair = 0;
      useRandom = false;
      sb = new StringBuilder(128);
      ArenaMessageManager = new ArenaMessageManager();
      HasAIPlayers = false;
      hud = new HudDimensions();
    }
    /// <summary>
    /// Replaces the arena object, gives it a shadow rotation in [0, 2π) and restores the starting
    /// size.
    /// </summary>
    public static void Create()
    {
      Arena.GameArena = new Arena();
      Arena.GameArena.ArenaSettings.ShadowRotation = (float)(rand.NextDouble() * Math.PI * 2d);
      Width = InitialWidth;
      Height = InitialHeight;
      GravitasGame.ObjectManager.Points.Setup();
      GravitasGame.ObjectManager.ViewTargetUpdateImmediately = true;
    }

    /// <summary>
    /// Order matters here: pools are released before Create so the placement checks see only new
    /// objects. All ships are placed before setupGuardedPairs, and the pairs exist before
    /// addGravitySources places planets between them.
    /// </summary>
    public static void Reset()
    {
      GravitasGame.ObjectManager.Torpedos.ReleaseAll();
      GravitasGame.ObjectManager.FloatyMessages.ReleaseAll();
      GravitasGame.ObjectManager.Planets.ReleaseAll();
      GravitasGame.ObjectManager.Drones.ReleaseAll();
      GravitasGame.ObjectManager.Ships.ReleaseAll();
      finalScore = false;
      Create();
      AddPlayers();

      if (Arena.GameArena.GameMode == GameMode.Training)
      {
        AddDrones();
      }
      addAIPlayers();
      setupGuardedPairs();
      addGravitySources();
      ShotsFired = 0;
      // Counts rounds already begun after the first; the round-limit check right after this uses
      // the new value.
      RoundsPlayed++;
      ShotTime = 0f;
      CheckMatchOver();
      GravitasGame.ObjectManager.Points.Setup();

      // With RoundLimit 3, this fires when RoundsPlayed is 2, the round the HUD shows as "Round 3
      // of 3"; the Reset after that round makes RoundsPlayed 3 and CheckMatchOver ends the match.
      if (MatchSettings.RoundLimit > 0 && RoundsPlayed == MatchSettings.RoundLimit - 1)
      {
        ArenaMessageManager.Messages.Enqueue(Strings.Final_Round);
      }
      Arena.GameArena.State = ArenaState.Aiming;
      Arena.GameArena.UpdateTitleSafeBounds();
    }
    /// <summary>
    /// Pausing is refused while shots are in flight.
    /// </summary>
    protected static void pause()
    {
      if (Arena.GameArena.State != ArenaState.Firing)
      {
        GravitasGame.ScreenManager.NextScreen = Screen.Pause;
      }
    }
    public static void AddPlayers()
    {
      Vector2 position;
      foreach (Player player in GravitasGame.PlayerManager.Players)
      {
        // Each human player gets a ship at a starting position chosen by the arena.
        Arena.GameArena.StartingPosition(out position);
        Arena.GameArena.AddPlayerWithShip(player, ref position);
      }
    }

    protected static void addGravitySources()
    {
      // Planet count is zero to two extra plus one per human and per configured AI player; for
      // example, 2 humans, 3 AI and a roll of 1 give 6 planets.
      int n = rand.Next(3) + GravitasGame.PlayerManager.Players.Count + MatchSettings.AIPlayers;
      int t = rand.Next(14);
      totalMass = 0f;
      for (int i = 0; i < n; i++)
      {
        // Types start at a random index and cycle, wrapping after the fourteenth, so consecutive
        // planets differ in type; n is passed on to shrink sizes as the count grows.
        AddGravitySource((PlanetType)(t++ % 14), n);
      }
    }
    public static void AddDrones()
    {
      AddDrone();
      AddDrone();
      AddDrone();
      AddDrone();
    }
    /// <summary>
    /// Readies every human player for a new match, builds the AI players, then runs the first round
    /// setup.
    /// </summary>
    public static void StartMatch()
    {
      Vector2 position = Vector2.Zero;
      Players = new List<Player>();
      foreach (Player player in GravitasGame.PlayerManager.Players)
      {
        player.Score = 0;
        player.ButtonDown = true;
        Players.Add(player);
        player.WarpCount = Ship.StartWarp;
      }
      GravitasGame.StatsManager.CheckLoadAllPlayers();
      // A zero position tells addAIPlayer to ask the arena for a starting position.
      CreateAIPlayers(MatchSettings.AIPlayers, position);
      RoundsPlayed = 0;
      MatchTime = 0f;

      // Reset increments RoundsPlayed and removes the ships CreateAIPlayers handed out, giving
      // each active AI player a new ship through addAIPlayers. The zeroing after it makes the
      // match start at round 0 with fresh timers.
      Reset();
      RoundsPlayed = 0;
      ShotTime = 0f;
      MatchTime = 0f;
      ArenaMessageManager.Messages.Enqueue(Strings.Begin);
      // HUD layout comes from MatchSettings here, once per match; HudDraw reads the result.
      hud.Calculate(MatchSettings);
      Arena.GameArena.UpdateTitleSafeBounds();
      GC.Collect();
    }

    /// <summary>
    /// Removes each human player, then clears the arena; AI player pool entries are released
    /// separately by ClearMatch.
    /// </summary>
    public static void StopMatch()
    {
      foreach (Player player in GravitasGame.PlayerManager.Players)
      {
        GravitasGame.PlayerManager.RemovePlayer(player);
      }
      Arena.GameArena.Clear();
    }

    /// <summary>
    /// Gives a new ship to every active AI player in the pool; the zero position makes each one get
    /// its own starting position.
    /// </summary>
    protected static void addAIPlayers()
    {
      Vector2 position = Vector2.Zero;
      for (int i = 0; i < GravitasGame.ObjectManager.AIPlayers.Capacity; i++)
      {
        if (GravitasGame.ObjectManager.AIPlayers.Items[i].PoolState == PoolState.Active)
        {
          addAIPlayer(GravitasGame.ObjectManager.AIPlayers.Items[i], position);
        }
      }
    }
    /// <summary>
    /// HasAIPlayers ends up true only when count is above zero. Each player is initialised with its
    /// index i and the total count, and its warp charge starts at Ship.StartWarp.
    /// </summary>
    public static void CreateAIPlayers(int count, Vector2 position)
    {
      Vector2 startingPosition = position;
      HasAIPlayers = false;
      for (int i = 0; i < count; i++)
      {
        position = startingPosition;
        HasAIPlayers = true;
        var player = GravitasGame.ObjectManager.AIPlayers.Get();
        addAIPlayer(player, position);
        player.Init(0, i, count);
        player.WarpCount = Ship.StartWarp;
      }
    }
    protected static void addAIPlayer(AIPlayer player, Vector2 position)
    {
      // Create AI Ship
      float angle;
      var ship = GravitasGame.ObjectManager.Ships.Get();
      if (position == Vector2.Zero)
      {
        Arena.GameArena.StartingPosition(out position);
      }
      // Atan2 of the negated position points the ship at the arena origin; for example, a ship at
      // (100, 0) gets angle π and faces along −X.
      angle = (float)Math.Atan2(-position.Y, -position.X);
      ship.WorldPosition = position;
      ship.Rotation = angle;
      ship.PoolState = PoolState.Active;
      ship.ArenaState = ShipArenaState.Aiming;
      player.Ship = ship;
      player.Ship.Init(player, Arena.GameArena);
      // The spawn is only flagged here; the ship carries it out on its own update.
      player.Ship.PendingActions |= ShipActions.Spawn;
      player.Reset();
    }
    /// <summary>
    /// Places one drone facing the arena origin, as addAIPlayer does for ships; drones have no
    /// owning player.
    /// </summary>
    public static void AddDrone()
    {
      Vector2 position;
      float angle;
      var drone = GravitasGame.ObjectManager.Drones.Get();
      Arena.GameArena.StartingPosition(out position);
      angle = (float)Math.Atan2(-position.Y, -position.X);
      drone.WorldPosition = position;
      drone.Rotation = angle;
      drone.PoolState = PoolState.Active;
      drone.ArenaState = ShipArenaState.Aiming;
    }
    public static void AddGravitySource(PlanetType gravitySourceType, int number)
    {
      Vector2 position;
      var planet = GravitasGame.ObjectManager.Planets.Get();
      // Each planet starts with guarded placement between ships and turns to random spots only if
      // that fails.
      useRandom = false;
      StartingPositionForGravity(out position);
      planet.ChangeType(gravitySourceType);
      // Integer division, then clamped to 50–90. With 6 planets and a roll of 40, (60·4)/6 = 40
      // becomes 50; with 3 planets and a roll of 99, 119·4/3 = 158 becomes 90.
      planet.ChangeSize((int)MathHelper.Clamp((rand.Next(100) + 20) * 4 / number, 50f, 90f));
      planet.Rotation = (float)(rand.NextDouble() * Math.PI * 2d);
      planet.WorldPosition = position;
      planet.Update(1f);
      planet.PoolState = PoolState.Active;
    }
    /// <summary>
    /// Keeps choosing random spots until the new position lies at least minimum from the old one
    /// and clear of other ships, drones and planets. Because distance starts at zero, at least one
    /// new spot is always tried.
    /// </summary>
    public static void WarpPosition(Ship ship)
    {
      Vector2 oldPosition = ship.WorldPosition;
      Vector2 distance = ship.WorldPosition - oldPosition;
      float minimum = 400f;

      ship.WorldPosition = Vector2.Zero;
      while (distance.LengthSquared() < minimum * minimum ||
        NearShips(ref ship.WorldPosition, minimum, ship) ||
        NearDrones(ref ship.WorldPosition, minimum) ||
        NearGravitySources(ref ship.WorldPosition, minimum))
      {
        RandomPosition(ref ship.WorldPosition);
        // Each failed try relaxes the gap by 0.3. After about 1334 tries it falls below zero, goes
        // back to 400, and the arena grows by 10 × 5 so later spots can land farther out.
        minimum -= 0.3f;
        if (minimum < 0f)
        {
          minimum = 400f;
          Height += 5;
          Width += 10;
        }
        distance = ship.WorldPosition - oldPosition;
      }
    }
    /// <summary>
    /// Tries the origin first, then points between guarded pairs, and switches to random spots once
    /// minimum drops below 256. From 1024 at 15 per try, that takes 52 tries (1024 − 780 = 244).
    /// After that each reset to 512 allows 18 more random tries before the arena grows again.
    /// </summary>
    public static void StartingPositionForGravity(out Vector2 position)
    {
      float minimum = 1024f;
      position = Vector2.Zero;
      while (NearShips(ref position, minimum, null) ||
        NearDrones(ref position, minimum) ||
        NearGravitySources(ref position, minimum))
      {
        if (useRandom)
        {
          RandomPosition(ref position);
        }
        else
        {
          guardingPosition(ref position);
        }
        minimum -= 15f;
        if (minimum < 256f)
        {
          useRandom = true;
          minimum = 512f;
          Height += 5;
          Width += 10;
        }
      }
      // The count check avoids a modulo by zero when fewer than two ships exist.
      if (guardedPairs.Count > 0)
      {
        lastGuardedPair = (lastGuardedPair + 1) % guardedPairs.Count;
      }
    }
    /// <summary>
    /// Spots are centred on the origin: with Width 1800, X runs from −900 to 899.
    /// </summary>
    public static void RandomPosition(ref Vector2 position)
    {
      position.X = rand.Next(Width) - Width / 2;
      position.Y = rand.Next(Height) - Height / 2;
    }
    /// <summary>
    /// Collects every unordered pair of active ships once, with i &lt; j, so 4 ships give 6 pairs.
    /// The list is then shuffled and the cursor restarted.
    /// </summary>
    public static void setupGuardedPairs()
    {
      var ships = GravitasGame.ObjectManager.Ships;
      guardedPairs = new List<ShipPair>(100);
      for (int i = 0; i < ships.Capacity - 1; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          for (int j = i + 1; j < ships.Capacity; j++)
          {
            if (ships.Items[j].PoolState == PoolState.Active)
            {
              guardedPairs.Add(new ShipPair { Ship1 = ships.Items[i], Ship2 = ships.Items[j] });
            }
          }
        }
      }
      MathExtra.Shuffle(ref guardedPairs);
      lastGuardedPair = 0;
    }
    /// <summary>
    /// Picks a point on the segment from Ship1 toward Ship2, between 20% and 100% of the way. For
    /// example, ships at (0,0) and (1000,0) with a factor of 0.5 give (500,0). With at most one
    /// ship there is no pair, so the spot is random.
    /// </summary>
    public static void guardingPosition(ref Vector2 position)
    {
      if (shipCount() <= 1)
      {
        RandomPosition(ref position);
      }
      else
      {
        var pair = guardedPairs[lastGuardedPair];
        position = pair.Ship2.WorldPosition - pair.Ship1.WorldPosition;
        float size = (float)(rand.NextDouble() * 0.8 + 0.2);
        position = pair.Ship1.WorldPosition + size * position;
      }
    }
    /// <summary>
    /// Chooses a uniformly random index among active ships and walks the pool to that ship. Returns
    /// null when none are active, since Next(0) gives 0 and the loop finds nothing.
    /// </summary>
    protected static Ship randomShip()
    {
      int count = shipCount();
      int which = rand.Next(count);
      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0, j = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          if (j == which)
          {
            return ships.Items[i];
          }
          j++;
        }
      }
      return null;
    }
    protected static int shipCount()
    {
      int count = 0;
      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          count++;
        }
      }
      return count;
    }
    /// <summary>
    /// Compares squared distances to avoid square roots; a null ship checks all active ships,
    /// otherwise that ship is skipped.
    /// </summary>
    public static bool NearShips(ref Vector2 position, float minimum, Ship ship)
    {
      float d;
      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          if (ship == null || ships.Items[i] != ship)
          {
            Vector2.DistanceSquared(ref ships.Items[i].WorldPosition, ref position, out d);
            // The three tests together hold only when d is under 64 squared, a fixed floor that
            // still applies after minimum has shrunk below 64.
            if (d < 128f * 128f && d < 512f * 512f && d < 64f * 64f)
            {
              return true;
            }
            if (d < minimum * minimum)
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    public static bool NearDrones(ref Vector2 position, float minimum)
    {
      float d;
      var drones = GravitasGame.ObjectManager.Drones;
      for (int i = 0; i < drones.Capacity; i++)
      {
        if (drones.Items[i].PoolState == PoolState.Active)
        {
          Vector2.DistanceSquared(ref drones.Items[i].WorldPosition, ref position, out d);
          // Drones keep a fixed 128-unit floor, independent of minimum.
          if (d < 128f * 128f)
          {
            return true;
          }
          if (d < minimum * minimum)
          {
            return true;
          }
        }
      }
      return false;
    }
    public static bool NearGravitySources(ref Vector2 position, float minimum)
    {
      float d;
      float r;
      var planets = GravitasGame.ObjectManager.Planets;
      for (int i = 0; i < planets.Capacity; i++)
      {
        if (planets.Items[i].PoolState == PoolState.Active)
        {
          // The floor for planets is their radius plus 64, so larger planets keep placements
          // farther away.
          r = 16f * 4f + planets.Items[i].Radius;
          Vector2.DistanceSquared(ref planets.Items[i].WorldPosition, ref position, out d);
          if (d < r * r)
          {
            return true;
          }
          if (d < minimum * minimum)
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Returns at once if any human ship is not ready. If only AI ships are unready, their players
    /// are marked OutOfTime instead of firing; fire runs only when every active ship is ready.
    /// </summary>
    public static void CheckReadyToFire()
    {
      bool timedOut = false;
      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          if (ships.Items[i].IsReady() == false)
          {
            if (ships.Items[i].AIControlled)
            {
              timedOut = true;
            }
            else
            {
              return;
            }
          }
        }
      }
      if (timedOut)
      {
        var players = GravitasGame.ObjectManager.AIPlayers;
        for (int i = 0; i < GravitasGame.ObjectManager.AIPlayers.Capacity; i++)
        {
          if (players.Items[i].PoolState == PoolState.Active)
          {
            players.Items[i].OutOfTime = true;
          }
        }
      }
      else
      {
        fire();
      }
    }
    /// <summary>
    /// Outside the in-game, pause and player-missing screens, the given player is removed and
    /// nothing else is checked. Otherwise any inactive human in Players switches to the
    /// player-missing screen.
    /// </summary>
    public static void CheckPlayersActive(IPlayer player)
    {
      if (GravitasGame.ScreenManager.Screen != Screen.InGame &&
        GravitasGame.ScreenManager.Screen != Screen.Pause &&
        GravitasGame.ScreenManager.Screen != Screen.PlayerMissing)
      {
        GravitasGame.PlayerManager.RemovePlayer(player);
        return;
      }
      foreach (Player p in Players)
      {
        if (p.Active == false)
        {
          GravitasGame.ScreenManager.NextScreen = Screen.PlayerMissing;
        }
      }
    }
    /// <summary>
    /// Decides the round only once everything has settled. It returns early while any ship or drone
    /// is exploding, or any floaty message or torpedo is active, so callers must keep calling it.
    /// AI players are reset on every call.
    /// </summary>
    public static void CheckComplete()
    {
      var playerCount = 0;
      Ship survivor = null;
      int dronesFinished = 0;

      var aiPlayers = GravitasGame.ObjectManager.AIPlayers;
      for (var x = 0; x < aiPlayers.Capacity; x++)
      {
        if (aiPlayers.Items[x].PoolState == PoolState.Active)
        {
          aiPlayers.Items[x].Reset();
        }
      }
      var ships = GravitasGame.ObjectManager.Ships;
      for (var x = 0; x < ships.Capacity; x++)
      {
        if (ships.Items[x].PoolState == PoolState.Active)
        {
          if (ships.Items[x].ArenaState == ShipArenaState.Exploding)
          {
            return;
          }
          survivor = ships.Items[x];
          playerCount++;
        }
      }
      var drones = GravitasGame.ObjectManager.Drones;
      for (var x = 0; x < drones.Capacity; x++)
      {
        if (drones.Items[x].PoolState == PoolState.Active)
        {
          if (drones.Items[x].ArenaState == ShipArenaState.Exploding)
          {
            return;
          }
          // Counts active drones that are not exploding; zero means every drone is gone.
          dronesFinished++;
        }
      }
      var fmPool = GravitasGame.ObjectManager.FloatyMessages;
      for (var x = 0; x < fmPool.Capacity; x++)
      {
        if (fmPool.Items[x].PoolState == PoolState.Active)
        {
          return;
        }
      }
      {
        var torps = GravitasGame.ObjectManager.Torpedos;
        for (var x = 0; x < torps.Capacity; x++)
        {
          if (torps.Items[x].PoolState == PoolState.Active)
          {
            return;
          }
        }
      }
      switch (Arena.GameArena.GameMode)
      {
        case GameMode.Battle:
          // The first settled pass with a survivor awards +1 and shows two messages, then returns.
          // Those messages keep later calls returning early until they expire. The next pass, with
          // finalScore set, resets the round or ends the match; with no survivor it goes straight
          // there.
          if (playerCount <= 1)
          {
            if (survivor != null && !finalScore)
            {
              FloatyMessage fm = GravitasGame.ObjectManager.FloatyMessages.Get();
              fm.Speed = -1;
              fm.PoolState = PoolState.Active;
              fm.WorldPosition = survivor.WorldPosition;
              fm.Color = survivor.Color;
              // Writes "+1" into the message buffer in place, then trims its length.
              fm.Message[0] = '+';
              fm.Message[1] = '1';
              fm.Message.Length = 2;
              survivor.Owner.Score += 1;

              fm = GravitasGame.ObjectManager.FloatyMessages.Get();
              fm.DrawLayer = 0;
              fm.Message.Length = 0;
              fm.Message.Append(Strings.Survivor);
              fm.PoolState = PoolState.Active;
              fm.WorldPosition = survivor.WorldPosition;
              fm.Color = Color.Gray;
              fm.Speed = -2;

              finalScore = true;
              return;
            }
            else
            {
              if (CheckMatchOver() == false)
              {
                Reset();
              }
            }
            // Runs after Reset has already rebuilt the arena; the survivor reference held here
            // still names the round winner.
            GravitasGame.StatsManager.RoundOver(survivor != null ? survivor.Owner : null);
          }
          break;
        case GameMode.Training:
          // A training round ends when no drone or no ship is left; the purchase screen is offered
          // first when allowed and returns to play afterwards.
          if (dronesFinished == 0 || playerCount == 0)
          {
            if (PurchaseScreen.CanPurchase())
            {
              GravitasGame.ScreenManager.NextScreen = Screen.Purchase;
              PurchaseScreen.ReturnScreen = Screen.InGame;
            }
            if (CheckMatchOver() == false)
            {
              Reset();
            }
          }
          break;
      }
    }
    /// <summary>
    /// Turns each ship's ready state into pending actions and warp charge. Plain fire gains one
    /// charge up to Ship.MaxWarp, while triple fire, warp and fire-with-warp spend their costs. If
    /// at least one ship has left Aiming, ships still aiming pass, the shot is counted and the
    /// arena enters Firing. ShotTime is zeroed either way, so the shot timer restarts.
    /// </summary>
    protected static void fire()
    {
      bool fireTorps = false;
      bool warping = false;
      int shipCount = 0;
      int shipCountAiming = 0;

      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          shipCount++;
          if (ships.Items[i].ArenaState == ShipArenaState.Aiming)
          {
            shipCountAiming++;
          }
          else if (ships.Items[i].ArenaState == ShipArenaState.ReadyToFire)
          {
            ships.Items[i].PendingActions |= ShipActions.Fire;
            fireTorps = true;
            if (ships.Items[i].Owner.WarpCount < Ship.MaxWarp)
            {
              ships.Items[i].Owner.WarpCount += 1;
            }
          }
          else if (ships.Items[i].ArenaState == ShipArenaState.ReadyToTripleFire)
          {
            ships.Items[i].PendingActions |= ShipActions.TripleFire;
            fireTorps = true;
            ships.Items[i].Owner.WarpCount -= Ship.TripleFire;
          }
          else if (ships.Items[i].ArenaState == ShipArenaState.ReadyToWarp)
          {
            ships.Items[i].PendingActions |= ShipActions.Warp;
            warping = true;
            ships.Items[i].Owner.WarpCount -= Ship.NormalWarp;
          }
          else if (ships.Items[i].ArenaState == ShipArenaState.ReadyToFireAndWarp)
          {
            ships.Items[i].PendingActions |= ShipActions.Warp;
            warping = true;
            ships.Items[i].PendingActions |= ShipActions.Fire;
            fireTorps = true;
            ships.Items[i].Owner.WarpCount -= Ship.FireAndWarp;
          }
        }
      }

      if (shipCount != shipCountAiming)
      {
        for (int i = 0; i < ships.Capacity; i++)
        {
          if (ships.Items[i].PoolState == PoolState.Active && ships.Items[i].ArenaState == ShipArenaState.Aiming)
          {
            ships.Items[i].ArenaState = ShipArenaState.ReadyToPass;
          }
        }
        ShotsFired++;
        if (fireTorps)
        {
          GravitasGame.SoundManager.Play(Sound.TorpedoLaunch);
        }
        if (warping)
        {
          GravitasGame.SoundManager.Play(Sound.Warp);
        }
        Arena.GameArena.State = ArenaState.Firing;
      }
      ShotTime = 0f;
    }
    /// <summary>
    /// Waits until no torpedo is active, then settles the round and returns ships to aiming.
    /// </summary>
    public static void CheckDoneFiring()
    {
      var torps = GravitasGame.ObjectManager.Torpedos;
      for (var x = 0; x < torps.Capacity; x++)
      {
        if (torps.Items[x].PoolState == PoolState.Active)
        {
          return;
        }
      }
      CheckComplete();
      aim();
    }
    /// <summary>
    /// Checks the round limit, the time limit in milliseconds, any single human or active AI score
    /// reaching ScoreLimit, and the sum of all scores. For example, a CombinedScoreLimit of 10 with
    /// scores 3, 4 and 3 ends the match. Each limit counts only when above zero.
    /// </summary>
    public static bool CheckMatchOver()
    {
      int total = 0;
      if (MatchSettings.RoundLimit > 0)
      {
        if (RoundsPlayed >= MatchSettings.RoundLimit)
        {
          endMatch();
          return true;
        }
      }
      if (MatchSettings.TimeLimit > 0)
      {
        if ((MatchTime * 1000f) > MatchSettings.TimeLimit)
        {
          endMatch();
          return true;
        }
      }
      if (MatchSettings.ScoreLimit > 0 || MatchSettings.CombinedScoreLimit > 0)
      {
        foreach (Player player in GravitasGame.PlayerManager.Players)
        {
          if (MatchSettings.CombinedScoreLimit > 0)
          {
            total += player.Score;
          }
          if (player.Score >= MatchSettings.ScoreLimit && MatchSettings.ScoreLimit > 0)
          {
            endMatch();
            return true;
          }
        }
        for (var x = 0; x < GravitasGame.ObjectManager.AIPlayers.Capacity; x++)
        {
          if (GravitasGame.ObjectManager.AIPlayers.Items[x].PoolState == PoolState.Active)
          {
            if (MatchSettings.CombinedScoreLimit > 0)
            {
              total += GravitasGame.ObjectManager.AIPlayers.Items[x].Score;
            }
            if (GravitasGame.ObjectManager.AIPlayers.Items[x].Score >= MatchSettings.ScoreLimit && MatchSettings.ScoreLimit > 0)
            {
              endMatch();
              return true;
            }
          }
        }
        if (MatchSettings.CombinedScoreLimit > 0 && total >= MatchSettings.CombinedScoreLimit)
        {
          endMatch();
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Records the match result and queues the results screen; the screen change takes effect
    /// through ScreenManager.
    /// </summary>
    protected static void endMatch()
    {
      GravitasGame.StatsManager.MatchOver();
      GravitasGame.ScreenManager.NextScreen = Screen.BattleResults;
    }
    public static void ClearMatch()
    {
      GravitasGame.ObjectManager.AIPlayers.ReleaseAll();
    }
    /// <summary>
    /// Only ships that fired or passed go back to Aiming; ships in other states, such as exploding,
    /// keep them.
    /// </summary>
    protected static void aim()
    {
      var ships = GravitasGame.ObjectManager.Ships;
      for (int i = 0; i < ships.Capacity; i++)
      {
        if (ships.Items[i].PoolState == PoolState.Active)
        {
          if (ships.Items[i].ArenaState == ShipArenaState.Firing || ships.Items[i].ArenaState == ShipArenaState.ReadyToPass)
          {
            ships.Items[i].ArenaState = ShipArenaState.Aiming;
          }
        }
      }

      Arena.GameArena.State = ArenaState.Aiming;
      ShotTime = 0f;
    }

    /// <summary>
    /// The shot timer counts only while aiming and is zeroed in every other state. With a 5000 ms
    /// limit and 1/60 s frames, fire runs after just over five seconds, about 300 frames, even if
    /// no one is ready.
    /// </summary>
    public static void Update(float elapsed)
    {
      MatchTime += elapsed;
      ShotTime += elapsed;
      if (MatchSettings.ShotTimeLimit > 0)
      {
        if (Arena.GameArena.State == ArenaState.Aiming)
        {
          if ((ShotTime * 1000f) > MatchSettings.ShotTimeLimit)
          {
            fire();
          }
        }
        else
        {
          ShotTime = 0f;
        }
      }
    }
    public static float FastForward()
    {
      return Arena.GameArena.FastForward();
    }
    public static int HudHeight
    {
      get
      {
        return hud.Height;
      }
    }
    /// <summary>
    /// The background is 200 wide and centred on StartX, while text is left-justified from StartX.
    /// Lines appear in the same order Calculate counts them.
    /// </summary>
    public static void HudDraw(SpriteBatch spriteBatch)
    {
      if (hud.Lines > 0)
      {
        GravitasGame.ScreenManager.BackgroundSmall.Draw(spriteBatch, hud.StartX - HudDimensions.HalfBackgroundWidth, hud.StartY, 2 * HudDimensions.HalfBackgroundWidth, hud.Height, ScreenManager.GalaxiaBrightColor);
        int y = hud.StartY + 8;
        if (MatchSettings.RoundLimit > 0)
        {
          sb.Length = 0;
          sb.ConcatFormat(Strings.Round_n_of_m, RoundsPlayed + 1, MatchSettings.RoundLimit);
          spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont, hud.StartX, y, sb, Color.White, Justify.Left);
          y += HudDimensions.LineHeight;
        }
        if (MatchSettings.TimeLimit > 0)
        {
          // Remaining whole seconds, clamped at zero; a 180000 ms limit after 65.5 s gives 114,
          // shown as 1 minute 54 seconds.
          int seconds = (MatchSettings.TimeLimit - (int)(MatchTime * 1000f)) / 1000;
          if (seconds < 0)
          {
            seconds = 0;
          }
          sb.Length = 0;
          sb.ConcatFormat(Strings._timespan_minutes_seconds, seconds / 60, seconds % 60);
          spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont, hud.StartX, y, sb, Color.White, Justify.Left);
          y += HudDimensions.LineHeight;
        }
        if (MatchSettings.ShotTimeLimit > 0)
        {
          int seconds;
          if (Arena.GameArena.State == ArenaState.Aiming)
          {
            // Remaining time in hundredths of a second: 5000 ms minus 1.234 s gives 376, shown as
            // 3 and 76. It reads zero outside aiming.
            seconds = (MatchSettings.ShotTimeLimit - (int)(ShotTime * 1000f)) / 10;
            if (seconds < 0)
            {
              seconds = 0;
            }
          }
          else
          {
            seconds = 0;
          }
          sb.Length = 0;
          sb.ConcatFormat(Strings._shot_time, seconds / 100, seconds % 100);
          spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont, hud.StartX, y, sb, Color.White, Justify.Left);
          y += HudDimensions.LineHeight;
        }
        if (MatchSettings.ScoreLimit > 0)
        {
          sb.Length = 0;
          sb.ConcatFormat(Strings._first_to_x_points, MatchSettings.ScoreLimit);
          spriteBatch.TextDrawJustified(GravitasGame.ScreenManager.HudFont, hud.StartX, y, sb, Color.White, Justify.Left);
          y += HudDimensions.LineHeight;
        }
      }
    }

    protected struct HudDimensions
    {
      public const int HalfBackgroundWidth = 100;
      public const int Padding = 10;
      public const int LineHeight = 20;
      public int Lines;
      public int StartX;
      public int StartY;
      public int Height;

      /// <summary>
      /// Counts one line per enabled limit, and Height adds one extra line, so the default settings
      /// give 1 line and Height 40. When no limit is enabled, Height keeps its previous value.
      /// </summary>
      public void Calculate(MatchSettings settings)
      {
        Lines = 0;
        if (settings.RoundLimit > 0)
        {
          Lines++;
        }
        if (settings.TimeLimit > 0)
        {
          Lines++;
        }
        if (settings.ShotTimeLimit > 0)
        {
          Lines++;
        }
        if (settings.ScoreLimit > 0)
        {
          Lines++;
        }
        if (Lines > 0)
        {
          Height = LineHeight * Lines + LineHeight;
        }
        StartX = Graphics.HudTitleSafeArea.X + HalfBackgroundWidth;
        // The box's bottom edge sits two pixels below the bottom of the HUD title-safe area, and
        // StartX is 100 pixels in from its left edge.
        StartY = Graphics.HudTitleSafeArea.Y + Graphics.HudTitleSafeArea.Height - Height + 2;
      }
    }
  }

}
