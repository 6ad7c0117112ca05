using IxreDor.Models.Items;

namespace IxreDor.Models.TurnSystem
{
	/// <summary>
	/// Provides a definition for a class that describes the various attributes that are used
	/// to define the capabilities of a character.
	/// </summary>
	public interface IStats
	{
		/// <summary>
		/// Gets the current level.
		/// </summary>
		int Level { get; }

		/// <summary>
		/// Gets a value that indicates whether or not this character is dead.
		/// </summary>
		bool IsDead { get; }

		/// <summary>
		/// Gets the structure for reserve and maximum health.
		/// </summary>
		IReserveStat<int> HealthPoints { get; }

		/// <summary>
		/// Gets a value that indicates whether or not this character is in critical health mode.
		/// </summary>
		bool IsHealthCritical { get; }

		/// <summary>
		/// Gets the structure for reserve and maximum magic.
		/// </summary>
		IReserveStat<int> MagicPoints { get; }

		/// <summary>
		/// Gets the structure for base and maximum attack potential.
		/// </summary>
		IRangedStat<int> Attack { get; }

		/// <summary>
		/// Gets the structure for base and maximum defend potential.
		/// </summary>
		IRangedStat<int> Defend { get; }

		/// <summary>
		/// Gets the initial value of speed.  This value will vary with the various
		/// spells/armour/etc.
		/// </summary>
		double Speed { get; }

		/// <summary>
		/// Gets the initial value of view distance.  This value will vary with the various
		/// spells/armour/etc.
		/// </summary>
		double ViewDistance { get; }

		/// <summary>
		/// Registers that a win has occured and what the winnings should be
		/// set to.
		/// </summary>
		/// <param name="a_opponent">Opponent's stats (beast base).</param>
		/// <param name="a_winnings">Winnings (empty).</param>
		void RegisterWin(IStats a_opponent, Winnings a_winnings);

		/// <summary>
		/// Rests.
		/// </summary>
		void Rest();
	}
}
