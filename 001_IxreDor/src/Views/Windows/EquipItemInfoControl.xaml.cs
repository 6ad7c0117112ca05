using System.Windows.Controls;

namespace IxreDor.Views.Windows
{
    /// <summary>
    /// Control for showing item information
    /// </summary>
    public partial class EquipItemInfoControl : UserControl
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EquipItemInfoControl()
        {
            // Builds the rating labels declared in the markup.
            InitializeComponent();
        }
    }
}
