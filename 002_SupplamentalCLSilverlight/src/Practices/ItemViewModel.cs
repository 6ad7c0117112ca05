using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>Generic ItemViewModel class.</summary>
    /// <typeparam name="TItem">Item type.</typeparam>
    public class ItemViewModel<TItem> : ViewModelBase, Interfaces.ISelectable
    {
        /// <summary>Is selected flag.</summary>
        private bool _bIsSelected;
        /// <summary>Item.</summary>
        private TItem _item;

        /// <summary>Event raised when the IsSelected value changes.</summary>
        public event EventHandler IsSelectedChanged;
        /// <summary>Event raised when the ItemCommand is execute.</summary>
        public event ItemCommandExecutedEventHandler<TItem> CommandExecuted;

        /// <summary>Constructor.</summary>
        public ItemViewModel()
        {
            // The view model relays its own notices to itself, so changes raised under these names
            // reach the overridable hooks and the events; these relays live until dispose.
            RelayPropertyChanges(this, "IsSelected", OnIsSelectedChanged);
            RelayPropertyChanges(this, "Item", OnItemChanged);
        }

        /// <summary>Constructor.</summary>
        /// <param name="a_item">Item.</param>
        public ItemViewModel(TItem a_item)
            : this()
        {
            // Sets the field directly, so OnItemChanged is not called for the item passed in at
            // construction.
            _item = a_item;
        }

        /// <summary>Gets or sets the IsSelected flag.</summary>
        public bool IsSelected
        {
            get
            {
                return _bIsSelected;
            }
            set
            {
                // No equality check: setting the same value still raises the notice and
                // IsSelectedChanged.
                _bIsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>Gets or sets the item.</summary>
        public TItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                // Also raises the notice and OnItemChanged even when the value is unchanged.
                _item = value;
                RaisePropertyChanged("Item");
            }
        }

        /// <summary>General command.</summary>
        private ICommand _itemCommand;

        /// <summary>General command.</summary>
        public ICommand ItemCommand
        {
            get
            {
                return _itemCommand;
            }
            set
            {
                _itemCommand = value;
            }
        }

        /// <summary>Action to invoke when the ItemCommand is executed.</summary>
        private Action<String, TItem> _itemCommandDelegate;

        /// <summary>Action to invoke when the ItemCommand is executed.</summary>
        public Action<String, TItem> ItemCommandDelegate
        {
            get
            {
                return _itemCommandDelegate;
            }
            set
            {
                _itemCommandDelegate = value;
            }
        }

        /// <summary>Invoked when the IsSelected flag changes.</summary>
        protected virtual void OnIsSelectedChanged()
        {
            if (IsSelectedChanged != null) IsSelectedChanged(this, EventArgs.Empty);
        }

        /// <summary>Invoked when the Item changes.</summary>
        protected virtual void OnItemChanged()
        {
        }

        /// <summary>Executes an item command.</summary>
        /// <param name="a_strCommandName">Command name.</param>
        protected virtual void OnItemCommand(String a_strCommandName)
        {
            // Event subscribers run first and the delegate runs second; both get the current item,
            // so a handler that replaces Item affects the delegate call.
            if (CommandExecuted != null) CommandExecuted(this, new ItemCommandExecutedEventArgs<TItem>(a_strCommandName, _item));
            if (ItemCommandDelegate != null) ItemCommandDelegate(a_strCommandName, _item);
        }
    }

    /// <summary>EventArgs class for the ItemCommandExecuted event.</summary>
    /// <typeparam name="TItem">Item type.</typeparam>
    public class ItemCommandExecutedEventArgs<TItem> : EventArgs
    {
        /// <summary>Command name.</summary>
        private String _strName;
        /// <summary>Command target item.</summary>
        private TItem _item;

        /// <summary>Constructor.</summary>
        /// <param name="a_name">Events name.</param>
        /// <param name="a_item">Item.</param>
        public ItemCommandExecutedEventArgs(String a_name, TItem a_item)
        {
            Name = a_name;
            Item = a_item;
        }

        /// <summary>Gets or sets the Name.</summary>
        public String Name
        {
            get
            {
                return _strName;
            }
            set
            {
                _strName = value;
            }
        }

        /// <summary>Gets or sets the Item.</summary>
        public TItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }
    }

    /// <summary>ItemViewModel extension methods.</summary>
    public static class ItemViewModelEx
    {
        /// <summary>Wraps a collection within a ViewModel.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <param name="a_source">IEnumerable source.</param>
        /// <returns>An enumerable of view models.</returns>
        public static IEnumerable<ItemViewModel<TSource>> ToViewModels<TSource>(this IEnumerable<TSource> a_source)
        {
            // Deferred: a new wrapper is built on every enumeration, so enumerating twice gives
            // two different sets of wrappers and their selection state.
            foreach (TSource ds in a_source) yield return new ItemViewModel<TSource>(ds);
        }

        /// <summary>Wraps a collection within a ViewModel.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <typeparam name="TViewModel">ItemViewModel type.</typeparam>
        /// <param name="a_source">IEnumerable source.</param>
        /// <returns>An enumerable of view models.</returns>
        public static IEnumerable<TViewModel> ToViewModels<TSource, TViewModel>(this IEnumerable<TSource> a_source)
            where TViewModel : ItemViewModel<TSource>, new()
        {
            foreach (TSource ds in a_source)
            {
                // Unlike the other overload, Item is set through the property after construction,
                // so OnItemChanged runs for each new wrapper.
                TViewModel vm = new TViewModel();
                vm.Item = ds;
                yield return vm;
            }
        }

        /// <summary>Extracts items from an enumerable of ItemViewModel objects.</summary>
        /// <typeparam name="TSource">Item type.</typeparam>
        /// <typeparam name="TViewModel">ItemViewModel type.</typeparam>
        /// <param name="a_source">Enumerable of ItemViewModel's.</param>
        /// <returns>An enumerable of items.</returns>
        public static IEnumerable<TSource> ExtractItems<TSource, TViewModel>(this IEnumerable<TViewModel> a_source)
            where TViewModel : ItemViewModel<TSource>, new()
        {
            // Deferred like the wrapping helpers; the items are read at enumeration time, so later
            // changes to a wrapper's Item are reflected.
            foreach (TViewModel vm in a_source) yield return vm.Item;
        }

        /// <summary>Creates a single selection context for the target collection.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <returns>A constructed SingleSelectionContext object.</returns>
        public static SingleSelectionContext CreateSingleSelectionContext<TSource>(this IEnumerable<ItemViewModel<TSource>> a_this)
        {
            // The wrappers are handed on as ISelectable without copying them, so selection changes
            // act on the same objects.
            return Extensions.SelectableEx.CreateSingleSelectionContext(a_this);
        }

        /// <summary>Creates a multiselect selection context for the target collection.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <returns>A constructed MultiSelectionContext object.</returns>
        public static MultiSelectionContext CreateMultiSelectionContext<TSource>(this IEnumerable<ItemViewModel<TSource>> a_this)
        {
            return Extensions.SelectableEx.CreateMultiSelectionContext(a_this);
        }

        /// <summary>Registers a command callback with all ItemViewModel objects in an enumerable.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <param name="a_commandHandler">Command handler.</param>
        public static void RegisterCommand<TSource>(this IEnumerable<ItemViewModel<TSource>> a_this, Action<String, TSource> a_commandHandler)
        {
            // A single handler instance is shared by every wrapper; it is created only when the
            // sequence is not empty.
            ItemCommandExecutedEventHandler<TSource> itemCommand = null;
            foreach (ItemViewModel<TSource> avm in a_this)
            {
                if (itemCommand == null) itemCommand = new ItemCommandExecutedEventHandler<TSource>(
                    (s, e) => a_commandHandler(e.Name, e.Item));
                // Nothing is removed here; calling this twice on the same wrappers makes the
                // handler run twice for each command.
                avm.CommandExecuted += itemCommand;
            }
        }

        /// <summary>Registers a command callback with all ItemViewModel objects in an enumerable.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <param name="a_strCommandName">Command name.</param>
        /// <param name="a_commandHandler">Command handler.</param>
        public static void RegisterCommand<TSource>(this IEnumerable<ItemViewModel<TSource>> a_this, String a_strCommandName, Action<TSource> a_commandHandler)
        {
            ItemCommandExecutedEventHandler<TSource> itemCommand = null;
            foreach (ItemViewModel<TSource> avm in a_this)
            {
                // Command names are compared exactly and case-sensitively; other names are
                // ignored.
                if (itemCommand == null) itemCommand = new ItemCommandExecutedEventHandler<TSource>(
                    (s, e) => { if (e.Name == a_strCommandName) a_commandHandler(e.Item); });
                avm.CommandExecuted += itemCommand;
            }
        }

        /// <summary>Registers a command callback with all ItemViewModel objects in an enumerable.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <typeparam name="TViewModel">ItemViewModel type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <param name="a_commandHandler">Command handler.</param>
        public static void RegisterCommand<TSource, TViewModel>
            (this IEnumerable<TViewModel> a_this, Action<String, TSource> a_commandHandler) where TViewModel : ItemViewModel<TSource>
        {
            // Same as the non-generic overload, but it accepts a sequence typed as a derived view
            // model without a Cast.
            ItemCommandExecutedEventHandler<TSource> itemCommand = null;
            foreach (ItemViewModel<TSource> avm in a_this)
            {
                if (itemCommand == null) itemCommand = new ItemCommandExecutedEventHandler<TSource>(
                    (s, e) => a_commandHandler(e.Name, e.Item));
                avm.CommandExecuted += itemCommand;
            }
        }

        /// <summary>Registers a command callback with all ItemViewModel objects in an enumerable.</summary>
        /// <typeparam name="TSource">Source item type.</typeparam>
        /// <typeparam name="TViewModel">ItemViewModel type.</typeparam>
        /// <param name="a_this">Enumerable of ItemViewModel's.</param>
        /// <param name="a_strCommandName">Command name.</param>
        /// <param name="a_commandHandler">Command handler.</param>
        public static void RegisterCommand<TSource, TViewModel>
            (this IEnumerable<TViewModel> a_this, String a_strCommandName, Action<TSource> a_commandHandler) where TViewModel : ItemViewModel<TSource>
        {
            // One shared handler is attached only to wrappers present when this runs; wrappers
            // added later get no handler.
            ItemCommandExecutedEventHandler<TSource> itemCommand = null;
            foreach (ItemViewModel<TSource> avm in a_this)
            {
                if (itemCommand == null) itemCommand = new ItemCommandExecutedEventHandler<TSource>(
                    (s, e) => { if (e.Name == a_strCommandName) a_commandHandler(e.Item); });
                avm.CommandExecuted += itemCommand;
            }
        }
    }
}
