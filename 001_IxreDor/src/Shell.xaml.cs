/*
 * A navigation page that only loads its XAML content; arriving at it by navigation does nothing
 * more.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace IxreDor
{
	public partial class Shell : Page
	{
		public Shell()
		{
			// Required to initialize variables
			InitializeComponent();
		}

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
	}
}
