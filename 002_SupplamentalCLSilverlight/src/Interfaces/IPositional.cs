using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public interface IROPositional
    {
        int PositionX { get; }
        int PositionY { get; }
    }

    /// <summary>
    /// Writable view of the same position; the new members hide the read-only getters.
    /// </summary>
    public interface IPositional : IROPositional
    {
        new int PositionX { get; set; }
        new int PositionY { get; set; }
    }
}
