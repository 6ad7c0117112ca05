using System.Windows;
using System.Windows.Controls;
using keys = System.Windows.Input.Key;
using System.Windows.Input;
using IxreDor.Models;

namespace IxreDor.Views.Windows
{
	/// <summary>
	/// Provides a simple ChildWindow that provides the presentation
	/// of some basic data regarding the player.
	/// </summary>
	public partial class StartWindow : ChildWindow
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the StartWindow class.
		/// </summary>
		public StartWindow()
		{
			InitializeComponent();
		}
		#endregion

		#region Class Overrides
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The base handler runs first, then Escape closes the window with a positive result.
			base.OnKeyDown(e);

			switch (e.Key)
			{
				case keys.Escape:
					this.DialogResult = true;
					break;
			}
		}
		#endregion

		#region UI Event Handlers
		private void OnSavePlayerClick(object sender, RoutedEventArgs e)
		{
			// Always saves under the same fixed name, whatever the current state.
			Game.Current.SavePlayer("Save");
		}
		#endregion
	}
}
