/*
 * A double wrapped as a value type, readable as a whole part and a fractional part. Arithmetic,
 * comparison, equality and hashing all work on the underlying double. Whole truncates toward zero,
 * so for negative values both parts carry the sign.
 */
using System;

namespace SupplamentalCL.Silverlight.ValueTypes
{
    public struct Number : IComparable, IFormattable, IComparable<Number>, IEquatable<Number>
    {
        /// <summary>
        /// Assigned in the static constructor through the implicit conversion from double; a
        /// default Number already holds 0.
        /// </summary>
        public static readonly Number Zero;
        public Number(double a_dValue)
        {
            _dValue = a_dValue;
        }

        /// <summary>
        /// The parts are simply added: Number(2, 0.5) is 2.5, and Number(2, 1.5) is 3.5 with Whole
        /// 3.
        /// </summary>
        public Number(int a_nWhole, double a_dRational)
        {
            _dValue = a_nWhole + a_dRational;
        }

        private double _dValue;

        public int Whole
        {
            // Truncates toward zero: for -2.75, Whole is -2 and Rational is -0.75.
            get { return (int)_dValue; }
            // Keeps the current fraction: 3.25 with Whole set to 7 becomes 7.25. For -2.75,
            // setting Whole to 5 gives 4.25, because the fraction is -0.75.
            set { _dValue = value + this.Rational; }
        }

        public double Rational
        {
            get { return _dValue - this.Whole; }
            // Replaces the fraction on the current whole part: 3.25 with Rational set to 0.5
            // becomes 3.5, while Rational 1.5 gives 4.5 and moves Whole to 4.
            set { _dValue = this.Whole + value; }
        }

        public int CompareTo(Number a_other)
        {
            return _dValue.CompareTo(a_other._dValue);
        }

        public int CompareTo(object a_other)
        {
            if (a_other is Number)
                return CompareTo((Number)a_other);
            // A non-Number goes to double.CompareTo(object), which accepts a boxed double or null
            // and throws ArgumentException for any other type.
            return _dValue.CompareTo(a_other);
        }

        public bool Equals(Number a_other)
        {
            // Uses double ==, so NaN is not equal to itself here.
            return _dValue == a_other._dValue;
        }

        public override bool Equals(object a_other)
        {
            if (a_other is Number)
                return Equals((Number)a_other);
            // A boxed double compares by value, so new Number(0.5).Equals(0.5) is true, while
            // 0.5.Equals(new Number(0.5)) is false.
            return _dValue.Equals(a_other);
        }

        public override int GetHashCode()
        {
            return _dValue.GetHashCode();
        }

        public override string ToString()
        {
            // Formats with the current culture, so the decimal separator depends on locale.
            return string.Format("{0}", _dValue);
        }

        public string ToString(string a_strFormat, IFormatProvider a_formatProvider)
        {
            return _dValue.ToString(a_strFormat, a_formatProvider);
        }

        public static Number operator + (Number a_first, Number a_second)
        {
            return new Number(a_first._dValue + a_second._dValue);
        }

        public static Number operator -(Number a_first, Number a_second)
        {
            return new Number(a_first._dValue - a_second._dValue);
        }

        public static Number operator *(Number a_first, Number a_second)
        {
            return new Number(a_first._dValue * a_second._dValue);
        }

        public static Number operator /(Number a_first, Number a_second)
        {
            return new Number(a_first._dValue / a_second._dValue);
        }

        /// <summary>
        /// Returns a new value and leaves the operand unchanged; C# assigns the result back for
        /// both x++ and ++x.
        /// </summary>
        public static Number operator ++(Number a_source)
        {
            return new Number(a_source._dValue + 1);
        }

        public static Number operator --(Number a_source)
        {
            return new Number(a_source._dValue - 1);
        }

        public static bool operator == (Number a_first, Number a_second)
        {
            return a_first.Equals(a_second);
        }

        public static bool operator !=(Number a_first, Number a_second)
        {
            return !a_first.Equals(a_second);
        }

        public static bool operator >(Number a_first, Number a_second)
        {
            return a_first.CompareTo(a_second) > 0;
        }

        public static bool operator >=(Number a_first, Number a_second)
        {
            return a_first.CompareTo(a_second) >= 0;
        }

        public static bool operator <=(Number a_first, Number a_second)
        {
            return a_first.CompareTo(a_second) <= 0;
        }

        public static bool operator <(Number a_first, Number a_second)
        {
            return a_first.CompareTo(a_second) < 0;
        }

        public static explicit operator double(Number a_number)
        {
            // Rebuilds the double from its two parts rather than reading the field directly.
            return a_number.Whole + a_number.Rational;
        }

        public static implicit operator Number(double a_dValue)
        {
            return new Number(a_dValue);
        }

        static Number()
        {
            Zero = 0d;
        }
    }
}
