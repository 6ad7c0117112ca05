// Stand-in for Silverlight's keyboard and mouse event arguments (System.Windows.Input).
namespace System.Windows.Input
{
	public class KeyEventArgs : RoutedEventArgs
	{
		public KeyEventArgs(Key a_key) { Key = a_key; }

		public Key Key { get; private set; }
	}

	public class MouseButtonEventArgs : RoutedEventArgs
	{
	}
}
