/*
 * Two constraint choices for table making: none, or right alignment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SupplamentalCL.Silverlight.Extensions;

namespace SupplamentalCL.Silverlight
{
    public enum TableMakerConstraintType {None, RightAlign}
}
