/*
 * Marks an item that exposes a read-only double Weight.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Linq
{
    public interface IWeighted
    {
        double Weight { get; }
    }
}
