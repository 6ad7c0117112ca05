/*
 * Signature for handlers of column visibility changes: an object sender plus
 * MvvmColumnVisibilityChangedEventArgs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SupplamentalCL.Silverlight.Practices.Controls
{
    public delegate void MvvmColumnVisibilityChangedEventHandler(object sender, MvvmColumnVisibilityChangedEventArgs e);
}
