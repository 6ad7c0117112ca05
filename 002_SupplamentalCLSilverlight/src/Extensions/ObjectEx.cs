/*
 * Reports whether a boxed value is one of the eleven built-in integral, floating or decimal types.
 * Null, char, bool and numeric text such as "5" give false. A nullable number that has a value
 * boxes as its underlying type and gives true.
 */
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;



namespace SupplamentalCL.Silverlight.Extensions
{
	public static class ObjectEx
	{
        public static bool IsNumber(this object a_value)
        {
            if (a_value is sbyte) return true;
            if (a_value is byte) return true;
            if (a_value is short) return true;
            if (a_value is ushort) return true;
            if (a_value is int) return true;
            if (a_value is uint) return true;
            if (a_value is long) return true;
            if (a_value is ulong) return true;
            if (a_value is float) return true;
            if (a_value is double) return true;
            if (a_value is decimal) return true;
            return false;

        }
	}
}
