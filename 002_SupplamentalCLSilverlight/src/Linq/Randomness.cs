/*
 * Picks a random element or a subset from a sequence, either uniformly with Random or skewed with
 * Randomer. Randomer's biased draw raises a uniform double to a power derived from the bias.
 * Subset picks draw one item, remove it from a working list and repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SupplamentalCL.Silverlight.Linq {
	public static class RandomEx {
		public static TSource PickRandom<TSource>(this IEnumerable<TSource> a_this) {
			// Seeds come from Environment.TickCount, so calls within the same tick pick the same
			// index for equal-length input.
			return a_this.PickRandom(new Random(Environment.TickCount));
		}
		public static TSource PickRandom<TSource>(this IEnumerable<TSource> a_this, Random a_random) {
			if(!a_this.Any()) return default(TSource);
			var array = a_this.ToArray();
			// Next excludes its upper bound, so the index is always in [0, Length-1].
			return array[a_random.Next(0, array.Length)];
		}
		public static TSource PickRandom<TSource>(this IEnumerable<TSource> a_this, Randomer a_random,double a_dBias) {
			if(!a_this.Any()) return default(TSource);
			var array = a_this.ToArray();
			// The index is round((Length-1)*d) with d in [0,1). For Length 5 and d=0.9, round(3.6)
			// gives 4.
			return array[a_random.NextBiased(0,array.Length,a_dBias)];
		}
		public static TSource PickRandom<TSource>(this IEnumerable<TSource> a_this, double a_dBias) {
			return a_this.PickRandom(new Randomer(),a_dBias);
		}

		public static IEnumerable<TSource> PickRandomSubset<TSource>(this IEnumerable<TSource> a_this, int a_nCount) {
			return a_this.PickRandomSubset<TSource>(a_nCount, new Random());
		}
		public static IEnumerable<TSource> PickRandomSubset<TSource>(this IEnumerable<TSource> a_this, int a_nCount, Random a_random) {
			// An a_nCount of zero or less returns an empty list.
			if(!a_this.Any()) return new TSource[0];
			var list = new List<TSource>();
			var sourceList = a_this.ToList();
			for(int i=0; i<a_nCount; ++i) {
				TSource randomItem = sourceList.PickRandom(a_random);
				// Removing the picked item shrinks the pool by one. With the break below, the
				// result holds min(a_nCount, source size) items.
				sourceList.Remove(randomItem);
				list.Add(randomItem);

				if(!sourceList.Any())
					break;
			}
			return list;
		}
		public static IEnumerable<TSource> PickRandomSubset<TSource>(this IEnumerable<TSource> a_this, int a_nCount, double a_dBias) {
			return a_this.PickRandomSubset(a_nCount, new Randomer(), a_dBias);
		}
		public static IEnumerable<TSource> PickRandomSubset<TSource>(this IEnumerable<TSource> a_this, int a_nCount, Randomer a_random, double a_dBias) {
			if(!a_this.Any()) return new TSource[0];
			var list = new List<TSource>();
			var sourceList = a_this.ToList();
			for(int i=0; i<a_nCount; ++i) {
				TSource randomItem = sourceList.PickRandom(a_random, a_dBias);
				sourceList.Remove(randomItem);
				list.Add(randomItem);

				if(!sourceList.Any())
					break;
			}
			return list;
		}
	}

	public class Randomer : Random {
		public Randomer() : base() { }
		public Randomer(int a_nSeed) : base(a_nSeed) { }

		public double NextBiasedDouble(double a_dBias) {
			// The exponent is ln0.5/ln(1-bias). A bias of 0.5 gives exponent 1, which is uniform.
			// A bias of 0.75 gives 0.5 (a square root), which leans toward 1. A bias of 0.25 gives
			// about 2.41, which leans toward 0.
			return Math.Pow(NextDouble(), Math.Log(0.5)/Math.Log(1 - a_dBias));
		}
		public int NextBiased(double a_dBias) { return NextBiased(0,int.MaxValue,a_dBias); }
		public int NextBiased(int a_nMax, double a_dBias) { return NextBiased(0, a_nMax, a_dBias); }
		public int NextBiased(int a_nMin, int a_nMax, double a_dBias) {
			var range = a_nMax - a_nMin;
			// For min 0, max 10 and a draw of 0.5, Math.Round rounds 4.5 to even, giving 4. The
			// result never exceeds max-1.
			return a_nMin + (int)Math.Round((range - 1) * NextBiasedDouble(a_dBias));
		}
	}
}
