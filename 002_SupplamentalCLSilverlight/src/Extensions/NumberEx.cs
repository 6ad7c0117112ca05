/*
 * Tests whether a comparable value lies between two bounds. Inclusivity flags set whether each
 * bound itself counts, and an optional reversal accepts bounds given high-to-low. The shorter
 * overloads take missing options from two static defaults, Both and not reversible, which any
 * caller can change for all later calls.
 */
using System;
using System.Diagnostics.Contracts;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class NumberEx
    {
        static private Inclusivity s_defaultInclusivity = Inclusivity.Both;
        static private bool s_bDefaultReversibility = false;

        public static Inclusivity DefaultInclusivity
        {
            get { return s_defaultInclusivity; }
            set { s_defaultInclusivity = value; }
        }

        public static bool DefaultReversibility
        {
            get { return s_bDefaultReversibility; }
            set { s_bDefaultReversibility = value; }
        }

        public static bool IsBetween<TComparable>(this TComparable a_this, TComparable a_first, TComparable a_second, Inclusivity a_inclusivity, bool a_bReversible) where TComparable: IComparable
        {
            // When reversal is allowed and the bounds are out of order, they swap places and a
            // one-sided inclusivity is XORed with Both. The recursive call passes false, since the
            // bounds are now in order. Without reversal, 3.IsBetween(5, 1) is false.
            if (a_bReversible && a_first.CompareTo(a_second) > 0) return a_this.IsBetween(a_second, a_first, a_inclusivity == Inclusivity.FirstOnly || a_inclusivity == Inclusivity.SecondOnly ? a_inclusivity ^ Inclusivity.Both : a_inclusivity, false);

            if ((a_inclusivity & Inclusivity.FirstOnly) == Inclusivity.FirstOnly)
            {
                if (a_first.CompareTo(a_this) > 0) return false;                
            }
            else
            {
                if (a_first.CompareTo(a_this) >= 0) return false;
            }

            if ((a_inclusivity & Inclusivity.SecondOnly) == Inclusivity.SecondOnly)
            {
                if (a_second.CompareTo(a_this) < 0) return false;
            }
            else
            {
                // 5.IsBetween(1, 5) is true under Both but false when the SecondOnly flag is not
                // set.
                if (a_second.CompareTo(a_this) <= 0) return false;
            }

            return true;
        }

        public static bool IsBetween<TComparable>(this TComparable a_this, TComparable a_first, TComparable a_second, bool a_bReversible) where TComparable : IComparable
        {
            return a_this.IsBetween(a_first, a_second, DefaultInclusivity, a_bReversible);
        }

        public static bool IsBetween<TComparable>(this TComparable a_this, TComparable a_first, TComparable a_second, Inclusivity a_inclusivity) where TComparable : IComparable
        {
            return a_this.IsBetween(a_first, a_second, a_inclusivity, DefaultReversibility);
        }

        public static bool IsBetween<TComparable>(this TComparable a_this, TComparable a_first, TComparable a_second) where TComparable: IComparable
        {
            return a_this.IsBetween(a_first, a_second, DefaultInclusivity, DefaultReversibility);
        }
    }
}
