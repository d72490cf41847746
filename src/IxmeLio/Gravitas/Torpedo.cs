/*
 * Simulates one pooled torpedo. Fire resets it at its launch point, then Update runs each frame:
 * in flight it moves, is pulled by every pool-active planet and ship, loses speed to drag and is
 * tested for hits. Hits change kill counts and scores on the owning player and take floating
 * messages from the shared pool. Once destroyed it stays active until its 50-slot trail catches up
 * with its final position, then returns to the pool and asks the arena whether firing is done.
 */
using System;
using IxmeLio.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StringLeak;

namespace IxmeLio.Gravitas
{
	public class Torpedo : IPoolable
	{
        /// <summary>
        /// Length of the fading trail: one small sprite per past update, so the trail covers the
        /// last 50 updates.
        /// </summary>
        public const int PreviousPositionCount = 50;

		public TorpedoArenaState ArenaState;
		/// <summary>
		/// Copied from DefaultSpeed when each torpedo is constructed, so a later change to
		/// DefaultSpeed affects only torpedoes built afterwards.
		/// </summary>
		public float Speed = Torpedo.DefaultSpeed;  // Pixels per second.
		public static float DefaultSpeed = 1000.0f;
		public Vector2 Velocity;
		public Vector2 WorldPosition;
		public Ship Owner;
        public IGravitasPlayer OwnerPlayer;


		protected GameSprite sprite;
		protected AnimatedGameSprite explosion;
        /// <summary>
        /// Trail sprites ordered oldest first: index 0 holds the position from the most distant
        /// update, the last index the newest.
        /// </summary>
        protected GameSprite[] previousPositions = new GameSprite[PreviousPositionCount];
        protected static readonly Color[] transparencies = new Color[PreviousPositionCount];
        protected static Random rand = new Random();

		public float Life = 0f;


        static Torpedo()
        {
            for (int i = 0; i < PreviousPositionCount; i++)
            {
                // Alpha rises with slot index as i * 204 / 50: index 0 gets 0 (invisible), 25 gets
                // 102, 49 gets 199.92, which the byte cast truncates to 199, so the oldest points
                // are the faintest.
                float transparency = (i * 51 * 4) / (float)PreviousPositionCount;
                transparencies[i] = new Color(255, 255, 255, (int)(byte)transparency);
            }
        }

		public Torpedo()
		{
			this.sprite = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 32, 32);

			// Initialize our explosion sprite.
			this.explosion = new AnimatedGameSprite(GravitasGame.Instance, "explosion64", 64, 64, 1f, 0f);
            for (int i = 0; i < PreviousPositionCount; i++)
            {
                previousPositions[i] = new RotatableGameSprite(GravitasGame.Instance, "torpedo64", 8, 8);
                previousPositions[i].ChangeColor(transparencies[i]);
            }
		}

        public PoolState PoolState { get; set; }

		public void ChangeColor(Color color)
		{
			this.sprite.ChangeColor(color);
		}

