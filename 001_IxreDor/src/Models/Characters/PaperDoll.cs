/*
 * Layers a character's sprites for data binding: a base sprite plus components from the
 * PaperDollComponents collection and an optional factory, exposed together through AllSprites.
 * Each change to the collection, the factory or Facing raises a change notice for AllSprites. Each
 * read of AllSprites rebuilds the list and pushes the current facing onto every sprite in it.
 */
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using SupplamentalCL.Silverlight;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Linq;

using IxreDor.Models.Graphics;

namespace IxreDor.Models.Characters
{
    public class PaperDoll : BindableBase
    {
        Factory<IEnumerable<IPaperDollComponent>> _paperDollComponentsFactory;
        /// <summary>
        /// Starts as West; sprites pick this value up when AllSprites is read or BaseSprite is set.
        /// </summary>
        FacingDirection _facing = FacingDirection.West;
        Sprite _baseSprite = null;

        ObservableCollection<IPaperDollComponent> _paperDollComponents = new ObservableCollection<IPaperDollComponent>();

        public PaperDoll()
        {
            _paperDollComponents.CollectionChanged += OnPaperDollCollectionsCollectionChanged;
        }

        public Sprite BaseSprite
        {
            get { return _baseSprite; }
            set
            {
                _baseSprite = value;
                RaisePropertyChanged("BaseSprite");
                _baseSprite.Facing = Facing;
            }
        }

        public ObservableCollection<IPaperDollComponent> PaperDollComponents
        {
            get
            {
                return _paperDollComponents;
            }
        }

        /// <summary>
        /// Built fresh on each read: the base sprite comes first, then all components sorted by
        /// Layer, and the factory's Create is called again every time. OrderBy keeps equal layers
        /// in input order, so collection items come before factory items. For example, collection
        /// layers 2 and 0 with a factory layer 1 give the base sprite, then 0, 1, 2.
        /// </summary>
        public IEnumerable<Sprite> AllSprites
        {
            get
            {
                List<Sprite> retVal = new List<Sprite>();
                // add base sprite first, once it has been assigned
                if (_baseSprite != null) retVal.Add(_baseSprite);

                List<IPaperDollComponent> components = new List<IPaperDollComponent>();
                components.AddRange(PaperDollComponents);

                // add any components provided by a factory
                if(PaperDollComponentFactory != null)
                    components.AddRange(PaperDollComponentFactory.Create());

                // extract the sprites in sorted order
                IEnumerable<Sprite> sprites = components.OrderBy(component => component.Layer).Select( component => component.Sprite);

                retVal.AddRange(sprites);
                retVal.Do(i =>
                {
                    i.Facing = Facing;
                });

                return retVal.AsReadOnly();
            }
        }

        public FacingDirection Facing
        {
            get
            {
                return _facing;
            }
            set
            {
                // Only a real change raises notices; AllSprites is then re-read, and its getter
                // copies the new facing onto each sprite.
                if (_facing != value)
                {
                    _facing = value;
                    RaisePropertyChanged("Facing");
                    OnFacingChanged();
                }
            }
        }

        public SupplamentalCL.Silverlight.Factory<IEnumerable<IPaperDollComponent>> PaperDollComponentFactory
        {
            get
            {
                return _paperDollComponentsFactory;
            }
            set
            {
                _paperDollComponentsFactory = value;
                RaisePropertyChanged("PaperDollComponentFactory");
                RaisePropertyChanged("AllSprites");
            }
        }

        /// <summary>
        /// Raises the same notices as assigning the factory, so bindings read AllSprites again and
        /// the factory builds a fresh set of components.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged("PaperDollComponentFactory");
            RaisePropertyChanged("AllSprites");
        }

        void OnPaperDollCollectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("AllSprites");
        }

        void OnFacingChanged()
        {
            RaisePropertyChanged("AllSprites");
        }
    }
}
