namespace IxreDor.Models
{
	/// <summary>
	/// Defines the possible cardinal directions that a character may face..
	/// </summary>
	public enum CardinalDirection
	{
		/// <summary>
		/// Entity is not facing anywhere in particular.
		/// </summary>
		None,

		/// <summary>
		/// Entity is oriented towards the North.
		/// </summary>
		North,

		/// <summary>
		/// Entity is oriented towards the South.
		/// </summary>
		South,

		/// <summary>
		/// Entity is oriented towards the East.
		/// </summary>
		East,

		/// <summary>
		/// Entity is oriented towards the West.
		/// </summary>
		West,

		/// <summary>
		/// Entity is oriented towards the North East.
		/// </summary>
		NorthEast,

		/// <summary>
		/// Entity is oriented towards the North West.
		/// </summary>
		NorthWest,

		/// <summary>
		/// Entity is oriented towards the South East.
		/// </summary>
		SouthEast,

		/// <summary>
		/// Entity is oriented towards the South West.
		/// </summary>
		SouthWest,
	}
}