		public void Update(float elapsed)
		{
			// Life grows even while the torpedo is not active; Fire sets it back to zero, so the
			// lifespan test sees only time since the last launch.
			this.Life += elapsed;
			if (this.PoolState == PoolState.Active)
			{
				switch (this.ArenaState)
				{
					case TorpedoArenaState.InFlight:
						// A lifespan of zero or less disables the limit. An expired torpedo goes
						// straight to Destroyed with no explosion, but still finishes this frame's
						// move and collision tests.
						if (Arena.GameArena.ArenaSettings.TorpedoLifespan > 0 &&
							this.Life > Arena.GameArena.ArenaSettings.TorpedoLifespan)
						{
                            this.ArenaState = TorpedoArenaState.Destroyed;
						}
						// Position advances with the velocity from before this frame's pull, and
						// gravity is then sampled at the new position.
						this.WorldPosition += this.Velocity * elapsed;
						// The pull is scaled by 100 and elapsed, but the 0.999 drag is applied
						// once per update whatever elapsed is, so at 60 updates a second drag
						// alone leaves about 0.94 of the speed each second.
						Vector2 gravity = this.UpdateGravity();
						
						// Factor in the delta time for the objects' gravity.
						// Note that the less frequently the engine can update the less
						// responsive the controls are!

						// Flight.
						// Delta time is factored in here since we don't have an acceleration term
						// to factor it into, otherwise we'll get erratic behavior.
						this.Velocity += (elapsed * gravity * 100f);

						// Air resistance.
						// Delta time is not factored in because 0.999f is so close to 1 as to be
						// negligible.
						this.Velocity *= 0.999f;

						this.UpdateCollisions();
						break;
					case TorpedoArenaState.Exploding:
						explosion.Update(elapsed);
						// The explosion runs until the animated sprite reports itself inactive;
						// the torpedo then holds still while its trail drains.
						if (!explosion.Active)
						{
							this.ArenaState = TorpedoArenaState.Destroyed;
						}
						break;
					case TorpedoArenaState.Destroyed:
						// Nothing moves in this state while updatePreviousPositions shifts the
						// trail toward the fixed WorldPosition; after 50 updates the oldest slot
						// matches exactly, because slots are plain copies of it, and only then is
						// the torpedo released.
						if (this.previousPositions[0].WorldPosition == this.WorldPosition)
						{
							this.PoolState = PoolState.Reserved;
                            ArenaStatic.CheckDoneFiring();
						}
						break;
				}
			}

            // Runs every update in every state, so the trail keeps draining after the torpedo
            // stops moving.
            updatePreviousPositions();

			// Update positions.
			this.sprite.WorldPosition = this.WorldPosition;
			this.explosion.WorldPosition = this.WorldPosition;
		}

		/// <summary>
		/// Uses the WorldPosition already set by the caller and leaves Velocity and PoolState
		/// untouched. Filling every trail slot with the launch point means Draw shows no trail at
		/// first; it then grows one slot per update.
		/// </summary>
		public void Fire()
		{
			this.Life = 0;
			this.sprite.WorldPosition = this.WorldPosition;
            for (int i = 0; i < PreviousPositionCount; i++)
            {
                this.previousPositions[i].WorldPosition = this.WorldPosition;
            }
			this.explosion.Reset(this.WorldPosition, 0f);
			this.ArenaState = TorpedoArenaState.InFlight;
		}

        protected void updatePreviousPositions()
        {
            // Shifts each slot one step toward the oldest end, dropping slot 0, then stores the
            // current position in the newest slot.
            for (int i = 0; i < PreviousPositionCount - 1; i++)
            {
                previousPositions[i].WorldPosition = previousPositions[i + 1].WorldPosition;
            }
            previousPositions[PreviousPositionCount - 1].WorldPosition = WorldPosition;
        }

