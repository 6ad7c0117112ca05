/*
 * A game item that can lie in a room or be held elsewhere. It loads its id, name and image name
 * from a game data provider, builds its sprite lazily, and sets its opacity and blur by whether it
 * is in view, has been seen or has been removed. Load must run before Image is read, because the
 * sprite stream comes from the stored provider. Subclasses change Take and Use and extend Copy,
 * Clone and OnLoading; Clone makes a fresh instance and Copy moves the fields across.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IxreDor.Models.Characters;
using IxreDor.Models.GameData;
using IxreDor.Models.Graphics;
using IxreDor.Models.Rooms;
using SupplamentalCL.Silverlight.Interfaces;

namespace IxreDor.Models.Items
{
    using System.Diagnostics;
    using SupplamentalCL.Silverlight.Linq;

    [DebuggerDisplay("{Name} ({InventoryQuantity})")]
    public class Item:GameVisual, IPositional, IWeighted
    {
        private string _strID = "";
    	/// <summary>
    	/// Set by Load or Copy; Image needs it to fetch the sprite resource.
    	/// </summary>
    	private IGameDataProvider _gameDataProvider = null;
        private int _nInventoryQuantity = 1;
        private Room _room = null;
        private int _nPositionX = 0;
        private int _nPositionY = 0;
        private string _strName = "";
        private string _strImageName = "";
        private Sprite _image = null;
        /// <summary>
        /// Weight exposed through IWeighted; defaults to 1.0.
        /// </summary>
        private double _dFrequency = 1.0;
        private bool _bHasBeenSeen = false;
        /// <summary>
        /// Set only by Remove; it suppresses the faint mapped-room hint in GetOpacity.
        /// </summary>
        private bool _bHasBeenRemoved = false;

        public string ID
        {
            get
            {
                return _strID;
            }
            set
            {
                _strID = value;
                RaisePropertyChanged("ID");
            }
        }

        public int InventoryQuantity
        {
            get
            {
                return _nInventoryQuantity;
            }
            set
            {
                _nInventoryQuantity = value;
                RaisePropertyChanged("InventoryQuantity");
            }
        }

        public Room Room
        {
            get
            {
                return _room;
            }

            set
            {
                _room = value;
                RaisePropertyChanged("Room");
            }
        }

        public int PositionX
        {
            get
            {
                return _nPositionX;
            }
            set
            {
                _nPositionX = value;
                RaisePropertyChanged("PositionX");
            }
        }

        public int PositionY
        {
            get
            {
                return _nPositionY;
            }
            set
            {
                _nPositionY = value;
                RaisePropertyChanged("PositionY");
            }
        }

        public virtual string Name
        {
            get
            {
                return _strName;
            }
            set
            {
                _strName = value;
                RaisePropertyChanged("Name");
            }
        }

        public double Frequency
        {
            get
            {
                return _dFrequency;
            }
            set
            {
                _dFrequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        public Sprite Image
        {
            get
            {
                // Built on first read from the resource named by the image element, then reused;
                // Copy shares the same sprite between clones.
                if(_image == null) _image = new Sprite(_gameDataProvider.GetResource(_strImageName));
                return _image;
            }
        }

        /// <summary>
        /// Explicit interface member, so weighted selection sees Frequency as the weight.
        /// </summary>
        double IWeighted.Weight
        {
            get
            {
                return Frequency;
            }
        }

        /// <summary>
        /// The default returns true; Coins and PaperMap apply their effect and return false.
        /// </summary>
        public virtual bool Take(Player a_player)
        {
            return true;
        }

        public virtual void Use(Character a_target)
        {
        }

        public override bool InFieldOfView
        {
            get
            {
                // With no room, the item always counts as in view.
                if (Room == null) return true;
                return base.InFieldOfView;
            }
            set
            {
                // Only a real change raises the event and can mark the item as seen.
                if (base.InFieldOfView != value)
                {
                    base.InFieldOfView = value;
                    RaisePropertyChanged("InFieldOfView");

                    // An item remembers when it has been seen
                    if (base.InFieldOfView) _bHasBeenSeen = true;
                }
            }
        }

        public bool HasBeenSeen
        {
            get
            {
                return _bHasBeenSeen;
            }
        }

        /// <summary>
        /// Opacity steps down from 1.0 in view, to 0.4 once seen, to 0.2 if its room has been
        /// mapped and the item was not removed, and otherwise 0.0. For example, an unseen item in a
        /// mapped room shows at 0.2.
        /// </summary>
        protected override double GetOpacity()
        {
            if (InFieldOfView) return 1.0;
            if (_bHasBeenSeen) return 0.4;
            if (Room != null && Room.HasBeenMapped && !_bHasBeenRemoved) return 0.2;
            return 0.0;
        }

        protected override double GetBlur()
        {
            // Items never seen are drawn with blur 10; seen or visible ones are sharp.
            if (InFieldOfView || _bHasBeenSeen) return 0;
            return 10;
        }

        /// <summary>
        /// Copies identity, provider, position, name, image and frequency; room, quantity and the
        /// seen and removed flags are not copied, so a clone keeps its defaults for them.
        /// </summary>
        public virtual void Copy(Item a_item)
        {
            _strID = a_item._strID;
            _gameDataProvider = a_item._gameDataProvider;
            _nPositionX = a_item._nPositionX;
            _nPositionY = a_item._nPositionY;
            _strName = a_item._strName;
            _strImageName = a_item._strImageName;
            _image = a_item._image;
            _dFrequency = a_item._dFrequency;
        }

        public virtual Item Clone()
        {
            // Always builds a plain Item; subclasses override Clone to keep their own type.
            Item item = new Item();
            item.Copy(this);
            return item;
        }

        public virtual void Remove()
        {
            if (Room == null) return; // Cannot remove items from the inventory yet

            // Remove the item from the room
            _bHasBeenSeen = false;
            // Order matters: seen is cleared first, and setting view to false cannot set it again,
            // so together with the removed flag GetOpacity yields 0.0.
            InFieldOfView = false;
            _bHasBeenRemoved = true;
            Room.Items.Remove(this);
        }
        
        /// <summary>
        /// Missing id or name attributes or a missing image element become null. OnLoading runs
        /// last, so subclasses see the base fields already set.
        /// </summary>
        public override void Load(IGameDataProvider a_gameDataProvider)
        {
            _gameDataProvider = a_gameDataProvider;
			XElement xItem = a_gameDataProvider.Data;
            ID = (string)xItem.Attribute("id");
            Name = (string)xItem.Attribute("name");
            _strImageName = (string)xItem.Element("image");
            OnLoading(a_gameDataProvider);
        }

        /// <summary>
        /// Empty hook for subclasses that read extra data.
        /// </summary>
        protected virtual void OnLoading(IGameDataProvider a_gamepartDefinition)
        {
        }
    }
}
