/*
 * Drives a computer-controlled ship by brute-force search. Each Update simulates two torpedoes
 * through Gravity.ManySteps, scores each trajectory for collisions and closest approach, and
 * stores it in a fixed table of shot slots. turnToBestTarget aims the ship at the best slot.
 * Update then commits to a fire or warp state once that aim is reached with a hit, or when time
 * runs out. The search sweeps angle from a random start and lowers power after each full turn;
 * Reset restarts it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class AIPlayer : IPoolable, IGravitasPlayer
   {
      /// <summary>
      /// These share the unit of time, which Update compares as time * 1000 against ShotTimeLimit.
      /// Past MaxTimeLimit a decision is forced.
      /// </summary>
      public const float OverTimeLimit = 3f;
      public const float MinTimeLimit = 8f;
      public const float MaxTimeLimit = 9f;

      /// <summary>
      /// ShotBufferSize equals the largest value shotBufferLimit returns, so shotBuffer holds every
      /// simulated step.
      /// </summary>
      public const int ShotBufferSize = 512;
      public const int ShotCount = 256;

      protected static Random rand = new Random();

      public Ship Ship;
      public Vector2[] shotBuffer = new Vector2[ShotBufferSize];
      protected ShotInfo[] shots = new ShotInfo[ShotCount];
      /// <summary>
      /// Holds the result of the slot last chosen by turnToBestTarget. checkShots stops searching
      /// while it is HitShip.
      /// </summary>
      protected ShotResult currentResult = ShotResult.Uncalculated;

      public int LobbyColorIndex;

      public bool ArenaOutOfTime;
      public bool OutOfTime;
      protected float overTime;
      protected float time;

      protected float lastPower = 1;
      protected float lastAngle;
      protected float startAngle;
      protected float best;
      protected float worst;

      /// <summary>
      /// Marks the first sweep after Reset, which uses short 35-step, error-free trajectories. It
      /// is cleared after one full turn, or whenever the match disables the aim line.
      /// </summary>
      protected bool checkingAimLine;

      public int Skill;

      public int Score
      {
         get;
         set;
      }
      public int HostileKills
      {
         get;
         set;
      }
      public int FriendlyKills
      {
         get;
         set;
      }
      public Color Color
      {
         get;
         set;
      }
      public Color ColorLight
      {
         get;
         set;
      }
      public int WarpCount
      {
         get;
         set;
      }
      public FireType FireType
      {
         get;
         set;
      }
      public IPlayerHud Hud
      {
         get;
         set;
      }
      public PoolState PoolState
      {
         get;
         set;
      }
      /// <summary>
      /// Ship must already be assigned, since its colours are changed here. Player.NextColor steps
      /// from index 0 until Player.IsColorTaken no longer reports the index as taken.
      /// </summary>
      public void Init(int skill, int index, int count)
      {
         Skill = skill;

         LobbyColorIndex = 0;
         while (Player.IsColorTaken(LobbyColorIndex, null))
         {
            LobbyColorIndex = Player.NextColor(LobbyColorIndex, 1);
         }

         Color = Player.Colors[LobbyColorIndex];
         ColorLight = Player.ColorsLight[LobbyColorIndex];

         Ship.ChangeColor(Color, ColorLight);

         PoolState = PoolState.Active;

         Hud = new AIPlayerHud(this, index, count);

         Reset();
      }

      public void Reset()
      {
         for (int i = 0; i < ShotCount; i++)
         {
            shots[i] = new ShotInfo(1.0f, 0.0f);
         }
         // The sweep starts at a random angle in [0, 1) radians and completes a turn at startAngle
         // + 2π.
         startAngle = lastAngle = (float)rand.NextDouble();
         lastPower = 1;
         time = 0;
         overTime = 0;
         currentResult = ShotResult.Uncalculated;
         checkingAimLine = true;
      }

      public void Draw(SpriteBatch spriteBatch)
      {

      }

      /// <summary>
      /// Sets how many steps a non-aim-line trial simulates. The index is ShotsFired + Skill, plus
      /// one for a shot time limit under 20000 and another under 10000. Example: ShotsFired 2,
      /// Skill 1, limit 15000 gives index 4, so 192 steps. Index 9 and above gives 512.
      /// </summary>
      protected int shotBufferLimit()
      {
         int offset = 0;
         if (ArenaStatic.MatchSettings.ShotTimeLimit > 0)
         {
            if (ArenaStatic.MatchSettings.ShotTimeLimit < 20000)
            {
               offset++;
            }
            if (ArenaStatic.MatchSettings.ShotTimeLimit < 10000)
            {
               offset++;
            }
         }
         switch (ArenaStatic.ShotsFired + Skill + offset)
         {
            case 0: return 96;
            case 1: return 112;
            case 2: return 128;
            case 3: return 160;
            case 4: return 192;
            case 5: return 224;
            case 6: return 256;
            case 7: return 320;
            case 8: return 384;
            default: return 512;
         }
      }
      /// <summary>
      /// Uses the same index as shotBufferLimit to pick a bound e, from 0.1 down to 0.0001. It
      /// returns the sum of two uniform values in [-e, e]. The result lies in [-2e, 2e] and falls
      /// near zero more often than at the ends; at index 0 it can reach ±0.2.
      /// </summary>
      protected float shotError()
      {
         float error;
         int offset = 0;
         if (ArenaStatic.MatchSettings.ShotTimeLimit > 0)
         {
            if(ArenaStatic.MatchSettings.ShotTimeLimit < 20000){
               offset++;
            }
            if (ArenaStatic.MatchSettings.ShotTimeLimit < 10000)
            {
               offset++;
            }
         }
         switch (ArenaStatic.ShotsFired + Skill + offset)
         {
            case 0: error = 0.1f; break;
            case 1: error = 0.08f; break;
            case 2: error = 0.06f; break;
            case 3: error = 0.04f; break;
            case 4: error = 0.03f; break;
            case 5: error = 0.02f; break;
            case 6: error = 0.01f; break;
            case 7: error = 0.005f; break;
            case 8: error = 0.002f; break;
            case 9: error = 0.001f; break;
            case 10: error = 0.0005f; break;
            default: error = 0.0001f; break;
         }
         return (float)(rand.NextDouble() * error * 2.0 - error) 
                 + (float)(rand.NextDouble() * error * 2.0 - error);
      }

      /// <summary>
      /// Acts only while Aiming or Firing. The order matters: the time checks may commit a state,
      /// then two trial shots are added, then the ship is aimed, and finally a fire decision is
      /// made.
      /// </summary>
      public void Update(float elapsed)
      {
         checkingAimLine = checkingAimLine && ArenaStatic.MatchSettings.EnableAimLine;

         if (Ship.ArenaState != ShipArenaState.Firing && Ship.ArenaState != ShipArenaState.Aiming)
         {
            return;
         }

         time += elapsed;

         // A limit of 0 or less disables this check. Otherwise the AI gives up at 90% of the
         // limit; a limit of 10000 trips once time passes 9.
         if (ArenaStatic.MatchSettings.ShotTimeLimit > 0 && !OutOfTime)
         {
            if (time * 1000f > ArenaStatic.MatchSettings.ShotTimeLimit * .9f)
            {
               ArenaOutOfTime = true;
               OutOfTime = true;
            }
         }
         // The AI commits at once if the arena limit was hit or time exceeds MaxTimeLimit. If
         // OutOfTime is set without ArenaOutOfTime, it waits for both MinTimeLimit and
         // OverTimeLimit to pass.
         if (OutOfTime || time > MaxTimeLimit)
         {
            overTime += elapsed;
            if (ArenaOutOfTime || (((time > MinTimeLimit && overTime > OverTimeLimit) || time > MaxTimeLimit)))
            {
               // The AI fires if it has fewer warps than NormalWarp or already holds a hit.
               // Otherwise it takes a warp state and restarts the search. The flags are cleared
               // only from Aiming.
               if (Ship.ArenaState == ShipArenaState.Aiming)
               {
                  if (WarpCount < Ship.NormalWarp || currentResult == ShotResult.HitDrone || currentResult == ShotResult.HitShip)
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToFire;
                     time = 0f;
                  }
                  else if (WarpCount < Ship.FireAndWarp)
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToWarp;
                     time = 0f;
                     Reset();
                  }
                  else
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToFireAndWarp;
                     time = 0f;
                     Reset();
                  }
                  ArenaStatic.CheckReadyToFire();

                  OutOfTime = false;
                  ArenaOutOfTime = false;
                  overTime = 0f;
               }
            }
         }

         checkShots(elapsed);
         checkShots(elapsed);

         turnToBestTarget();

         // Exact float equality: the decision waits until Rotation and Power match the targets set
         // by turnToBestTarget.
         if (Ship.AITargetRotation == Ship.Rotation && Ship.AITargetPower == Ship.Power)
         {
            if (Ship.ArenaState == ShipArenaState.Aiming)
            {
               if (currentResult == ShotResult.HitShip && Arena.GameArena.GameMode == GameMode.Battle)
               {
                  // Surplus warps raise the odds. With WarpCount two above FireAndWarp,
                  // rand.Next(15) + 2 exceeds 7 for rolls 6 to 14, which is 9 in 15. Triple fire
                  // is tried only if that roll fails.
                  if (WarpCount >= Ship.FireAndWarp && (rand.Next(15) + WarpCount - Ship.FireAndWarp) > 7)
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToFireAndWarp;
                     time = 0f;
                     ArenaStatic.CheckReadyToFire();
                  }
                  else if (WarpCount >= Ship.TripleFire && (rand.Next(10) + WarpCount - Ship.TripleFire) > 6)
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToTripleFire;
                     time = 0f;
                     ArenaStatic.CheckReadyToFire();
                  }
                  else
                  {
                     Ship.ArenaState = ShipArenaState.ReadyToFire;
                     time = 0f;
                     ArenaStatic.CheckReadyToFire();
                  }
               }
               else if (currentResult == ShotResult.HitDrone && Arena.GameArena.GameMode == GameMode.Training)
               {
                  Ship.ArenaState = ShipArenaState.ReadyToFire;
                  time = 0f;
                  ArenaStatic.CheckReadyToFire();
               }
            }
         }
      }

      /// <summary>
      /// The angle step is 2π/256, so a turn takes 256 trials. The first wrap ends aim-line mode,
      /// and later wraps cut power by 0.15: 1, 0.85, 0.7, 0.55, 0.4. At 0.25, power returns to 1
      /// and the angle is nudged by 0.001 so new angles are sampled.
      /// </summary>
      protected void checkShots(float elapsed)
      {
         if (currentResult == ShotResult.HitShip)
         {
            return;
         }

         lastAngle += .024543693f;

         if (lastAngle > Math.PI * 2 + startAngle)
         {
            lastAngle -= (float)Math.PI * 2;
            if (checkingAimLine)
            {
               checkingAimLine = false;
            }
            else
            {
               lastPower -= .15f;
            }
         }

         if (lastPower < .3f)
         {
            lastPower = 1;
            lastAngle += .001f;
         }

         trialShot(elapsed, lastPower, lastAngle);
      }
      /// <summary>
      /// In Battle, the first HitShip reached ends the scan; in Training, the first HitDrone does.
      /// Otherwise the smallest ClosestDistance among non-HitSelf slots wins. A pick that is
      /// HitSelf, or HitShip in Training, is replaced by the next index. The scan stops when the
      /// pick is Uncalculated.
      /// </summary>
      protected void turnToBestTarget()
      {
         int best = 0;

         for (int i = 0; i < ShotCount; i++)
         {
            if (shots[best].Result == ShotResult.Uncalculated)
            {
               break;
            }
            if (shots[best].Result == ShotResult.HitSelf)
            {
               best = i;
            }
            else if (shots[best].Result == ShotResult.HitShip && Arena.GameArena.GameMode == GameMode.Training)
            {
               best = i;
            }
            else if (shots[i].Result == ShotResult.HitShip && Arena.GameArena.GameMode == GameMode.Battle)
            {
               best = i;
               break;
            }
            else if (shots[i].Result == ShotResult.HitDrone && Arena.GameArena.GameMode == GameMode.Training)
            {
               best = i;
               break;
            }
            else if (shots[i].ClosestDistance < shots[best].ClosestDistance && shots[i].Result != ShotResult.HitSelf)
            {
               best = i;
            }
         }

         currentResult = shots[best].Result;

         Ship.SetTarget(shots[best].Power, shots[best].Angle);

      }

      /// <summary>
      /// power and angle pass by ref into TorpedoFiringInfo, so the recorded values are those left
      /// after that call.
      /// </summary>
      protected void trialShot(float elapsed, float power, float angle)
      {
         if (checkingAimLine)
         {
            Vector2 delta = Vector2.Zero;
            Vector2 position = Ship.WorldPosition;

            Ship.TorpedoFiringInfo(ref position, ref delta, ref power, ref angle, Torpedo.DefaultSpeed, 0, 0);

            Gravity.ManySteps(ref position, ref delta, GravitasGame.ObjectManager.Planets, ref shotBuffer, 35, elapsed);
            checkShotResult(power, angle);
         }
         else
         {
            Vector2 delta = Vector2.Zero;
            Vector2 position = Ship.WorldPosition;

            Ship.TorpedoFiringInfo(ref position, ref delta, ref power, ref angle, Torpedo.DefaultSpeed, shotError(), 0);

            Gravity.ManySteps(ref position, ref delta, GravitasGame.ObjectManager.Planets, ref shotBuffer, shotBufferLimit(), elapsed);
            checkShotResult(power, angle);
         }
      }

      /// <summary>
      /// The trial overwrites the slot from getWorstShot. The first collision along the path
      /// decides the result: planet, own ship (HitSelf), another ship (HitShip), or a drone in
      /// Training. With no collision the result is Unknown, and the slot keeps its smallest
      /// distance, passed by ref to the collision checks.
      /// </summary>
      protected void checkShotResult(float power, float angle)
      {
         int worst;
         float distance = Single.MaxValue;

         worst = getWorstShot();

         if (worst == ShotCount)
         {
            return;
         }

         shots[worst].Power = power;
         shots[worst].Angle = angle;

         for (int i = 0; i < shotBufferLimit() && (!checkingAimLine || i < 35); i++)
         {
            Planet planet = Torpedo.CheckGravitySourceCollision(ref shotBuffer[i]);
            if (planet != null)
            {
               shots[worst].Result = ShotResult.HitPlanet;
               return;
            }
            Ship ship = Torpedo.CheckShipCollision(ref shotBuffer[i], ref distance, Ship);
            if (ship != null)
            {
               if (ship == Ship)
               {
                  shots[worst].Result = ShotResult.HitSelf;
                  return;
               }
               else
               {
                  shots[worst].Result = ShotResult.HitShip;
                  return;
               }
            }
            else if (Arena.GameArena.GameMode == GameMode.Training)
            {
               Drone drone = Torpedo.CheckDroneCollision(ref shotBuffer[i], ref distance);
               if (drone != null)
               {
                  shots[worst].Result = ShotResult.HitDrone;
                  return;
               }
            }
            if (distance < shots[worst].ClosestDistance)
            {
               shots[worst].ClosestDistance = distance;
            }
         }

         shots[worst].Result = ShotResult.Unknown;
      }
      /// <summary>
      /// Returns the first Uncalculated slot. When every slot is used, it returns the largest
      /// ClosestDistance, starting from slot 0 and skipping later HitShip slots, so the farthest
      /// misses are overwritten first.
      /// </summary>
      protected int getWorstShot()
      {
         int worst = 0;

         for (; worst < ShotCount; worst++)
         {
            if (shots[worst].Result == ShotResult.Uncalculated)
            {
               break;
            }
         }
         if (worst == ShotCount)
         {
            worst = 0;
            for (int i = 1; i < ShotCount; i++)
            {
               if (shots[i].Result != ShotResult.HitShip
                  && shots[i].ClosestDistance > shots[worst].ClosestDistance)
               {
                  worst = i;
               }
            }
         }
         return worst;
      }

      public void WindowSizeChanged()
      {
         if (Hud != null)
         {
            Hud.WindowSizeChanged();
         }
      }
   }
}
