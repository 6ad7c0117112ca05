/*
 * Equipable item with no state of its own; Copy and OnLoading defer to the base, and Clone creates
 * an Armor so copies keep this type.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Items.ItemTypes
{
    public class Armor : EquipableItem
    {
        public override void Copy(Item a_item)
        {
            base.Copy(a_item);
        }
        public override Item Clone()
        {
            Armor clone = new Armor();
            clone.Copy(this);

            return clone;
        }
        protected override void OnLoading( IGameDataProvider a_gamepartDefinition )
        {
            base.OnLoading(a_gamepartDefinition);
        }
    }
}
