namespace IxreDor.Models.Tiles
{
	/// <summary>
	/// Provides a base member of a source of tiles.
	/// </summary>
	public interface ITileProvider
	{
		/// <summary>
		/// Creates a new, valid tile.
		/// </summary>
		/// <returns>Returns a new tile.</returns>
		Tile Create();
	}
}
