namespace IxreDor.Models.Tiles
{
	/// <summary>
	/// Provides a basic definition for a container of Tiles.
	/// </summary>
	public interface ITileSet
	{
		/// <summary>
		/// Creates a random tile by making a random
		/// selection a specific tile in the set.
		/// </summary>
		/// <returns>Returns a random tile.</returns>
		Tile CreateRandom();
	}
}
