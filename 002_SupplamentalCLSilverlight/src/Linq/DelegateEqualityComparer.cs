using System;
using System.Collections.Generic;

namespace SupplamentalCL.Silverlight.Linq
{
	public class DelegateEqualityComparer<TItem> : IEqualityComparer<TItem>
	{
		System.Func<TItem, TItem, bool> _fncEquals = null;
		/// <summary>
		/// Without a hash delegate every item hashes the same, so hashed lookups fall back to the
		/// equality delegate.
		/// </summary>
		System.Func<TItem, int> _fncGetHash = item => 0;

		public DelegateEqualityComparer(Func<TItem, TItem, bool> a_fncEquals)
		{
			if(a_fncEquals == null) throw new ArgumentNullException("a_fncEquals");
			_fncEquals = a_fncEquals;
		}
		/// <summary>
		/// The hash delegate must agree with the equality delegate: items it calls equal must hash
		/// the same, or hashed lookups miss them.
		/// </summary>
		public DelegateEqualityComparer(Func<TItem, TItem, bool> a_fncEquals, Func<TItem, int> a_fncGetHash)
		{
			if(a_fncEquals == null) throw new ArgumentNullException("a_fncEquals");
			if(a_fncGetHash == null) throw new ArgumentNullException("a_fncGetHash");

			_fncEquals = a_fncEquals;
			_fncGetHash = a_fncGetHash;
		}
		public bool Equals(TItem x, TItem y)
		{
			return _fncEquals(x, y);
		}
		public int GetHashCode(TItem obj)
		{
			return _fncGetHash(obj);
		}
	}
}
