using System;

namespace SupplamentalCL.Silverlight.Interfaces
{
    /// <summary>
    /// An interface representing various elements that can be identified by name.
    /// </summary>
    public interface ISelectable
    {
        /// <summary>
        /// Determines whether the object is selected.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Invoked whenever the <see cref="IsSelected"/> value changes.
        /// </summary>
        event EventHandler IsSelectedChanged;
    }
}
