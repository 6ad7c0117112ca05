/*
 * Tests the shadow caster against a small in-memory grid, which records each cell reported visible
 * and answers opacity from a set of walls. The tests check three things: a wall hides what lies
 * behind it on its row but not the cells beside it, the radius bounds the field, and search
 * returns a string equal to the stop exception's message, or null when a wall hides the stop cell.
 */
using System.Collections.Generic;
using SilverlightShadowCasting;
using SupplamentalCL.Silverlight.Interfaces;
using Xunit;

namespace IxreDor.Tests
{
	public class ShadowCasterTests
	{
		/// <summary>An open floor with the opaque cells the test names.</summary>
		private class Grid : IShadowCasterTarget
		{
			public readonly HashSet<(int, int)> Walls = new HashSet<(int, int)>();
			public readonly HashSet<(int, int)> Seen = new HashSet<(int, int)>();
			public (int, int)? StopAt;

			public void Reset() { Seen.Clear(); }

			public void SetInFieldOfView(int a_nX, int a_nY)
			{
				Seen.Add((a_nX, a_nY));
				// Throwing here ends the cast early, and the search test relies on that.
				if (StopAt == (a_nX, a_nY)) throw new ShadoCasterStopException("found " + a_nX + "," + a_nY);
			}

			public bool GetIsOpaque(int a_nX, int a_nY) { return Walls.Contains((a_nX, a_nY)); }
		}

		private class At : IROPositional
		{
			public At(int a_nX, int a_nY) { PositionX = a_nX; PositionY = a_nY; }
			public int PositionX { get; private set; }
			public int PositionY { get; private set; }
		}

		[Fact]
		public void WallHidesWhatLiesBehindItButNotBesideIt()
		{
			var grid = new Grid();
			grid.Walls.Add((7, 5));
			// This stale entry lies outside the radius, so the assertion below requires the
			// computation to discard earlier results.
			grid.Seen.Add((0, 0));

			ShadowCaster.ComputeFieldOfView(grid, new At(5, 5), 4);

			Assert.DoesNotContain((0, 0), grid.Seen);
			Assert.Contains((5, 5), grid.Seen);
			Assert.Contains((7, 5), grid.Seen);
			Assert.DoesNotContain((8, 5), grid.Seen);
			Assert.DoesNotContain((9, 5), grid.Seen);
			Assert.Contains((8, 3), grid.Seen);
			Assert.Contains((7, 6), grid.Seen);
			// every direction is cast, not only the one with the wall
			Assert.Contains((1, 5), grid.Seen);
			Assert.Contains((5, 9), grid.Seen);
			Assert.Contains((3, 2), grid.Seen);
		}

		[Fact]
		public void RadiusBoundsWhatIsSeen()
		{
			var grid = new Grid();

			ShadowCaster.ComputeFieldOfView(grid, new At(0, 0), 3);

			Assert.Contains((3, 0), grid.Seen);
			Assert.Contains((-2, -2), grid.Seen);
			Assert.DoesNotContain((4, 0), grid.Seen);
			// (3,3) is excluded while (3,0) is included, so the bound is not a square.
			Assert.DoesNotContain((3, 3), grid.Seen);
		}

		[Fact]
		public void SearchReturnsTheFirstMatchOrDefault()
		{
			var grid = new Grid { StopAt = (2, 1) };
			Assert.Equal("found 2,1", ShadowCaster.SearchFieldOfView<string>(grid, new At(0, 0), 5));

			grid.StopAt = (2, 0);
			// The wall lies between the viewer and (2,0), so the stop cell is never reported and
			// search yields null.
			grid.Walls.Add((1, 0));
			Assert.Null(ShadowCaster.SearchFieldOfView<string>(grid, new At(0, 0), 5));
		}
	}
}
