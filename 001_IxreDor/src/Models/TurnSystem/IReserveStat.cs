using System;
using SupplamentalCL.Silverlight.ValueTypes;

namespace IxreDor.Models.TurnSystem
{
	/// <summary>
	/// Provides a definition for a class that defines a stat whose value may flucuate around some
	/// maximum value.
	/// </summary>
	/// <typeparam name="TValue">Value Type.</typeparam>
	public interface IReserveStat<TValue>
	{
		#region Events
		/// <summary>
		/// Indicates that the value of the stat has changed.
		/// </summary>
		event EventHandler StatChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the maximum value of the stat.
		/// </summary>
		TValue Maximum { get; }

		/// <summary>
		/// Gets the current value of the stat.
		/// </summary>
		TValue Current { get; }

		/// <summary>
		/// Gets the percent of the maximum value we
		/// are at now.
		/// </summary>
		Percent Percent { get; }

		/// <summary>
		/// Gets a value that indicates whether this stat is empty or missing.
		/// </summary>
		bool IsEmpty { get; }
		#endregion

		#region Methods
		/// <summary>
		/// Sets the current value to the maximum value.
		/// </summary>
		void Fill();
		#endregion
	}
}
