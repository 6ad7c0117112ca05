namespace SupplamentalCL.Silverlight.Helpers
{
    using System;

    /// <summary>
    /// Base class for generic "item" event arguments.
    /// </summary>
    /// <typeparam name="TITem">The type of the item.</typeparam>
    public class ItemEventArgs<TITem> : EventArgs
    {
        /// <summary>
        /// Holds a single item for event handlers; the item is set once here and cannot be changed
        /// afterwards.
        /// </summary>
        public ItemEventArgs(TITem a_item)
        {
            this.Item = a_item;
        }

        public TITem Item { get; private set; }
    }
}
