/*
 * Static orthographic camera. SetOrtho or SetOrthoRect set the visible world rectangle. Rotate,
 * Translate and LookAt change Position and Rotation, and Update rebuilds View and Projection from
 * them. Viewport must be set before Update, because its depth range bounds the projection. LookAt
 * does not call Update, so View stays stale until the next call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using IxmeLio.Xna;

namespace IxmeLio.Gravitas
{
   public class Camera
   {
      public static Vector3 Position;
      public static Quaternion Rotation;

      public static Matrix View;
      public static Matrix Projection;

      public static Viewport Viewport;

      protected static Vector3 Center;
      protected static float left = 100;
      protected static float right = 200;
      protected static float bottom = 200;
      protected static float top = 100;

      private Camera() { }

      public static void Initialize()
      {
         Position = new Vector3(0.0f, 0.0f, 50.0f);
         Rotation = new Quaternion(0, 0, 0, 1);
      }
      /// <summary>
      /// Slerps a fraction speed of the way from the current rotation toward the one taking
      /// Vector3.Forward to the target; 0 keeps it and 1 snaps. It returns unchanged when the
      /// target is at Position or lies on the Forward axis, where the cross product has no
      /// direction.
      /// </summary>
      public static void LookAt(Vector3 target, float speed)
      {
         Vector3 direction = target - Position;
         Vector3 startVector = Vector3.Forward;

         if (direction == Vector3.Zero)
         {
            return;
         }
         direction.Normalize();

         float angle = (float)Math.Acos(Vector3.Dot(direction, startVector));
         Vector3 rotationAxis = Vector3.Cross(startVector, direction);

         if (rotationAxis == Vector3.Zero)
         {
            return;
         }
         rotationAxis.Normalize();

         Quaternion result = Quaternion.CreateFromAxisAngle(rotationAxis, angle);
         Rotation = Quaternion.Slerp(Rotation, result, speed);
      }
      public static void SetOrthoRect(float left, float right, float bottom, float top)
      {
         Camera.left = left;
         Camera.right = right;
         Camera.bottom = bottom;
         Camera.top = top;
      }
      /// <summary>
      /// zoom divides the design size: zoom 2 shows half of DEV_WIDTH by half of DEV_HEIGHT around
      /// center. The smaller y is passed as top, so world y grows downward on screen.
      /// </summary>
      public static void SetOrtho(Vector2 center, float zoom)
      {
         float width = Graphics.DEV_WIDTH / zoom;
         float height = Graphics.DEV_HEIGHT / zoom;

         Center.X = center.X;
         Center.Y = center.Y;
         left = center.X - width / 2.0f;
         right = left + width;
         top = center.Y - height / 2.0f;
         bottom = top + height;
      }

      public static void Update()
      {
         View = Matrix.CreateLookAt(Position, Center, Vector3.Up);
         // View is the inverse of the camera's world transform: rotation followed by translation
         // to Position.
         View = Matrix.Invert(Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(Position));
         Projection = Matrix.CreateOrthographicOffCenter(left, right, bottom, top, Viewport.MinDepth, Viewport.MaxDepth);
      }
      /// <summary>
      /// axis is given in camera space and turned into world space first. The product is normalized
      /// to stop drift.
      /// </summary>
      public static void Rotate(Vector3 axis, float angle)
      {
         axis = Vector3.Transform(axis, Matrix.CreateFromQuaternion(Rotation));
         Rotation = Quaternion.Normalize(Quaternion.CreateFromAxisAngle(axis, angle) * Rotation);
         Update();
      }
      public static void Translate(Vector3 distance)
      {
         Position += Vector3.Transform(distance, Matrix.CreateFromQuaternion(Rotation));
         Update();
      }
   }
}
