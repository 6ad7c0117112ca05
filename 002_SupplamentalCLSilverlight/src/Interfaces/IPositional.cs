/*
 * Extends IROPositional by redeclaring PositionX and PositionY as settable integers, hiding the
 * inherited members.
 */
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public interface IPositional : IROPositional
    {
        new int PositionX { get; set; }
        new int PositionY { get; set; }
    }
}
