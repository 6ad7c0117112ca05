namespace SupplamentalCL.Silverlight.Helpers
{
    using System;

    /// <summary>
    /// Base class for generic "item" event arguments.
    /// </summary>
    /// <typeparam name="TItem">The type of the item.</typeparam>
    public class ItemEventArgs<TItem> : EventArgs
    {
        /// <summary>
        /// Holds a single item for event handlers; the item is set once here and cannot be changed
        /// afterwards.
        /// </summary>
        public ItemEventArgs(TItem a_item)
        {
            this.Item = a_item;
        }

        public TItem Item { get; private set; }
    }
}
