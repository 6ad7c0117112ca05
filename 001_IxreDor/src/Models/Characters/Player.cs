using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IxreDor.Models.GameData;
using IxreDor.Models.Items;
using IxreDor.Models.Items.ItemTypes;
using IxreDor.Models.Rooms;
using IxreDor.Models.TurnSystem;
using IxreDor.Views.Windows;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Characters
{
    /// <summary>
    /// Represents the user controlled character.
    /// </summary>
    public class Player : Character
    {
        // ItemNotFoundOnLoad
        private bool _bItemNotFoundOnLoad = false;

        // How many coins the player has.
        private int _nCoins = 0;
        // Items in the player's inventory.
        private ObservableCollection<Item> _inventory = new ObservableCollection<Item>();

        // Current head armor, or null otherwise.
        private Armor _headArmor = null;
        // Current chest armor, or null otherwise.
        private Armor _chestArmor = null;
        // Current legs armor, or null otherwise.
        private Armor _legsArmor = null;
        // Current hands armor, or null otherwise.
        private Armor _handsArmor = null;
        // Current feet armor, or null otherwise.
        private Armor _feetArmor = null;

        // Current left-hand item, or null otherwise.
        private EquipableItem _leftHandItem = null;
        // Current right-hand item, or null otherwise.
        private EquipableItem _rightHandItem = null;

        /// <summary>Creates a new Player.</summary>
        public Player()
        {
            Type = CharacterType.Player;

            // Initialization.
            OnConstructStats();
        }

        /// <summary>Gets/sets if there was an item missing when loading.</summary>
        public bool ItemNotFoundOnLoad
        {
            get { return _bItemNotFoundOnLoad; }
            set
            {
                _bItemNotFoundOnLoad = value;
                RaisePropertyChanged("ItemNotFoundOnLoad");
            }
        }

        /// <summary>Called when UpdateVisual is called.</summary>
        protected override void OnUpdateVisual()
        {
            base.OnUpdateVisual();

            // These three are raised here because Level only changes inside IncrementLevel, which
            // does not raise Level itself.
            RaisePropertyChanged("Level");
            RaisePropertyChanged("Experience");
            RaisePropertyChanged("NextLevelExperience");
        }

        /// <summary>Gets all the components that should be drawn.</summary>
        /// <returns>See summary.</returns>
        protected override IEnumerable<IPaperDollComponent> GetPaperDollComponents()
        {
            // Equipped items come before the base components in the drawing order.
            foreach (var item in GetEquippedItems())
                yield return item;

            foreach (var component in base.GetPaperDollComponents())
                yield return component;
        }

        #region Leaving A Room

        /// <summary>An event that will fire when the player goes through a door-way or up a ladder.</summary>
        public event EventHandler<ExitRoomEventArgs> ExitingRoom;
        
        /// <summary>Fires the exiting room event.</summary>
        /// <param name="a_direction">The direction the player will leave the room.</param>
        /// <returns>True, if the player will leave the room. False, other otherwise.</returns>
        private bool RaiseExitingRoomEvent(CardinalDirection a_direction)
        {
            if (ExitingRoom != null)
            {
                var args = new ExitRoomEventArgs(a_direction);
                ExitingRoom(this, args);
                // Any handler may set Cancel to keep the player in the room; with no handlers the
                // exit always proceeds.
                return !args.Cancel;
            }
            return true;
        }

        #endregion

        /// <summary>Called when the player step outside of the room.</summary>
        /// <param name="a_state">The state of the room.</param>
        /// <param name="a_cardinalDirection">The direction the player moved when attempting to leave.</param>
        /// <returns>True if the leave is allowed, false if the leave is not allowed.</returns>
        protected override bool LeaveRoom(TurnState a_state, CardinalDirection a_cardinalDirection)
        {
            switch (a_cardinalDirection)
            {
                case CardinalDirection.North:
                    // Mirrors the row across the room so the player appears on the opposite edge
                    // of the next room. Example: height 10, leaving north from row 0 puts the
                    // player at row 9. The position changes even if a handler then cancels the
                    // exit.
                    PositionY = a_state.Room.Height - PositionY - 1;
                    return RaiseExitingRoomEvent(CardinalDirection.North);
                case CardinalDirection.South:
                    PositionY = a_state.Room.Height - PositionY - 1;
                    return RaiseExitingRoomEvent(CardinalDirection.South);
                case CardinalDirection.East:
                    PositionX = a_state.Room.Width - PositionX - 1;
                    return RaiseExitingRoomEvent(CardinalDirection.East);
                case CardinalDirection.West:
                    PositionX = a_state.Room.Width - PositionX - 1;
                    return RaiseExitingRoomEvent(CardinalDirection.West);
                // Directions other than the four cardinal ones never allow leaving.
                default:
                    return false;
            }
        }

        /// <summary>Collects items there are on the specified space.</summary>
        /// <param name="a_space">The tilespace to collect items off of.</param>
        protected override void CollectItems(Tilespace a_space)
        {
            // Copied to an array first because taking an item removes it from the space's
            // collection, which would otherwise change while being walked.
            var array = a_space.Items.ToArray();
            
            // Special case: if there's a chest at the player's feet, we will want to open it.
            if (array.Length == 1 && array[0] is ItemContainer)
            {
                var window = new ItemContainerWindow { Item = array[0] as ItemContainer, Player = this };
                window.Show();
            }
            else
            {
                foreach (var item in array) // it's an array because item.Drop() would break Take() otherwise.
                    Take(item);
            }

            Game.Current.UpdateVisual();
        }

        #region Space Actions

        /// <summary>Called when the player steps up a stair.</summary>
        /// <param name="a_space">The space in question.</param>
        protected override void HitUpStair(Tilespace a_space)
        {
            if (a_space.JumpLocation != null)
                Game.Current.JumpPlayer(a_space.JumpLocation);
        }

        /// <summary>Called when the player steps down a stair.</summary>
        /// <param name="a_space">The space in question.</param>
        protected override void HitDownStair(Tilespace a_space)
        {
            if (a_space.JumpLocation != null)
                Game.Current.JumpPlayer(a_space.JumpLocation);
        }

        /// <summary>Called when the player attempts to step through a portal.</summary>
        /// <param name="a_space">The space in question.</param>
        protected override void HitPortal(Tilespace a_space)
        {
            if (a_space.JumpLocation != null)
                Game.Current.JumpPlayer(a_space.JumpLocation);
        }

        #endregion

        #region Inventory

        // The player's Inventory
        [OnConstruct]
        private void OnConstructInventory()
        {

        }

        /// <summary>Gets/sets how many coins the player has.</summary>
        public int Coins 
        {
            get { return _nCoins; }
            set 
            { 
                _nCoins = value;
                RaisePropertyChanged("Coins");
            }
        }

        /// <summary>Gets/sets the left hand item, or null otherwise.</summary>
        public EquipableItem LeftHandItem 
        {
            get { return _leftHandItem; } 
            set 
            {
                _leftHandItem = value;
                RaisePropertyChanged("LeftHandItem");
            }
        }

        /// <summary>Gets/sets the right hand item or null otherwise.</summary>
        public EquipableItem RightHandItem
        {
            get { return _rightHandItem; }
            set 
            { 
                _rightHandItem = value;
                RaisePropertyChanged("RightHandItem");
            }
        }

        /// <summary>Gets the player's inventory.</summary>
        public IEnumerable<Item> Inventory
        {
            get { return _inventory; }
        }

        /// <summary>Gets equipable items only.</summary>
        public IEnumerable<EquipableItem> EquipableItems
        {
            get { return _inventory.OfType<EquipableItem>(); }
        }

        /// <summary>Gets/sets the armor a player is wearing on their head, or null otherwise.</summary>
        public Armor HeadArmor 
        {
            get { return _headArmor; }
            set 
            {
                _headArmor = value;
                RaisePropertyChanged("HeadArmor");
            }
        }
        
        /// <summary>Gets/sets the armor a player is wearing on their chest, or null otherwise.</summary>
        public Armor ChestArmor
        {
            get { return _chestArmor; }
            set
            {
                _chestArmor = value;
                RaisePropertyChanged("ChestArmor");
            }
        }

        /// <summary>Gets/sets the armor a player is wearing on their legs, or null otherwise.</summary>
        public Armor LegsArmor
        {
            get { return _legsArmor; }
            set
            {
                _legsArmor = value;
                RaisePropertyChanged("LegsArmor");
            }
        }
        
        /// <summary>Gets/sets the armor a player is wearing on their hands, or null otherwise.</summary>
        public Armor HandsArmor
        {
            get { return _handsArmor; }
            set
            {
                _handsArmor = value;
                RaisePropertyChanged("HandsArmor");
            }
        }

        /// <summary>Gets/sets the armor a player is wearing on their feet, or null otherwise.</summary>
        public Armor FeetArmor
        {
            get { return _feetArmor; }
            set
            {
                _feetArmor = value;
                RaisePropertyChanged("FeetArmor");
            }
        }

        /// <summary>Takes a specified item into your inventory.</summary>
        /// <param name="a_item"></param>
        public void Take(Item a_item)
        {
            // Items are merged by Name, not by identity: a second item with the same name only
            // raises the stored quantity, and a clone is stored for a new name so the inventory
            // does not share the instance left on the floor.
            if (a_item.Take(this))
            {
                // If there exists an item of this type in the inventory, then
                // we add the quantity dropped on the floor, to the item in 
                // the inventory.
                var invItem = _inventory.Where(item => item.Name == a_item.Name).FirstOrDefault();
                if (invItem != null)
                    invItem.InventoryQuantity += a_item.InventoryQuantity;
                else
                    _inventory.Add(a_item.Clone());
            }
            // The item is removed from the space whether or not its own Take accepted it.
            a_item.Remove();
        }

        /// <summary>Equips the specified item.</summary>
        /// <param name="a_item">The item to equip.</param>
        public void Equip(EquipableItem a_item)
        {
            // Armor slots take the item through an "as Armor" cast, so an item marked for an armor
            // slot that is not Armor leaves that slot null.
            switch (a_item.EquipmentLocation)
            {
                case Equipability.Head:
                    HeadArmor = a_item as Armor;
                    break;
                case Equipability.Chest:
                    ChestArmor = a_item as Armor;
                    break;
                case Equipability.Legs:
                    LegsArmor = a_item as Armor;
                    break;
                case Equipability.Hands:
                    HandsArmor = a_item as Armor;
                    break;
                case Equipability.Feet:
                    FeetArmor = a_item as Armor;
                    break;
                case Equipability.LeftHandHeld:
                    LeftHandItem = a_item;
                    break;
                case Equipability.RightHandHeld:
                    RightHandItem = a_item;
                    break;
                // A two-handed item fills both hand slots with the same instance; IsEquipped
                // therefore checks only the left hand for it.
                case Equipability.BothHandHeld:
                    LeftHandItem = a_item;
                    RightHandItem = a_item;
                    break;
            }

            // Equip and the item overload of Unequip refresh the paper doll; the location overload
            // of Unequip only raises the property change.
            RaisePropertyChanged("PaperDoll");
            this.PaperDoll.Refresh();
        }

        /// <summary>Checks to see if the specified item is equipped.</summary>
        /// <param name="a_item">The item to check.</param>
        /// <returns>True if equipped, false otherwise.</returns>
        public bool IsEquipped(EquipableItem a_item)
        {
            switch (a_item.EquipmentLocation)
            {
                case Equipability.Head:
                    return HeadArmor == a_item;
                case Equipability.Chest:
                    return ChestArmor == a_item;
                case Equipability.Legs:
                    return LegsArmor == a_item;
                case Equipability.Hands:
                    return HandsArmor == a_item;
                case Equipability.Feet:
                    return FeetArmor == a_item;
                case Equipability.LeftHandHeld:
                    return LeftHandItem == a_item;
                case Equipability.RightHandHeld:
                    return RightHandItem == a_item;
                case Equipability.BothHandHeld:
                    return LeftHandItem == a_item;
            }

            return false;
        }

        /// <summary>Unequips the item on the specified location.</summary>
        /// <param name="a_location">The location to unequip.</param>
        public void Unequip(Equipability a_location)
        {
            switch (a_location)
            {
                case Equipability.Head:
                    HeadArmor = null;
                    break;
                case Equipability.Chest:
                    ChestArmor = null;
                    break;
                case Equipability.Legs:
                    LegsArmor = null;
                    break;
                case Equipability.Hands:
                    HandsArmor = null;
                    break;
                case Equipability.Feet:
                    FeetArmor = null;
                    break;
                case Equipability.LeftHandHeld:
                    LeftHandItem = null;
                    break;
                case Equipability.RightHandHeld:
                    RightHandItem = null;
                    break;
                case Equipability.BothHandHeld:
                    LeftHandItem = null;
                    RightHandItem = null;
                    break;
            }

            RaisePropertyChanged("PaperDoll");
        }

        /// <summary>Unequips the specified item.</summary>
        /// <param name="a_item">The equipmable item.</param>
        public void Unequip(EquipableItem a_item)
        {
            // Each slot is checked separately so a two-handed item is cleared from both hands. A
            // null argument clears every slot that is already empty, which changes nothing.
            if (a_item == HeadArmor) HeadArmor = null;
            if (a_item == ChestArmor) ChestArmor = null;
            if (a_item == LegsArmor) LegsArmor = null;
            if (a_item == HandsArmor) HandsArmor = null;
            if (a_item == FeetArmor) FeetArmor = null;
            if (a_item == LeftHandItem) LeftHandItem = null;
            if (a_item == RightHandItem) RightHandItem = null;

            this.PaperDoll.Refresh();
        }

        /// <summary>Drops the specified item.</summary>
        /// <param name="a_item">The item that's being tossed.</param>
        public void Toss(Item a_item)
        {
            // A non-equipable item becomes null here, which leaves equipped slots untouched
            // because occupied slots never equal null.
            Unequip(a_item as EquipableItem);
            _inventory.Remove(a_item);
            RaisePropertyChanged("EquipableItems");
        }

        /// <summary>Gets all equipped items from the player.</summary>
        /// <returns>See summary.</returns>
        protected IEnumerable<EquipableItem> GetEquippedItems()
        {
            if (HeadArmor != null)
                yield return HeadArmor;

            if (ChestArmor != null)
                yield return ChestArmor;

            if (LegsArmor != null)
                yield return LegsArmor;

            if (HandsArmor != null)
                yield return HandsArmor;

            if (FeetArmor != null)
                yield return FeetArmor;

            if (LeftHandItem != null)
                yield return LeftHandItem;

            if (RightHandItem != null)
                yield return RightHandItem;
        }

        #endregion

        #region Binary Conversions

        /// <summary>Gets a scalar of the player's binary structure.</summary>
        /// <returns>See summary.</returns>
        public override SupplamentalCL.Utilities.BitDictionary GetBinary()
        {
            var result = base.GetBinary();
            result.SetValue("Experience", Experience);
            result.SetValue("NextLevelExperience", NextLevelExperience);
            result.SetValue("Coins", Coins);
            // The count is written before the entries so that loading knows how many "Inventory.N"
            // dictionaries to read; entry keys run from 0 to Count-1.
            result.SetValue("Inventory.Count", _inventory.Count);

            int index = 0;
            foreach (var item in _inventory)
            {
                var itemDict = item.GetBinary();
                itemDict.SetValue("ID", item.ID);
                if (item is EquipableItem)
                {
                    var equipable = item as EquipableItem;
                    itemDict.SetValue("IsEquipped", IsEquipped(equipable));
                    itemDict.SetValue("Durability", equipable.Durability.Current);
                }
                else
                {
                    itemDict.SetValue("IsEquipped", false);
                }
                // CoinValue is always written as 0, so an item that cannot be recreated on load
                // refunds nothing, though ItemNotFoundOnLoad is still set.
                itemDict.SetValue("CoinValue", 0);
                result.SetDictionary("Inventory." + index++, itemDict);
            }

            return result;
        }

        /// <summary>Consumes the data for the current object from a scalar bit dictionary.</summary>
        /// <param name="a_bitDictionary">a_bitDictionary.</param>
        /// <param name="a_readContext">The context that generated the item.</param>
        public override void ConsumeBinary(SupplamentalCL.Utilities.BitDictionary a_bitDictionary, GameStreamContext a_readContext)
        {
            base.ConsumeBinary(a_bitDictionary, a_readContext);

            // Coins are set from the save before the loop, since refunds for missing items add to
            // this value.
            Experience = a_bitDictionary.GetIntValue("Experience");
            NextLevelExperience = a_bitDictionary.GetIntValue("NextLevelExperience");
            Coins = a_bitDictionary.GetIntValue("Coins");

            var count = a_bitDictionary.GetIntValue("Inventory.Count");

            for (int ii = 0; ii < count; ii++)
            {
                var itemDict = a_bitDictionary.GetDictionary("Inventory." + ii);
                // An unknown ID yields null here; the entry is skipped and refunded as coins
                // instead of failing the whole load.
                var item = a_readContext.CreateObject(itemDict.GetStringValue("ID")) as Item;
                if (item == null)
                {
                    Coins += itemDict.GetIntValue("CoinValue");
                    ItemNotFoundOnLoad = true;
                }
                else
                {
                    item.ConsumeBinary(itemDict, a_readContext);
                    _inventory.Add(item);

                    var ei = item as EquipableItem;
                    if (ei != null)
                    {
                        // Equipping happens before the durability is restored; the durability
                        // defaults to the item's own value when the key is absent, as it is for
                        // non-equipable saves.
                        if (itemDict.GetBoolValue("IsEquipped", false))
                            Equip(ei);

                        ei.Durability.Current = itemDict.GetIntValue("Durability", ei.Durability.Current);
                    }
                }
            }
        }

        #endregion

        #region Stats

        private int _nExperience = 0;
        private int _nNextLevelExperience = 0;

        [OnConstruct]
        private void OnConstructStats()
        {
            // Level starts at 0 so that the single increment below lands on level 1 and sets the
            // first threshold from it.
            Level = 0;
            IncrementLevel();
        }


        /// <summary>Gets/sets the amount of experience the player has.</summary>
        public int Experience 
        {
            get { return _nExperience; }
            private set 
            {
                _nExperience = value; 
                RaisePropertyChanged("Experience"); 
            }
        }

        /// <summary>Gets/sets the amount of experience the player needs before they level up.</summary>
        public int NextLevelExperience 
        { 
            get { return _nNextLevelExperience; } 
            private set
            { 
                _nNextLevelExperience = value;
                RaisePropertyChanged("NextLevelExperience");
            }
        }

        /// <summary>Registers a win.  This will also handle experience and item drops.</summary>
        /// <param name="a_opponent">The enemy.</param>
        /// <param name="a_winning">The item dropped by the enemy that was killed.</param>
        public override void RegisterWin(IStats a_opponent, Winnings a_winning)
        {
            // calculate experience and add it to player.
            double experience = (Math.Pow(Level + 1, 3) - Math.Pow(Level, 3)) * 1.5;
            // Reward is the cube gap between this level and the next, times 1.5, scaled by
            // opponent level over player level. Example: player level 2, opponent level 3: (27 -
            // 8) * 1.5 = 28.5, times 3/2 = 42.75, rounded up to 43. Level is at least 1 after
            // construction, so the division is not by zero.
            var playerExperience = experience * (a_opponent.Level / (double)Level);
            Experience += (int)Math.Ceiling(playerExperience);
            // The message shows the unrounded value, so it can differ from the amount actually
            // added (42.75 shown, 43 added).
            Game.Current.WriteMessage(GameMessageType.PlayerInformation, "{0} has gained a {1} experience!", Name, playerExperience);
            
            // handle item drops
            Coins += a_winning.Coins;
            Game.Current.WriteMessage(GameMessageType.PlayerInformation, "{0} has gained {1} gold coins!", Name, a_winning.Coins);

            // level check
            if (Experience >= NextLevelExperience)
            {
                Game.Current.WriteMessage(GameMessageType.PlayerInformation, "{0} has gained a level and is now at level {1}!", Name, Level + 1);
                IncrementLevel();
            }

            // Every win writes a save, so the level, experience and coin changes above are
            // persisted at once.
            Game.Current.SavePlayer("Save");
        }

        // Increments the level counter.
        private void IncrementLevel()
        {
            Level++;

            // Threshold is the cumulative experience to reach the next level, 15 * (Level+1)^3.
            // Example: at level 1 it is 15 * 8 = 120; at level 2 it is 15 * 27 = 405. Experience
            // is never reset on level-up, so the thresholds compare against a running total.
            NextLevelExperience = (int)Math.Round(Math.Pow(Level + 1, 3) * 15);
        }

        /// <summary>Rests the player completely.</summary>
        public override void Rest()
        {
            base.Rest(); // this takes care of everything for now.
        }

        #endregion

        #region Original Attack/Defense Bonuses

        /// <summary>Gets an attack modifier based on equipment.</summary>
        /// <returns>See summary.</returns>
        protected override RangedStat GetAdditionalAttack()
        {
            var equippedItems = GetEquippedItems();

            var equippedWeapons = from item in equippedItems
                                  where item is Weapon
                                  select item as Weapon;

            // Aggregate with no seed throws on an empty sequence, so the no-weapon case returns
            // the empty stat first.
            if (!equippedWeapons.Any())
                return RangedStat.Empty;

            var bonuses = from weapon in equippedWeapons
                          select weapon.AttackModifier;

            // A two-handed weapon occupies both hands and is yielded twice, so its modifier is
            // added twice.
            return bonuses.Aggregate((first, second) => first + second);
        }

        /// <summary>Gets a defense modifier based on equipment.</summary>
        /// <returns>See summary.</returns>
        protected override RangedStat GetAdditionalDefense()
        {
            var equippedItems = GetEquippedItems();

            var equippedArmors = from item in equippedItems
                                 where item is Armor
                                 select item as Armor;

            // Guard for the same reason as with weapons: Aggregate needs at least one element.
            if (!equippedArmors.Any())
                return RangedStat.Empty;

            var bonuses = from armor in equippedArmors
                          select armor.DefenseModifier;

            return bonuses.Aggregate((first, second) => first + second);
        }

        #endregion

        #region Durability Handling

        /// <summary>Called when you defended against an attack.</summary>
        /// <param name="a_nDamage">How much damage you took.</param>
        /// <param name="a_other">The attacking character.</param>
        public override void RegisterDefence(int a_nDamage, Character a_other)
        {
            base.RegisterDefence(a_nDamage, a_other);

            var equippedArmors = from item in GetEquippedItems().Where(item => item is Armor)
                                 select item as Armor;

            // Materialized because breaking a piece unequips it, which would change the lazily
            // evaluated equipped-item sequence during the walk. Every equipped armor piece loses
            // one point per defence, whatever the damage taken.
            foreach (var armor in equippedArmors.ToArray())
            {
                armor.Durability.Current--;

                if (armor.Durability.IsEmpty)
                {
                    // A broken piece is unequipped and then removed from the inventory, so it is
                    // not saved again.
                    Unequip(armor);
                    Toss(armor);
                    Game.Current.WriteMessage(GameMessageType.Loss, "Player's {0} has broken.", armor.Name);
                }                
            }
        }

        /// <summary>Called when you attacked an enemy.</summary>
        /// <param name="a_nDamage">How much damage you did.</param>
        /// <param name="a_other">The enemy you attacked.</param>
        public override void RegisterAttack(int a_nDamage, Character a_other)
        {
            base.RegisterAttack(a_nDamage, a_other);

            var equippedWeapons = from item in GetEquippedItems().Where(item => item is Weapon)
                                  select item as Weapon;
            
            // Materialized for the same reason as the armor loop; every equipped weapon loses one
            // point per attack, and a two-handed weapon appears twice in the equipped items, so it
            // loses two, unless the first point already broke it.
            foreach (var weapon in equippedWeapons.ToArray().Where(equipped => !equipped.Durability.IsEmpty))
            {
                weapon.Durability.Current--;

                if (weapon.Durability.IsEmpty)
                {
                    Unequip(weapon);
                    Toss(weapon);
                    Game.Current.WriteMessage(GameMessageType.Loss, "Player's {0} has broken.", weapon.Name);
                }
            }
        }

        #endregion

        #region Archived Methods

        /// <summary>Calculates the amount of experience a player can obtain by killing a specified target.</summary>
        /// <param name="a_opponent">The enemy in question.</param>
        /// <returns>The amount of experience the player gets for killing the enemy.</returns>
        private int CalculateExperienceGain(IStats a_opponent)
        {
            double baseXPOfPlayer = 35;
            double multiplier = (double)a_opponent.Level / Level;
            double xpFactor = 1; // XP gain

            // With 35 base, opponent level 3 and player level 2: (35 + 9) / 4 * 1.5 = 16.5,
            // rounded up to 17.
            double dXPForOpponent = (baseXPOfPlayer + a_opponent.Level * a_opponent.Level * xpFactor) / 4 * multiplier;
            
            return (int)Math.Ceiling(dXPForOpponent);
        }
        #endregion
    }
}
