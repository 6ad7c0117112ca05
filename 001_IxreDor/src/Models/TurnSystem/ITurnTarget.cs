namespace IxreDor.Models.TurnSystem
{
	/// <summary>
	/// Defines a class that may accept a turn.
	/// </summary>
	public interface ITurnTarget
	{
		/// <summary>
		/// Gets the current number of eligible turns remaining.
		/// </summary>
		int Turns { get; }

		/// <summary>
		/// Uses a turn.
		/// </summary>
		void UseTurn();

		/// <summary>
		/// Resets the number of eligible turns to the maximum.
		/// </summary>
		void ResetTurns();
	}
}
