using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    public class CoordD : Coord<double>
    {
        #region Constructor

        public CoordD(double a_dX, double a_dY) : base(a_dX, a_dY) { }

        #endregion

        #region Override methods

        protected override double Add(double a_dFirst, double a_dSecond)
        {
            return (a_dFirst + a_dSecond);
        }

        protected override double Subtract(double a_dFirst, double a_dSecond)
        {
            return (a_dFirst - a_dSecond);
        }

        protected override double Multiply(double a_dFirst, double a_dSecond)
        {
            return (a_dFirst * a_dSecond);
        }

        protected override double Divide(double a_dFirst, double a_dSecond)
        {
            // Dividing by zero does not throw here: 1.0 / 0.0 gives PositiveInfinity and 0.0 / 0.0
            // gives NaN.
            return (a_dFirst / a_dSecond);
        }

        protected override double Cast<TLiteral>(TLiteral a_literal)
        {
            return (Convert.ToDouble(a_literal));
        }

        #endregion
    }
}
