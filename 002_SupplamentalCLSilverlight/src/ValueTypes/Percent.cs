/*
 * A fraction stored as a ratio, where 1.0 means 100 percent. PercentValue gives the same value in
 * percent units, and arithmetic, comparison and equality all work on the ratio. Conversions to and
 * from double also use the ratio.
 */
using System;

namespace SupplamentalCL.Silverlight.ValueTypes
{
    public struct Percent : IComparable, IFormattable, IComparable<Percent>, IEquatable<Percent>
    {
        private double _dRatioValue;
        public Percent(double a_dRatioValue)
        {
            // The argument is a ratio: new Percent(0.25) is 25 percent.
            _dRatioValue = a_dRatioValue;
        }

        private double RatioValue
        {
            get { return _dRatioValue; }
            set { _dRatioValue = value; }
        }

        /// <summary>
        /// Percent units over the stored ratio: a ratio of 0.25 reads as 25, and setting 40 stores
        /// 0.4.
        /// </summary>
        public double PercentValue
        {
            get { return RatioValue * 100; }
            set { RatioValue = value / 100; }
        }

        public int CompareTo(Percent a_other)
        {
            return RatioValue.CompareTo(a_other.RatioValue);
        }

        public int CompareTo(object a_other)
        {
            if (a_other is Percent)
                return CompareTo((Percent)a_other);
            // A non-Percent goes to double.CompareTo(object), which accepts a boxed double or null
            // and throws ArgumentException otherwise.
            return RatioValue.CompareTo(a_other);
        }

        public bool Equals(Percent a_other)
        {
            return RatioValue == a_other.RatioValue;
        }

        public override bool Equals(object a_other)
        {
            if (a_other is Percent)
                return Equals((Percent)a_other);
            return RatioValue.Equals(a_other);
        }

        public override int GetHashCode()
        {
            return RatioValue.GetHashCode();
        }

        public override string ToString()
        {
            // The P format multiplies by 100 and adds the culture's percent sign, so a ratio of
            // 0.25 shows as 25.00 % or a similar culture-specific form.
            return string.Format("{0:P}", RatioValue);
        }

        public string ToString(string a_strFormat, IFormatProvider a_formatProvider)
        {
            // Formats the raw ratio, not the percent value, so 0.25 with format "F0" gives "0";
            // use P to get percent units.
            return RatioValue.ToString(a_strFormat, a_formatProvider);
        }

        public static Percent operator +(Percent a_first, Percent a_second)
        {
            return new Percent(a_first.RatioValue + a_second.RatioValue);
        }

        public static Percent operator -(Percent a_first, Percent a_second)
        {
            return new Percent(a_first.RatioValue - a_second.RatioValue);
        }

        public static Percent operator *(Percent a_first, Percent a_second)
        {
            // Works on ratios: 50% times 50% is 25%, and 50% divided by 25% is 200%.
            return new Percent(a_first.RatioValue * a_second.RatioValue);
        }

        public static Percent operator /(Percent a_first, Percent a_second)
        {
            return new Percent(a_first.RatioValue / a_second.RatioValue);
        }

        public static readonly Percent Zero = 0d;

        public static explicit operator double(Percent a_percentage)
        {
            return a_percentage.RatioValue;
        }

        /// <summary>
        /// A double converts as a ratio, so Percent p = 0.5 is 50 percent, not half a percent.
        /// </summary>
        public static implicit operator Percent(double a_dValue)
        {
            return new Percent(a_dValue);
        }
    }
}
