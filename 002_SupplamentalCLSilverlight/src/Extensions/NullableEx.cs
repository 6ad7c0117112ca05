/*
 * Maps missing values to DBNull.Value and passes others through as object. A nullable struct with
 * no value and a null reference both become DBNull.Value.
 */
using System;
using System.Diagnostics.Contracts;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class NullableEx
    {
        //
        // STATIC METHODS
        //
        public static object ToDBNull<TValue>(this Nullable<TValue> a_this) where TValue : struct
        {
            if (a_this.HasValue) return a_this.Value;
            else return DBNull.Value;
        }

        public static object ToDBNull<TValue>(this TValue a_this) where TValue : class
        {
            if (!ReferenceEquals(a_this, null)) return a_this;
            else return DBNull.Value;
        }
    }
}