		/// <summary>
		/// Runs three independent checks in order, planets, then ships, then drones, so one call
		/// can register more than one hit.
		/// </summary>
		public void UpdateCollisions()
		{
			// See if we've exploded into a gravity source.
			float temp = float.MaxValue;
			Planet planet = Torpedo.CheckGravitySourceCollision(ref this.WorldPosition);
            if (planet != null)
            {
                this.ArenaState = TorpedoArenaState.Exploding;
                this.explosion.Active = true;
                GravitasGame.SoundManager.Play(Sound.TorpedoExplosion);
                if (Arena.GameArena.ArenaSettings.RecordStats)
                {
                    // StatsManager reports how many casualties the planet impact caused; no
                    // message is made when that is zero.
                    int kills = GravitasGame.StatsManager.TorpedoDestroyed(this, planet);
                    if (kills > 0)
                    {
                        FloatyMessage message;
                        // If this planet's last casualty message is still active and at least half
                        // opaque (alpha 127 or more), it is reused and the new count is added to
                        // its Value: 3 shown plus 2 new displays 5. Otherwise a fresh pooled
                        // message starts at the new count.
                        if (planet.CasualtyMessage != null && planet.CasualtyMessage.PoolState == PoolState.Active && planet.CasualtyMessage.Color.A >= 127)
                        {
                            message = planet.CasualtyMessage;
                            kills += message.Value;
                            message.Value = kills;
                        }
                        else
                        {
                            message = GravitasGame.ObjectManager.FloatyMessages.Get();
                            message.Value = kills;
                        }
                        planet.CasualtyMessage = message;
                        message.PoolState = PoolState.Active;
                        message.DrawLayer = 1;
                        message.WorldPosition = planet.WorldPosition;
                        message.Color = Color.Gray;
                        // Speed is added to Y on each message update, so this text rises 2 pixels
                        // per update.
                        message.Speed = -2;
                        message.Message.Length = 0;
                        message.Message.ConcatFormat(Strings._innocents_killed, kills);
                        message.Size = MessageSize.Small;
                    }
                }
            }

            // See if we collided with an enemy ship. We do a special (un-rolled) check for this because we need to
            // know the closest ship distance.
			Ship ship = Torpedo.CheckShipCollision(ref this.WorldPosition, ref temp, null);
			if (ship != null)
			{
                String killDescription = null;
                String warpDescription = null;

                // Marking the ship exploding at once makes later collision checks skip it.
                ship.ArenaState = ShipArenaState.Exploding;
                FloatyMessage message = GravitasGame.ObjectManager.FloatyMessages.Get();
                message.PoolState = PoolState.Active;
                message.DrawLayer = 1;
                message.WorldPosition = this.WorldPosition;
                message.Color = this.Owner.Color;
                message.Speed = -1;
                message.Size = MessageSize.Normal;
                // Hitting the torpedo's own ship is a friendly kill unless the player uses
                // WarpAndFire; the penalty grows with the count and caps at 9, so a third
                // self-kill shows -3. The digit uses OwnerPlayer's count, the deduction
                // Owner.Owner's.
                if (this.Owner == ship && this.OwnerPlayer.FireType != FireType.WarpAndFire)
                {
                    this.OwnerPlayer.FriendlyKills += 1;
                    message.Message[0] = '-';
                    message.Message[1] = XnaExtensions.CharDigits[Math.Min(9, this.OwnerPlayer.FriendlyKills)];
                    message.Message.Length = 2;
                    this.Owner.Owner.Score -= Math.Min(9, this.Owner.Owner.FriendlyKills);
                    killDescription = Strings.Suicide;
                }
                else if (Arena.GameArena.GameMode == GameMode.Training)
                {
                    this.OwnerPlayer.FriendlyKills += 1;
                    message.Message[0] = '-';
                    message.Message[1] = XnaExtensions.CharDigits[Math.Min(9, 3 * this.OwnerPlayer.FriendlyKills)];
                    message.Message.Length = 2;
                    this.Owner.Owner.Score -= Math.Min(9, 3 * this.Owner.Owner.FriendlyKills);
                    killDescription = Strings.Traitor;
                }
                else
                {
                    // HostileKills is not reset here, so each further kill is worth one more point
                    // up to 9: the second gives +2. Counts of 2, 3 and above 3 pick the Double,
                    // Triple and Multi kill texts; a first kill gets none.
                    this.OwnerPlayer.HostileKills += 1;
                    this.Owner.Owner.Score += Math.Min(9, this.OwnerPlayer.HostileKills);
                    message.Message[0] = '+';
                    message.Message[1] = XnaExtensions.CharDigits[Math.Min(9, this.OwnerPlayer.HostileKills)];
                    message.Message.Length = 2;
                    if (this.OwnerPlayer.HostileKills > 3)
                    {
                        killDescription = Strings.Multi_Kill;
                    }
                    else if (this.OwnerPlayer.HostileKills == 3)
                    {
                        killDescription = Strings.Triple_Kill;
                    }
                    else if (this.OwnerPlayer.HostileKills == 2)
                    {
                        killDescription = Strings.Double_Kill;
                    }
                }
                // The warp text is chosen apart from the kill text, so one hit can spawn both;
                // they rise at 2 and 3 per update and drift apart.
                if (this.OwnerPlayer.FireType == FireType.WarpAndFire)
                {
                    if (this.Owner == ship)
                    {
                        warpDescription = Strings.Warp_Suicide;
                    }
                    else
                    {
                        warpDescription = Strings.Warp_Kill;
                    }
                }
                if (killDescription != null)
                {
                    FloatyMessage killMessage = GravitasGame.ObjectManager.FloatyMessages.Get();
                    killMessage.DrawLayer = 0;
                    killMessage.Message.Length = 0;
                    killMessage.Message.Append(killDescription);
                    killMessage.PoolState = PoolState.Active;
                    killMessage.WorldPosition = this.WorldPosition;
                    killMessage.Color = Color.Gray;
                    killMessage.Size = MessageSize.Normal;
                    killMessage.Speed = -2;
                }
                if (warpDescription != null)
                {
                    FloatyMessage warpMessage = GravitasGame.ObjectManager.FloatyMessages.Get();
                    warpMessage.DrawLayer = 0;
                    warpMessage.Message.Length = 0;
                    warpMessage.Message.Append(warpDescription);
                    warpMessage.PoolState = PoolState.Active;
                    warpMessage.WorldPosition = this.WorldPosition;
                    warpMessage.Color = Color.Gray;
                    warpMessage.Size = MessageSize.Normal;
                    warpMessage.Speed = -3;
                }

                if (Arena.GameArena.ArenaSettings.RecordStats)
                {
                    GravitasGame.StatsManager.Kill(this.Owner.Owner, ship.Owner, this.OwnerPlayer.HostileKills);
                }
				GravitasGame.SoundManager.Play(Sound.ShipExplosion);
                ArenaStatic.CheckDoneFiring();
			}

            // Last check if we hit a drone.
            Drone drone = Torpedo.CheckDroneCollision(ref this.WorldPosition, ref temp);
            // A drone hit always scores as hostile with the same capped streak bonus, but adds no
            // description text or stats record, and DrawLayer and Speed are not set here.
            if (drone != null)
            {
                drone.ArenaState = ShipArenaState.Exploding;
                FloatyMessage message = GravitasGame.ObjectManager.FloatyMessages.Get();
                message.PoolState = PoolState.Active;
                message.WorldPosition = this.WorldPosition;
                message.Color = this.Owner.Color;

                this.OwnerPlayer.HostileKills += 1;
                this.Owner.Owner.Score += Math.Min(9, this.OwnerPlayer.HostileKills);
                message.Message[0] = '+';
                message.Message[1] = XnaExtensions.CharDigits[Math.Min(9, this.OwnerPlayer.HostileKills)];
                message.Message.Length = 2;
                message.Size = MessageSize.Normal;

                GravitasGame.SoundManager.Play(Sound.ShipExplosion);
                ArenaStatic.CheckDoneFiring();
            }
		}

