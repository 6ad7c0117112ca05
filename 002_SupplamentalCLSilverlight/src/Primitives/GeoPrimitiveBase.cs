/*
 * Declares the arithmetic and conversion hooks each concrete numeric primitive must supply,
 * because a generic TValue has no operators, and builds every ordering test on a single Compare.
 * The constraints limit TValue to value types that can compare and equate themselves.
 */
using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    public abstract class GeoPrimitiveBase<TValue> where TValue : struct, IComparable<TValue>, IEquatable<TValue>
    {
        #region Abstract Methods

        protected abstract TValue Add(TValue a_first, TValue a_second);
        protected abstract TValue Subtract(TValue a_first, TValue a_second);
        protected abstract TValue Multiply(TValue a_first, TValue a_second);
        protected abstract TValue Divide(TValue a_first, TValue a_second);

        protected abstract TValue Cast<TLiteral>(TLiteral a_literal) where TLiteral : struct, IConvertible;

        #endregion

        #region Virtual Methods

        /// <summary>
        /// All six tests below call Compare, so overriding it alone changes every result. For
        /// double, NaN.CompareTo(NaN) is 0, so IsEqualTo reports two NaNs as equal.
        /// </summary>
        protected virtual int Compare(TValue a_first, TValue a_second)
        {
            return a_first.CompareTo(a_second);
        }

        protected virtual bool IsNotEqualTo(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) != 0);
        }

        protected virtual bool IsEqualTo(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) == 0);
        }

        protected virtual bool IsGreaterThan(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) > 0);
        }

        protected virtual bool IsLessThan(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) < 0);
        }

        protected virtual bool IsGreaterThanOrEqualTo(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) >= 0);
        }

        protected virtual bool IsLessThanOrEqualTo(TValue a_first, TValue a_second)
        {
            return (Compare(a_first, a_second) <= 0);
        }


        #endregion
    }
}
