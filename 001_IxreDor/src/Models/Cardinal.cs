/*
 * Extension helpers over CardinalDirection and IROPositional that turn a direction into its
 * opposite or its neighbour one step around the compass, and find the direction from one
 * positioned object to another. Positions are read with Y growing southward, so a larger PositionY
 * counts as South. GetDirectDirectionTo only names a direction for neighbouring cells, while
 * GetDirectionTo snaps any angle to the nearest of four or eight directions. None is the result
 * whenever no direction applies.
 */
using SupplamentalCL.Silverlight.Interfaces;
using System;
using SupplamentalCL.Silverlight.Extensions;

namespace IxreDor.Models
{
    public static class Cardinal
    {
        /// <summary>
        /// Maps each of the eight directions to the one 180 degrees away, for example NorthEast to
        /// SouthWest.
        /// </summary>
        public static CardinalDirection GetOpposite(this CardinalDirection a_this)
        {
            switch (a_this)
            {
                case CardinalDirection.North:
                    return CardinalDirection.South;
                case CardinalDirection.South:
                    return CardinalDirection.North;
                case CardinalDirection.East:
                    return CardinalDirection.West;
                case CardinalDirection.West:
                    return CardinalDirection.East;
                case CardinalDirection.NorthEast:
                    return CardinalDirection.SouthWest;
                case CardinalDirection.NorthWest:
                    return CardinalDirection.SouthEast;
                case CardinalDirection.SouthEast:
                    return CardinalDirection.NorthWest;
                case CardinalDirection.SouthWest:
                    return CardinalDirection.NorthEast;
                default:
                    break;
            }
            // Any value not listed, None included, has no opposite.
            return CardinalDirection.None;
        }

        /// <summary>
        /// With diagonals the steps go 45 degrees at a time: North, NorthEast, East, SouthEast,
        /// South, SouthWest, West, NorthWest, then North again. Without diagonals an orthogonal
        /// input jumps 90 degrees (North to East to South to West). A diagonal input always moves
        /// to the next orthogonal clockwise, whatever the flag, so NorthWest gives North either
        /// way.
        /// </summary>
        public static CardinalDirection GetNextCW(this CardinalDirection a_this, bool a_bIncludeDiagonals)
        {
            switch (a_this)
            {
                case CardinalDirection.None:
                    return CardinalDirection.None;
                case CardinalDirection.North:
                    return a_bIncludeDiagonals ? CardinalDirection.NorthEast : CardinalDirection.East;
                case CardinalDirection.South:
                    return a_bIncludeDiagonals ? CardinalDirection.SouthWest : CardinalDirection.West;
                case CardinalDirection.East:
                    return a_bIncludeDiagonals ? CardinalDirection.SouthEast : CardinalDirection.South;
                case CardinalDirection.West:
                    return a_bIncludeDiagonals ? CardinalDirection.NorthWest : CardinalDirection.North;
                case CardinalDirection.NorthEast:
                    return CardinalDirection.East;
                case CardinalDirection.NorthWest:
                    return CardinalDirection.North;
                case CardinalDirection.SouthEast:
                    return CardinalDirection.South;
                case CardinalDirection.SouthWest:
                    return CardinalDirection.West;
                default:
                    break;
            }

            return CardinalDirection.None;
        }

        /// <summary>
        /// Mirror of GetNextCW: with diagonals North goes to NorthWest, then West, and so on
        /// counter-clockwise. Diagonal inputs always step to the next orthogonal counter-clockwise,
        /// so SouthEast gives East.
        /// </summary>
        public static CardinalDirection GetNextCCW(this CardinalDirection a_this, bool a_bIncludeDiagonals)
        {
            switch (a_this)
            {
                case CardinalDirection.None:
                    return CardinalDirection.None;
                case CardinalDirection.North:
                    return a_bIncludeDiagonals ? CardinalDirection.NorthWest : CardinalDirection.West;
                case CardinalDirection.South:
                    return a_bIncludeDiagonals ? CardinalDirection.SouthEast : CardinalDirection.East;
                case CardinalDirection.East:
                    return a_bIncludeDiagonals ? CardinalDirection.NorthEast : CardinalDirection.North;
                case CardinalDirection.West:
                    return a_bIncludeDiagonals ? CardinalDirection.SouthWest : CardinalDirection.South;
                case CardinalDirection.NorthEast:
                    return CardinalDirection.North;
                case CardinalDirection.NorthWest:
                    return CardinalDirection.West;
                case CardinalDirection.SouthEast:
                    return CardinalDirection.East;
                case CardinalDirection.SouthWest:
                    return CardinalDirection.South;
                default:
                    break;
            }

            return CardinalDirection.None;
        }

