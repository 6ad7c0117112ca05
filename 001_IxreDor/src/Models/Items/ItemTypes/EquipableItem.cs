/*
 * Equipable item that loads its slot, durability, paper-doll sprite and attack and defense ranges
 * from the provider's XML, copies them between items, and exposes the sprite and layer through
 * IPaperDollComponent. Clone builds a fresh instance and fills it with Copy, which runs the base
 * copy first.
 */
using System;
using System.Xml.Linq;
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Graphics;
using IxreDor.Models.TurnSystem;
using SupplamentalCL.Silverlight.Extensions;

namespace IxreDor.Models.Items.ItemTypes
{
    public class EquipableItem : Item, IPaperDollComponent
    {
        private Sprite              _paperDollImage = null;
        private int                 _paperDollLayer = 0;
        private Equipability        _equipmentLocation = Equipability.Undefined;
        /// <summary>
        /// Modifiers start as the shared RangedStat.Empty, whose setters throw, so they are
        /// replaced with new ranges rather than edited.
        /// </summary>
        private RangedStat          _attackModifier = RangedStat.Empty;
        private RangedStat          _defenseModifier = RangedStat.Empty;
        private ReserveStat         _durability = new ReserveStat(1000);

        public EquipableItem() { }

        public RangedStat AttackModifier
        {
            get { return _attackModifier; }
            protected set
            {
                _attackModifier = value;
                RaisePropertyChanged("AttackModifier");
            }
        }
        public RangedStat DefenseModifier
        {
            get { return _defenseModifier; }
            protected set
            {
                _defenseModifier = value;
                RaisePropertyChanged("DefenseModifier");
            }
        }
        public ReserveStat Durability
        {
            get { return _durability; }
            protected set
            {
                _durability = value;
                RaisePropertyChanged("Durability");
            }
        }
        public Equipability EquipmentLocation
        {
            get { return _equipmentLocation; }
            set
            {
                _equipmentLocation = value;
                RaisePropertyChanged("EquipmentLocation");
            }
        }
        protected Sprite PaperDollImage
        {
            get { return _paperDollImage; }
            set { _paperDollImage = value; }
        }

        public override void Copy(Item a_item)
        {
            base.Copy(a_item);

            // A source that is not an EquipableItem gets only the base copy.
            EquipableItem ei = a_item as EquipableItem;
            if (ei == null) return;

            // Maximum goes first because Current is clamped to it: with this Maximum at 1000 and a
            // source at 1500 maximum and 1200 current, copying Current first would leave 1000.
            _durability.Maximum = ei._durability.Maximum;
            _durability.Current = ei._durability.Current;
            // The sprite and both RangedStat objects are shared by reference with the source,
            // while durability values go into this item's own ReserveStat.
            _paperDollImage = ei._paperDollImage;
            _paperDollLayer = ei._paperDollLayer;
            _equipmentLocation = ei._equipmentLocation;
            _attackModifier = ei._attackModifier;
            _defenseModifier = ei._defenseModifier;
        }
        public override Item Clone()
        {
            EquipableItem clone = new EquipableItem();
            clone.Copy(this);

            return clone;
        }
        protected override void OnLoading( IGameDataProvider a_gameDataProvider )
        {
            base.OnLoading(a_gameDataProvider);

            XElement xe = a_gameDataProvider.Data;

            XElement xeEquipmentType = xe.Element("equipment-type");
            if (xeEquipmentType != null)
            {
                EquipmentLocation = ((string)xeEquipmentType).ToEnum(Equipability.Undefined);
            }

            // A missing durability element falls back to 1000, and Fill then raises Current to the
            // new Maximum.
            Durability.Maximum = (int)(xe.Element("durability") ?? new XElement("durability", 1000));
            Durability.Fill();

            // A null stream from GetResource leaves the sprite with no decoded image.
            PaperDollImage = new Sprite(a_gameDataProvider.GetResource((string)xe.Element("paper-doll")));

            XElement xeAttackModifier = xe.Element("attack-modifier");
            if (xeAttackModifier != null)
            {
                // Both min and max attributes must be present, as the int cast of a missing
                // attribute throws.
                AttackModifier = new RangedStat((int)xeAttackModifier.Attribute("min"), (int)xeAttackModifier.Attribute("max"));
            }
            XElement xeDefenseModifier = xe.Element("defense-modifier");
            if (xeDefenseModifier != null)
            {
                DefenseModifier = new RangedStat((int)xeDefenseModifier.Attribute("min"), (int)xeDefenseModifier.Attribute("max"));   
            }
        }
        
        #region IPaperDollComponent Members
        /// <summary>
        /// Explicit interface members: Layer and Sprite are reachable only through an
        /// IPaperDollComponent reference.
        /// </summary>
        int IPaperDollComponent.Layer
        {
            get { return _paperDollLayer; }
        }
        Sprite IPaperDollComponent.Sprite
        {
            get { return PaperDollImage; }
        }
        #endregion
    }
}
