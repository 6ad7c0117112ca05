/*
 * Loads item definitions from embedded assembly resources and turns them into named or random Item
 * objects. SearchAssembly must run first. It reads each resource whose name contains
 * Items.gamedata and stamps ID, name, type name, frequency and runtime Type onto each provider's
 * metadata. It then keeps the providers and registers the catalog with GameObjectContainer. The
 * create methods filter those providers, pick one by ID, uniformly or weighted by frequency, and
 * hand it to GameObjectContainer.CreateObject, which relies on the factories registered in the
 * static constructor.
 */
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Items.Factory;
using IxreDor.Models.Items.ItemTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Items
{
   public class ItemCatalog : IGameDataCatalog
   {
      /// <summary>
      /// Runs once before the catalog is first used, so GameObjectContainer has a factory for each
      /// of the six item types before any provider is turned into an object.
      /// </summary>
      static ItemCatalog()
      {
         GameObjectContainer.RegisterFactory<Item>(new ItemFactory<Item>());
         GameObjectContainer.RegisterFactory<Coins>(new ItemFactory<Coins>());
         GameObjectContainer.RegisterFactory<Armor>(new ItemFactory<Armor>());
         GameObjectContainer.RegisterFactory<Weapon>(new ItemFactory<Weapon>());
            GameObjectContainer.RegisterFactory<ItemContainer>(new ItemFactory<ItemContainer>());
            GameObjectContainer.RegisterFactory<PaperMap>(new ItemFactory<PaperMap>());
      }

      public void SearchAssembly(Assembly a_assembly)
      {
         var resourceNames = a_assembly.GetManifestResourceNames();

         // This is a plain substring match, so a resource whose name contains Items.gamedata
         // anywhere is loaded.
         var gameDataResourceNames = resourceNames.Where(strResourceName => strResourceName.Contains("Items.gamedata"));

         // One resource can yield several providers, and the result selector drops the resource
         // name. ToArray fixes the set, so the metadata written below lands on the same provider
         // objects that are stored, rather than on ones built by re-running the deferred query.
         var gameDataProviders =
             gameDataResourceNames.SelectMany(strResourceName => AssemblyGameDataProvider
                                                   .FromAssemblyResource(a_assembly, strResourceName),
                                              (strResourceName, gameDataProvider) => gameDataProvider)
                                  .ToArray();

         foreach (var gameDataProvider in gameDataProviders)
         {
            var data = gameDataProvider.Data;

            // The explicit string cast on a missing attribute gives null, so an entry without id,
            // name or type stores null for that value.
            var strID = (string)data.Attribute("id");
            var strName = (string)data.Attribute("name");
            var strType = (string)data.Attribute("type");

            gameDataProvider.Metadata.SetValue("ID", strID);
            gameDataProvider.Metadata.SetValue("Name", strName);
            gameDataProvider.Metadata.SetValue("TypeName", strType);
            gameDataProvider.Metadata.SetValue("ItemFrequency", new ItemFrequency(data.Element("frequency")));
            // Type.GetType with a name that is not assembly-qualified only finds types in the
            // calling assembly or mscorlib. Otherwise Type is null, and the entry falls outside
            // the droppable filters used below.
            gameDataProvider.Metadata.Type = Type.GetType(strType);
         }
         // Providers accumulate across calls, so searching two assemblies keeps both sets.
         _itemDataProviders.AddRange(gameDataProviders);

         GameObjectContainer.RegisterCatalog(this);


      }

      public TItem CreateItem<TItem>(string a_strID) where TItem : Item
      {
         // With duplicate IDs the first provider added wins. If the created object is not a TItem,
         // the as cast returns null rather than throwing.
         var gameDataProvider = _itemDataProviders
                                   .Where(qGameDataProvider => qGameDataProvider.ID == a_strID)
                                   .FirstOrDefault();
         if (gameDataProvider == null) throw new InvalidOperationException("## ItemCatalog.CreateItem: Given ID Does not exist in this catalog!");

         return GameObjectContainer.CreateObject(gameDataProvider) as TItem; 
      }

      public TItem CreateRandom<TItem>(RandomItemContext a_context = RandomItemContext.General) where TItem : Item
      {
         // The match is on the exact full name, so a request for Item picks only entries whose
         // TypeName equals Item's full name and not Weapon or Armor entries.
         var strTypeName = typeof(TItem).FullName;

         var dataProviders = _itemDataProviders
                                .Where(gameDataProvider => gameDataProvider.TypeName == strTypeName);

         // When no provider has that type, the result is null instead of an exception, unlike
         // CreateItem.
         if (!dataProviders.Any()) return null;

         IGameDataProvider itemDataProvider = null;

         // General ignores frequencies. The other contexts weight each provider by the selector's
         // value, and providers without frequency data get weight 0.
         switch (a_context)
         {
            case RandomItemContext.General:
               itemDataProvider = dataProviders.PickRandom(Randomizer.Current);
               break;
            case RandomItemContext.Find:
               itemDataProvider = dataProviders.PickWeighted(SelectFindFrequency, Randomizer.Current);
               break;
            case RandomItemContext.Win:
               itemDataProvider = dataProviders.PickWeighted(SelectWinFrequency, Randomizer.Current);
               break;
            case RandomItemContext.Shop:
               itemDataProvider = dataProviders.PickWeighted(SelectShopFrequency, Randomizer.Current);
               break;
         }

         return GameObjectContainer.CreateObject(itemDataProvider) as TItem; 
      }

      public PaperMap CreatePaperMap(Maps.Map a_map)
      {
         var paperMap = CreateRandom<PaperMap>();
         paperMap.Map = a_map;
         return paperMap;
      }

      public ItemContainer CreateItemContainer()
      {
         var itemContainer = CreateRandom<ItemContainer>();
         var coins = CreateRandom<Coins>();

         // The arguments read as value, weight pairs: 1 item with weight 8, 2 with weight 2 and 3
         // with weight 1, so one item is likeliest at 8 out of 11. The array is one longer to hold
         // the coins in slot 0.
         var nItemCount = Randomizer.Current.PickWeighted<int>(1, 8d, 2, 2d, 3, 1d);

         var items = new Item[nItemCount + 1];

         // Only entries whose Type is exactly Item, Weapon or Armor can drop; coins, containers,
         // maps and unresolved types are excluded.
         var droppableDataProviders = 
                _itemDataProviders
                        .Select(dataProvider => new {dataProvider = dataProvider, meta = dataProvider.Metadata})
                        .Where(a => a.meta.Type == typeof(Item) || a.meta.Type == typeof(Weapon) || a.meta.Type == typeof(Armor))
                        .Select(a => a.dataProvider)
                        .ToArray();

         coins.Count = Randomizer.Current.Next(0, 300);
         items[0] = coins;

         for(int i = 1; i < items.Length; i++)
         {
            var itemDataProvider = droppableDataProviders.PickWeighted(SelectFindFrequency, Randomizer.Current);

            items[i] = GameObjectContainer.CreateObject(itemDataProvider) as Item; 
         }

         // Clearing first replaces whatever items the newly created container started with.
         itemContainer.Items.Clear();
         itemContainer.Items.AddRange(items);

         return itemContainer;
      }

      public void FillWinnings(Winnings a_winnings)
      {
          var coins = CreateRandom<Coins>();

          // Weights 16, 4, 2, 1, 0.5, 0.25 and 0.125 for 0 to 6 items sum to 23.875, so about two
          // thirds of the time no items are added and only coins are set.
          var nItemCount = Randomizer.Current.PickWeighted<int>(0, 16d, 1, 4d, 2, 2d, 3, 1d, 4, 0.5, 5, 0.25, 6, 0.125);

          var droppableDataProviders =
                 _itemDataProviders
                         .Select(dataProvider => new { dataProvider = dataProvider, meta = dataProvider.Metadata })
                         .Where(a => a.meta.Type == typeof(Item) || a.meta.Type == typeof(Weapon) || a.meta.Type == typeof(Armor))
                         .Select(a => a.dataProvider)
                         .ToArray();

          a_winnings.Coins = Randomizer.Current.Next(0, 300);
          // Items are appended to the existing list in a_winnings rather than replacing it, while
          // Coins is overwritten.
          for (int i = 0; i < nItemCount; i++)
          {
              var itemDataProvider = droppableDataProviders.PickWeighted(SelectFindFrequency, Randomizer.Current);
              var item = GameObjectContainer.CreateObject(itemDataProvider) as Item;

              a_winnings.Items.Add(item);
          }

          
      }

      /// <summary>
      /// These selectors supply the weight for each provider in PickWeighted. A null provider or
      /// missing ItemFrequency metadata yields weight 0, so that entry is not favoured.
      /// </summary>
      private double SelectWinFrequency(IGameDataProvider a_item)
      {
         if (a_item == null) return 0;
         var meta = a_item.Metadata.GetValue<ItemFrequency>("ItemFrequency");

         if (meta == null) return 0;

         return meta.Find;
      }

      private double SelectFindFrequency(IGameDataProvider a_item)
      {
         if (a_item == null) return 0;
         var meta = a_item.Metadata.GetValue<ItemFrequency>("ItemFrequency");

         if (meta == null) return 0;

         return meta.Find;
      }

      private double SelectShopFrequency(IGameDataProvider a_item)
      {
         if (a_item == null) return 0;
         var meta = a_item.Metadata.GetValue<ItemFrequency>("ItemFrequency");

         if (meta == null) return 0;

         return meta.Find;
      }

      private List<IGameDataProvider> _itemDataProviders = new List<IGameDataProvider>();

      /// <summary>
      /// This exposes the live list, so providers added by later SearchAssembly calls appear to
      /// anyone holding this sequence.
      /// </summary>
      IEnumerable<IGameDataProvider> IGameDataCatalog.Providers
      {
         get { return _itemDataProviders; }
      }
   }
}
