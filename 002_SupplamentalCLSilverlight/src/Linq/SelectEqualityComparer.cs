/*
 * Compares items by a key the selector picks from each, so hashed collections and distinct queries
 * treat items with equal keys as one.
 */
using System;
using System.Collections.Generic;

namespace SupplamentalCL.Silverlight.Linq
{
	/// <summary>
	/// Items are equal when the keys selected from them are equal.
	/// </summary>
	public class SelectEqualityComparer<TItem> : IEqualityComparer<TItem>
	{
		Func<TItem, object> _fncSelector = null;

		public SelectEqualityComparer(Func<TItem, object> a_fncSelector)
		{
			if(a_fncSelector == null) throw new ArgumentNullException("a_fncSelector");
			_fncSelector = a_fncSelector;
		}
		public bool Equals(TItem x, TItem y)
		{
			return object.Equals(_fncSelector(x), _fncSelector(y));
		}
		public int GetHashCode(TItem obj)
		{
			object key = _fncSelector(obj);
			// A null key hashes to 0, matching Equals, which treats two null keys as equal.
			return key == null ? 0 : key.GetHashCode();
		}
	}
}
