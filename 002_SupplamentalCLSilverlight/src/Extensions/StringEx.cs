/*
 * Extension methods on strings for case-insensitive comparison, cutting to length, substrings, and
 * parsing into numbers, booleans, enums, dates and Uris. Each To... conversion calls a matching
 * ToNullable... method that returns null when parsing fails. The non-nullable form then
 * substitutes the passed default, or zero or false. The generic To and ToNullable find a public
 * static TryParse(string, out T) by reflection and call it through the private TryParse delegate.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class StringEx
    {
        /// <summary>
        /// Shape of a static TryParse method. The method found by reflection is bound to it so it
        /// can be called directly.
        /// </summary>
        private delegate Boolean TryParse<TConversion>(string a_strThis, out TConversion a_value);

        public static Boolean EqualsNoCase(this string a_strThis, string a_strOther)
        {
            // Compares under the current culture. Two null strings are equal, and null never
            // equals a non-null string.
            return string.Equals(a_strThis, a_strOther, StringComparison.CurrentCultureIgnoreCase);
        }

        public static String Constrain(this String a_strThis, Int32 a_nLength)
        {
            return StringEx.Constrain(a_strThis, a_nLength, false);
        }

        public static String Constrain(this String a_strThis, Int32 a_nLength, Boolean a_bUseEllipses)
        {
            // A string shorter than the limit comes back unchanged. One of exactly the limit
            // length is still cut, so "abc".Constrain(3, true) gives "...".
            if (a_strThis.Length < a_nLength)
                return a_strThis;
            if (a_bUseEllipses)
                a_nLength -= 3;
            String strResult = a_strThis.Substring(0, a_nLength);
            if (a_bUseEllipses)
                strResult += "...";
            return strResult;
        }

        public static bool IsNumeric(this String a_strThis, NumberStyles a_numberStyle = NumberStyles.Any, CultureInfo a_cultureInfo = null)
        {
            double dblValue;
            // A null culture falls back to the current culture. NumberStyles.Any also admits
            // currency symbols, thousands separators and exponents.
            if (a_cultureInfo == null)
                a_cultureInfo = CultureInfo.CurrentCulture;
            return Double.TryParse(a_strThis, a_numberStyle, a_cultureInfo, out dblValue);
        }

        /// <summary>
        /// A start of zero or less keeps the whole string, and a start at or past the end yields an
        /// empty string. The result is then cut to the given length, so "abcdef".Mid(2, 3) gives "cde".
        /// </summary>
        public static String Mid(this String a_strThis, Int32 a_nStart, Int32 a_nLength)
        {
            string strResult = a_strThis;
            if (a_nStart > 0 && a_nStart < a_strThis.Length)
                strResult = strResult.Substring(a_nStart);
            else if (a_nStart >= a_strThis.Length)
                strResult = "";
            // A negative length always passes this test and reaches Substring as a negative count,
            // which throws.
            if (strResult.Length > a_nLength)
                strResult = strResult.Substring(0, a_nLength);
            return strResult;
        }

        public static String Left(this String a_strThis, Int32 a_nLength)
        {
            String strResult = a_strThis;
            // A negative length gives an empty string. A length beyond the string returns it
            // whole, so "abc".Left(5) is "abc".
            if (a_nLength < 0)
                strResult = "";
            else if (strResult.Length > a_nLength)
                strResult = strResult.Substring(0, a_nLength);
            return strResult;
        }

        public static String Right(this String a_strThis, Int32 a_nLength)
        {
            string strResult = a_strThis;
            // nLength is the index where the kept tail starts: "abcdef".Right(2) gives 6 - 2 = 4
            // and returns "ef". Asking for more characters than the string has makes it negative
            // and yields an empty string. A negative a_nLength pushes it past the end and returns
            // the whole string.
            Int32 nLength = a_strThis.Length - a_nLength;
            if (nLength < 0)
                strResult = "";
            else if (nLength <= strResult.Length)
                strResult = strResult.Substring(nLength);
            return strResult;
        }

        public static int ToInt32(this String a_strThis)
        {
            return StringEx.ToInt32(a_strThis, 0);
        }

        public static int ToInt32(this String a_strThis, Int32 a_nDefault)
        {
            return StringEx.ToNullableInt32(a_strThis) ?? a_nDefault;
        }

        public static Int32? ToNullableInt32(this String a_strThis)
        {
            int nResult;
            // TryParse uses the current culture and returns false for null, empty or out-of-range
            // text. All of these become null here, as in the other numeric parsers below.
            if (Int32.TryParse(a_strThis, out nResult))
                return nResult;
            else
                return null;
        }

        public static long ToInt64(this String a_strThis)
        {
            return StringEx.ToInt64(a_strThis, 0);
        }

        public static long ToInt64(this String a_strThis, Int64 a_nDefault)
        {
            return StringEx.ToNullableInt64(a_strThis) ?? a_nDefault;
        }

        public static Int64? ToNullableInt64(this String a_strThis)
        {
            long nResult;
            if (Int64.TryParse(a_strThis, out nResult))
                return nResult;
            else
                return null;
        }

        public static short ToInt16(this String a_strThis)
        {
            return StringEx.ToInt16(a_strThis, 0);
        }

        public static short ToInt16(this String a_strThis, Int16 a_nDefault)
        {
            return StringEx.ToNullableInt16(a_strThis) ?? a_nDefault;
        }

        public static Int16? ToNullableInt16(this String a_strThis)
        {
            short nResult;
            if (Int16.TryParse(a_strThis, out nResult))
                return nResult;
            else
                return null;
        }

        public static Single ToSingle(this String a_strThis)
        {
            return StringEx.ToSingle(a_strThis, 0.0f);
        }

        public static Single ToSingle(this String a_strThis, Single a_fDefault)
        {
            return StringEx.ToNullableSingle(a_strThis) ?? a_fDefault;
        }

        public static Single? ToNullableSingle(this String a_strThis)
        {
            float fResult;
            if (Single.TryParse(a_strThis, out fResult))
                return fResult;
            else
                return null;
        }

        public static Double ToDouble(this String a_strThis)
        {
            return StringEx.ToDouble(a_strThis, 0.0);
        }

        public static Double ToDouble(this String a_strThis, Double a_dDefault)
        {
            return StringEx.ToNullableDouble(a_strThis) ?? a_dDefault;
        }

        public static Double? ToNullableDouble(this String a_strThis)
        {
            double dResult;
            if (Double.TryParse(a_strThis, out dResult))
                return dResult;
            else
                return null;
        }

        public static Decimal ToDecimal(this String a_strThis)
        {
            return StringEx.ToDecimal(a_strThis, 0);
        }

        public static Decimal ToDecimal(this String a_strThis, Decimal a_dDefault)
        {
            return StringEx.ToNullableDecimal(a_strThis) ?? a_dDefault;
        }

        public static Decimal? ToNullableDecimal(this String a_strThis)
        {
            decimal dResult;
            if (Decimal.TryParse(a_strThis, out dResult))
                return dResult;
            else
                return null;
        }

        public static Boolean ToBoolean(this String a_strThis)
        {
            return StringEx.ToBoolean(a_strThis, false);
        }

        public static Boolean ToBoolean(this String a_strThis, Boolean a_dDefault)
        {
            return StringEx.ToNullableBoolean(a_strThis) ?? a_dDefault;
        }

        public static Boolean? ToNullableBoolean(this String a_strThis)
        {
            // Recognises True/False and Yes/No in any case, plus exactly "1" and "0". Anything
            // else, null included, gives null so the caller's default applies.
            if (a_strThis.EqualsNoCase("True"))
                return true;
            else if (a_strThis.EqualsNoCase("False"))
                return false;
            else if (a_strThis.EqualsNoCase("Yes"))
                return true;
            else if (a_strThis.EqualsNoCase("No"))
                return false;
            else if (a_strThis == "1")
                return true;
            else if (a_strThis == "0")
                return false;
            return null;
        }

        public static TEnum ToEnum<TEnum>(this String a_strThis, TEnum a_default)
            where TEnum : struct
        {
            return StringEx.ToNullableEnum<TEnum>(a_strThis) ?? a_default;
        }

        public static TEnum? ToNullableEnum<TEnum>(this String a_strThis)
            where TEnum : struct
        {
            // Enum.IsDefined with a string matches member names exactly, so only text that already
            // names a member in the same case reaches Parse. Numeric strings such as "1" give
            // null.
            if (String.IsNullOrEmpty(a_strThis) || !Enum.IsDefined(typeof(TEnum), a_strThis))
                return null;
            return (TEnum)Enum.Parse(typeof(TEnum), a_strThis, true);
        }

        public static DateTime ToDateTime(this String a_strThis)
        {
            return ToDateTime(a_strThis, default(DateTime));
        }

        public static DateTime ToDateTime(this String a_strThis, DateTime a_dteDefault)
        {
            return StringEx.ToNullableDateTime(a_strThis) ?? a_dteDefault;
        }

        public static DateTime? ToNullableDateTime(this String a_strThis)
        {
            DateTime dteResult;
            // Unparseable text gives null, so ToDateTime(string) returns default(DateTime) for it.
            if(DateTime.TryParse(a_strThis, out dteResult))
                return dteResult;
            return null;
        }

        public static TConversion To<TConversion>(this String a_strThis)
        {
            return To<TConversion>(a_strThis, default(TConversion));
        }

        public static TConversion To<TConversion>(this String a_strThis, TConversion a_default)
        {
            Type type = typeof(TConversion);
            // Looks up a public static TryParse taking a string and a by-ref TConversion. Int32
            // qualifies, so "42".To<Int32>() gives 42 and "x".To<Int32>(-1) gives -1.
            MethodInfo mtdTryParse = type.GetMethod("TryParse", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(String), type.MakeByRefType() }, null);
            if (mtdTryParse == null)
                throw new InvalidOperationException(String.Format("The type '{0}' does not have 'TryParse' static method!", type.Name));
            // The reflected method is bound to the TryParse delegate again on every call.
            var funcTryParse = (TryParse<TConversion>)Delegate.CreateDelegate(typeof(TryParse<TConversion>), mtdTryParse);
            TConversion value;
            if (funcTryParse(a_strThis, out value))
                return value;
            return a_default;
        }

        public static TConversion? ToNullable<TConversion>(this String a_strThis)
            where TConversion : struct
        {
            Type type = typeof(TConversion);
            MethodInfo mtdTryParse = type.GetMethod("TryParse", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(String), type.MakeByRefType() }, null);
            if (mtdTryParse == null)
                throw new InvalidOperationException(String.Format("The type '{0}' does not have 'TryParse' static method!", type.Name));
            var funcTryParse = (TryParse<TConversion>)Delegate.CreateDelegate(typeof(TryParse<TConversion>), mtdTryParse);
            TConversion value;
            if (funcTryParse(a_strThis, out value))
                return value;
            // Unlike To, a parse failure here yields null rather than a default value.
            return default(TConversion?);
        }

        public static Uri ToUri(this string a_strThis, UriKind a_uriKind = UriKind.Absolute)
        {
            // Defaults to an absolute Uri. Text the Uri constructor cannot read throws
            // UriFormatException.
            return new Uri(a_strThis, a_uriKind);
        }
    }
}
