using SupplamentalCL.Silverlight.Interfaces;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Models.Characters.Controllers
{
	/// <summary>
	/// Defines a base interface for objects that are to be controlled by IController
	/// implementations.
	/// </summary>
	public interface IControllable : IPositional, IROPositional
	{
		/// <summary>
		/// Gets the stats of the character.
		/// </summary>
		IStats Stats { get; }

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// north.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveNorth(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// south.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveSouth(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// west.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveWest(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// east.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveEast(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// north-east.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveNorthEast(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// north-west.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveNorthWest(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// south-east.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveSouthEast(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to move
		/// south-west.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		bool MoveSouthWest(TurnState a_environment);

		/// <summary>
		/// Determines what happens when a controllable wants to
		/// stay/stand/stir.
		/// </summary>
		/// <param name="a_environment">Object's environment.</param>
		void Stay(TurnState a_environment);

		/// <summary>
		/// Gets a value that indicates whether the player is in the field of view.
		/// </summary>
		bool InFieldOfView { get; }

		/// <summary>
		/// Gets the current character's proclivity when not within the FOV.
		/// </summary>
		Proclivity StandbyProclivity { get; }
	}
}
