/*
 * Shows an expanding, fading pooled effect, either at two points (start and end of a warp) or at a
 * single point for a warp-in. Each Init resets the size, lightens the given colour and activates
 * the slot. Update then grows the sprites and lowers alpha every frame until it is nearly
 * transparent. At that point it marks the slot Releasing and calls ArenaStatic's CheckDoneFiring
 * and CheckComplete. Load must run before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class WarpEffect:IPoolable
    {
        /// <summary>
        /// Reset to 32 by each Init and grown by 20 px on every Update.
        /// </summary>
        protected int width=32;
        protected Color color;
        protected RotatableGameSprite start,end;
        /// <summary>
        /// Set by the single-point Init, and Draw then skips the end sprite.
        /// </summary>
        protected bool isWarpIn;
        public PoolState PoolState { get; set; }
        public WarpEffect()
        {
            start = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 32, 32);
            end = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 32, 32);
        }

        public void Init(Vector2 startPosition,Vector2 endPosition,Color color)
        {
            width = 32;
            // Moves each channel halfway toward 255 with integer division, e.g. R 100 becomes (155
            // / 2) + 100 = 177. The three-byte constructor leaves alpha at 255, the starting point
            // of the fade.
            this.color = new Color((byte)(((255 - color.R) / 2) + color.R), (byte)(((255 - color.G) / 2) + color.G), (byte)(((255 - color.B) / 2) + color.B));
            start.WorldPosition = startPosition;
            end.WorldPosition = endPosition;
            start.ChangeColor(Color.White);
            end.ChangeColor(Color.White);
            PoolState = PoolState.Active;
            isWarpIn = false;
        }

        /// <summary>
        /// Leaves the end sprite untouched. Update still resizes and tints it, but Draw never shows
        /// it for a warp-in.
        /// </summary>
        public void Init(Vector2 position,Color color)
        {
            width = 32;
            this.color = new Color((byte)(((255 - color.R) / 2) + color.R), (byte)(((255 - color.G) / 2) + color.G), (byte)(((255 - color.B) / 2) + color.B));
            start.WorldPosition = position;
            start.ChangeColor(Color.White);
            PoolState = PoolState.Active;
            isWarpIn = true;
        }

        public void Update(float elapsed)
        {
            // Alpha 255 falls by 4 per frame. After 63 updates it is 3, the width has grown from
            // 32 to 1292 px, and the release below triggers.
            color.A-=4;
            width += 20;
            // Checked after the decrement, so the frame that reaches alpha 3 still applies its
            // colour and size before the pool reclaims the slot.
            if (color.A <= 4)
            {
                PoolState = PoolState.Releasing;
                ArenaStatic.CheckDoneFiring();
                ArenaStatic.CheckComplete();
            }
            start.ChangeColor(color);
            end.ChangeColor(color);
            start.ChangeSize(width, width);
            end.ChangeSize(width, width);
        }

        public void Load()
        {
            start.Load();
            end.Load();
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            start.Draw(spriteBatch);
            if (!isWarpIn)
            {
                end.Draw(spriteBatch);
            }
        }
    }
}
