/*
 * Keeps a bounded list of items that each leave on their own once a per-item timeout passes. Push
 * wraps an item in a TimeoutQueueItem, subscribes to its TimedOut event and starts its timer,
 * first evicting the oldest entry when the count limit is reached. The wrapper list is an
 * ObservableCollection whose change events are translated into events carrying the unwrapped
 * items. These are raised through the explicitly implemented
 * INotifyCollectionChanged.CollectionChanged, and enumeration yields the items in insertion order.
 */
namespace SupplamentalCL.Silverlight
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;

	public class TimeoutQueue<TItem> : IEnumerable<TItem>, INotifyCollectionChanged
	{
		private event NotifyCollectionChangedEventHandler _collectionChanged;
		private TimeSpan _defaultTimeout;
		private int _nMaxCount = int.MaxValue;
		ObservableCollection<TimeoutQueueItem<TItem>> _queueItems = new ObservableCollection<TimeoutQueueItem<TItem>>();
		public TimeoutQueue(TimeSpan a_defaultTimeout)
		{
			_defaultTimeout = a_defaultTimeout;
			_queueItems.CollectionChanged += new NotifyCollectionChangedEventHandler(OnQueueItemsCollectionChanged);
		}
		public TimeoutQueue(TimeSpan a_defaultTimeout, int a_nMaxCount) : this(a_defaultTimeout) { _nMaxCount = a_nMaxCount; }

		public void Push(TItem a_item)
		{
			Push(a_item, _defaultTimeout);
		}

		public void Push(TItem a_item, TimeSpan a_timeout)
		{
			if (_queueItems.Count >= _nMaxCount)
			{
				// Unsubscribing first means the evicted wrapper's later tick no longer reaches
				// OnItemTimedOut; this removal raises a Remove event before the new item's Add.
				_queueItems[0].TimedOut -= new EventHandler(OnItemTimedOut);
				_queueItems.RemoveAt(0);
			}

			TimeoutQueueItem<TItem> item = new TimeoutQueueItem<TItem>(a_item, a_timeout);
			item.TimedOut += new EventHandler(OnItemTimedOut);
			_queueItems.Add(item);
			item.Start();
		}


		private void OnItemTimedOut(object sender, EventArgs e)
		{
			TimeoutQueueItem<TItem> item = sender as TimeoutQueueItem<TItem>;
			if (item == null) return;
			// A new delegate over the same instance method compares equal to the one added in
			// Push, so this removal succeeds.
			item.TimedOut -= new EventHandler(OnItemTimedOut);
			_queueItems.Remove(item);
		}


		private void OnQueueItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			#region NewItem
			TItem NewItem = default(TItem);
			// Only single-item changes are unwrapped; any other change leaves default(TItem) in
			// the forwarded event.
			if (e.NewItems != null && e.NewItems.Count == 1 && e.NewItems[0] is TimeoutQueueItem<TItem>)
				NewItem = ((TimeoutQueueItem<TItem>)e.NewItems[0]).Item;
				
			#endregion NewItem

			#region OldItem
			TItem OldItem = default(TItem);
			if (e.OldItems != null && e.OldItems.Count == 1 && e.OldItems[0] is TimeoutQueueItem<TItem>)
				OldItem = ((TimeoutQueueItem<TItem>)e.OldItems[0]).Item;
			#endregion OldItem

			// Indexes pass through unchanged because the wrapper list and the item view line up
			// one to one. Clear and Move fall to the default branch and are reported as Reset.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, NewItem, e.NewStartingIndex));
					break;
				case NotifyCollectionChangedAction.Remove:
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, OldItem, e.OldStartingIndex));
					break;
				case NotifyCollectionChangedAction.Replace:
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, NewItem, OldItem, e.NewStartingIndex));
					break;
				default:
					RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					break;
			}
		}

		private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_collectionChanged != null) _collectionChanged(this, e);
		}

		public IEnumerator<TItem> GetEnumerator()
		{
			return _queueItems.Select(i => i.Item).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
		{
			add { _collectionChanged += value; }
			remove { _collectionChanged -= value; }
		}
	}
}
