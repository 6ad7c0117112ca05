/*
 * An item that carries a Map; taking it sets that map's HasBeenMapped flag and returns false, like
 * Coins.
 */
using IxreDor.Models.Characters;
using IxreDor.Models.Maps;

namespace IxreDor.Models.Items.ItemTypes
{
    public class PaperMap:Item
    {
        private Map _map = null;

        public Map Map
        {
            get
            {
                return _map;
            }
            set
            {
                _map = value;
                RaisePropertyChanged("Map");
            }
        }

        public override bool Take(Player a_player)
        {
            // A paper map with no map set does nothing when taken.
            if (_map != null) _map.HasBeenMapped = true;
            return false;
        }

        public override void Copy(Item a_item)
        {
            base.Copy(a_item);
            PaperMap paperMap = a_item as PaperMap;
            if (paperMap == null) return;
            // The Map reference is shared, not cloned, so copies reveal the same map.
            _map = paperMap._map;
        }

        public override Item Clone()
        {
            PaperMap paperMap = new PaperMap();
            paperMap.Copy(this);
            return paperMap;
        }
    }
}
