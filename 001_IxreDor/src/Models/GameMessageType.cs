namespace IxreDor.Models
{
	/// <summary>
	/// Defines an enumeration that defines the various
	/// types of messages that may occur in the game.
	/// </summary>
	public enum GameMessageType
	{
		/// <summary>
		/// Indicates that a message pertains to debug information.
		/// </summary>
		Debug,

		/// <summary>
		/// Indicates that a message is simple information for the
		/// player.
		/// </summary>
		Info,

		/// <summary>
		/// Indicates that the player gained something.
		/// </summary>
		Gain,

		/// <summary>
		/// Indicates that the player lost something.
		/// </summary>
		Loss,

		/// <summary>
		/// Indicates news about the player's own progress.
		/// </summary>
		PlayerInformation,
	}
}
