/*
 * Weapon is an equipable item whose copy and load steps defer to its base. Clone builds a new
 * Weapon and copies this one's state into it through Copy, so the clone keeps the Weapon type.
 */
using System;
using IxreDor.Models.Common;

namespace IxreDor.Models.Items.ItemTypes
{
    public class Weapon : EquipableItem
    {
        #region ICopyable<Item> Members

        public override void Copy(Item a_item)
        {
            base.Copy(a_item);
        }

        #endregion

        #region ICloneable<Item> Members

        public override Item Clone()
        {
            var weapon = new Weapon();
            weapon.Copy(this);

            return weapon;
        }

        #endregion

        #region IGameDataLoadable Members

        protected override void OnLoading(GameData.IGameDataProvider a_gameDataProvider)
        {
            base.OnLoading(a_gameDataProvider);
        }

        #endregion
    }
}
