/*
 * Keeps items through weak references, so being in the list does not stop them from being garbage
 * collected. Every add, insert or set wraps the item in a new WeakReference, and reads give
 * default(TItem) once the target is gone. Collected entries are not pruned: they stay in place,
 * still count toward Count and keep their index until removed. Enumeration goes through
 * WeakEnumerator, which skips them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Linq;

namespace SupplamentalCL.Silverlight.Collections
{
    public partial class WeakList<TItem>
        : IList<TItem>
    {
        List<WeakReference> _items = new List<WeakReference>();

        public void Insert(Int32 a_nIndex, TItem a_item)
        {
            _items.Insert(a_nIndex, new WeakReference(a_item));
        }

        public void RemoveAt(Int32 a_nIndex)
        {
            // InBounds decides the range; an index it rejects raises ArgumentOutOfRangeException
            // here.
            if (!_items.InBounds(a_nIndex))
                throw new ArgumentOutOfRangeException("a_nIndex");
            _items.RemoveAt(a_nIndex);
        }

        public TItem this[Int32 a_nIndex]
        {
            get
            {
                var value = _items[a_nIndex];
                if (!value.IsAlive || !(value.Target is TItem))
                    return default(TItem);
                else
                    return (TItem)value.Target;
            }
            set
            {
                _items[a_nIndex] = new WeakReference(value);
            }
        }

        public void Add(TItem a_item)
        {
            _items.Add(new WeakReference(a_item));
        }

        public void Clear()
        {
            _items.Clear();
        }

        public Boolean Contains(TItem a_item)
        {
            if (a_item == null)
                return false;

            // Each stored target, which is null for a collected entry, is passed to the searched
            // item's Equals.
            return _items.Where(e => a_item.Equals(e.Target)).Any();
        }

        public void CopyTo(TItem[] a_array, Int32 a_nArrayIndex)
        {
            // Only live targets that are TItem are copied, so fewer than Count elements may be
            // written: with Count 5 and two targets collected, three are copied starting at
            // a_nArrayIndex.
            var lstItems = _items
                .Where(item => item.IsAlive)
                .Select(item => item.Target)
                .OfType<TItem>()
                .ToList();

            lstItems.CopyTo(a_array, a_nArrayIndex);
        }

        public Int32 Count
        {
            get
            {
                return _items.Count;
            }
        }

        public Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Like Contains, a null item is never found.
        /// </summary>
        public Int32 IndexOf(TItem a_item)
        {
            if (a_item == null)
                return -1;

            return _items.FindIndex(e => a_item.Equals(e.Target));
        }

        public Boolean Remove(TItem a_item)
        {
            // Only the first match that IndexOf finds is removed.
            Int32 nIndex = IndexOf(a_item);
            if (nIndex >= 0)
            {
                RemoveAt(nIndex);
                return true;
            }

            return false;
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return new WeakEnumerator<TItem>(_items.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new WeakEnumerator<TItem>(_items.GetEnumerator());
        }
    }
}
