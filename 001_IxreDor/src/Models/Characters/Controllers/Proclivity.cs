namespace IxreDor.Models.Characters.Controllers
{
	/// <summary>
	/// Defines a view status for a NPC.
	/// </summary>
	public enum Proclivity
	{
		/// <summary>
		/// NPC is wandering/idle/scratching
		/// </summary>
		Wander,

		/// <summary>
		/// NPC is plotting against the player.
		/// </summary>
		Guard,
	}
}
