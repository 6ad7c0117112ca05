using System;
using System.Linq;

namespace SupplamentalCL.Silverlight.Primitives
{
    /// <summary>
    /// Encapsulates a rectangle constructed by using TValue values for the left, top, width and height. As well as 
    /// convenient properties for right and bottom and methods for contains, overlaps and inflate. This is a pure
    /// value class that does not support modification except for creating a new deflated/inflated rect.
    /// </summary>
    public abstract class Rectangle<TValue> : GeoPrimitiveBase<TValue> where TValue : struct, IComparable<TValue>, IEquatable<TValue>
    {
        #region Abstract

        /// <summary>
        /// Abstract method to return a new instance of TCoord.
        /// </summary>
        /// <param name="a_x">The X coordinate.</param>
        /// <param name="a_y">The Y coordinate.</param>
        /// <returns>A new instance of TCoord.</returns>
        protected abstract Coord<TValue> CreateCoord(TValue a_x, TValue a_Y);

        /// <summary>
        /// Abstract method to return a new instance of TRectangle.
        /// </summary>
        /// <param name="a_nX">The X coordinate of the new rectangle.</param>
        /// <param name="a_nY">The Y coordinate of the new rectangle.</param>
        /// <param name="a_nWidth">The width of the new rectangle.</param>
        /// <param name="a_nHeight">The height of the new rectangle.</param>
        /// <returns>A new instance of TRectangle.</returns>
        protected abstract Rectangle<TValue> CreateRectangle(TValue a_x, TValue a_y, TValue a_width, TValue a_height);

        #endregion
        
        #region Members

        private TValue _x = default(TValue);
        private TValue _y = default(TValue);
        private TValue _width = default(TValue);
        private TValue _height = default(TValue);

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for a standard TRectangle.
        /// </summary>
        /// <param name="a_nX">The X coordinate of the top-left corner of the rectangle.</param>
        /// <param name="a_nY">The Y coordinate of the top-left corner of the rectangle.</param>
        /// <param name="a_nWidth">The width of the rectangle.</param>
        /// <param name="a_nHeight">The height of the rectangle.</param>
        public Rectangle(TValue a_x, TValue a_y, TValue a_width, TValue a_height)
        {
            _x = a_x;
            _y = a_y;
            _width = a_width;
            _height = a_height;
        }

        #endregion

        #region Properties

        public TValue X
        {
            get
            {
                return _x;
            }
            private set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the top edge of this rectangle.
        /// </summary>
        public TValue Y
        {
            get
            {
                return _y;
            }
            private set
            {
                _y = value;
            }
        }

        /// <summary>
        /// Gets the width of this rectangle.
        /// </summary>
        public TValue Width
        {
            get
            {
                return _width;
            }
            private set
            {
                _width = value;
            }
        }

        /// <summary>
        /// Gets the height of this rectangle.
        /// </summary>
        public TValue Height
        {
            get
            {
                return _height;
            }
            private set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Gets the X coordinate of the left edge of this rectangle.
        /// </summary>
        public TValue Left
        {
            get
            {
                return this.X;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the top edge of this TRectangle.
        /// </summary>
        public TValue Top
        {
            get
            {
                return this.Y;
            }
        }

        /// <summary>
        /// Gets the X coordinate of the right edge of this TRectangle.
        /// </summary>
        public TValue Right
        {
            get
            {
                // Right is inclusive: the last column inside the rectangle. X 10, Width 5 gives 10
                // + (5 - 1) = 14. A zero width gives Right = X - 1.
                return Add(this.X, Subtract(this.Width, this.EdgeOffset));
            }
        }

        /// <summary>
        /// Gets the Y coordinate of the bottom edge of this TRectangle.
        /// </summary>
        public TValue Bottom
        {
            get
            {
                // Bottom is inclusive the same way: Y 20, Height 3 gives 22.
                return Add(this.Y, Subtract(this.Height, this.EdgeOffset));
            }
        }

        /// <summary>
        /// The step from Width or Height back to the last position inside: one whole cell.
        /// </summary>
        protected virtual TValue EdgeOffset
        {
            get { return this.Cast(1); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a value indicating whether this TRectangle completely contains the specified TRectangle .
        /// </summary>
        public bool Contains(Rectangle<TValue> a_other)
        {
            // Testing the top-left and bottom-right corners suffices because containment is on an
            // axis-aligned box, with edges counted as inside.
            if (Contains(a_other.Left, a_other.Top) && Contains(a_other.Right, a_other.Bottom)) { return true; }
            return false;
        }

        /// <summary>
        /// Returns a value indicating whether this Rectangle completely contains the specified Coord .
        /// </summary>
        public bool Contains(Coord<TValue> a_other)
        {
            return Contains(a_other.X, a_other.Y);
        }

        /// <summary>
        /// Returns a value indicating whether this Rectangle contains the specified coordinate, edges included.
        /// </summary>
        public bool Contains(TValue a_nX, TValue a_nY)
        {
            // Both edges are inclusive, so with Left 10 and Right 14, X 10 and X 14 are both
            // inside.
            if (IsLessThanOrEqualTo(this.Left, a_nX) && IsGreaterThanOrEqualTo(this.Right, a_nX) && IsLessThanOrEqualTo(this.Top, a_nY) && IsGreaterThanOrEqualTo(this.Bottom, a_nY)) { return true; }
            return false;
        }

        /// <summary>
        /// Returns a value indicating whether this Rectangle overlaps the specified Rectangle .
        /// </summary>
        public bool Overlaps(Rectangle<TValue> a_other)
        {
            // Edges are inclusive, so rectangles sharing an edge column or row overlap: Right 14
            // against Left 14 holds.
            if (IsLessThanOrEqualTo(this.Left, a_other.Right) && IsGreaterThanOrEqualTo(this.Right, a_other.Left) && IsLessThanOrEqualTo(this.Top, a_other.Bottom) && IsGreaterThanOrEqualTo(this.Bottom, a_other.Top))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new TRectangle larger than this TRectangle horizontally by the specified amount and vertically by
        /// the specified amount.
        /// </summary>
        public Rectangle<TValue> Inflate(TValue a_horizontal, TValue a_vertical)
        {
            // Each side moves out by the amount, so the size grows by twice it: X 10, Width 5,
            // horizontal 2 gives X 8, Width 9. A negative amount shrinks the rectangle.
            return CreateRectangle(Subtract(this.X, a_horizontal), Subtract(this.Y, a_vertical), Add(this.Width, Multiply(a_horizontal, Cast(2))), Add(this.Height, Multiply(a_vertical, Cast(2))));
        }

        #endregion
    }
}
