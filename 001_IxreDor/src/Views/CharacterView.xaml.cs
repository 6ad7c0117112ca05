/*
 * Displays a Character and places itself in a parent Grid. Setting the Character dependency
 * property makes the character the DataContext and binds the control's Grid column and row to the
 * character's PositionX and PositionY.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxreDor.Models.Characters;
using System.Windows.Data;

namespace IxreDor.Views
{
    public partial class CharacterView : UserControl
    {
        public CharacterView()
        {
            InitializeComponent();
        }

        #region Character Property

        public Character Character
        {
            get { return (Character)GetValue(CharacterProperty); }
            set { SetValue(CharacterProperty, value); }
        }

        public static readonly DependencyProperty CharacterProperty =
            DependencyProperty.Register("Character", typeof(Character), typeof(CharacterView), new PropertyMetadata(null,
                new PropertyChangedCallback(OnCharacterPropertyChanged)));

        #endregion

        /// <summary>
        /// Bindings without an explicit source resolve against the DataContext, so it is set first.
        /// A character at PositionX 3, PositionY 5 lands in column 3, row 5.
        /// </summary>
        void OnCharacterChanged()
        {
            this.DataContext = Character;
            this.SetBinding(Grid.ColumnProperty, new Binding("PositionX"));
            this.SetBinding(Grid.RowProperty, new Binding("PositionY"));
        }

        static void OnCharacterPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as CharacterView).OnCharacterChanged();
        }
    }
}
