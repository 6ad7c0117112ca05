/*
 * Wraps an inner data provider and builds a Tile loaded from it; ITileProvider.Create returns the
 * base class's CachedObject.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Tiles
{
	public class TileDataProvider : CachedGameDataProvider<Tile>, ITileProvider
	{
		public TileDataProvider(IGameDataProvider a_innerDataProvider)
			: base(a_innerDataProvider)
		{
		}

		protected override Tile CreateObject()
		{
			var tile = new Tile();
			tile.Load(this.InnerDataProvider);

			return tile;
		}

		Tile ITileProvider.Create()
		{
			return this.CachedObject;
		}
	}
}
