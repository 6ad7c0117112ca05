/*
 * Code-behind for the paper doll control, which only loads its XAML-defined layout and has no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxreDor.Models.Characters;

namespace IxreDor.Views
{
    public partial class PaperDollView : UserControl
    {
        public PaperDollView()
        {
            InitializeComponent();
        }
    }
}
