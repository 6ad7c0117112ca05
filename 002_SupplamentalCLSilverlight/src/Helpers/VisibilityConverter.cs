/*
 * Turns a bool into Visibility, with true showing and false collapsing the target unless Invert
 * swaps the two.
 */
namespace SupplamentalCL.Silverlight.Helpers
{
    using System.Windows;
using SupplamentalCL.Silverlight.Extensions;

    public class VisibilityConverter : ValueConverterBase<bool>
    {
        private bool _bInvert = false;

        public bool Invert
        {
            get { return _bInvert; }
            set { _bInvert = value; }
        }

        public override TTarget Convert<TTarget>(bool a_bValue, object a_parameter)
        {
            // With Invert false, true gives Visible; with Invert true, true gives Collapsed and
            // false gives Visible.
            if (!this.Invert)
                return (a_bValue ? Visibility.Visible : Visibility.Collapsed).ToGenericResult<TTarget>();

            return (a_bValue ? Visibility.Collapsed : Visibility.Visible).ToGenericResult<TTarget>();
        }

        protected override bool GetCanConvertBack()
        {
            return false;
        }
    }
}
