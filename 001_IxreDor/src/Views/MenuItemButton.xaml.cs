/*
 * Plays the spin storyboard while the pointer is over the button and stops it when the pointer
 * leaves.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace IxreDor.Views
{
	/// <summary>
	/// Provides a simple UserControl that represents a MenuItem.
	/// </summary>
	public partial class MenuItemButton : UserControl
	{
		#region Constructors
		public MenuItemButton()
		{
			this.InitializeComponent();
		}
		#endregion

		#region UI Event Handlers
		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			this.SpinStoryboard.Begin();
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			// Stopping, rather than pausing, returns the animated values to their start.
			this.SpinStoryboard.Stop();
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

		}

		#endregion
	}
}
