using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    /// <summary>
    /// Encapsulates a rectangle constructed by using Int32 values for the left, top, width and height.
    /// </summary>
    public class Rectangle : Rectangle<int>
    {
        #region Constructor

        /// <summary>
        /// Constructor for a standard TRectangle.
        /// </summary>
        /// <param name="a_nX">The X coordinate of the top-left corner of the rectangle.</param>
        /// <param name="a_nY">The Y coordinate of the top-left corner of the rectangle.</param>
        /// <param name="a_nWidth">The width of the rectangle.</param>
        /// <param name="a_nHeight">The height of the rectangle.</param>
        public Rectangle(int a_nX, int a_nY, int a_nWidth, int a_nHeight) : base(a_nX, a_nY, a_nWidth, a_nHeight)
        { }

        #endregion

        #region Overrides

        protected override int Add(int a_first, int a_second)
        {
            return (a_first + a_second);
        }

        protected override int Subtract(int a_first, int a_second)
        {
            return (a_first - a_second);
        }

        protected override int Multiply(int a_first, int a_second)
        {
            return (a_first * a_second);
        }

        protected override int Divide(int a_first, int a_second)
        {
            return (a_first / a_second);
        }

        /// <summary>
        /// Convert.ToInt32 rounds fractional literals to the nearest even integer and throws
        /// OverflowException when out of range.
        /// </summary>
        protected override int Cast<TLiteral>(TLiteral a_literal)
        {
            return Convert.ToInt32(a_literal);
        }

        /// <summary>
        /// Returns the integer Coord so results stay in the Int32 family.
        /// </summary>
        protected override Coord<int> CreateCoord(int a_nX, int a_nY)
        {
            return new Coord(a_nX, a_nY);
        }

        /// <summary>
        /// Inflate relies on this to produce a new Rectangle rather than changing this one.
        /// </summary>
        protected override Rectangle<int> CreateRectangle(int a_nX, int a_nY, int a_nWidth, int a_nHeight)
        {
            return new Rectangle(a_nX, a_nY, a_nWidth, a_nHeight);
        }

        #endregion
    }
}
