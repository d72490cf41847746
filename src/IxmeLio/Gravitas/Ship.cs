/*
 * Models one player's ship in the arena. Each frame, Update reads either the one-frame input
 * (PendingActions, PendingPoint, PendingRotate) or the AI targets, adjusts Rotation and Power,
 * takes torpedoes from the pool, warps, and then clears the input. Turning or moving the ship
 * invalidates the predicted aim line, which aimUpdate rebuilds by simulating a default-speed
 * torpedo through Gravity.ManySteps and Draw renders as fading dots. ArenaState selects behaviour
 * in both Update and Draw. An Exploding ship plays its explosion and shockwave, then returns
 * itself to the pool as Inactive. Init must run first, because Update and Draw read Owner and
 * arena.
 */
namespace IxmeLio.Gravitas
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using IxmeLio.Xna;

    public class Ship : IPoolable
    {
        public const int NormalWarp = 2;
        public const int FireAndWarp = 4;
        public const int TripleFire = 3;
        public const int MaxWarp = 8;
        public const int StartWarp = 3;

        public IGravitasPlayer Owner;

        /// <summary>
        /// NaN in TargetRotation means there is no aim target; manual rotation input resets it to
        /// NaN so the ship stops easing toward an old target.
        /// </summary>
        public float Rotation, TargetRotation = float.NaN;
        /// <summary>
        /// Launch power as a fraction, clamped to 0..1 every frame; TorpedoFiringInfo multiplies
        /// torpedo speed by it.
        /// </summary>
        public float Power = 1f;
        /// <summary>
        /// Applied once per frame while a power key is held, so going from 0 to full power takes
        /// 100 frames.
        /// </summary>
        protected const float powerStep = 0.01f;

        public Vector2 WorldPosition;
        /// <summary>
        /// One-frame input, set from outside and cleared at the end of every Update; a zero
        /// PendingPoint means no point was given.
        /// </summary>
        public Vector2 PendingPoint = Vector2.Zero;
        public ShipActions PendingActions;
        public float PendingRotate;

        /// <summary>
        /// Predicted torpedo positions, with index 0 at the launch point; Draw stops at the first
        /// point whose X is zero.
        /// </summary>
        protected Vector2[] aimBuffer = new Vector2[AimLineSize];
        /// <summary>
        /// Colour of each aim dot, filled by ChangeColor with alpha falling from 170 as the index
        /// grows.
        /// </summary>
        protected Color[] aimColors = new Color[AimLineSize];
        public const int AimLineSize = 32;

        public readonly int Radius = 24;
        public Color Color = Color.White;
        public Color ColorLight = Color.White;

        public bool HasFired;

        public ShipArenaState ArenaState;

        public bool AIControlled;

        protected RotatableGameSprite sprite;
        protected RotatableGameSprite glow;
        protected RotatableGameSprite decal;
        protected AnimatedGameSprite explosion;
        protected RotatableGameSprite aim;

        /// <summary>
        /// Values an AI-controlled ship eases toward each frame; set through SetTarget.
        /// </summary>
        public float AITargetPower, AITargetRotation;

        /// <summary>
        /// Time left before the aim line is rebuilt; zero or less means it is rebuilt on the next
        /// aimUpdate.
        /// </summary>
        protected float aimDelay;

        protected RotatableGameSprite shockwave;
        /// <summary>
        /// While Exploding, this grows by 10 and the shockwave alpha drops by 6 each frame.
        /// </summary>
        protected int shockwaveWidth = 32;
        protected Color shockwaveColor = Color.White;

        protected Arena arena;

        public PoolState PoolState
        {
            get;
            set;
        }

        public Ship()
        {
            // Sprite sizes derive from Radius, so the hull and decal are 48 by 48.
            this.sprite = new RotatableGameSprite(GravitasGame.Instance, "fighter64", this.Radius * 2, this.Radius * 2);
            this.decal = new RotatableGameSprite(GravitasGame.Instance, "fighterdecal64", this.Radius * 2, this.Radius * 2);

            this.glow = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 96, 96);

            this.explosion = new AnimatedGameSprite(GravitasGame.Instance, "explosion64", 256, 256, 1.0f, 0);

            this.shockwave = new RotatableGameSprite(GravitasGame.Instance, "atmospherering", this.shockwaveWidth, this.shockwaveWidth);

            this.aim = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 12, 12);

            this.explosion.Reset(Vector2.Zero, 0);
        }

        public void Update(float elapsed)
        {
            switch (this.ArenaState)
            {
                case ShipArenaState.Menu:
                    break;
                case ShipArenaState.Exploding:
                    // Starting from full alpha 255, the shockwave loses 6 alpha and gains 10 width
                    // per frame; after 42 frames alpha is 3, which fails the test, so the next
                    // frame snaps it to 0.
                    if (this.shockwaveColor.A > 6)
                    {
                        this.shockwaveColor.A -= 6;
                        this.shockwaveWidth += 10;
                    }
                    else
                    {
                        this.shockwaveColor.A = 0;
                    }

                    this.shockwave.ChangeColor(this.shockwaveColor);
                    this.shockwave.ChangeSize(this.shockwaveWidth, this.shockwaveWidth);

                    this.explosion.Update(elapsed);

                    // The ship finishes only when both the animation and the shockwave fade are
                    // done. The shockwave sprite goes back to white at its starting size, and the
                    // state becomes Inactive before CheckDoneFiring is called.
                    if (!this.explosion.Active && this.shockwaveColor.A == 0)
                    {
                        this.PoolState = PoolState.Pooled;
                        this.explosion.Reset(Vector2.Zero, 0.0f);
                        this.shockwaveColor = Color.White;
                        this.shockwaveWidth = 32;
                        this.shockwave.ChangeColor(Color.White);
                        this.shockwave.ChangeSize(this.shockwaveWidth, this.shockwaveWidth);

                        this.ArenaState = ShipArenaState.Inactive;

                        ArenaStatic.CheckDoneFiring();
                    }

                    break;
                // Every state other than Menu and Exploding handles aiming and actions.
                default:
                    if (this.AIControlled)
                    {
                        // The AI ship turns toward AITargetRotation with a step of elapsed*2 and
                        // moves Power toward AITargetPower with a step of elapsed, so AI aim
                        // changes gradually over several frames.
                        MathExtra.WrapAngleWithinPI(ref this.Rotation);
                        MathExtra.StepTowardAngle(ref this.Rotation, this.AITargetRotation, elapsed * 2);
                        MathExtra.StepToward(ref this.Power, this.AITargetPower, elapsed);
                    }
                    else
                    {
                        // A human ship eases toward TargetRotation with a step of elapsed*6, three
                        // times the AI's, but only while a target is set.
                        if (!float.IsNaN(this.TargetRotation))
                        {
                            MathExtra.WrapAngleWithinPI(ref this.Rotation);
                            MathExtra.StepTowardAngle(ref this.Rotation, this.TargetRotation, elapsed * 6f);
                        }
                    

                        // Input priority: a pointed direction wins over left, then right, then the
                        // analog PendingRotate. Y is negated before Atan2, so a point with
                        // positive Y gives a negative angle.
                        if (this.PendingPoint != Vector2.Zero)
                        {
                            this.TargetRotation = (float)Math.Atan2(-this.PendingPoint.Y, this.PendingPoint.X);
                        }
                        else if ((this.PendingActions & ShipActions.RotateLeft) != 0)
                        {
                            this.TargetRotation = float.NaN;

                            // RotateLittle makes turning nine times slower: 1.5 radians per second
                            // normally, one sixth of a radian per second with the flag.
                            if ((this.PendingActions & ShipActions.RotateLittle) != 0)
                                this.Rotation -= elapsed / 6;
                            else
                                this.Rotation -= elapsed * 1.5f;
                        }
                        else if ((this.PendingActions & ShipActions.RotateRight) != 0)
                        {
                            this.TargetRotation = float.NaN;

                            if ((this.PendingActions & ShipActions.RotateLittle) != 0)
                                this.Rotation += elapsed / 6;
                            else
                                this.Rotation += elapsed * 1.5f;
                        }
                        else if (this.PendingRotate != 0.0f)
                        {
                            this.TargetRotation = float.NaN;

                            // Analog input scales the same two rates by PendingRotate; for
                            // example, PendingRotate 0.5 without RotateLittle turns 0.75 radians
                            // per second.
                            if ((this.PendingActions & ShipActions.RotateLittle) != 0)
                                this.Rotation += elapsed * this.PendingRotate / 6;
                            else
                                this.Rotation += elapsed * 1.5f * this.PendingRotate;
                        }

                        // Each power change resets the aim delay, so the predicted path shows the
                        // new power on the next aimUpdate; the HUD power display is refreshed as
                        // well.
                        if ((this.PendingActions & ShipActions.IncreasePower) != 0)
                        {
                            this.Power += powerStep;
                            this.triggerAimUpdate();

                            ((Player)this.Owner).Hud.UpdatePower();
                        }
                        else if ((this.PendingActions & ShipActions.DecreasePower) != 0)
                        {
                            this.Power -= powerStep;
                            ((Player)this.Owner).Hud.UpdatePower();
                            this.triggerAimUpdate();
                        }
                    }

                    // Clamping after the input step keeps Power within 0..1 even while a key is
                    // held at a limit.
                    this.Power = MathHelper.Clamp(this.Power, 0, 1);

                    if ((this.PendingActions & ShipActions.Fire) != 0)
                    {
                        // Fire together with Warp is recorded as WarpAndFire; because fire runs
                        // before warp below, the torpedo leaves from the ship's position before
                        // the warp.
                        if ((this.PendingActions & ShipActions.Warp) != 0)
                            this.Owner.FireType = FireType.WarpAndFire;
                        else
                            this.Owner.FireType = FireType.Fire;

                        if (GravitasGame.FireTest)
                        {
                            // Test mode fires a fan of about 41 torpedoes, with angular offsets
                            // from -1 to 1 radian in steps of 0.05.
                            for (float offset = -1; offset <= 1; offset += 0.05f)
                            {
                                this.fire(offset);
                            }
                        }
                        else
                        {
                            this.fire(0);
                        }
                    }
                    // Triple fire sets its own FireType and launches three torpedoes.
                    if ((this.PendingActions & ShipActions.TripleFire) != 0)
                    {
                        this.Owner.FireType = FireType.TripleShot;
                        this.tripleFire();
                    }
                    if ((this.PendingActions & ShipActions.Warp) != 0)
                    {
                        // Warp alone is recorded as Warp; with Fire, the WarpAndFire type set
                        // above is kept.
                        if ((this.PendingActions & ShipActions.Fire) == 0)
                            this.Owner.FireType = FireType.Warp;
                        this.warp();
                    }

                    if ((this.PendingActions & ShipActions.Spawn) != 0)
                    {
                        this.spawn();
                    }

                    // Stats record at most one fire event per frame, whenever any firing or
                    // warping action was taken.
                    if (((this.PendingActions & ShipActions.Warp) != 0)
                        || ((this.PendingActions & ShipActions.TripleFire) != 0)
                        || ((this.PendingActions & ShipActions.Warp) != 0)
                        || ((this.PendingActions & ShipActions.Fire) != 0))
                    {
                        if (Arena.GameArena.ArenaSettings.RecordStats)
                        {
                            GravitasGame.StatsManager.Fire(this.Owner);
                        }
                    }

                    break;
            }

            // Clearing the input here makes every action apply to a single frame, in every state
            // including Menu and Exploding.
            this.PendingActions = ShipActions.None;
            this.PendingPoint = Vector2.Zero;
            this.PendingRotate = 0;

            // Sprites move only when the ship has turned or moved. The glow sits 4 units behind
            // the facing direction and the aim sprite 48 units ahead, and the aim line is marked
            // for rebuilding.
            if (this.sprite.Rotation != this.Rotation || this.sprite.WorldPosition != this.WorldPosition)
            {
                this.sprite.Rotation = this.Rotation;
                this.decal.Rotation = this.Rotation;

                this.sprite.WorldPosition = this.WorldPosition;
                this.glow.WorldPosition = this.WorldPosition - Vector2.Rotate(Vector2.UnitX * 4, this.Rotation);
                this.decal.WorldPosition = this.WorldPosition;
                this.explosion.WorldPosition = this.WorldPosition;
                this.shockwave.WorldPosition = this.WorldPosition;
                this.aim.WorldPosition = this.WorldPosition + Vector2.Rotate(Vector2.UnitX * AimLineSize * 1.5f, this.Rotation);

                this.triggerAimUpdate();
            }

            // Only a Player owner with a HUD gets its HUD updated; AI owners are skipped.
            Player p = this.Owner as Player;

            if (p != null && p.Hud != null)
            {
                p.Hud.Update(elapsed);
            }

            // The aim line is rebuilt here at most once per delay period, unless a turn, move or
            // power change forced it.
            this.aimUpdate(elapsed);
            this.glow.ChangeColor(Color.Black);
        }

        /// <summary>
        /// Update reads these only when AIControlled; the ship then eases toward them over the
        /// following frames.
        /// </summary>
        public void SetTarget(float power, float angle)
        {
            this.AITargetPower = power;
            this.AITargetRotation = angle;
        }

        public void ChangeColor(Color color, Color colorLight)
        {
            this.Color = color;
            this.ColorLight = colorLight;

            this.decal.ChangeColor(color);

            // Aim-dot alpha falls linearly with index as (32 - index) * 170 / 32, so index 0 gets
            // 170, index 16 gets 85 and index 31 gets 5.
            for (int index = 0; index < AimLineSize; index++)
            {
                float alpha = ((AimLineSize - index) * 170) / (float)AimLineSize;

                this.aimColors[index] = new Color((int)colorLight.R, (int)colorLight.G, (int)colorLight.B, (byte)alpha);
            }
        }

        /// <summary>
        /// Binds the ship to its owner and arena, sets its colours, and restores the sizes that the
        /// Menu branch of Draw enlarges. AIPlayer owners mark the ship AI-controlled and tint its
        /// hull light gray.
        /// </summary>
        public void Init(IGravitasPlayer player, Arena arena)
        {
            this.Owner = player;
            this.arena = arena;

            this.ChangeColor(player.Color, player.ColorLight);

            this.sprite.ChangeSize(this.Radius * 2, this.Radius * 2);
            this.decal.ChangeSize(this.Radius * 2, this.Radius * 2);
            this.glow.ChangeSize(this.Radius * 4, this.Radius * 4);

            this.shockwave.ChangeColor(Color.White);

            if (player is AIPlayer)
            {
                this.AIControlled = true;

                this.sprite.ChangeColor(Color.LightGray);
            }
            else
            {
                this.AIControlled = false;
                this.sprite.ChangeColor(Color.White);
            }
        }

        /// <summary>
        /// Zeroing the delay makes aimUpdate rebuild the path on its next call. Zeroing the first
        /// point's X makes Draw stop after the first dot until that happens.
        /// </summary>
        protected void triggerAimUpdate()
        {
            this.aimDelay = 0;
            this.aimBuffer[0].X= 0;
        }

        protected void aimUpdate(float elapsed)
        {
            if (!ArenaStatic.MatchSettings.EnableAimLine)
                return;

            if (this.aimDelay > 0)
            {
                this.aimDelay -= elapsed;
                return;
            }

            // After a rebuild, the next one waits 10 in the same units as elapsed, unless
            // triggerAimUpdate clears the delay first.
            this.aimDelay = 10;

            // The buffer is cleared first. The launch point and velocity then come from
            // TorpedoFiringInfo with no offset, as for fire(0) but at Torpedo.DefaultSpeed.
            // ManySteps fills all 32 points, using this frame's elapsed as the time step.
            for (int index = 0; index < this.aimBuffer.Length; index++)
            {
                this.aimBuffer[index] = Vector2.Zero;
            }

            Vector2 velocity = Vector2.Zero;
            Vector2 position = this.WorldPosition;

            this.TorpedoFiringInfo(ref position, ref velocity, ref this.Power, ref this.Rotation, Torpedo.DefaultSpeed, 0, 0);

            Gravity.ManySteps(ref position, ref velocity, GravitasGame.ObjectManager.Planets, ref this.aimBuffer, AimLineSize, elapsed);
        }

	    protected void warp()
        {
            // The old position is captured before WarpPosition moves the ship, so the effect can
            // run from the old spot to the new one.
            Vector2 oldPosition = this.WorldPosition;

            this.ArenaState = ShipArenaState.Firing;
            ArenaStatic.WarpPosition(this);

            WarpEffect effect = GravitasGame.ObjectManager.WarpEffects.Get();
            effect.Init(oldPosition, this.WorldPosition, this.Color);
        }

        protected void spawn()
        {
            WarpEffect effect = GravitasGame.ObjectManager.WarpEffects.Get();
            effect.Init(this.WorldPosition, this.Color);
        }

        /// <summary>
        /// Three torpedoes 0.04 radians apart; they share one launch point because only the
        /// velocity uses the offset.
        /// </summary>
        protected void tripleFire()
        {
            this.fire(-0.04f);
            this.fire(0);
            this.fire(0.04f);
        }

        /// <summary>
        /// Takes a torpedo from the pool, places it Radius ahead along Rotation and aims it at
        /// Rotation plus offset. It resets the owner's friendly and hostile kill counts before
        /// launch and moves the ship to Firing.
        /// </summary>
        protected void fire(float offset)
        {
            Torpedo torpedo = GravitasGame.ObjectManager.Torpedos.Get();
            torpedo.ChangeColor(this.ColorLight);
            torpedo.WorldPosition = this.WorldPosition;
            this.TorpedoFiringInfo(ref torpedo.WorldPosition, ref torpedo.Velocity, ref this.Power, ref this.Rotation, torpedo.Speed, offset, offset);
            torpedo.Owner = this;
            torpedo.OwnerPlayer = this.Owner;
            this.Owner.FriendlyKills = 0;
            this.Owner.HostileKills = 0;
            torpedo.Fire();
            torpedo.PoolState = PoolState.Active;
            this.ArenaState = ShipArenaState.Firing;
        }

        /// <summary>
        /// Position moves Radius along rotation; velocity points along rotation plus angularOffset,
        /// with length speed times power. Example: rotation 0, power 0.5 and speed 10 give a
        /// position offset of (24, 0) and a velocity of (5, 0).
        /// </summary>
        public void TorpedoFiringInfo(ref Vector2 position, ref Vector2 velocity, ref float power, ref float rotation, float speed, float angularOffset, float linearOffset)
        {
            position.X += this.Radius * (float)Math.Cos(rotation);
            position.Y += this.Radius * (float)Math.Sin(rotation);
            
            velocity.X = (float)Math.Cos(rotation + angularOffset) * speed * power;
            velocity.Y = (float)Math.Sin(rotation + angularOffset) * speed * power;
        }

        /// <summary>
        /// True only in one of the five Ready states.
        /// </summary>
        public bool IsReady()
        {
            return this.ArenaState == ShipArenaState.ReadyToWarp
                || this.ArenaState == ShipArenaState.ReadyToFire
                || this.ArenaState == ShipArenaState.ReadyToFireAndWarp
                || this.ArenaState == ShipArenaState.ReadyToTripleFire
                || this.ArenaState == ShipArenaState.ReadyToPass;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Inactive ships draw nothing; exploding ships draw the shockwave beneath the
            // explosion.
            switch (this.ArenaState)
            {
                case ShipArenaState.Inactive:
                    break;
                case ShipArenaState.Exploding:
                    this.shockwave.Draw(spriteBatch);
                    this.explosion.Draw(spriteBatch);
                    break;
                default:
                    // The Menu display doubles the hull and decal to 96 and the glow to 192; these
                    // sizes stay until Init restores them.
                    if (this.ArenaState == ShipArenaState.Menu)
                    {
                        this.glow.ChangeColor(Color.Black);
                        this.glow.ChangeSize(this.Radius * 8, this.Radius * 8);
                        this.sprite.ChangeSize(this.Radius * 4, this.Radius * 4);
                        this.decal.ChangeSize(this.Radius * 4, this.Radius * 4);
                    }

                    this.glow.Draw(spriteBatch);
                    this.sprite.Draw(spriteBatch);
                    this.decal.Draw(spriteBatch);

                    // Aim dots are drawn only while Aiming with both aim-line settings on. Dot i
                    // uses colour i/2, so the 32 dots fade from alpha 170 to 90.
                    if (this.ArenaState == ShipArenaState.Aiming
                        && ArenaStatic.MatchSettings.EnableAimLine
                        && this.arena.ArenaSettings.DrawAimLines)
                        for (int index = 0; index < this.aimBuffer.Length; index++)
                        {
                            this.aim.WorldPosition = this.aimBuffer[index];

                            if (Arena.GameArena.HighContrast())
                            {
                                this.aim.ChangeColor(this.aimColors[index / 2]);
                                this.aim.ChangeSize(24, 24);
                            }
                            else
                            {
                                this.aim.ChangeColor(this.aimColors[index / 2]);
                                this.aim.ChangeSize(20, 20);
                            }
                            this.aim.Draw(spriteBatch);

                            // A zero X marks the end of valid points, so drawing stops after the
                            // first dot when the path has been invalidated.
                            if (this.aimBuffer[index].X == 0)
                            {
                                return;
                            }
                        }

                    return;
            }
        }

        /// <summary>
        /// Loads content for all six sprites created in the constructor.
        /// </summary>
        public void Load()
        {
            this.sprite.Load();
            this.glow.Load();
            this.decal.Load();
            this.explosion.Load();
            this.aim.Load();
            this.shockwave.Load();
        }
    }
}
