/*
 * Casting helpers that return a value as a requested type or fall back to a default, plus checks
 * for whether a type is, derives from or implements another.
 */
using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class GenericEx
    {
        public static TResult AssumeIs<TResult>(this object a_result, TResult a_default)
        {
            // A plain type test with no numeric conversion: a boxed int 5 asked for as double
            // gives the default, and so does null.
            if (a_result is TResult) return ((TResult)a_result);

            return a_default;
        }

        public static TResult AssumeIs<TResult>(this object a_result)
        {
            return a_result.AssumeIs<TResult>(default(TResult));
        }

        public static TResult ToGenericResult<TResult>(this object a_result, TResult a_default)
        {
            if (a_result is TResult) return ((TResult)a_result);

            return a_default;
        }

        public static TResult ToGenericResult<TResult>(this object a_result)
        {
            return a_result.ToGenericResult<TResult>(default(TResult));
        }

        public static bool Inherits<TType>(this Type a_this)
        {
            if (a_this == typeof(TType)) return true;
            if (a_this.IsSubclassOf(typeof(TType))) return true;
            if (a_this.GetInterfaces().Contains(typeof(TType))) return true;
            return false;
        }

        /// <summary>
        /// Throws NullReferenceException on a null object, since GetType is called on it.
        /// </summary>
        public static bool Inherits<TType>(this object a_this)
        {
            return a_this.GetType().Inherits<TType>();
        }
    }
}
