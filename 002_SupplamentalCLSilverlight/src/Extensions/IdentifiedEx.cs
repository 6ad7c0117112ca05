/*
 * Extension methods find items that implement IIdentified<int> by ID or key them by ID in a
 * dictionary. Two equality comparers treat items as equal when their ID or their Name matches, so
 * they can be passed to sets, dictionaries or Distinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Interfaces;

namespace SupplamentalCL.Silverlight.Extensions {
	public static class IdentifiedEx {
		/// <summary>
		/// Searches a set of identified items for a matching identity.
		/// </summary>
		/// <param name="a_nIdentity">Identity to look for.</param>
		public static TItem GetFirstByID<TItem>(this IEnumerable<TItem> a_this,int? a_nIdentity) where TItem : IIdentified<int> {
			// A null identity returns default(TItem) without scanning. FirstOrDefault also returns
			// default when nothing matches, so the caller cannot tell these two cases apart.
			if(!a_nIdentity.HasValue) return default(TItem);
			return a_this.Where(item => item.ID == a_nIdentity).FirstOrDefault();
		}
		public static IEnumerable<TItem> GetItemsByID<TItem>(this IEnumerable<TItem> a_this, int? a_nIdentity) where TItem : IIdentified<int> {
			// A null identity gives an empty array. The other branch is deferred, so the source is
			// only filtered when the result is enumerated.
			if(!a_nIdentity.HasValue) return new TItem[0];
			return a_this.Where(item => item.ID == a_nIdentity);
		}
		/// <summary>
		/// Converts to a dictionary where the identity is the key and the identified is the value.
		/// </summary>
		/// <typeparam name="TItem">Identified type.</typeparam>
		/// <typeparam name="TIdentity">Identity type.</typeparam>
		/// <returns>A dictionary with identities as keys and identifieds as values.</returns>
		public static IDictionary<int,TItem> ToDictionary<TItem,TIdentity>(this IEnumerable<TItem> a_this) where TItem : IIdentified<int> {
			// TIdentity cannot be inferred here, so this call resolves to LINQ's
			// Enumerable.ToDictionary. A repeated ID makes it throw ArgumentException.
			return a_this.ToDictionary(item => item.ID);
		}
	}

	public class IdentifiedEqualityComparer<TIdentified,TIdentity> : IEqualityComparer<TIdentified> 
		where TIdentified : IIdentified<TIdentity>
		where TIdentity : IEquatable<TIdentity> {
			public static readonly IdentifiedEqualityComparer<TIdentified,TIdentity> Default = new IdentifiedEqualityComparer<TIdentified,TIdentity>();

			public bool Equals(TIdentified a_x, TIdentified a_y) {
				// A null a_x, or a null ID when TIdentity is a reference type, throws
				// NullReferenceException here.
				return a_x.ID.Equals(a_y.ID);
			}

			public int GetHashCode(TIdentified a_obj) {
				try {
					// When TIdentity is a reference type, a null ID (or a null a_obj) throws here.
					// The catch maps that to hash 0.
					return a_obj.ID.GetHashCode();
				}
				catch(NullReferenceException) {
					return 0;
				}
			}
	}
	/// <summary>
	/// Fixes the identity type to int for the common case.
	/// </summary>
	public class IdentifiedEqualityComparer<TIdentified> : IdentifiedEqualityComparer<TIdentified,int>
		where TIdentified : IIdentified<int> { }

	public class NamedEqualityComparer<TEntity> : IEqualityComparer<TEntity>
    where TEntity : INamed {
        public static readonly NamedEqualityComparer<TEntity> Default = new NamedEqualityComparer<TEntity>();
		/// <summary>
		/// Uses current-culture rules for case-insensitive matching.
		/// </summary>
		public static readonly NamedEqualityComparer<TEntity> DefaultIgnoreCase = new NamedEqualityComparer<TEntity>(StringComparison.CurrentCultureIgnoreCase);

		public NamedEqualityComparer()
			: this(StringComparison.CurrentCulture) { }
		public NamedEqualityComparer(StringComparison a_stringComparison) {
			StringComparison = a_stringComparison;
		}

		public StringComparison StringComparison { get; private set; }
		public bool Equals(TEntity a_x, TEntity a_y) {
			// A null Name on a_x throws, while GetHashCode maps a null Name to 0.
			return a_x.Name.Equals(a_y.Name, StringComparison);
		}
		public int GetHashCode(TEntity a_obj) {
			if (a_obj.Name == null) return 0;
			// For these two ignore-case modes, the name is upper-cased before hashing, so "abc"
			// and "ABC" get the same hash just as Equals calls them equal.
			if (StringComparison == StringComparison.CurrentCultureIgnoreCase || StringComparison == StringComparison.OrdinalIgnoreCase)
				return a_obj.Name.ToUpperInvariant().GetHashCode();
			return a_obj.Name.GetHashCode();
		}
	}

}
