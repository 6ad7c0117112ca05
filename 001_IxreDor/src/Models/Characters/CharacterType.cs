namespace IxreDor.Models.Characters
{
	/// <summary>
	/// Enumerates the various data types of characters.
	/// </summary>
	public enum CharacterType
	{
		/// <summary>
		/// Instance has no type.
		/// </summary>
		Empty,

		/// <summary>
		/// Instance represents a player.
		/// </summary>
		Player,

		/// <summary>
		/// Instance is a beast.
		/// </summary>
		Beast,
	}
}