        /// <summary>
        /// Returns the first active planet in pool order that strictly contains the point,
        /// comparing squared distances: radius 40 gives a limit of 1600, so a point offset 30 and
        /// 30 (1800) misses.
        /// </summary>
        public static Planet CheckGravitySourceCollision(ref Vector2 position)
        {
            float squaredDistance;
            ObjectPool<Planet> planets = GravitasGame.ObjectManager.Planets;
            for (int i = 0; i < planets.Capacity; i++)
            {
                if (planets.Items[i].PoolState == PoolState.Active)
                {
                    Vector2.DistanceSquared(ref position, ref planets.Items[i].WorldPosition, out squaredDistance);
                    if (squaredDistance < planets.Items[i].Radius * planets.Items[i].Radius)
                    {
                        return planets.Items[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Skips exploding or inactive ships and returns the first whose radius contains the point.
        /// closestDistance comes back squared, for the nearest ship other than the given one among
        /// those scanned before a hit; with null, as Torpedo passes, it stays float.MaxValue.
        /// </summary>
        public static Ship CheckShipCollision(ref Vector2 position, ref float closestDistance, Ship ship)
        {
            closestDistance = float.MaxValue;
            float squaredDistance;
            ObjectPool<Ship> ships = GravitasGame.ObjectManager.Ships;
            for (int i = 0; i < ships.Capacity; i++)
            {
                if (ships.Items[i].PoolState == PoolState.Active &&
                    ships.Items[i].ArenaState != ShipArenaState.Exploding &&
                    ships.Items[i].ArenaState != ShipArenaState.Inactive)
                {
                    Vector2.DistanceSquared(ref position, ref ships.Items[i].WorldPosition, out squaredDistance);
                    if (ship != null && ship != ships.Items[i] && squaredDistance < closestDistance)
                    {
                        closestDistance = squaredDistance;
                    }
                    if (squaredDistance < ships.Items[i].Radius * ships.Items[i].Radius)
                    {
                        return ships.Items[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan for drones, except closestDistance tracks every eligible drone scanned, again
        /// squared and cut short by an early hit.
        /// </summary>
        public static Drone CheckDroneCollision(ref Vector2 position, ref float closestDistance)
        {
            closestDistance = float.MaxValue;
            float squaredDistance;
            ObjectPool<Drone> drones = GravitasGame.ObjectManager.Drones;
            for (int i = 0; i < drones.Capacity; i++)
            {
                if (drones.Items[i].PoolState == PoolState.Active &&
                    drones.Items[i].ArenaState != ShipArenaState.Exploding &&
                    drones.Items[i].ArenaState != ShipArenaState.Inactive)
                {
                    Vector2.DistanceSquared(ref position, ref drones.Items[i].WorldPosition, out squaredDistance);
                    if (squaredDistance < closestDistance)
                    {
                        closestDistance = squaredDistance;
                    }
                    if (squaredDistance < drones.Items[i].Radius * drones.Items[i].Radius)
                    {
                        return drones.Items[i];
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Sums a pull toward each pool-active planet of 0.005 * Mass / distance and toward each
		/// pool-active ship of 50 / distance, so strength falls with plain distance: mass 1000 at
		/// 200 pixels gives 0.025, a ship at 100 pixels 0.5. Unlike the collision checks, exploding
		/// or inactive ships still pull.
		/// </summary>
		public Vector2 UpdateGravity()
		{
			Vector2 gravity = Vector2.Zero;
			// Calculate the vector to each gravity source and add to the running total
			// for the gravity vector. Gravity attracts to planets and to ships.

            ObjectPool<Planet> planets = GravitasGame.ObjectManager.Planets;
            Vector2 vector;
            float distance;
			for (int i = 0; i < planets.Capacity; i++)
			{
				if (planets.Items[i].PoolState == PoolState.Active)
				{
					// Get the distance vector from the current position to the gravity force's
					// position and normalize it.
					vector = planets.Items[i].WorldPosition - this.WorldPosition;
                    Vector2.Normalize(ref vector, out vector);

					// Now we get the mass and multiply it by the gravity constant to get the force.
					Vector2.Multiply(ref vector, 0.005f * planets.Items[i].Mass, out vector);

					// Multiply the force by the distance falloff.
					Vector2.Distance(ref planets.Items[i].WorldPosition, ref this.WorldPosition, out distance);
					Vector2.Divide(ref vector, distance, out vector);

					// Add it all to the running total.
					gravity += vector;
				}
			}

            // Ships pull with a fixed strength.
            ObjectPool<Ship> ships = GravitasGame.ObjectManager.Ships;
            for (int i = 0; i < ships.Capacity; i++)
            {
                if (ships.Items[i].PoolState == PoolState.Active)
                {
                    float repulsionDistance;

                    // Get the distance vector from the current position to the ship's
                    // position and normalize it.
                    Vector2 repulsionVector = ships.Items[i].WorldPosition - this.WorldPosition;
                    // The vector runs from the torpedo to the ship and is scaled positively, so
                    // ships attract.
                    Vector2.Normalize(ref repulsionVector, out repulsionVector);

                    // Scale it by the fixed ship strength.
                    Vector2.Multiply(ref repulsionVector, 50f, out repulsionVector);

                    // Multiply the force by the distance falloff.
                    Vector2.Distance(ref ships.Items[i].WorldPosition, ref this.WorldPosition, out repulsionDistance);
                    Vector2.Divide(ref repulsionVector, repulsionDistance, out repulsionVector);

                    // Add it all to the running total.
                    gravity += repulsionVector;
                }
            }
			return gravity;
		}

		/// <summary>
		/// Trail slots equal to the current position are skipped, so a fresh or fully drained trail
		/// draws nothing. The trail goes first so the body or explosion covers it; a Destroyed
		/// torpedo draws only its trail.
		/// </summary>
		public void Draw(SpriteBatch spriteBatch)
		{
			// Draw if we're active.
			if (this.PoolState == PoolState.Active)
			{
                for (int i = 0; i < PreviousPositionCount; i++)
                {
                    if (previousPositions[i].WorldPosition != this.WorldPosition)
                    {
                        previousPositions[i].Draw(spriteBatch);
                    }
                }
				switch (this.ArenaState)
				{
					case TorpedoArenaState.InFlight:
						this.sprite.Draw(spriteBatch);
						break;
					case TorpedoArenaState.Exploding:
						this.explosion.Draw(spriteBatch);
						break;
				}
			}
		}

        public void Load()
        {
            this.sprite.Load();
            this.explosion.Load();
            for (int i = 0; i < PreviousPositionCount; i++)
            {
                this.previousPositions[i].Load();
            }
        }
	}
}
