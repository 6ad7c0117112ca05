/*
 * An item that holds other items and a coin count, and removes itself from its room once it is
 * empty. The constructor subscribes to its own collection, so any change that leaves it empty
 * calls Remove, and Remove only goes ahead when Items is empty. Copy clones each child item rather
 * than sharing it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using IxreDor.Models.Characters;
using IxreDor.Models.GameData;
using IxreDor.Models.Graphics;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Items.ItemTypes
{
    public class ItemContainer:Item
    {
        private ObservableCollection<Item> _items = new ObservableCollection<Item>();
        private int _nCoins = 0;

        public ItemContainer()
        {
            _items.CollectionChanged += OnItemsCollectionChanged;
        }

        public ObservableCollection<Item> Items
        {
            get
            {
                return _items;
            }
            private set
            {
                _items = value;
                RaisePropertyChanged("Items");
            }
        }

        public int Coins
        {
            get
            {
                return _nCoins;
            }
            set
            {
                _nCoins = value;
                RaisePropertyChanged("Coins");
            }
        }

        public override void Copy(Item a_item)
        {
            base.Copy(a_item);
            ItemContainer itemContainer = a_item as ItemContainer;
            if (itemContainer == null) return;
            // Children are cloned one by one, so the copy and the source do not share child items.
            IEnumerable<Item> items = from childItem in itemContainer._items
                                      select childItem.Clone();
            Items.Exchange(items);
            Coins = itemContainer.Coins;
        }

        public override Item Clone()
        {
            ItemContainer itemContainer = new ItemContainer();
            itemContainer.Copy(this);
            return itemContainer;
        }

        public override void Remove()
        {
            // A non-empty container stays in place; base.Remove still returns early when there is
            // no room.
            if (Items.Count == 0) base.Remove();
        }

        protected override void OnLoading(IGameDataProvider a_gameDataProvider)
        {
            base.OnLoading(a_gameDataProvider);
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on every collection change; only a change that leaves the container empty
            // removes it.
            if (Items.Count == 0) Remove();
        }
    }
}