        /// <summary>
        /// Compares the first value with GetOpposite of the second. Because GetOpposite maps None
        /// to None, two None values count as opposite.
        /// </summary>
        public static bool IsOpposite(CardinalDirection a_first, CardinalDirection a_second)
        {
            if (a_first == a_second.GetOpposite())
                return true;
            return false;
        }

        /// <summary>
        /// Returns the direction from this object to the other only when they touch, orthogonally
        /// or diagonally; identical, distant or null positions give None. Example: this at (2,4),
        /// other at (3,5): X and Y differ, this.Y equals 5 - 1 and this.X equals 3 - 1, so the
        /// result is SouthEast.
        /// </summary>
        public static CardinalDirection GetDirectDirectionTo(this IROPositional a_this, IROPositional a_other)
        {
            if (a_this == null || a_other == null)
                return CardinalDirection.None;

            // Once X matches, only the vertical checks run; if Y is not one step apart, the later
            // branches are skipped and None comes back.
            if (a_this.PositionX == a_other.PositionX)
            {
                if (a_this.PositionY == a_other.PositionY - 1)
                    return CardinalDirection.South;
                if (a_this.PositionY == a_other.PositionY + 1)
                    return CardinalDirection.North;
            }
            else if (a_this.PositionY == a_other.PositionY)
            {
                if (a_this.PositionX == a_other.PositionX - 1)
                    return CardinalDirection.East;
                if (a_this.PositionX == a_other.PositionX + 1)
                    return CardinalDirection.West;
            }
            else if (a_this.PositionY == a_other.PositionY - 1)
            {
                if (a_this.PositionX == a_other.PositionX - 1)
                    return CardinalDirection.SouthEast;
                if (a_this.PositionX == a_other.PositionX + 1)
                    return CardinalDirection.SouthWest;
            }
            else if (a_this.PositionY == a_other.PositionY + 1)
            {
                if (a_this.PositionX == a_other.PositionX - 1)
                    return CardinalDirection.NorthEast;
                if (a_this.PositionX == a_other.PositionX + 1)
                    return CardinalDirection.NorthWest;
            }

            return CardinalDirection.None;
        }

        /// <summary>
        /// Measures the angle of the line from this to the other object and snaps it to the nearest
        /// compass direction. Because Y grows southward, 90 degrees means South and 270 means
        /// North. Example: this at (0,0), other at (2,1): Atan2(1, 2) is about 26.57 degrees, which
        /// gives SouthEast with diagonals and East without.
        /// </summary>
        public static CardinalDirection GetDirectionTo(this IROPositional a_this, IROPositional a_other, bool a_bIncludeDiagonals)
        {
            double dRadians = Math.Atan2(a_other.PositionY - a_this.PositionY, a_other.PositionX - a_this.PositionX);
            double dDegrees = (dRadians / Math.PI) * 180d;
            // Atan2 returns -180 to 180 degrees, so negative angles are shifted up by 360, leaving
            // 0 up to but not including 360.
            if (dDegrees < 0)
                dDegrees = 360.0 + dDegrees;

            if (a_bIncludeDiagonals)
            {
                // The ranges share their edges, so an angle exactly on a boundary goes to
                // whichever earlier check accepts it. East is covered twice, around 0 and just
                // below 360.
                if (dDegrees.IsBetween(0, 22.5))
                    return CardinalDirection.East;
                if (dDegrees.IsBetween(22.5, 67.5))
                    return CardinalDirection.SouthEast;
                if (dDegrees.IsBetween(67.5, 112.5))
                    return CardinalDirection.South;
                if (dDegrees.IsBetween(112.5, 157.5))
                    return CardinalDirection.SouthWest;
                if (dDegrees.IsBetween(157.5, 202.5))
                    return CardinalDirection.West;
                if (dDegrees.IsBetween(202.5, 247.5))
                    return CardinalDirection.NorthWest;
                if (dDegrees.IsBetween(247.5, 292.5))
                    return CardinalDirection.North;
                if (dDegrees.IsBetween(292.5, 337.5))
                    return CardinalDirection.NorthEast;
                if (dDegrees.IsBetween(337.5, 360.0))
                    return CardinalDirection.East;
            }
            else
            {
                if (dDegrees.IsBetween(0, 45.0))
                    return CardinalDirection.East;
                if (dDegrees.IsBetween(45, 135.0))
                    return CardinalDirection.South;
                if (dDegrees.IsBetween(135.0, 225.0))
                    return CardinalDirection.West;
                if (dDegrees.IsBetween(225.0, 315.0))
                    return CardinalDirection.North;
                if (dDegrees.IsBetween(315.0, 360.0))
                    return CardinalDirection.East;
            }
            return CardinalDirection.None;
        }


        public static double MathEx { get; set; }
    }
}
