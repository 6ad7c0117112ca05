using System;

namespace IxreDor.Models.TurnSystem
{
	/// <summary>
	/// Provides definition for a generic class that defines a stat that
	/// has a definable range.
	/// </summary>
	/// <typeparam name="TValue">Value Type.</typeparam>
	public interface IRangedStat<TValue>
	{
		/// <summary>
		/// Gets the maximum value.
		/// </summary>
		TValue Maximum { get; }

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		TValue Minimum { get; }

		/// <summary>
		/// Gets a randomized value from the range of the instance.
		/// </summary>
		/// <param name="a_random">Instance of an external Random class.</param>
		/// <returns>Returns a value from the range.</returns>
		TValue GetRandom(Random a_random);

		/// <summary>
		/// Gets a randomized value from the range of the instance.
		/// </summary>
		/// <returns>Returns a value from the range.</returns>
		TValue GetRandom();
	}
}
