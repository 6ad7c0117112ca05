/*
 * Runs the helper library's calls through fixed inputs and asserts on what comes back: weighted
 * and random picks, a cursor-keeping sequence, inclusive rectangles, byte and object dictionaries,
 * a timed queue, callback frames with filters, fractional value types, string and enum helpers,
 * selection and relay view models, settings and a weak list. Random draws use fixed seeds, so the
 * counted outcomes repeat from run to run. Each test builds its own objects. The timeout test
 * clears the thread's synchronization context first, since Play.Game installs a dispatcher on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Collections;
using SupplamentalCL.Silverlight.Extensions;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Linq;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Primitives;
using SupplamentalCL.Silverlight.Utilities;
using SupplamentalCL.Silverlight.ValueTypes;
using SupplamentalCL.Silverlight.Web;
using SupplamentalCL.Utilities;
using Xunit;

namespace IxreDor.Tests
{
	/// <summary>The helper library's calls that the game's jobs lean on.</summary>
	public class LibraryTests
	{
		/// <summary>
		/// Weights of zero or below never win a draw, and a heavier weight wins in proportion.
		/// </summary>
		[Fact]
		public void WeightedPicksNeverChooseAZeroWeight()
		{
			var random = new Random(7);
			var items = new[] { new Weighted<string>("never", 0), new Weighted<string>("a", 1), new Weighted<string>("b", 3), new Weighted<string>("not", -2) };
			var picks = Enumerable.Range(0, 2000).Select(i => items.PickWeighted(random).Value).ToList();
			Assert.Equal(new[] { "a", "b" }, picks.Distinct().OrderBy(s => s));
			// "b" holds 3 of the 4 positive weight units, so about 0.75 × 2000 = 1500 picks are
			// expected; the 1300 to 1700 window allows for chance.
			Assert.InRange(picks.Count(p => p == "b"), 1300, 1700);

			// In the selector form the weight comes from the function, and giving 2 a weight of 0
			// keeps it out of all 200 draws.
			Assert.Equal(0, Enumerable.Range(0, 200).Select(i => new[] { 1, 2, 3 }.PickWeighted(n => n == 2 ? 0 : 1, random)).Count(n => n == 2));
			// An empty source gives default(int), 0, rather than throwing.
			Assert.Equal(0, new int[0].PickWeighted(n => 1.0, random));
			// When no item has a positive weight the pick is null.
			Assert.Null(new[] { new Weighted<string>("x", 0) }.PickWeighted(random));

			// value and weight pairs, as the rooms and chests draw their counts; a value of another
			// type or one without a weight drops out
			var counts = Enumerable.Range(0, 500).Select(i => random.PickWeighted<int>(1, 8d, 2, 0d, 3, 1d, "four", 5d, 5)).ToList();
			// Of 500 draws only 1 (weight 8) and 3 (weight 1) appear; 3 is expected about 1 time
			// in 9, so both still show up.
			Assert.Equal(new[] { 1, 3 }, counts.Distinct().OrderBy(n => n));
		}

		[Fact]
		public void RandomPicksAndSubsetsStayInsideTheSource()
		{
			var random = new Random(3);
			// An empty source gives null.
			Assert.Null(new string[0].PickRandom(random));
			var subset = new[] { 1, 2, 3, 4, 5 }.PickRandomSubset(3, random).ToList();
			// Three distinct values out of three show that a subset never repeats an element.
			Assert.Equal(3, subset.Distinct().Count());
			Assert.All(subset, n => Assert.InRange(n, 1, 5));
			// Asking for more than the source holds returns each element once.
			Assert.Equal(new[] { 1, 2 }, new[] { 1, 2 }.PickRandomSubset(6, random).OrderBy(n => n));

			var randomer = new Randomer(5);
			var biased = Enumerable.Range(0, 1000).Select(i => randomer.NextBiased(2, 6, 0.4)).ToList();
			// The upper bound 6 is never reached, so results run from 2 to 5.
			Assert.All(biased, n => Assert.InRange(n, 2, 5));
			// All four values appear, so the 0.4 bias leaves no value out.
			Assert.Equal(4, biased.Distinct().Count());
		}

		[Fact]
		public void SequenceInsertsNewItemsBeforeItsCursor()
		{
			// The collection initializer adds "a", "b", "c" through Add, before any MoveNext.
			var sequence = new Sequence<string> { "a", "b", "c" };
			Assert.True(sequence.MoveNext());
			Assert.True(sequence.MoveNext());
			Assert.Equal("b", sequence.Current);

			// The new item goes in before the cursor, so Current stays "b" and the next MoveNext
			// still reaches "c".
			sequence.Add("new");
			Assert.Equal("b", sequence.Current);
			sequence.Remove("a");
			Assert.Equal("b", sequence.Current);
			Assert.Equal(new[] { "new", "b", "c" }, sequence.ToArray());

			Assert.True(sequence.MoveNext());
			Assert.False(sequence.MoveNext());
			// Past the end MoveNext answers false and Current is null.
			Assert.Null(sequence.Current);
			sequence.Reset();
			Assert.True(sequence.MoveNext());
			// Reset starts again from the front, which now holds the inserted item.
			Assert.Equal("new", sequence.Current);

			var looped = new LoopedSequence<int> { 1, 2 };
			// The looped sequence wraps, so the third MoveNext comes back to 1.
			Assert.Equal(new[] { 1, 2, 1 }, Enumerable.Range(0, 3).Select(i => { looped.MoveNext(); return looped.Current; }));
		}

		[Fact]
		public void RectangleEdgesAreInclusiveAndInflateGrowsEachSide()
		{
			var rect = new Rectangle(10, 20, 5, 3);
			// Right is X + Width − 1 = 10 + 5 − 1 = 14, and Bottom is 20 + 3 − 1 = 22, so both far
			// edges lie inside.
			Assert.Equal(14, rect.Right);
			Assert.Equal(22, rect.Bottom);
			Assert.True(rect.Contains(10, 20));
			Assert.True(rect.Contains(new Coord(14, 22)));
			Assert.False(rect.Contains(15, 22));
			Assert.True(rect.Contains(new Rectangle(11, 21, 2, 2)));
			// A width of 5 from x 11 ends at 15, one past Right 14.
			Assert.False(rect.Contains(new Rectangle(11, 21, 5, 2)));
			Assert.True(rect.Overlaps(new Rectangle(12, 18, 5, 4)));
			// This rectangle's bottom row is 18 + 3 − 1 = 20, the first row of rect, and sharing
			// that one row counts as overlap.
			Assert.True(rect.Overlaps(new Rectangle(12, 18, 5, 3)));
			// Here the bottom row is 19, one short of rect's top row 20.
			Assert.False(rect.Overlaps(new Rectangle(12, 17, 5, 3)));
			Assert.False(rect.Overlaps(new Rectangle(30, 20, 5, 3)));
			Assert.True(new Rectangle(3, 3, 1, 1).Overlaps(new Rectangle(3, 3, 1, 1)));
			// The double rectangle also counts a point on its far edge, y 10, as inside.
			Assert.True(new RectangleD(0, 0, 10, 10).Contains(9.5, 10));

			// Inflate(2, 1) moves X to 10 − 2 = 8 and Y to 20 − 1 = 19 and adds twice each amount:
			// Width 5 + 4 = 9, Height 3 + 2 = 5.
			var larger = (Rectangle)rect.Inflate(2, 1);
			Assert.Equal(8, larger.X);
			Assert.Equal(19, larger.Y);
			Assert.Equal(9, larger.Width);
			Assert.Equal(5, larger.Height);
			// Negative amounts shrink it: a 9 × 9 square at 0 becomes X 1, Width 7, so Right is 1
			// + 7 − 1 = 7.
			var inner = (Rectangle)new Rectangle(0, 0, 9, 9).Inflate(-1, -1);
			Assert.Equal(1, inner.Left);
			Assert.Equal(7, inner.Right);
		}

		[Fact]
		public void BitDictionaryRoundTripsEveryKindOfValue()
		{
			var inner = new BitDictionary();
			inner.SetValue("ID", "sword");
			inner.SetValue("IsEquipped", true);
			var dict = new BitDictionary();
			dict.SetValue("Name", "Hero");
			dict.SetValue("Level", 7);
			dict.SetValue("Big", 5000000000L);
			dict.SetValue("Ratio", 0.25);
			dict.SetValue("Empty", "");
			// A whole dictionary is stored under a dotted key and read back with GetDictionary.
			dict.SetDictionary("Inventory.0", inner);

			// Building from ToBytes is the round trip the rest of the test checks.
			var copy = new BitDictionary(dict.ToBytes());
			Assert.Equal("Hero", copy.GetStringValue("Name"));
			Assert.Equal(7, copy.GetIntValue("Level"));
			Assert.Equal(5000000000L, copy.GetLongValue("Big"));
			Assert.Equal(0.25, copy.GetDoubleValue("Ratio"));
			// An empty string comes back as null.
			Assert.Null(copy.GetStringValue("Empty"));
			Assert.Equal("sword", copy.GetDictionary("Inventory.0").GetStringValue("ID"));
			Assert.True(copy.GetDictionary("Inventory.0").GetBoolValue("IsEquipped"));
			// An absent sub-dictionary comes back empty rather than null.
			Assert.Equal(0, copy.GetDictionary("Inventory.9").Count);
			Assert.Equal(4, copy.GetIntValue("Missing", 4));
			// A key can be written only once; writing it again throws.
			Assert.Throws<ArgumentException>(() => dict.SetValue("Level", 8));

			// only the written bytes, and a block of blocks is told from plain text
			Assert.Equal(4, new BitDictionary().ToBytes().Length);
			Assert.True(new[] { inner, dict }.ToBytes().IsSegmented());
			Assert.False(System.Text.Encoding.UTF8.GetBytes("Hero, level 7").IsSegmented());
		}

		[Fact]
		public void ObjectDictionaryConvertsOnlyInItsTypedGetters()
		{
			var dict = new ObjectDictionary();
			dict.SetValue("Level.Min", 2);
			dict.SetValue("Level", (object)null);
			dict.SetValue("Name", "Rat");

			// The typed getters convert the stored int 2 to long and to double.
			Assert.Equal(2L, dict.GetLongValue("Level.Min"));
			Assert.Equal(2.0, dict.GetDoubleValue("Level.Min"));
			// A missing key returns the default given, here −1.
			Assert.Equal(-1.0, dict.GetDoubleValue("Level.Max", -1));
			// GetValue<long> does not convert: the stored int is not a long, so it gives 0.
			Assert.Equal(0L, dict.GetValue<long>("Level.Min"));
			Assert.Equal(2, dict.GetValue<int>("Level.Min"));
			// A stored null also falls back to the default given.
			Assert.Equal(9, dict.GetIntValue("Level", 9));
			Assert.Equal("2", dict.GetStringValue("Level.Min"));
			// "Rat" cannot become an int, so the conversion's FormatException comes out.
			Assert.Throws<FormatException>(() => dict.GetIntValue("Name"));
		}

		[Fact]
		public void TimeoutQueueDropsTheOldestWhenFullAndEachItemAfterItsTimeout()
		{
			SynchronizationContext.SetSynchronizationContext(null);
			// Items expire 200 ms after their push unless given their own timeout, and at most 3
			// are held.
			var queue = new TimeoutQueue<string>(TimeSpan.FromMilliseconds(200), 3);
			var removed = new List<string>();
			((INotifyCollectionChanged)queue).CollectionChanged += (s, e) =>
			{
				// Removals are recorded under a lock, since timed-out items may be removed while
				// the test thread is running.
				if (e.Action == NotifyCollectionChangedAction.Remove) lock (removed) removed.Add((string)e.OldItems[0]);
			};

			foreach (var text in new[] { "1", "2", "3", "4" }) queue.Push(text);
			// The fourth push drops the oldest item, "1", and raises a Remove.
			Assert.Equal(new[] { "2", "3", "4" }, queue.ToArray());
			Assert.Equal(new[] { "1" }, removed);
			// The 30-second timeout lets "late" outlive the polling below.
			queue.Push("late", TimeSpan.FromSeconds(30));

			var watch = Stopwatch.StartNew();
			while (queue.Count() > 1 && watch.ElapsedMilliseconds < 5000) Thread.Sleep(10);
			Assert.Equal(new[] { "late" }, queue.ToArray());
			// The expiries' order is not checked, so the removals are sorted first.
			Assert.Equal(new[] { "1", "2", "3", "4" }, removed.OrderBy(s => s));
		}

		[Fact]
		public void CallbackFramesFireOnceWhenEveryParallelBranchHasCompleted()
		{
			var payloads = new List<int>();
			var frame = new CallbackFrame<int>(payloads.Add);
			// After two ToParallel calls the frame fires on the second completion, carrying that
			// completion's payload, 2.
			frame.ToParallel();
			frame.ToParallel();

			Callback.DoCallback(frame, 1);
			Assert.Empty(payloads);
			Callback.DoCallback(frame, 2);
			Assert.Equal(new[] { 2 }, payloads);
			Callback.DoCallback(frame, 3);
			// Once fired, the frame ignores further completions.
			Assert.Equal(new[] { 2 }, payloads);
			Assert.Throws<ArgumentException>(() => Callback.DoCallback("not a frame", 1));

			// a typed completion passes the filters; a simple callback fires on a completion
			// without payload; a callback that completes its own frame again fires once
			var filtered = new CallbackFrame<int>(payloads.Add);
			filtered.Filters.Add(new AddFilter(1));
			Callback.DoCallback(filtered, 4);
			// The filter turns the payload 4 into 5 before it reaches the callback.
			Assert.Equal(new[] { 2, 5 }, payloads);
			var simple = new CallbackFrame<int>(payloads.Add);
			Callback.DoCallback(simple);
			Callback.DoCallback(simple);
			// A completion without a payload delivers default(int), 0, and the second call does
			// nothing.
			Assert.Equal(new[] { 2, 5, 0 }, payloads);
			int nCalls = 0;
			CallbackFrame again = null;
			again = new CallbackFrame(() => { if (++nCalls < 5) Callback.DoCallback(again); });
			Callback.DoCallback(again);
			// The callback completes its own frame again, yet it runs once, so nCalls stays 1
			// rather than 5.
			Assert.Equal(1, nCalls);

			// filters run in order on the result they are given, as a payload passes them
			var operation = new AsyncOperation<int>(5, null);
			operation.Filters.Add(new AddFilter(1));
			operation.Filters.Add(new TimesFilter(10));
			// The filters run in the order added: (5 + 1) × 10 = 60; the other order would give
			// 51.
			Assert.Equal(60, operation.Result);
		}

		/// <summary>
		/// Adds a fixed amount to the payload.
		/// </summary>
		private class AddFilter : FilterBase<int>
		{
			private readonly int _nValue;
			public AddFilter(int a_nValue) { _nValue = a_nValue; }
			public override int Apply(int a_payload) { return a_payload + _nValue; }
		}

		/// <summary>
		/// Multiplies the payload by a fixed amount.
		/// </summary>
		private class TimesFilter : FilterBase<int>
		{
			private readonly int _nValue;
			public TimesFilter(int a_nValue) { _nValue = a_nValue; }
			public override int Apply(int a_payload) { return a_payload * _nValue; }
		}

		[Fact]
		public void NumbersAndPercentsKeepTheirFractions()
		{
			Number turns = 1.3;
			turns--;
			// 1.3 − 1 leaves whole part 0 and fraction 0.3.
			Assert.Equal(0, (int)(double)turns);
			Assert.Equal(0.3, turns.Rational, 10);
			// Setting Whole keeps the fraction, giving 4.3.
			turns.Whole = 4;
			Assert.Equal(4.3, (double)turns, 10);
			// The whole part of −2.5 is −2, cut toward zero.
			Assert.Equal(-2, new Number(-2.5).Whole);
			Assert.True(new Number(2) + new Number(0.5) > new Number(2.25));
			Assert.Equal(new Number(1.5), new Number(3) / new Number(2));

			Percent half = 0.5;
			Assert.Equal(50, half.PercentValue);
			Assert.Equal(0.75, (double)(half + (Percent)0.25));
			// Percents multiply as fractions, 0.5 × 0.5 = 0.25, not as percent values.
			Assert.Equal(0.25, (double)(half * half));
			Assert.True(half.CompareTo((Percent)0.05) > 0);
		}

		[Fact]
		public void StringEnumAndRangeHelpers()
		{
			Assert.Equal(DayOfWeek.Friday, "Friday".ToEnum(DayOfWeek.Monday));
			// ToEnum matches case exactly, so "friday" falls back to the default.
			Assert.Equal(DayOfWeek.Monday, "friday".ToEnum(DayOfWeek.Monday));
			Assert.Equal(DayOfWeek.Monday, ((string)null).ToEnum(DayOfWeek.Monday));
			// With its last argument true, ParseEnum ignores case.
			Assert.Equal(DayOfWeek.Tuesday, Library.ParseEnum("tuesday", DayOfWeek.Monday, true));
			// With a default of 0, "1" throws instead of returning the default.
			Assert.Throws<ArgumentException>(() => Library.ParseEnum("1", 0, false));
			Assert.Equal(7, Library.GetValues<DayOfWeek>().Count());
			Assert.True("GUARD".EqualsNoCase("Guard"));
			Assert.Matches(Library.WildCardToRegex("Sprites.*.png"), "Sprites.floor.png");
			// ? stands for exactly one character, so "abbc" fails.
			Assert.DoesNotMatch(Library.WildCardToRegex("a?c"), "abbc");
			// The match runs to the string's end, so a trailing ".bak" fails.
			Assert.DoesNotMatch(Library.WildCardToRegex("*.png"), "floor.png.bak");
			Assert.Equal(GridUnitType.Star, Library.ParseGridLength("*", GridLength.Auto).GridUnitType);
			// A start index equal to the length yields an empty string rather than throwing.
			Assert.Equal("", "abc".Mid(3, 2));
			Assert.Equal("", "abc".Right(0));
			Assert.Null(((string)null).ToNullableBoolean());
			Assert.False(new[] { 1, 2, 3 }.HasExactly(2));
			// Only the value is escaped: & becomes %26, = becomes %3D and ? becomes %3F.
			Assert.Equal("q=a%26b%3Dc%3F", new ArgumentList(new NamedValue("q", "a&b=c?")).ToQueryString());

			// Both ends are inclusive by default, so the upper bound 22.5 counts.
			Assert.True(22.5.IsBetween(0.0, 22.5));
			Assert.False(22.5.IsBetween(0.0, 22.5, Inclusivity.FirstOnly));
			Assert.False((-1.0).IsBetween(0.0, 22.5));
			// The last argument lets the bounds be given in reverse order.
			Assert.True(22.5.IsBetween(22.5, 0.0, Inclusivity.Both, true));

			var names = new[] { "Rat", "rat", "Bat" }.DistinctBy(s => s.ToLower()).ToArray();
			// The first item with each key is kept, so "Rat" wins over "rat".
			Assert.Equal(new[] { "Rat", "Bat" }, names);
			Assert.Equal(names, new[] { "Rat", "rat", "Bat" }.Distinct(new DelegateEqualityComparer<string>((a, b) => a.EqualsNoCase(b))));
		}

		/// <summary>
		/// A selectable test view model; IsSelected raises IsSelectedChanged on every set, and
		/// RelayNameOf counts relayed Name changes in Relayed.
		/// </summary>
		private class Choice : ViewModelBase, ISelectable
		{
			private bool _bIsSelected;
			private string _strName = "";
			public int Relayed;
			public event EventHandler IsSelectedChanged;
			public bool IsSelected
			{
				get { return _bIsSelected; }
				set { _bIsSelected = value; IsSelectedChanged(this, EventArgs.Empty); }
			}
			public string Name
			{
				get { return _strName; }
				set { _strName = value; RaisePropertyChanged("Name"); }
			}
			public void RelayNameOf(INotifyPropertyChanged a_source, object a_value)
			{
				RelayPropertyChanges(a_source, "Name", () => Relayed++, a_value);
			}
		}

		/// <summary>
		/// Reads its values from the test assembly resource named in the constructor.
		/// </summary>
		private class Settings : SettingsCollection
		{
			public Settings() : base("IxreDor.Tests.Data.Settings.xml") { }
		}

		[Fact]
		public void SelectionsRelaysAndSettingsReportWhatTheyHold()
		{
			var first = new Choice();
			var second = new Choice();
			// The context starts with nothing selected.
			var context = new SingleSelectionContext(new ISelectable[] { first, second });
			Assert.Null(context.SelectedItem);
			int nChanges = 0;
			context.SelectionChanged += (s, e) => nChanges++;
			first.IsSelected = true;
			second.IsSelected = true;
			Assert.False(first.IsSelected);
			Assert.Same(second, context.SelectedItem);
			// Selecting the second choice clears the first, and the handler counts 3 changes over
			// the two assignments.
			Assert.Equal(3, nChanges);

			Assert.False(first.HasInvalidContent);
			first.RelayNameOf(second, null);
			second.Name = null;
			// The source's Name change reaches the relay once.
			Assert.Equal(1, first.Relayed);

			var settings = (IResourceProvider<string>)new Settings();
			Assert.Equal("Gray", settings.GetValue("TileSet"));
			// A missing key returns the fallback given.
			Assert.Equal("none", settings.GetValueOrDefault("Missing", "none"));
		}

		[Fact]
		public void WeakListFindsAndRemovesItsLiveItems()
		{
			var first = new object();
			var second = new object();
			var list = new WeakList<object> { first, second };
			Assert.True(list.Remove(second));
			Assert.False(list.Remove(new object()));
			// Remove answers true only for an item the list holds; a new object and null give
			// false.
			Assert.False(list.Remove(null));
			Assert.Equal(new[] { first }, list.ToArray());
			// Keeps first reachable until after ToArray, so it cannot be collected before the
			// assertion.
			GC.KeepAlive(first);
		}
	}
}
