/*
 * Maps a bound value to Visibility: null collapses the target, and any other value, including an
 * empty string or zero, shows it.
 */
using System;
using System.Windows;
using SupplamentalCL.Silverlight.Extensions;

namespace SupplamentalCL.Silverlight.Helpers
{
    public class HideNullConverter : ValueConverterBase<object>
    {
        public override TTarget Convert<TTarget>(object a_value, object a_parameter)
        {
            Visibility oVisibility = a_value == null
                                         ? Visibility.Collapsed
                                         : Visibility.Visible;

            return oVisibility.ToGenericResult<TTarget>();
        }
    }
}
