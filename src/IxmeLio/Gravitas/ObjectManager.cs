/*
 * Holds fixed-size pools of arena objects, loads their content, advances them each frame and draws
 * them through a camera that keeps the action in view. Loading runs in seven steps, either all at
 * once through LoadAll or one step per call to Load, and must finish before Draw. Update steps
 * torpedoes several times per frame for fast forward and the other pools once each. During the
 * same pass it returns any slot marked Releasing to its pool. It then measures a bounding box of
 * active objects to set the camera's target zoom and center, and moves the current camera toward
 * them. Draw builds the camera matrix and renders the pools in a fixed back-to-front order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class ObjectManager
    {
        /// <summary>
        /// Must equal the number of cases handled in Load (0–6), because LoadAll walks exactly this
        /// many steps.
        /// </summary>
        public const int LoadSteps=7;
        /// <summary>
        /// Every loop in this class walks the full Capacity of a pool and checks each slot's
        /// PoolState, so cost grows with capacity, not with the number of active objects.
        /// </summary>
        public ObjectPool<Ship> Ships = new ObjectPool<Ship>(20);
        public ObjectPool<Drone> Drones = new ObjectPool<Drone>(20);
        public ObjectPool<Torpedo> Torpedos = new ObjectPool<Torpedo>(20);
        public ObjectPool<Planet> Planets = new ObjectPool<Planet>(20);
        public ObjectPool<FloatyMessage> FloatyMessages = new ObjectPool<FloatyMessage>(20);
        public ObjectPool<WarpEffect> WarpEffects = new ObjectPool<WarpEffect>(50);
        public ObjectPool<AIPlayer> AIPlayers = new ObjectPool<AIPlayer>(20);
        public ObjectPool<Explosion> Explosions = new ObjectPool<Explosion>(50);
        /// <summary>
        /// Loaded in step 6 and drawn before every pool, so it sits behind everything else.
        /// </summary>
        public GravityPoints Points = new GravityPoints();
        /// <summary>
        /// Current scale used by Draw. It moves toward TargetZoom each frame in checkBounds.
        /// </summary>
        public float Zoom = 1;
        /// <summary>
        /// One-shot flag: the next checkBounds snaps Zoom and Center straight to their targets,
        /// then clears it.
        /// </summary>
        public bool ViewTargetUpdateImmediately = false;
        //For zoom we want to consider each +0.05 zoom as a step.
        public float TargetZoom = 1;
        public readonly float ZoomStep = 0.05f;
        public Vector2 TargetCenter = Vector2.Zero;
        public Vector2 Center = Vector2.Zero;
        public readonly float CenterStep = 5;
        /// <summary>
        /// Overwritten each frame by checkBounds with the world-space bounding box size, truncated
        /// to int.
        /// </summary>
        public int Width = 1920;
        public int Height = 1080;
        /// <summary>
        /// Rebuilt from Center and Zoom at the start of every Draw.
        /// </summary>
        protected Microsoft.Xna.Framework.Matrix drawMatrix = Microsoft.Xna.Framework.Matrix.Identity;
        protected SpriteBatch spriteBatch;
        protected TiledBackground parallaxBackground;

        /// <summary>
        /// Needs GravitasGame.Instance and its GraphicsDevice to exist already, since the sprite
        /// batch and background are created here.
        /// </summary>
        public ObjectManager()
        {
            this.spriteBatch = new SpriteBatch(GravitasGame.Instance.GraphicsDevice);
            this.parallaxBackground = new TiledBackground(GravitasGame.Instance, "tilespace");
        }

        /// <summary>
        /// Runs every step in one call. Load(step) lets a caller spread the same work over several
        /// frames instead.
        /// </summary>
        public void LoadAll()
        {
            for (int i = 0; i < ObjectManager.LoadSteps; i++)
            {
                Load(i);
            }
            // Forces a full collection once all loading is done, so garbage created while loading
            // is collected here rather than later in play.
            System.GC.Collect();
        }
        //We have 7 steps for loading globals, which we split over the ~60 frames we have to get to the final arena screen.
        //Steps will be as follows
        //0 - Torpedos
        //1 - Ships
        //2 - Drones
        //3 - Planets
        //4 - WarpEffects
        //5 - Explosions
        //6 - Extra Stuff, like GravityPoints
        public void Load(int step)
        {
            // A step outside 0–6 matches no case and does nothing. The FloatyMessages and
            // AIPlayers pools are not loaded in any step.
            switch (step)
            {
                case 0:
                    // Loads every slot in the pool, active or not, so later reuse of a slot needs
                    // no loading.
                    for (int i = 0; i < Torpedos.Capacity; i++)
                    {
                        Torpedos.Items[i].Load();
                    }
                    return;
                case 1:
                    for (int i = 0; i < Ships.Capacity; i++)
                    {
                        Ships.Items[i].Load();
                    }
                    return;
                case 2:
                    for (int i = 0; i < Drones.Capacity; i++)
                    {
                        Drones.Items[i].Load();
                    }
                    return;
                case 3:
                    for (int i = 0; i < Planets.Capacity; i++)
                    {
                        Planets.Items[i].Load();
                    }
                    return;
                case 4:
                    for (int i = 0; i < WarpEffects.Capacity; i++)
                    {
                        WarpEffects.Items[i].Load();
                    }
                    return;
                case 5:
                    for (int i = 0; i < Explosions.Capacity; i++)
                    {
                        Explosions.Items[i].Load();
                    }
                    return;
                case 6:
                    this.parallaxBackground.Load();
                    this.Points.Load();
                    return;
            }
        }

        public void Update(float elapsed,Arena arena)
        {
            //Make it so the thing can update faster if needed!!!! Fast Forward!!
            int mult= (int)ArenaStatic.FastForward();
            //Also allow it to leave the FPS at 60fps so that the fast forwarding does not produce accuracy concerns. This should mean that the game still runs at the same pace, it's just that I am calculating more frames.
            const float elapsedOverride = 1 / 60f;
            // The caller's elapsed value is ignored. Every object steps by exactly 1/60 s, so fast
            // forward only adds steps and never enlarges one.
            elapsed = elapsedOverride;
            // The int cast truncates, so a fast-forward factor of 2.5 gives 2 torpedo passes, and
            // a value below 1 gives none that frame.
            for (int i = 0; i < mult; i++)
            {
                //Only update torpedos, they are the main ones that should update faster...
                for (int j = 0; j < Torpedos.Capacity; j++)
                {
                    switch (Torpedos.Items[j].PoolState)
                    {
                        // A torpedo that turns Releasing during one pass is released at the start
                        // of the next pass, or on the next frame if this was the last pass.
                        case PoolState.Releasing:
                            Torpedos.Release(j);
                            break;
                        case PoolState.Active:
                            Torpedos.Items[j].Update(elapsed);
                            break;
                    }
                }
            }

            // Ships and every pool below step once per frame, regardless of fast forward.
            for (int i = 0; i < Ships.Capacity; i++)
            {
                switch (Ships.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        Ships.Release(i);
                        break;
                    case PoolState.Active:
                        Ships.Items[i].Update(elapsed);
                        break;
                }
            }
            for (int i = 0; i < Drones.Capacity; i++)
            {
                switch (Drones.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        Drones.Release(i);
                        break;
                    case PoolState.Active:
                        Drones.Items[i].Update(elapsed);
                        break;
                }
            }
            for (int i = 0; i < FloatyMessages.Capacity; i++)
            {
                switch (FloatyMessages.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        FloatyMessages.Release(i);
                        break;
                    case PoolState.Active:
                        FloatyMessages.Items[i].Update(elapsed);
                        break;
                }
            }
            for (int i = 0; i < WarpEffects.Capacity; i++)
            {
                switch (WarpEffects.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        WarpEffects.Release(i);
                        break;
                    case PoolState.Active:
                        WarpEffects.Items[i].Update(elapsed);
                        break;
                }
            }
            for (int i = 0; i < Explosions.Capacity; i++)
            {
                switch (Explosions.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        Explosions.Release(i);
                        break;
                    case PoolState.Active:
                        Explosions.Items[i].Update(elapsed);
                        break;
                }
            }
            for (int i = 0; i < AIPlayers.Capacity; i++)
            {
                switch (AIPlayers.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        AIPlayers.Release(i);
                        break;
                    case PoolState.Active:
                        AIPlayers.Items[i].Update(elapsed);
                        break;
                }
            }
            // Planets are only released here, never updated.
            for (int i = 0; i < Planets.Capacity; i++)
            {
                switch (Planets.Items[i].PoolState)
                {
                    case PoolState.Releasing:
                        Planets.Release(i);
                        break;
                }
            }
            // Runs after all updates, so the camera frames this frame's positions.
            checkBounds(arena);
        }

        /// <summary>
        /// Builds a world-space box around the relevant objects, derives the zoom and center that
        /// fit it on screen, then moves the live camera toward them.
        /// </summary>
        protected void checkBounds(Arena arena)
        {
            // Seeds the box at ±min(200, half the title-safe size) around the origin, which puts a
            // ceiling on the zoom. For example, with a 1728×972 title-safe area, minX = min(200,
            // 864) = 200 and minY = min(200, 486) = 200, so the box starts at −200..200 on both
            // axes.
            float minX = Math.Min(200,arena.ArenaSettings.TitleSafeBounds.Width / 2), minY = Math.Min(200,arena.ArenaSettings.TitleSafeBounds.Height / 2);
            float x, y, w, h, xScale, yScale;
            x = -minX;
            y = -minY;
            w = minX;
            h = minY;
            //Only take torpedos into account if the arena settings ask for it
            if (arena.ArenaSettings.AccountForTorpedos)
            {
                for (int i = 0; i < this.Torpedos.Capacity; i++)
                {
                    //Get the farthest any active torpedo has travelled, and note down this position
                    if (Torpedos.Items[i].PoolState == PoolState.Active)
                    {
                        x = Math.Min(x, Torpedos.Items[i].WorldPosition.X);
                        y = Math.Min(y, Torpedos.Items[i].WorldPosition.Y);
                        w = Math.Max(w, Torpedos.Items[i].WorldPosition.X);
                        h = Math.Max(h, Torpedos.Items[i].WorldPosition.Y);
                    }
                }
            }

            //Also get the position for any planets, but these can only really be on the edges...
            for (int i = 0; i < Planets.Capacity; i++)
            {
                if (Planets.Items[i].PoolState == PoolState.Active)
                {
                    // Planets count with their full radius, so their edges stay inside the box.
                    x = Math.Min(x, Planets.Items[i].WorldPosition.X - Planets.Items[i].Radius);
                    y = Math.Min(y, Planets.Items[i].WorldPosition.Y - Planets.Items[i].Radius);
                    w = Math.Max(w, Planets.Items[i].WorldPosition.X + Planets.Items[i].Radius);
                    h = Math.Max(h, Planets.Items[i].WorldPosition.Y + Planets.Items[i].Radius);
                }

            }

            for (int i = 0; i < Ships.Capacity; i++)
            {
                if (Ships.Items[i].PoolState == PoolState.Active)
                {
                    // AI ships count as a single point. Any other ship gets 128 px of margin on
                    // every side.
                    if (Ships.Items[i].AIControlled)
                    {
                        x = Math.Min(x, Ships.Items[i].WorldPosition.X);
                        y = Math.Min(y, Ships.Items[i].WorldPosition.Y);
                        w = Math.Max(w, Ships.Items[i].WorldPosition.X);
                        h = Math.Max(h, Ships.Items[i].WorldPosition.Y);
                    }
                    else
                    {
                        x = Math.Min(x, Ships.Items[i].WorldPosition.X-128);
                        y = Math.Min(y, Ships.Items[i].WorldPosition.Y-128);
                        w = Math.Max(w, Ships.Items[i].WorldPosition.X+128);
                        h = Math.Max(h, Ships.Items[i].WorldPosition.Y+128);
                    }
                }
            }
            for (int i = 0; i < Drones.Capacity; i++)
            {
                if (Drones.Items[i].PoolState == PoolState.Active)
                {
                    x = Math.Min(x, Drones.Items[i].WorldPosition.X);
                    y = Math.Min(y, Drones.Items[i].WorldPosition.Y);
                    w = Math.Max(w, Drones.Items[i].WorldPosition.X);
                    h = Math.Max(h, Drones.Items[i].WorldPosition.Y);
                }
            }
            // Width and Height hold the box size, truncated to int.
            this.Width = (int)(w - x);
            this.Height = (int)(h - y);
            // Zoom that fits the box inside the title-safe area minus 64 px. Continuing the
            // example, xScale = (1728 − 64) / 400 = 4.16 and yScale = (972 − 64) / 400 = 2.27.
            xScale = (arena.ArenaSettings.TitleSafeBounds.Width - 64) / (w - x);
            yScale = (arena.ArenaSettings.TitleSafeBounds.Height - 64) / (h - y); //64 px bounds width
            // Uses the int Width and Height, so half a truncated size is added to the box's
            // minimum corner.
            this.TargetCenter.X = x + (Width / 2);
            this.TargetCenter.Y = y + (Height / 2);
            // The smaller scale wins, so both axes fit. In the example, TargetZoom is 2.27.
            this.TargetZoom = Math.Min(xScale, yScale);
            if (ViewTargetUpdateImmediately)
            {
                this.Zoom = TargetZoom;
                this.Center = TargetCenter;
                ViewTargetUpdateImmediately = false;
                return;
            }
            // StepToward is called with 0.1 for zoom and 10 for each center axis. These are per
            // call, independent of elapsed time.
            MathExtra.StepToward(ref this.Zoom, TargetZoom, 0.1f);
            MathExtra.StepToward(ref this.Center.X, TargetCenter.X, 10);
            MathExtra.StepToward(ref this.Center.Y, TargetCenter.Y, 10);
        }

        /// <summary>
        /// The matrix chain is translate by −Center, scale by Zoom, then translate to the middle of
        /// FullBounds, which puts the world point Center at the screen middle. With Center (100,
        /// 0), Zoom 2 and FullBounds 0,0,1920,1080, world (150, 0) becomes (50, 0), then (100, 0),
        /// then (1060, 540).
        /// </summary>
        public void Draw(Arena arena)
        {
            Microsoft.Xna.Framework.Matrix.CreateTranslation(-Center.X, -Center.Y, 0f, out this.drawMatrix);
            int i;
            Microsoft.Xna.Framework.Matrix temp;
            Microsoft.Xna.Framework.Matrix.CreateScale(Zoom, out temp);
            Microsoft.Xna.Framework.Matrix.Multiply(ref this.drawMatrix, ref temp, out this.drawMatrix);
            Microsoft.Xna.Framework.Matrix.CreateTranslation(arena.ArenaSettings.FullBounds.X + (arena.ArenaSettings.FullBounds.Width / 2), arena.ArenaSettings.FullBounds.Y + (arena.ArenaSettings.FullBounds.Height / 2), 0f, out temp);
            Microsoft.Xna.Framework.Matrix.Multiply(ref this.drawMatrix, ref temp, out this.drawMatrix);
            // Immediate sort mode draws in call order, so the loop order below is the layering
            // from back to front.
            spriteBatch.BeginSimpleWithAlpha(SpriteSortMode.Immediate, this.drawMatrix);
            //draw points behind everything else..
            Points.Draw(spriteBatch);
            // Planets are drawn in two passes, layer 0 for all of them first and then layer 1, so
            // no planet's layer 0 covers another planet's layer 1.
            for (i = 0; i < this.Planets.Capacity; i++)
            {
                if (this.Planets.Items[i].PoolState == PoolState.Active)
                {
                    this.Planets.Items[i].Draw(spriteBatch, 0);
                }
            }
            for (i = 0; i < this.Planets.Capacity; i++)
            {
                if (this.Planets.Items[i].PoolState == PoolState.Active)
                {
                    this.Planets.Items[i].Draw(spriteBatch, 1);
                }
            }
            for (i = 0; i < this.Torpedos.Capacity; i++)
            {
                if (this.Torpedos.Items[i].PoolState == PoolState.Active)
                {
                    this.Torpedos.Items[i].Draw(spriteBatch);
                }
            }
            for (i = 0; i < this.Ships.Capacity; i++)
            {
                if (this.Ships.Items[i].PoolState == PoolState.Active)
                {
                    this.Ships.Items[i].Draw(spriteBatch);
                }
            }
            for (i = 0; i < this.AIPlayers.Capacity; i++)
            {
                if (this.AIPlayers.Items[i].PoolState == PoolState.Active)
                {
                    this.AIPlayers.Items[i].Draw(spriteBatch);
                }
            }
            for (i = 0; i < this.Drones.Capacity; i++)
            {
                if (this.Drones.Items[i].PoolState == PoolState.Active)
                {
                    this.Drones.Items[i].Draw(spriteBatch);
                }
            }
            for (i = 0; i < this.Explosions.Capacity; i++)
            {
                if (this.Explosions.Items[i].PoolState == PoolState.Active)
                {
                    this.Explosions.Items[i].Draw(spriteBatch);
                }
            }
            for (i = 0; i < this.WarpEffects.Capacity; i++)
            {
                if (this.WarpEffects.Items[i].PoolState == PoolState.Active)
                {
                    this.WarpEffects.Items[i].Draw(spriteBatch);
                }
            }
            // Walks the whole FloatyMessages pool once per draw layer, so lower layer numbers end
            // up underneath higher ones.
            for (int j = 0; j < FloatyMessage.DrawLayerCount; j++)
            {
                for (i = 0; i < this.FloatyMessages.Capacity; i++)
                {
                    if (this.FloatyMessages.Items[i].PoolState == PoolState.Active && this.FloatyMessages.Items[i].DrawLayer == j)
                    {
                        this.FloatyMessages.Items[i].Draw(spriteBatch);
                    }
                }
            }
            spriteBatch.End();
        }


    }
}
