/*
 * Groups equal items of a sequence into CombinedItem wrappers and flattens them back. Combine uses
 * GroupBy with the given or default comparer, so it runs lazily and groups come in order of first
 * occurrence. Each wrapper enumerates its group and exposes the group's first member. Separate
 * yields every item again with equal items now adjacent: [a, b, a] combines into {a, a} and {b},
 * and separates to a, a, b.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;





namespace SupplamentalCL.Silverlight.Linq
{
    public class CombinedItem<TItem>: ICombinedItem<TItem>
    {
        private readonly IEnumerable<TItem> _source;

        public CombinedItem(IEnumerable<TItem> a_source)
        {
            if (a_source == null) throw new ArgumentNullException("a_source");
            _source = a_source;
        }

        #region ICombinedItem<TItem> members
        public TItem First
        {
            // An empty source gives default(TItem); groups made by Combine always hold at least
            // one item.
            get { return _source.FirstOrDefault(); }
        }
        #endregion

        public static explicit operator TItem(CombinedItem<TItem> a_combinedItem)
        {
            return a_combinedItem.First; 
        }

        #region IEnumerable<TItem> members
        IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
        {
            return _source.GetEnumerator();
        }
        #endregion

        #region IEnumerable members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _source.GetEnumerator();
        }
        #endregion
    }

    public static class CombinedItemEx
    {
        #region Static methods
        public static IEnumerable<ICombinedItem<TItem>> Combine<TItem>(this IEnumerable<TItem> a_this, IEqualityComparer<TItem> a_comparer)
        {
            return a_this.GroupBy(i => i, a_comparer).Select( groupedItems => new CombinedItem<TItem>(groupedItems));
        }

        public static IEnumerable<ICombinedItem<TItem>> Combine<TItem>(this IEnumerable<TItem> a_this)
        {
            return Combine(a_this, EqualityComparer<TItem>.Default);
        }

        public static IEnumerable<TItem> Separate<TItem>(this IEnumerable<ICombinedItem<TItem>> a_this)
        {
            return a_this.SelectMany(i => i);
        }
        #endregion
    }


}
