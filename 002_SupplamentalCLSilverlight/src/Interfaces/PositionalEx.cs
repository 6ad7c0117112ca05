/*
 * Position helpers: equality and Euclidean distance between read-only positions, conversion to
 * Coord, and setters that write X and then Y on an IPositional.
 */
using System;
using System.Diagnostics.Contracts;
using SupplamentalCL.Silverlight.Primitives;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public static class PositionalEx
    {
        public static bool IsCoincidental(this IROPositional a_this, IROPositional a_other)
        {
            // Exact match on both integer coordinates.
            if (a_this.PositionX == a_other.PositionX && a_this.PositionY == a_other.PositionY) return true;
            else return false;
        }

        public static Coord GetPosition(this IROPositional a_this)
        {
            return new Coord(a_this.PositionX, a_this.PositionY);
        }

        public static void SetPosition(this IPositional a_this, Coord a_position)
        {
            a_this.PositionX = a_position.X;
            a_this.PositionY = a_position.Y;
        }

        public static void SetPosition(this IPositional a_this, IROPositional a_that)
        {
            a_this.PositionX = a_that.PositionX;
            a_this.PositionY = a_that.PositionY;
        }

        public static void SetPosition(this IPositional a_this, int a_nX, int a_nY)
        {
            a_this.PositionX = a_nX;
            a_this.PositionY = a_nY;
        }

        public static double GetDistance(this IROPositional a_this, IROPositional a_other)
        {
            // The difference is taken in int before widening to double, so gaps beyond the int
            // range wrap in an unchecked context. From (0,0) to (3,4) the result is 5.
            double dX = a_this.PositionX - a_other.PositionX;
            double dY = a_this.PositionY - a_other.PositionY;

            return Math.Sqrt(dX*dX + dY*dY);
        }


    }
}
