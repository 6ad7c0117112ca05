using IxreDor.Models.Characters;

namespace IxreDor.Models.Items.ItemTypes
{
    /// <summary>
    ///     Coins item. Coins add some value to the player when taken.
    /// </summary>
    public class Coins:Item
    {
        private int _nCount = 0;

        /// <summary>
        /// The display name is always derived from Count, and a stored name is ignored by the
        /// getter.
        /// </summary>
        public override string Name
        {
            get
            {
                return string.Format("{0} coins", Count);
            }
            set
            {
                base.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        ///     Gets or sets the number of coins in the pile.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return _nCount;
            }
            set
            {
                _nCount = value;
                RaisePropertyChanged("Count");
            }
        }

        /// <summary>
        /// Adds the pile to the player's coins. False means the pile is not taken as an item.
        /// </summary>
        public override bool Take(Player a_player)
        {
            a_player.Coins += _nCount;
            return false;
        }

        public override void Copy(Item a_item)
        {
            base.Copy(a_item);
            Coins coins = a_item as Coins;
            if (coins == null) return;
            // Copying from something that is not Coins leaves the count unchanged.
            _nCount = coins._nCount;
        }

        public override Item Clone()
        {
            Coins coins = new Coins();
            coins.Copy(this);
            return coins;
        }
    }
}
