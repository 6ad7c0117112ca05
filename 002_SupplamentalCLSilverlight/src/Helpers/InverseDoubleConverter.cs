/*
 * Binding converter that mirrors a double about Total, 1.0 by default, in both directions: 0.25
 * converts to 0.75 and back. A ConvertBack input that is not a double is read as 0, giving Total
 * itself.
 */
using System;
using SupplamentalCL.Silverlight.Extensions;

namespace SupplamentalCL.Silverlight.Helpers
{
    public class InverseDoubleConverter: ValueConverterBase<double>
    {
        private double _dTotal = 1.0;

        //
        // PROPERTIES
        //
        public double Total
        {
            get { return _dTotal; }
            set { _dTotal = value; }
        }

        public override TTarget Convert<TTarget>(double a_value, object a_parameter)
        {
            return (Total - a_value).ToGenericResult<TTarget>();
        }

        public override double ConvertBack<TTarget>(TTarget a_value, object a_parameter)
        {
            return Total - a_value.AssumeIs<double>();
        }

        protected override bool GetCanConvertBack()
        {
            return true;
        }
    }
}
