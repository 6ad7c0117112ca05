using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>Allows for the subscription to ObservableCollection events through an IDisposable object.</summary>
    public static class ObservableCollectionListener
    {
        /// <summary>Constructs an ItemsAddedListener object.</summary>
        /// <typeparam name="TItem">Item type.</typeparam>
        /// <param name="a_collection">ObservableCollection.</param>
        /// <param name="a_action">Action to invoke.</param>
        /// <returns>An ItemsAddedListener.</returns>
        public static ItemsAddedListener<TItem> CreateAddListener<TItem>(this ObservableCollection<TItem> a_collection, Action<System.Collections.Generic.IEnumerable<TItem>> a_action)
        {
            // Dispose the returned listener to unsubscribe, otherwise the collection keeps the
            // listener and its action alive.
            return new ItemsAddedListener<TItem>(a_collection, a_action);
        }
    }


    /// <summary>Listens to a collection and notifies its listener when items are added.</summary>
    /// <typeparam name="TItem">Item type.</typeparam>
    public class ItemsAddedListener<TItem> : DisposableBase
    {
        /// <summary>ObservableCollection.</summary>
        private readonly System.Collections.Specialized.INotifyCollectionChanged _collection = null;
        /// <summary>Action to invoke.</summary>
        private readonly Action<System.Collections.Generic.IEnumerable<TItem>> _action = null;

        /// <summary>Constructor.</summary>
        /// <param name="a_collection">ObservableCollection.</param>
        /// <param name="a_action">Action to invoke.</param>
        public ItemsAddedListener(System.Collections.Specialized.INotifyCollectionChanged a_collection, Action<System.Collections.Generic.IEnumerable<TItem>> a_action)
        {
            _collection = a_collection;
            _action = a_action;
            // The subscription is made in the constructor, so only changes after construction are
            // reported and existing items are not.
            _collection.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>Invokes the action.</summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Reset event carries no NewItems and so is not reported; OfType drops entries that
            // are not TItem, including nulls, and the result is evaluated lazily.
            if (e.NewItems != null && _action != null) _action(e.NewItems.OfType<TItem>());
        }

        /// <summary>Disposes of resources.</summary>
        protected override void OnDispose()
        {
            // Removing this handler is the only thing that detaches the listener; the action
            // itself is not cleared.
            _collection.CollectionChanged -= OnCollectionChanged;
        }
    }


    /// <summary>Listens to a collection and notifies its listener when items are removed.</summary>
    /// <typeparam name="TItem">Item type.</typeparam>
    public class ItemsRemovedListener<TItem> : DisposableBase
    {
        /// <summary>ObservableCollection.</summary>
        private readonly System.Collections.Specialized.INotifyCollectionChanged _collection = null;
        /// <summary>Action to invoke.</summary>
        private readonly Action<System.Collections.Generic.IEnumerable<TItem>> _action = null;

        /// <summary>Constructor.</summary>
        /// <param name="a_collection">ObservableCollection.</param>
        /// <param name="a_action">Action to invoke.</param>
        public ItemsRemovedListener(System.Collections.Specialized.INotifyCollectionChanged a_collection, Action<System.Collections.Generic.IEnumerable<TItem>> a_action)
        {
            _collection = a_collection;
            _action = a_action;
            _collection.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>Invokes the action.</summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Replace events report the old items here, and a Reset event (such as Clear) has no
            // OldItems and is not reported, so cleared items are missed.
            if (e.OldItems != null && _action != null) _action(e.OldItems.OfType<TItem>());
        }

        /// <summary>Disposes of resources.</summary>
        protected override void OnDispose()
        {
            _collection.CollectionChanged -= OnCollectionChanged;
        }
    }
}
