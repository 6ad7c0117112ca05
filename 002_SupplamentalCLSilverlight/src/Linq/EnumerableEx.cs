/*
 * Extension methods for sequences, lists, collections and dictionaries: count tests that stop
 * enumerating early, lazy and eager per-item actions, in-place fills, fallback lookups and bulk
 * edits of observable collections. Most methods are independent and work through the standard LINQ
 * operators and collection interfaces. The ones written with yield run their bodies, including
 * argument checks and side effects, only when the result is enumerated. DisposeItems builds on
 * Clear, which builds on Do, and the Exchange and GetValueAt overloads without the extra argument
 * forward to the full versions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Linq
{
    public static class EnumerableEx
    {
        /// <summary>
        /// Stops at the a_nCount-th item, so a long or endless source is only partly read. A count
        /// of zero or less returns true even for an empty sequence, because the final test compares
        /// 0 with that count.
        /// </summary>
        public static bool HasAtLeast<TSource>(this IEnumerable<TSource> a_sourceSequence, int a_nCount)
        {
            var x = 0;
            
            foreach (var i in a_sourceSequence)
            {
                x++;

                if (x >= a_nCount)
                    return true;
            }

            return x >= a_nCount;
        }

        /// <summary>
        /// Needs a_nCount + 1 items to return true, e.g. count 2 returns true on the third item. An
        /// empty sequence always gives false.
        /// </summary>
        public static bool HasMoreThan<TSource>(this IEnumerable<TSource> a_sourceSequence, int a_nCount)
        {
            var x = 0;

            foreach (var i in a_sourceSequence)
            {
                x++;

                if (x > a_nCount)
                    return true;
            }
                        
            return false;
        }

        /// <summary>
        /// Reads at most a_nCount + 1 items. For count 2 and a source of five, x reaches 3, the
        /// loop breaks and 3 != 2 gives false.
        /// </summary>
        public static bool HasExactly<TSource>(this IEnumerable<TSource> a_sourceSequence, int a_nCount)
        {
            int x = 0;
            foreach (var itm in a_sourceSequence)
            {
                ++x;
                if (x > a_nCount)
                {
                    break;
                }
            }

            return (a_nCount == x);
        }

        /// <summary>
        /// Uses the Count property. When the static type is an ICollection, this overload is chosen
        /// over the IEnumerable one.
        /// </summary>
        public static bool InBounds<TSource>(this ICollection<TSource> a_sourceSequence, int a_nIndex) =>
            !(a_nIndex < 0 || a_nIndex >= a_sourceSequence.Count);

        /// <summary>
        /// Enumerable.Count() may walk the whole sequence on every call.
        /// </summary>
        public static bool InBounds<TSource>(this IEnumerable<TSource> a_sourceSequence, int a_nIndex) =>
            !(a_nIndex < 0 || a_nIndex >= a_sourceSequence.Count());

        /// <summary>
        /// Lazy projection: because this is an iterator, the null check and each call of a_function
        /// run only as the result is enumerated.
        /// </summary>
        public static IEnumerable<TSource> Mod<TSource>(this IEnumerable<TSource> a_sourceSequence, Func<TSource, TSource> a_function)
        {
            if (a_sourceSequence == null)
                throw new ArgumentNullException("a_sourceSequence");

            foreach (var item in a_sourceSequence)
                yield return a_function(item);
        }

        /// <summary>
        /// Runs a_action on each item before yielding that same item, so side effects happen in
        /// step with enumeration and not at all if the result is never read.
        /// </summary>
        public static IEnumerable<TSource> Mod<TSource>(this IEnumerable<TSource> a_sourceSequence, Action<TSource> a_action)
        {
            if (a_sourceSequence == null)
                throw new ArgumentNullException("a_sourceSequence");

            foreach (var item in a_sourceSequence)
            {
                a_action(item);
                yield return item;
            }
        }
        
        /// <summary>
        /// Eager counterpart of Mod: it enumerates at once and returns nothing.
        /// </summary>
        public static void Do<TSource>(this IEnumerable<TSource> a_sourceSequence, Action<TSource> a_action)
        {
            if (a_sourceSequence == null)
                throw new ArgumentNullException("a_sourceSequence");

            foreach (var item in a_sourceSequence)
                a_action(item);
        }

        /// <summary>
        /// Replaces each slot with a value computed from its old content and index. Count is
        /// re-read on every pass, so the list's length bounds the loop.
        /// </summary>
        public static void Assign<TSource>(this IList<TSource> a_sourceList, Func<TSource, int, TSource> a_source)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_sourceList.Count; i++)
                a_sourceList[i] = a_source(a_sourceList[i], i);
        }

        public static void Assign<TSource>(this IList<TSource> a_sourceList, Func<TSource, TSource> a_source)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_sourceList.Count; i++)
                a_sourceList[i] = a_source(a_sourceList[i]);
        }

        /// <summary>
        /// Calls a_source once per slot, so a factory gives each slot its own value.
        /// </summary>
        public static void Assign<TSource>(this IList<TSource> a_sourceList, Func<TSource> a_source)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_sourceList.Count; i++)
                a_sourceList[i] = a_source();
        }

        public static void Assign<TSource>(this IList<TSource> a_sourceList, Func<int, TSource> a_source)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_sourceList.Count; i++)
                a_sourceList[i] = a_source(i);
        }

        /// <summary>
        /// Appends a_nCount new items after any existing ones. A count of zero or less adds
        /// nothing.
        /// </summary>
        public static void AssignNew<TSource>(this IList<TSource> a_sourceList, Func<int, TSource> a_source, int a_nCount)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_nCount; i++)
                a_sourceList.Add(a_source(i));
        }

        public static void AssignNew<TSource>(this IList<TSource> a_sourceList, Func<TSource> a_source, int a_nCount)
        {
            if (a_sourceList == null)
                throw new ArgumentNullException("a_sourceList");

            for (int i = 0; i < a_nCount; i++)
                a_sourceList.Add(a_source());
        }

        /// <summary>
        /// Copies the whole sequence into an array first, so the entire source is enumerated even
        /// though only the first item is used.
        /// </summary>
        public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> a_sourceSequence, TSource a_defaultValue)
        {
            if (a_sourceSequence == null)
                throw new ArgumentNullException("a_sourceSequence");

            var arr = a_sourceSequence.ToArray();
            return arr.Length > 0 ? arr[0] : a_defaultValue;
        }

        /// <summary>
        /// Enumerable.SingleOrDefault still throws when there is more than one item.
        /// </summary>
        public static TSource SingleOrDefault<TSource>(this IEnumerable<TSource> a_sourceSequence, TSource a_defaultValue)
        {
            if (a_sourceSequence == null)
                throw new ArgumentNullException("a_sourceSequence");

            var x = a_sourceSequence.SingleOrDefault();
            // A single item that equals default(TSource) is also replaced; for int, the sequence
            // {0} with fallback 7 returns 7.
            return object.Equals(x, default(TSource)) ? a_defaultValue : x;
        }

        /// <summary>
        /// Aggregate seeds with the first item and throws on an empty sequence. Strict less-than
        /// keeps the earlier item on ties. The selector runs twice per step.
        /// </summary>
        public static TSource MinItem<TSource>(this IEnumerable<TSource> a_sourceSequence, Func<TSource, double> a_selector) =>
            a_sourceSequence.Aggregate((curmin, item) => (curmin == null || a_selector(item) < a_selector(curmin)) ? item : curmin);

        /// <summary>
        /// Same scheme as MinItem with greater-than: for selector values 3, 5, 5 the first 5 is
        /// returned.
        /// </summary>
        public static TSource MaxItem<TSource>(this IEnumerable<TSource> a_sourceSequence, Func<TSource, double> a_selector) =>
            a_sourceSequence.Aggregate((curmax, item) => (curmax == null || a_selector(item) > a_selector(curmax)) ? item : curmax);

        /// <summary>
        /// Distinct yields the first item of each group the comparer treats as equal, in source
        /// order.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource>(this IEnumerable<TSource> a_sourceSequence, Func<TSource, object> a_selector) =>
            a_sourceSequence.Distinct(new SelectEqualityComparer<TSource>(a_selector));

        /// <summary>
        /// Disposes each item, then empties the collection.
        /// </summary>
        public static void DisposeItems<TSource>(this ICollection<TSource> a_sourceCollection)
            where TSource : IDisposable
        {
            a_sourceCollection.Clear(item => item.Dispose());
        }

        /// <summary>
        /// Runs a_clearAction on every item before removing them all, so the action still sees a
        /// full collection.
        /// </summary>
        public static void Clear<TSource>(this ICollection<TSource> a_sourceCollection, Action<TSource> a_clearAction)
        {
            a_sourceCollection.Do(item => a_clearAction(item));
            a_sourceCollection.Clear();
        }

        /// <summary>
        /// Any stops at the first item of a_this found in a_other. Each test is a Contains scan of
        /// a_other with the given comparer.
        /// </summary>
        public static bool Shares<TSource>(this IEnumerable<TSource> a_this, IEnumerable<TSource> a_other, IEqualityComparer<TSource> a_comparer)
        {
            var results = a_this.Where(item => a_other.Contains(item, a_comparer));
            return results.Any();
        }

        public static bool Shares<TSource>(this IEnumerable<TSource> a_this, IEnumerable<TSource> a_other)
        {
            // Pairs every item of a_this with every item of a_other and compares them with
            // item.Equals. Null items of a_this never match.
            var results = a_this
                .SelectMany(item => a_other, (item, otherItem) => new { item, otherItem })
                .Where(e => e.item != null && e.item.Equals(e.otherItem))
                .Select(e => e.item);

            return results.Any();
        }

        public static ObservableCollection<TSource> ToObservableCollection<TSource>(this IEnumerable<TSource> a_sourceSequence) =>
            new ObservableCollection<TSource>(a_sourceSequence);

        /// <summary>
        /// The constraint lets items of the derived type TTarget be added to a collection of
        /// TSource one by one.
        /// </summary>
        public static void AddRange<TSource, TTarget>(this ICollection<TSource> a_sourceCollection, IEnumerable<TTarget> a_rangeSequence)
            where TTarget : TSource
        {
            foreach (var item in a_rangeSequence)
                a_sourceCollection.Add(item);
        }

        /// <summary>
        /// Inserting at an incremented index keeps range order: index 2 with [a, b] puts a at 2 and
        /// b at 3.
        /// </summary>
        public static void AddRange<TSource, TTarget>(this ObservableCollection<TSource> a_sourceCollection, IEnumerable<TTarget> a_rangeSequence, int a_nIndex)
            where TTarget : TSource
        {
            foreach (var item in a_rangeSequence)
                a_sourceCollection.Insert(a_nIndex++, item);
        }

        /// <summary>
        /// Lazy: nothing is removed until the result is enumerated, and only as far as it is read.
        /// </summary>
        public static IEnumerable<TSource> RemoveWhere<TSource>(this ICollection<TSource> a_sourceCollection, Func<TSource, bool> a_where)
        {
            // A snapshot array is walked, so removing from the live collection doesn't disturb the
            // loop.
            var results = a_sourceCollection.ToArray();
            
            for (int i = 0; i < results.Length; i++)
            {
                var item = results[i];
                
                if (!a_where(item))
                    continue;
                
                // ICollection.Remove removes one equal item, and each matching snapshot entry
                // triggers its own removal.
                a_sourceCollection.Remove(item);
                yield return item;
            }
        }

        /// <summary>
        /// Overwrites slots in place instead of clearing and refilling. With 5 old items and 3 new,
        /// slots 0 to 2 are replaced and the loop then visits 3 and 4. With 2 old and 4 new, slots
        /// 0 and 1 are replaced and two items are added.
        /// </summary>
        public static void Exchange<TSource>(this ObservableCollection<TSource> a_sourceCollection, IEnumerable<TSource> a_rangeSequence, bool a_bKeepNullSpaces)
        {
            var arr = a_rangeSequence.ToArray();
            // nLen is fixed before the loop, so removals at the end do not shift which branch
            // each index takes.
            int nMaxItems = Math.Max(a_sourceCollection.Count, arr.Length), nLen = a_sourceCollection.Count;
            
            for (int i = 0; i < nMaxItems; i++)
            {
                if (i < nLen && i < arr.Length)
                    a_sourceCollection[i] = arr[i];
                else if (i >= nLen && i < arr.Length)
                    a_sourceCollection.Add(arr[i]);
                else if (i < nLen && i >= arr.Length)
                {
                    // Keeping spaces fills the tail with default values. Otherwise each extra
                    // index drops the current last item, so two extra indices shrink the
                    // collection by two.
                    if (a_bKeepNullSpaces)
                        a_sourceCollection[i] = default(TSource);
                    else
                        a_sourceCollection.RemoveAt(a_sourceCollection.Count - 1);
                }
            }
        }

        public static void Exchange<TSource>(this ObservableCollection<TSource> a_sourceCollection, IEnumerable<TSource> a_rangeSequence) =>
            a_sourceCollection.Exchange(a_rangeSequence, false);

        /// <summary>
        /// Takes two lookups, ContainsKey and then the indexer, when the key is present.
        /// </summary>
        public static TValue GetValueAt<TKey, TValue>(this IDictionary<TKey, TValue> a_this, TKey a_key, TValue a_default) =>
            (a_this.ContainsKey(a_key) == false) ? a_default : a_this[a_key];

        public static TValue GetValueAt<TKey, TValue>(this IDictionary<TKey, TValue> a_this, TKey a_key) =>
            a_this.GetValueAt<TKey, TValue>(a_key, default(TValue));

        /// <summary>
        /// Yields 0 to a_this - 1, so zero or a negative number yields nothing.
        /// </summary>
        public static IEnumerable<int> AsForEach(this int a_this)
        {
            for (int i = 0; i < a_this; i++)
                yield return i;
        }
    }
}
