/*
 * The main game view, which opens an equipment window for the current player when E is pressed or
 * when the equip button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using IxreDor.Models;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Items;
using IxreDor.Models.Rooms;
using IxreDor.Models.Tiles;
using SupplamentalCL.Silverlight.Extensions;
using IxreDor.Models.Characters;
using IxreDor.Views.Windows;
using IxreDor.Models.Graphics;

namespace IxreDor.Views
{
	public partial class GameView : UserControl
	{
		public GameView()
		{
			// Required to initialize variables
			InitializeComponent();
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
			{
				case Key.E:
					ShowEquipment();
					break;
			}
            // Base key handling runs for every key, including E after the equipment window has
            // been opened.
            base.OnKeyDown(e);
        }

        void OnEquipButtonClick(object sender, RoutedEventArgs e)
        {
            ShowEquipment();
        }

        void ShowEquipment()
        {
            // A new window is created and given the current player on each request.
            EquipWindow window = new EquipWindow();
            window.Player = Game.Current.Player;
            window.Show();
        }
	}
}
