/*
 * Each planet builds and loads a sprite for every possible look up front. ChangeType then points
 * the drawn sprite at one of them and tints the shared atmosphere ring to match. ChangeSize scales
 * the planet, atmosphere, shadow and starfield from one radius and derives Mass from it. Update
 * copies the planet's position (and its rotation, for the body only) onto those sprites each
 * frame. Draw renders them in two layers, and only while the pool marks the planet Active.
 */
using IxmeLio.Xna;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace IxmeLio.Gravitas
{
    public class Planet : IPoolable
    {
        protected Vector2 atmoshphereOffset;

        /// <summary>
        /// The look being shown right now. It only ever points at one of the per-type sprites
        /// below, so it is swapped rather than rebuilt.
        /// </summary>
        protected RotatableGameSprite sprite;
        protected RotatableGameSprite earth1;
        protected RotatableGameSprite earth2;

        protected RotatableGameSprite pluto1;
        protected RotatableGameSprite pluto2;

        protected RotatableGameSprite moon1;
        protected RotatableGameSprite moon2;

        protected RotatableGameSprite mars1;
        protected RotatableGameSprite mars2;
        protected RotatableGameSprite mars3;

        protected RotatableGameSprite alien1;
        protected RotatableGameSprite alien2;
        protected RotatableGameSprite alien3;

        protected RotatableGameSprite jupiter;
        protected RotatableGameSprite neptune;

        /// <summary>
        /// The atmosphere and shadow sprites are shared by every look: ChangeType changes only the
        /// atmosphere's tint and the rotation of both.
        /// </summary>
        protected RotatableGameSprite atmosphere;
        protected RotatableGameSprite shadow;

        /// <summary>
        /// A tiled space backdrop centred on the planet and scaled to 15 times its radius, so
        /// bigger planets carry a wider patch of stars.
        /// </summary>
        protected RotatableGameSprite stars;

        public Vector2 WorldPosition;
        /// <summary>
        /// Derived in ChangeSize as radius squared times 80, so it grows with the planet's area
        /// rather than its diameter.
        /// </summary>
        public float Mass;
        public float Radius;
        /// <summary>
        /// Applied to the planet body only. The shadow and atmosphere keep the arena-wide angle set
        /// in ChangeType.
        /// </summary>
        public float Rotation;
        public FloatyMessage CasualtyMessage;
        public PlanetType PlanetType;

        

        /// <summary>
        /// Every look is created at 128x128 (the starfield at 256x256). The starting sprite and
        /// tint match the Earth1 case, so a planet that is never given a type still looks
        /// consistent.
        /// </summary>
        public Planet()
        {
            stars = new RotatableGameSprite(GravitasGame.Instance, "tilespace", 256, 256);
            earth1 = new RotatableGameSprite(GravitasGame.Instance, "Planets/earth1", 128, 128);
            earth2 = new RotatableGameSprite(GravitasGame.Instance, "Planets/earth2", 128, 128);
            moon1 = new RotatableGameSprite(GravitasGame.Instance, "Planets/moon1", 128, 128);
            moon2 = new RotatableGameSprite(GravitasGame.Instance, "Planets/moon2", 128, 128);
            pluto1 = new RotatableGameSprite(GravitasGame.Instance, "Planets/pluto1", 128, 128);
            pluto2 = new RotatableGameSprite(GravitasGame.Instance, "Planets/pluto2", 128, 128);
            mars1 = new RotatableGameSprite(GravitasGame.Instance, "Planets/mars1", 128, 128);
            mars2 = new RotatableGameSprite(GravitasGame.Instance, "Planets/mars2", 128, 128);
            mars3 = new RotatableGameSprite(GravitasGame.Instance, "Planets/mars3", 128, 128);
            alien1 = new RotatableGameSprite(GravitasGame.Instance, "Planets/alien1", 128, 128);
            alien2 = new RotatableGameSprite(GravitasGame.Instance, "Planets/alien2", 128, 128);
            alien3 = new RotatableGameSprite(GravitasGame.Instance, "Planets/alien3", 128, 128);
            jupiter = new RotatableGameSprite(GravitasGame.Instance, "Planets/jupiter", 128, 128);
            neptune = new RotatableGameSprite(GravitasGame.Instance, "Planets/neptune", 128, 128);
            shadow = new RotatableGameSprite(GravitasGame.Instance, "shadow", 128, 128);
            atmosphere = new RotatableGameSprite(GravitasGame.Instance, "atmospherering", 128, 128);
            atmosphere.ChangeColor(Color.LightCyan);
            sprite = earth1;
        }

        /// <summary>
        /// Only the sprite current at call time is resized, so ChangeType should come first.
        /// Example with radius 40: body 80x80, atmosphere (int)102.0 = 102, shadow (int)82.0 = 82,
        /// starfield 600x600, Mass 40*40*80 = 128000. The slightly larger atmosphere and shadow
        /// overhang the body's edge.
        /// </summary>
        public void ChangeSize(int radius)
        {
            sprite.ChangeSize(radius * 2, radius * 2);
            atmosphere.ChangeSize((int)(radius * 2.55f), (int)(radius * 2.55f));
            shadow.ChangeSize((int)(radius * 2.05), (int)(radius * 2.05));
            stars.ChangeSize(radius * 15, radius * 15);
            Radius = radius;
            Mass = radius * radius * 80;
        }

        /// <summary>
        /// Besides swapping the sprite and tint, this also resets the shadow and atmosphere
        /// rotation. That is why it must run after the arena settings exist.
        /// </summary>
        public void ChangeType(PlanetType gravitySourceType)
        {
            this.PlanetType = gravitySourceType;

            switch (gravitySourceType)
            {
                case PlanetType.Earth1:
                    sprite = earth1;
                    atmosphere.ChangeColor(Color.LightCyan);
                    break;
                case PlanetType.Earth2:
                    sprite = earth2;
                    atmosphere.ChangeColor(Color.LightCyan);
                    break;
                case PlanetType.Moon1:
                    sprite = moon1;
                    atmosphere.ChangeColor(Color.LightGray);
                    break;
                case PlanetType.Moon2:
                    sprite = moon2;
                    atmosphere.ChangeColor(Color.LightGray);
                    break;
                case PlanetType.Pluto1:
                    sprite = pluto1;
                    atmosphere.ChangeColor(Color.Gray);
                    break;
                case PlanetType.Pluto2:
                    sprite = pluto2;
                    atmosphere.ChangeColor(Color.Gray);
                    break;
                case PlanetType.Alien1:
                    sprite = alien1;
                    atmosphere.ChangeColor(Color.LightGreen);
                    break;
                case PlanetType.Alien2:
                    sprite = alien2;
                    atmosphere.ChangeColor(Color.LightGreen);
                    break;
                case PlanetType.Alien3:
                    sprite = alien3;
                    atmosphere.ChangeColor(Color.LightGreen);
                    break;
                case PlanetType.Mars1:
                    sprite = mars1;
                    atmosphere.ChangeColor(Color.LightSalmon);
                    break;
                case PlanetType.Mars2:
                    sprite = mars2;
                    atmosphere.ChangeColor(Color.LightSalmon);
                    break;
                case PlanetType.Mars3:
                    sprite = mars3;
                    atmosphere.ChangeColor(Color.LightSalmon);
                    break;
                case PlanetType.Neptune:
                    sprite = neptune;
                    atmosphere.ChangeColor(Color.AliceBlue);
                    break;
                case PlanetType.Jupiter:
                    sprite = jupiter;
                    atmosphere.ChangeColor(Color.Beige);
                    break;
                // An unlisted type keeps the previous sprite and tint, but PlanetType is still
                // overwritten and the rotations below are still applied.
                default:
                    break;
            }
            // Every planet takes the same angle from the arena settings, so all shadows fall the
            // same way. The angle is set here once rather than every frame in Update.
            shadow.Rotation = Arena.GameArena.ArenaSettings.ShadowRotation;
            atmosphere.Rotation = Arena.GameArena.ArenaSettings.ShadowRotation;
        }

        /// <summary>
        /// All looks are loaded, not just the current one, so ChangeType can switch looks later
        /// without loading anything.
        /// </summary>
        public void Load()
        {
            stars.Load();
            earth1.Load();
            earth2.Load();
            moon1.Load();
            moon2.Load();
            pluto1.Load();
            pluto2.Load();
            mars1.Load();
            mars2.Load();
            mars3.Load();
            alien1.Load();
            alien2.Load();
            alien3.Load();
            jupiter.Load();
            neptune.Load();
            shadow.Load();
            atmosphere.Load();
        }

        /// <summary>
        /// Every layer follows WorldPosition so they stay centred on the planet. The elapsed time
        /// is not used.
        /// </summary>
        public void Update(float elapsed)
        {
            sprite.WorldPosition = WorldPosition;
            atmosphere.WorldPosition = WorldPosition;
            shadow.WorldPosition = WorldPosition;
            stars.WorldPosition = WorldPosition;
            sprite.Rotation = Rotation;
        }

        public void Draw(SpriteBatch spriteBatch, int layer)
        {
            // Pooled planets that are not Active keep their sprites but draw nothing on any layer.
            if (PoolState != PoolState.Active)
                return;

            switch (layer)
            {
                // Layer 0 is the starfield backdrop. Keeping it separate lets a caller draw every
                // planet's stars before any planet body is drawn over them.
                case 0:
                    {
                        stars.Draw(spriteBatch);
                    }
                    break;
                case 1:
                    {
                        // The atmosphere ring is drawn behind the body, and the shadow after the
                        // body so it darkens the planet instead of being hidden under it.
                        atmosphere.Draw(spriteBatch);
                        sprite.Draw(spriteBatch);
                        shadow.Draw(spriteBatch);
                    }
                    break;
                default:
                    break;
            }
        }

        #region IPoolable Members

        public PoolState PoolState
        {
            get;
            set;
        }

        #endregion
    }
}
