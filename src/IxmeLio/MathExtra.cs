using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace IxmeLio
{
    public class MathExtra
    {
        static Random rand = new Random();

        /// <summary>
        /// Calculates the inverse square root of the given value.
        /// </summary>
        /// <param name="value">The value whose inverse square root is calculated.</param>
        /// <returns>The inverse square root of the given value.</returns>
        public static float InverseSqaureRoot(float value)
        {
            float number = value;
            unsafe
            {
                int i = *(int*)&number;
                i = 0x5f3759df - (i >> 1);
                number = *(float*)&i;
                return number * (1.5f - 0.5f * value * number * number);
            }
        }

        /// <summary>
        /// Steps the value toward the target, in the appropriate direction according to the given step.
        /// </summary>
        /// <param name="value">The value that is being approached.</param>
        /// <param name="target">The value that <c>value</c> should be stepped toward.</param>
        /// <param name="step">The distance that <c>value</c> should be stepped toward <c>target</c>.</param>
        public static void StepToward(ref float value, float target, float step)
        {
            //Step upward until at one step away from target
            if (value < target - step)
            {
                value += step;
            }
            //Step downward until at one step away from target
            else if (value > target + step)
            {
                value -= step;
            }
            //Snap to target position
            else
            {
                value = target;
            }
        }

        /// <summary>
        /// Steps the value toward the target, in the appropriate direction according to the given step. <br/>
        /// However, this method is specialized to work with radians or angles. <br/>
        /// </summary>
        /// <param name="value">The value that is being approached.</param>
        /// <param name="target">The value that <c>value</c> should be stepped toward.</param>
        /// <param name="step">The distance that <c>value</c> should be stepped toward <c>target</c>.</param>
        public static void StepTowardAngle(ref float value, float target, float step)
        {
            float distance = target - value;

            MathExtra.WrapAngleWithinPI(ref distance);

            //Step upward until at one step away from target
            if (0 < distance - step)
            {
                value += step;
            }
            //Step downward until at one step away from target
            else if (0 > distance + step)
            {
                value -= step;
            }
            //Snap to target position
            else
            {
                value = target;
            }
        }

        /// <summary>
        /// Wraps the given angle to be between -PI and PI.
        /// </summary>
        /// <param name="angle">The value of the angle to be wrapped.</param>
        public static void WrapAngleWithinPI(ref float angle)
        {
            while (angle < -Math.PI)
            {
                angle += (float)Math.PI * 2f;
            }

            while (angle > Math.PI)
            {
                angle -= (float)Math.PI * 2f;
            }
        }

        /// <summary>
        /// Shuffles a given deck of objects of a arbitrary type.
        /// </summary>
        /// <typeparam name="T">The type of object that makes up the deck.</typeparam>
        /// <param name="deck">The deck of objects that is to be shuffled. <br/>
        /// Note: This method modifies the order of the given deck.</param>
        public static void Shuffle<T>(ref List<T> deck)
        {

            int n = deck.Count;

            for (int i = 0; i < n; i++)
            {
                //Choose a random card between the last card placed and the bottom of the deck.
                int r = i + rand.Next(n - i);
                
                var temp = deck[r];
                deck[r] = deck[i];
                deck[i] = temp;
            }

        }

        /// <summary>
        /// The size-by-size square whose top-left corner is at the given point.
        /// </summary>
        public static Rectangle SafeSquare(int x, int y, int size)
        {
            return new Rectangle(x, y, size, size);
        }
    }
}
