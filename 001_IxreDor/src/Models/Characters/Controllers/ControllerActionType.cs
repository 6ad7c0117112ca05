namespace IxreDor.Models.Characters.Controllers
{
	/// <summary>
	/// Provides an enumeration that defines the types of actions.
	/// </summary>
	public enum ControllerActionType
	{
		/// <summary>
		/// Action is to remain standing.
		/// </summary>
		Stand,

		/// <summary>
		/// Action is to move.
		/// </summary>
		Move,
	}
}
