/*
 * Event data that names the compass direction in which a character is leaving a room, with the
 * Cancel flag inherited from CancelEventArgs.
 */
using System.ComponentModel;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Characters
{
	public class ExitRoomEventArgs : CancelEventArgs
	{
		public ExitRoomEventArgs(CardinalDirection a_direction)
		{
			Direction = a_direction;
		}

		//--------------------------------------------------
		#region << Properties >>

		public CardinalDirection Direction
		{
			get { return _direction; }
			private set { _direction = value; }
		}
		private CardinalDirection _direction;

		#endregion

	}
}
