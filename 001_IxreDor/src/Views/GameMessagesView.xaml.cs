/*
 * A control that shows a collection of game messages. Assigning Messages makes the collection the
 * data context of the layout root, so the control's XAML bindings read from it.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Views
{
	public partial class GameMessagesView : UserControl
	{
		public GameMessagesView()
		{
			// Required to initialize variables
			InitializeComponent();
		}



        public INotifyCollectionChanged Messages
        {
            get
            {
                return (INotifyCollectionChanged)GetValue(MessagesProperty);
            }
            set
            {
                SetValue(MessagesProperty, value);
            }
        }

        public static readonly DependencyProperty MessagesProperty = DependencyProperty.Register("Messages", typeof(INotifyCollectionChanged), typeof(GameMessagesView), new PropertyMetadata(null, OnMessagesPropertyChanged));


        void OnMessagesChanged()
        {
            this._layoutRoot.DataContext = Messages;
        }

        /// <summary>
        /// Registered as the Messages change callback for this type, so obj is a GameMessagesView.
        /// Every new value, including null, is pushed to the layout root.
        /// </summary>
        static void OnMessagesPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as GameMessagesView).OnMessagesChanged();
        }
	}
}
