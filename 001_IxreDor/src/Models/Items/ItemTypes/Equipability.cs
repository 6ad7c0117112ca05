using System;

namespace IxreDor.Models.Items.ItemTypes
{
	/// <summary>
	/// Defines a set of locations that a piece of equipment may
	/// be placed.
	/// </summary>
	[Flags]
	public enum Equipability
	{
		/// <summary>
		/// Item cannot be equipped.
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// Item may be equipped on the head.
		/// </summary>
		Head = 1 << 0,

		/// <summary>
		/// Item may be equipped on the chest.
		/// </summary>
		Chest = 1 << 1,

		/// <summary>
		/// Item may be equipped on the legs.
		/// </summary>
		Legs = 1 << 2,

		/// <summary>
		/// Item may be equipped on the hands.
		/// </summary>
		Hands = 1 << 3,
		
		/// <summary>
		/// Item may be equipped on the feet.
		/// </summary>
		Feet = 1 << 4,

		/// <summary>
		/// Item may be held in the left hand.
		/// </summary>
		LeftHandHeld = 1 << 5,

		/// <summary>
		/// Item may be held in the right hand.
		/// </summary>
		RightHandHeld = 1 << 6,

		/// <summary>
		/// Item may be held in both hands.
		/// </summary>
		BothHandHeld = LeftHandHeld | RightHandHeld,
	}
}
