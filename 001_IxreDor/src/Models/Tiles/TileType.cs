namespace IxreDor.Models.Tiles
{
	/// <summary>
	/// Defines an enumeration that defines the various tile types
	/// within the dungeon.
	/// </summary>
	public enum TileType
	{
		/// <summary>
		/// The tile is empty.
		/// </summary>
		Empty,

		/// <summary>
		/// The tile represents a floor.
		/// </summary>
		Floor,

		/// <summary>
		/// The tile represents a wall.
		/// </summary>
		Wall,

		/// <summary>
		/// The tile is a down stair.
		/// </summary>
		DownStair,

		/// <summary>
		/// The tile is an up stair.
		/// </summary>
		UpStair,

		/// <summary>
		/// The tile is a portal.
		/// </summary>
		Portal,
	}
}
