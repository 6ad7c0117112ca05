/*
 * A list that keeps its own cursor. MoveNext advances it and Current reads it. Add inserts at the
 * cursor while it is on an item, and Remove adjusts it so Current keeps its item. GetEnumerator
 * ignores the cursor. LoopedSequence wraps back to the first item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Silverlight.Linq {
	/// <summary>
	/// A collection with enumerable methods that keep track of their position.
	/// </summary>
	/// <typeparam name="TItem">Contained item type.</typeparam>
	public class Sequence<TItem> : DisposableBase, ICollection<TItem> {
		/// <summary>
		/// The value -1 means the cursor sits before the first item, and Current then returns
		/// default.
		/// </summary>
		private int _nCurrent = -1;
		private readonly List<TItem> _items = new List<TItem>();

		public Sequence() {}

		public TItem Current {
			get {
				if(_nCurrent < 0 || _nCurrent >= _items.Count) return default(TItem);
				return _items[_nCurrent];
			}
		}
		public virtual bool MoveNext() {
			if(_items.Count <= 0) return false;
			++_nCurrent;
			// Past the end, the cursor keeps growing with each call, and Current returns default
			// until Reset.
			if(_nCurrent >= _items.Count)
				return false;
			return true;
		}
		public virtual void Reset() {
			_nCurrent = -1;
		}

		public bool Contains(TItem a_item) {
			return _items.Contains(a_item);
		}

		public void Add(TItem a_item) {
			// For [a,b,c] with the cursor on c (index 2), inserting x gives [a,b,x,c] and moves
			// the cursor to 3, so Current is still c.
			if(_nCurrent < 0 || _nCurrent >= _items.Count)
				_items.Add(a_item);
			else _items.Insert(_nCurrent++,a_item);
		}

		public bool Remove(TItem a_item) {
			var index = _items.IndexOf(a_item);
			if(index < 0) return false;

			// Removing an item before the cursor shifts the cursor back so Current is unchanged.
			// Removing the current item leaves the cursor on its successor.
			if(_nCurrent > index)
				--_nCurrent;

			_items.RemoveAt(index);
			return true;
		}

		public int Count {
			get { return _items.Count; }
		}

		public void Clear() {
			_items.Clear();
			_nCurrent = -1;
		}

		public void CopyTo(TItem[] a_array, int a_nArrayIndex) {
			_items.CopyTo(a_array,a_nArrayIndex);
		}

		bool ICollection<TItem>.IsReadOnly {
			get { return false; }
		}

		public IEnumerator<TItem> GetEnumerator() {
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _items.GetEnumerator();
		}
	}

	public class LoopedSequence<TItem> : Sequence<TItem> {
		public override bool MoveNext() {
			// At the end, this rewinds through base.Reset, because its own Reset does nothing. An
			// empty sequence still returns false.
			if(!base.MoveNext()) {
				base.Reset();
				return base.MoveNext();
			}
			return true;
		}
		public override void Reset() {}
	}
}
