/*
 * Defines a mutable integer X/Y pair, and an immutable bundle that holds an AnimationDetails, a
 * float speed and the Position being looked at, each set once by the constructor.
 */
using UnityEngine;

namespace LibTRANSVERSE.Classes
{
    public struct Point
    {
        public int X;
        public int Y;
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

    }
    public class AnimationToDisplay
    {

        public AnimationDetails Item1 { get; }
        public float Item2 { get; }
        public Position Item3 { get; }

        public AnimationToDisplay(AnimationDetails anim, float speed, Position positionLooked)
        {
            Item1 = anim;
            Item2 = speed;
            Item3 = positionLooked;
        }

    }
}
