/*
 * Renders one pooled drone and plays its explosion once its arena state turns Exploding. While
 * exploding, Update advances the explosion animation and a growing, fading shockwave ring. When
 * both have finished, it restores those two effects to their starting values, marks the drone
 * Releasing so its pool can reclaim the slot, sets it Inactive and calls
 * ArenaStatic.CheckDoneFiring. Every Update also copies the drone's position onto all five sprites
 * and its rotation onto the hull and decal, so Draw renders wherever the last Update placed them.
 * Load must run before the sprites are drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class Drone:IPoolable
    {
        public float Rotation;
        public Vector2 WorldPosition;
        /// <summary>
        /// Sets the hull and decal sprite size: a radius of 24 gives 48×48 px sprites.
        /// </summary>
        public readonly int Radius = 24;

        /// <summary>
        /// Drives both Update and Draw: Exploding runs and shows the explosion, Inactive hides the
        /// drone, and any other state draws the ship.
        /// </summary>
        public ShipArenaState ArenaState;
        public Color Color = Color.LightGray;

        protected IxmeLio.Xna.RotatableGameSprite sprite, glow, decal;
        protected IxmeLio.Xna.AnimatedGameSprite explosion;
        protected IxmeLio.Xna.RotatableGameSprite shockwave;
        protected int shockwaveWidth = 32; //The shockwave (atmospherering) spiral is only 32 px in size because the blue part almost goes up to the edges.
        protected Color shockwaveColor = Color.White;
        public PoolState PoolState { get; set; }

        /// <summary>
        /// The sprites are only created here; their Load calls happen later, in Load.
        /// </summary>
        public Drone()
        {
            sprite = new RotatableGameSprite(GravitasGame.Instance, "fighter64", Radius * 2, Radius * 2);
            decal = new RotatableGameSprite(GravitasGame.Instance, "fighterdecal64", Radius * 2, Radius * 2);
            glow = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 128, 128);
            explosion = new AnimatedGameSprite(GravitasGame.Instance, "explosion64", 256, 256, 1f, 0);
            shockwave = new RotatableGameSprite(GravitasGame.Instance, "atmospherering", 32, 32);
            explosion.Reset(Vector2.Zero,0f);
            sprite.ChangeColor(Color.LightCoral);
            // ChangeColor keeps the glow black and tints only the decal, so a new drone has a
            // Beige decal over a LightCoral hull.
            this.ChangeColor(Color.Beige);
        }

        public void Update(float elapsed)
        {
            if (ArenaState==ShipArenaState.Exploding)
            {
                //fade the shockwave out while it grows by 10px each frame
                if (shockwaveColor.A > 6)
                {
                    shockwaveColor.A -= 6;
                    shockwaveWidth += 10;
                }
                else
                {
                    shockwaveColor.A = 0;
                }
                shockwave.ChangeColor(shockwaveColor);
                shockwave.ChangeSize(shockwaveWidth, shockwaveWidth);

                explosion.Update(elapsed);
                // Teardown waits for both the animation and the fade. The explosion, shockwave
                // colour and shockwave size are then reset so the pooled drone can be reused
                // without carrying over the last explosion.
                if (!explosion.Active && shockwaveColor.A == 0)
                {
                    PoolState = PoolState.Releasing;
                    explosion.Reset(Vector2.Zero,0f);
                    shockwaveColor = Color.White;
                    shockwaveWidth = 32;
                    shockwave.ChangeColor(Color.White);
                    shockwave.ChangeSize(32, 32);
                    ArenaState = ShipArenaState.Inactive;
                    // Runs only after ArenaState is set to Inactive, so the check runs with this
                    // drone already out of the exploding state.
                    ArenaStatic.CheckDoneFiring();
                }

            }

            // Runs in every state, including during the explosion, so the effects follow the
            // drone's current position.
            sprite.Rotation = Rotation;
            decal.Rotation = Rotation;
            sprite.WorldPosition = this.WorldPosition;
            glow.WorldPosition = this.WorldPosition;
            decal.WorldPosition = this.WorldPosition;
            explosion.WorldPosition = this.WorldPosition;
            shockwave.WorldPosition = WorldPosition;
        }

        /// <summary>
        /// Stores the colour and tints the decal with it. The glow is forced to black and the hull
        /// sprite is left as it is.
        /// </summary>
        public void ChangeColor(Color color)
        {
            this.Color = color;
            glow.ChangeColor(Color.Black);
            decal.ChangeColor(color);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // An exploding drone shows only its effects, with the shockwave under the explosion.
            // Otherwise glow, hull and decal are drawn in that back-to-front order.
            if (ArenaState == ShipArenaState.Exploding)
            {
                shockwave.Draw(spriteBatch);
                explosion.Draw(spriteBatch);
                return;
            }
            else if (ArenaState != ShipArenaState.Inactive)
            {
                glow.Draw(spriteBatch);
                sprite.Draw(spriteBatch);
                decal.Draw(spriteBatch);
            }
        }

        public void Load()
        {
            sprite.Load();
            glow.Load();
            decal.Load();
            explosion.Load();
            shockwave.Load();
        }
    }
    
}
