namespace IxreDor.Models.Graphics
{
	/// <summary>
	/// Determines which direction the monster is looking.
	/// </summary>
	public enum FacingDirection
	{
		/// <summary>
		/// Facing West.
		/// </summary>
		West,

		/// <summary>
		/// Facing East.
		/// </summary>
		East,
	}
}
