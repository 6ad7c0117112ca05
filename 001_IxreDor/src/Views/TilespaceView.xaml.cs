using System.Windows;
using System.Windows.Controls;
using IxreDor.Models;
using IxreDor.Models.Tiles;
using IxreDor.Models.Items;
using IxreDor.Models.Characters;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Views
{
	/// <summary>
	/// Provides a UserControl that displays the visual tilespace for user interaction.
	/// </summary>
	public partial class TilespaceView : UserControl
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the TilespaceView class.
		/// </summary>
		public TilespaceView()
		{
			// Everything shown comes from markup and bindings; the control adds no behaviour of
			// its own.
			InitializeComponent();
		}
		#endregion
	}
}
