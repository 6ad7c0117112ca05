/*
 * Negates a bool in both binding directions, so true becomes false and false becomes true.
 */
using System;
using SupplamentalCL.Silverlight.Extensions;

namespace SupplamentalCL.Silverlight.Helpers                                                  
{
    public class NotConverter : ValueConverterBase<bool>
    {
        public override TTarget Convert<TTarget>(bool a_value, object a_parameter)
        {
            return (!a_value).ToGenericResult<TTarget>();
        }

        public override bool ConvertBack<TTarget>(TTarget a_value, object a_parameter)
        {
            // Reads the target value as a bool before negating it.
            return !a_value.AssumeIs<bool>();
        }

        /// <summary>
        /// Accepts bool as a target type and leaves every other type to the base class check.
        /// </summary>
        protected override bool SupportsTargetType(Type a_targetType)
        {
            if (a_targetType == typeof(bool))
                return true;

            return base.SupportsTargetType(a_targetType);
        }
    }
}
