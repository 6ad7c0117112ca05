using System;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Extensions;
using System.Diagnostics;

namespace SupplamentalCL.Silverlight.Linq {
	public static class WeightedEx {
		/// <summary>
		/// Picks an IWeighted object out of IEnumerable proportionately by its weight.
		/// </summary>
		/// <typeparam name="TItem">An IWeighted-Implementing Type.</typeparam>
		/// <param name="a_source">Items to pick from.</param>
		/// <param name="a_random">Random-number generator to use.</param>
		/// <returns>An item out of the set.</returns>
		public static TItem PickWeighted<TItem>(this IEnumerable<TItem> a_source, Random a_random) where TItem : IWeighted {
			// Items with zero or negative weight can never be picked. weightedItems is lazy and is
			// re-enumerated on every pass and by Sum.
			var weightedItems = a_source.Where(item => item.Weight > 0.0);
			if(!weightedItems.Any()) return default(TItem);

			var totalWeight = weightedItems.Sum(i => i.Weight);

			// The loop retries when floating-point rounding leaves randomValue at or above the
			// last weight. This assumes the source yields the same items on every enumeration.
			while(true) {
				var randomValue = a_random.NextDouble() * totalWeight;

				foreach(var item in weightedItems) {
					// Each item owns a slice of the range equal to its weight. With weights 0.2,
					// 0.25 and 0.55, a draw of 0.3 skips the first slice (0.3 minus 0.2 leaves
					// 0.1) and picks the second.
					if(randomValue < item.Weight)
						return item;
					randomValue -= item.Weight;
				}
			}
		}
		/// <summary>
		/// Picks an IWeighted object out of IEnumerable proportionately by its weight.
		/// </summary>
		/// <typeparam name="TItem">An IWeighted-Implementing Type.</typeparam>
		/// <param name="a_source">Items to pick from.</param>
		/// <returns>An item out of the set.</returns>
		public static TItem PickWeighted<TItem>(this IEnumerable<TItem> a_source) where TItem : IWeighted {
			return a_source.PickWeighted(new Random());
		}
		/// <summary>
		/// Picks an object out of IEnumerable proportionately by a weighting function.
		/// </summary>
		/// <typeparam name="TItem">Object to pick.</typeparam>
		/// <param name="a_source">Items to pick from.</param>
		/// <param name="a_selector">Function to retrieve weight from object.</param>
		/// <param name="a_random">Random-number generator to use.</param>
		/// <returns>An item out of the set.</returns>
		public static TItem PickWeighted<TItem>(this IEnumerable<TItem> a_source, Func<TItem,double> a_selector, Random a_random) {
			var weighted = a_source.Select(item => new Weighted<TItem>(item,a_selector(item)));
			var result = weighted.PickWeighted(a_random);
			// The Weighted wrapper is null only when nothing had a positive weight.
			if(result != null)
				return result.Value;
			else return default(TItem);
		}
		/// <summary>
		/// Picks an object out of IEnumerable proportionately by a weighting function.
		/// </summary>
		/// <typeparam name="TItem">Object to pick.</typeparam>
		/// <param name="a_source">Items to pick from.</param>
		/// <param name="a_selector">Function to retrieve weight from object.</param>
		/// <returns>An item out of the set.</returns>
		public static TItem PickWeighted<TItem>(this IEnumerable<TItem> a_source, Func<TItem,double> a_selector) {
			return a_source.PickWeighted(a_selector,new Random());
		}
		/// <summary>
		/// Key-value pairs of values and weights to randomly return weightedly.
		/// </summary>
		/// <typeparam name="TValue">Return type.</typeparam>
		/// <param name="a_random">Random number generator to use.</param>
		/// <param name="a_valuesAndWeights">Value weight copmlex value, eg. Foo,0.2,Bar,0.25,Biz,0.55.</param>
		/// <returns>Weighted return value.</returns>
		public static TValue PickWeighted<TValue>(this Random a_random, params object[] a_valuesAndWeights) {
			List<Weighted<TValue>> values = new List<Weighted<TValue>>();
			int i=0;
			while(i<a_valuesAndWeights.Length) {
				TValue value = default(TValue);
				double weight = 0;

				// Arguments are read in (value, weight) pairs. A value of the wrong type, or one
				// with no numeric weight after it, drops the whole pair, and the scan still
				// advances by 2.
				if(a_valuesAndWeights[i] is TValue) {
					value = (TValue)a_valuesAndWeights[i];
					if(i + 1 < a_valuesAndWeights.Length && a_valuesAndWeights[i+1].IsNumber()) {
						weight = Convert.ToDouble(a_valuesAndWeights[i+1]);
						values.Add(new Weighted<TValue>(value,weight));
					}
				}

				i+=2;
			}
			var result = values.PickWeighted(a_random);
			if(result == null) return default(TValue);
			else return result.Value;
		}
		/// <summary>
		/// Key-value pairs of values and weights to randomly return weightedly.
		/// </summary>
		/// <typeparam name="TValue">Return type.</typeparam>
		/// <param name="a_valuesAndWeights">Value weight copmlex value, eg. Foo,0.2,Bar,0.25,Biz,0.55.</param>
		/// <returns>Weighted return value.</returns>
		public static TValue PickWeighted<TValue>(params object[] a_valuesAndWeights) {
			return PickWeighted<TValue>(new Random(),a_valuesAndWeights);
		}
	}

	[DebuggerDisplay("Weighted {Weight}")]
	public class Weighted<TValue> : IWeighted {
		private readonly TValue _value;
		private readonly double _dWeight;

		public Weighted(TValue a_value, double a_dWeight) {
			_value = a_value;
			_dWeight = a_dWeight;
		}

		public TValue Value {
			get { return _value; }
		}
		public double Weight {
			get { return _dWeight; }
		}
	}
}
