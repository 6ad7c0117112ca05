/*
 * Specializes the generic rectangle for doubles: it supplies floating-point arithmetic and
 * conversion, and its factory overrides return CoordD and RectangleD, so points and rectangles
 * made through Rectangle<double> stay of the double-based concrete types.
 */
using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    /// <summary>
    /// With doubles Right and Bottom are X + Width and Y + Height: there is no whole cell to step
    /// back from.
    /// </summary>
    public class RectangleD : Rectangle<double>
    {
        #region Constructor

        public RectangleD(double a_dX, double a_dY, double a_dWidth, double a_dHeight)
            : base(a_dX, a_dY, a_dWidth, a_dHeight)
        {
        }

        #endregion

        #region Overrides

        protected override double Add(double a_first, double a_second)
        {
            return (a_first + a_second);
        }

        protected override double Subtract(double a_first, double a_second)
        {
            return (a_first - a_second);
        }

        protected override double Multiply(double a_first, double a_second)
        {
            return (a_first * a_second);
        }

        protected override double Divide(double a_first, double a_second)
        {
            return (a_first / a_second);
        }

        protected override double Cast<TLiteral>(TLiteral a_literal)
        {
            return Convert.ToDouble(a_literal);
        }

        /// <summary>
        /// Rectangle does not override this member, so among the two concrete rectangles only the
        /// double one pins it to zero.
        /// </summary>
        protected override double EdgeOffset
        {
            get { return 0; }
        }

        protected override Coord<double> CreateCoord(double a_dX, double a_dY)
        {
            return new CoordD(a_dX, a_dY);
        }

        /// <summary>
        /// Returning RectangleD keeps any rectangle made here on these double overrides and on the
        /// zero EdgeOffset.
        /// </summary>
        protected override Rectangle<double> CreateRectangle(double a_dX, double a_dY, double a_dWidth, double a_dHeight)
        {
            return new RectangleD(a_dX, a_dY, a_dWidth, a_dHeight);
        }

        #endregion
    }
}
