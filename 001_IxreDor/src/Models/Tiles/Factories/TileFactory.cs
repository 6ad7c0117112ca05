/*
 * Tile factory adding nothing beyond its CachedGameObjectFactory<Tile> base.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Tiles.Factories
{
	public class TileFactory : CachedGameObjectFactory<Tile>
	{
		public TileFactory()
		{
		}
	}
}
