/*
 * A generic item factory that builds a TItem with its parameterless constructor and then fills it
 * from the provider's data via Load.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Items.Factory
{
    public class ItemFactory<TItem>:GameObjectFactory<TItem>
            where TItem : Item, new()
    {
        public override TItem Create(IGameDataProvider a_gameDataProvider)
        {
            TItem item = new TItem();
            item.Load(a_gameDataProvider);
            return item;
        }
    }
}
