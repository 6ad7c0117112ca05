// Stands in for the code that Silverlight's XAML compiler generates from ItemContainerWindow.xaml.
// There is no markup to load here: InitializeComponent only completes the partial class.
namespace IxreDor.Views.Windows
{
	public partial class ItemContainerWindow
	{
		public void InitializeComponent()
		{
		}
	}
}
