// Stand-in for Silverlight's System.Windows.Controls.ChildWindow. There is no screen: Show makes the
// window the open one, which receives the keys as Silverlight's popup would (PressKey), and setting
// DialogResult closes it through OnClosing.
using System.ComponentModel;
using System.Windows.Input;

namespace System.Windows.Controls
{
	public class ChildWindow : FrameworkElement
	{
		private bool? _dialogResult;

		/// <summary>The window that is shown and not yet closed, or null.</summary>
		public static ChildWindow OpenWindow { get; private set; }

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				_dialogResult = value;
				Close();
			}
		}

		public void Show()
		{
			OpenWindow = this;
		}

		public void Close()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnClosing(e);
			if (!e.Cancel && OpenWindow == this) OpenWindow = null;
		}

		/// <summary>Delivers a key press to the window, as Silverlight does for the open window.</summary>
		public void PressKey(Key a_key)
		{
			OnKeyDown(new KeyEventArgs(a_key));
		}

		protected virtual void OnClosing(CancelEventArgs e)
		{
		}

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
		}
	}
}
