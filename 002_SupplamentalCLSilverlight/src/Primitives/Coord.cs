/*
 * Fixes the generic coordinate to int by supplying the integer arithmetic and conversion hooks
 * that GeoPrimitiveBase declares; X and Y live in Coord<int> and cannot change after construction.
 */
using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    public class Coord : Coord<int>
    {
        #region Constructor

        public Coord(int a_nX, int a_nY) : base(a_nX, a_nY) { }

        #endregion

        protected override int Add(int a_nFirst, int a_nSecond)
        {
            return (a_nFirst + a_nSecond);
        }

        protected override int Subtract(int a_nFirst, int a_nSecond)
        {
            return (a_nFirst - a_nSecond);
        }

        protected override int Multiply(int a_nFirst, int a_nSecond)
        {
            return (a_nFirst * a_nSecond);
        }

        protected override int Divide(int a_nFirst, int a_nSecond)
        {
            // Integer division truncates toward zero: 7 / 2 gives 3 and -7 / 2 gives -3; a zero
            // divisor throws DivideByZeroException.
            return (a_nFirst / a_nSecond);
        }

        protected override int Cast<TLiteral>(TLiteral a_literal)
        {
            return (Convert.ToInt32(a_literal));
        }
    }
}
