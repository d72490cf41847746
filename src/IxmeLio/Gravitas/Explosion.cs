/*
 * Pooled explosion sprite that drifts after spawning. Init places it and activates it with a
 * random rotation. Update moves it under pull from every active planet and ship, and sets
 * Markedforclear once the sprite reports inactive. Load must run before drawing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class Explosion : IPoolable
   {
      protected static Random rand = new Random();

      public PoolState PoolState
      {
         get;
         set;
      }
      public Vector2 WorldPosition;
      public Vector2 Velocity = Vector2.Zero;

      protected AnimatedGameSprite sprite;

      public Explosion()
      {
         sprite = new AnimatedGameSprite(GravitasGame.Instance, "explosion64", 64, 64, 2.0f, 0);
      }

      public void Load()
      {
         sprite.Load();
      }

      public void Init(Vector2 position, Vector2 velocity)
      {
         WorldPosition = position;
         Velocity = velocity;
         sprite.Active = true;
         sprite.Rotation = (float)(Math.PI * 2 * rand.NextDouble());
         PoolState = PoolState.Active;
      }

      /// <summary>
      /// radius is doubled to give the sprite's width and height.
      /// </summary>
      public void ChangeSize(int radius)
      {
         sprite.ChangeSize(radius * 2, radius * 2);
      }

      public void Update(float elapsed)
      {
         // Position advances with the old velocity before gravity is added. The 0.999 damping
         // applies per call, so it depends on frame rate.
         WorldPosition += Velocity * elapsed;
         Vector2 acceleration = UpdateGravity();
         Velocity += elapsed * acceleration * 100;

         Velocity *= 0.999f;

         sprite.WorldPosition = WorldPosition;
         sprite.Update(elapsed);

         if (!sprite.Active)
         {
            PoolState = PoolState.Markedforclear;
         }
      }
      /// <summary>
      /// Each pull points at the body, with magnitude 0.005·Mass/distance for planets and
      /// 50/distance for ships. This falls off with distance, not its square: a mass-1000 planet at
      /// distance 100 gives 0.05. Update scales the sum by 100.
      /// </summary>
      public Vector2 UpdateGravity()
      {
         Vector2 acceleration = Vector2.Zero;
         
         ObjectPool<Planet> planetPool = GravitasGame.ObjectManager.Planets;
         for(int i = 0; i < planetPool.Capacity; i++)
         {
            if (planetPool.Items[i].PoolState == PoolState.Active)
            {
               Vector2 direction = planetPool.Items[i].WorldPosition - WorldPosition;
               Vector2.Normalize(ref direction, out direction);
               Vector2.Multiply(ref direction, 0.005f * planetPool.Items[i].Mass, out direction);

               float distance;
               Vector2.Distance(ref planetPool.Items[i].WorldPosition, ref WorldPosition, out distance);

               Vector2.Divide(ref direction, distance, out direction);

               acceleration += direction;
            }
            
         }
         ObjectPool<Ship> shipPool = GravitasGame.ObjectManager.Ships;
         for (int i = 0; i < shipPool.Capacity; i++)
         {
            if (shipPool.Items[i].PoolState == PoolState.Active)
            {
               Vector2 direction = shipPool.Items[i].WorldPosition - WorldPosition;
               Vector2.Normalize(ref direction, out direction);
               Vector2.Multiply(ref direction, 50, out direction);

               float distance;
               Vector2.Distance(ref shipPool.Items[i].WorldPosition, ref WorldPosition, out distance);

               Vector2.Divide(ref direction, distance, out direction);

               acceleration += direction;
            }

         }
         return acceleration;
      }
      protected void updateOffset()
      {

      }

      public void Draw(SpriteBatch spriteBatch)
      {
         sprite.Draw(spriteBatch);
      }
   }
}
