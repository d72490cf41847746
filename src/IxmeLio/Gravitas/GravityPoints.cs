/*
 * Lays a grid of sample points over every active planet, ship and drone, then keeps only those
 * where the gravity value is high enough, storing that value in each point's Z. Setup runs init to
 * fill the grid and then trim to filter it. It does nothing when the match settings disallow a
 * gravity map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
    public class GravityPoints
    {
        protected const int count = 60;

        protected RotatableGameSprite sprite;

        /// <summary>
        /// X and Y are world coordinates. Z is written by trim with the gravity value and stays 0
        /// for a point whose value is NaN.
        /// </summary>
        protected List<Vector3> points = new List<Vector3>();

        /// <summary>
        /// Points whose gravity value is below min are removed by trim.
        /// </summary>
        protected int min = 6;
        protected int max = 20;

        public GravityPoints()
        {
            this.sprite = new RotatableGameSprite(GravitasGame.Instance, "torpedogrey64", 12, 12);
        }

        public void Load()
        {
            sprite.Load();
        }

        public void Setup()
        {
            if (!ArenaStatic.MatchSettings.AllowGravityMap)
                return;
            
            // init must run first, because trim filters and annotates the list that init fills.
            this.init();
            this.trim();
            System.GC.Collect();
        }

        /// <summary>
        /// Example: one active planet at the origin and nothing else gives bounds of -500 to 500 on
        /// both axes, so 50 columns by 50 rows, 2500 points 20 units apart.
        /// </summary>
        protected void init()
        {
            points.Clear();
            Vector3 v3 = Vector3.Zero;
            // The box starts as a 200-unit square around the origin, so the grid never gets
            // smaller than that, even with no active objects.
            var boundX = -100f;
            var boundY = -100f;
            var boundX2 = 100f;
            var boundY2 = 100f;
            // Pools are walked up to Capacity and inactive slots are skipped by the PoolState
            // test. Each active object widens the box to take in a 500-unit margin around it.
            for (int i = 0; i < GravitasGame.ObjectManager.Planets.Capacity; i++)
            {
                var planet = GravitasGame.ObjectManager.Planets.Items[i];
                if (planet.PoolState == PoolState.Active)
                { 
                    boundX = Math.Min(boundX, planet.WorldPosition.X - 500f);
                    boundY = Math.Min(boundY, planet.WorldPosition.Y - 500f);
                    boundX2 = Math.Max(boundX2, planet.WorldPosition.X + 500f);
                    boundY2 = Math.Max(boundY2, planet.WorldPosition.Y + 500f);
                }
            }
            for (int i = 0; i < GravitasGame.ObjectManager.Ships.Capacity; i++)
            {
                var ship = GravitasGame.ObjectManager.Ships.Items[i];
                if (ship.PoolState == PoolState.Active)
                {
                    boundX = Math.Min(boundX, ship.WorldPosition.X - 500f);
                    boundY = Math.Min(boundY, ship.WorldPosition.Y - 500f);
                    boundX2 = Math.Max(boundX2, ship.WorldPosition.X + 500f);
                    boundY2 = Math.Max(boundY2, ship.WorldPosition.Y + 500f);
                }
            }


            for (int i = 0; i < GravitasGame.ObjectManager.Drones.Capacity; i++)
            {
                var drone = GravitasGame.ObjectManager.Drones.Items[i];
                if (drone.PoolState == PoolState.Active)
                {
                    boundX = Math.Min(boundX, drone.WorldPosition.X - 500f);
                    boundY = Math.Min(boundY, drone.WorldPosition.Y - 500f);
                    boundX2 = Math.Max(boundX2, drone.WorldPosition.X + 500f);
                    boundY2 = Math.Max(boundY2, drone.WorldPosition.Y + 500f);
                }
            }

            // Upper bounds are exclusive, so the last column and row lie less than 20 units inside
            // boundX2 and boundY2.
            for (float xx = boundX; xx < boundX2; xx += 20f)
            {
                
                for (float yy = boundY; yy < boundY2; yy += 20f)
                {
                    v3.X = xx;
                    v3.Y = yy;
                    points.Add(v3);
                }
            }
        }

        /// <summary>
        /// Builds the same kind of grid over planets only, with a 900-unit margin. A point is kept
        /// only if it lies within 900 units on both axes of at least one active planet, and the
        /// break stops a point from being added twice.
        /// </summary>
        [Obsolete]
        protected void initOld()
        {
            points.Clear();
            Vector3 v3 = Vector3.Zero;
            var boundX = -100f;
            var boundY = -100f;
            var boundX2 = 100f;
            var boundY2 = 100f;
            for (int i = 0; i < GravitasGame.ObjectManager.Planets.Capacity; i++)
            {
                var planet = GravitasGame.ObjectManager.Planets.Items[i];
                if (planet.PoolState == PoolState.Active)
                {
                    boundX = Math.Min(boundX, GravitasGame.ObjectManager.Planets.Items[i].WorldPosition.X - 900f);
                    boundY = Math.Min(boundY, GravitasGame.ObjectManager.Planets.Items[i].WorldPosition.Y - 900f);
                    boundX2 = Math.Max(boundX2, GravitasGame.ObjectManager.Planets.Items[i].WorldPosition.X + 900f);
                    boundY2 = Math.Max(boundY2, GravitasGame.ObjectManager.Planets.Items[i].WorldPosition.Y + 900f);
                }
            }

            for (float xx = boundX; xx < boundX2; xx += 20f)
            {
                for (float yy = boundY; yy < boundY2; yy += 20f)
                {
                    for(int i = 0; i < GravitasGame.ObjectManager.Planets.Capacity; i++)
                    {
                        var planet = GravitasGame.ObjectManager.Planets.Items[i];
                        if (planet.PoolState == PoolState.Active && Math.Abs(planet.WorldPosition.X - xx) < 900f && Math.Abs(planet.WorldPosition.Y - yy) < 900f)
                        {
                            v3.X = xx;
                            v3.Y = yy;
                            points.Add(v3);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes points whose gravity value is below min and writes the value into Z of the rest,
        /// leaving NaN points as they are. Example: values 3, 8 and NaN drop the first, give the
        /// second Z 8 and leave the third with Z 0.
        /// </summary>
        protected void trim()
        {
            float val;
            for (int i = 0; i < points.Count; i++)
            {
                val = Gravity.SingleStepValue(new Vector2(points[i].X, points[i].Y));
                if (float.IsNaN(val))
                    continue;

                if (val < min)
                {
                    points.RemoveAt(i);
                    // Steps back so that the element RemoveAt shifts into slot i is not skipped.
                    i--;
                }
                else
                {
                    points[i] = new Vector3(points[i].X, points[i].Y, val);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GravitasGame.ScreenManager.IsButtonDown(Buttons.LeftTrigger);
        }

    }
}
