/*
 * Builds a linked chain of dungeon maps, one level at a time. CreateNext needs at least one
 * tile-set group and one room builder registered. It derives the next level number from how many
 * maps exist and packs level, size, tileset, builders and a beast set into a MapCreationContext.
 * CreateMap turns that context into a Map, randomizes and builds it, and links it after the
 * previous map. It then stores the map and raises MapCreated. Because the level comes from the
 * stored count, calling CreateNext twice before CreateMap yields two contexts for the same level.
 */
using IxreDor.Models.Characters;
using IxreDor.Models.Common;
using IxreDor.Models.Items;
using IxreDor.Models.Rooms.Builders;
using IxreDor.Models.Tiles;
using System;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Helpers;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Maps
{
    public class Cartographer : BindableBase
    {
        public event EventHandler<ItemEventArgs<Map>> MapCreated;

        /// <summary>
        /// Maps are kept in creation order; the count sets the next level and the last entry is the
        /// one a new map links to.
        /// </summary>
        private readonly List<Map> _maps = new List<Map>();

        /// <summary>
        /// This holds one builder per concrete runtime type, so registering another builder of the
        /// same type replaces the earlier one.
        /// </summary>
        private readonly Dictionary<Type, RoomBuilder> 
                      _roomBuildersByType = new Dictionary<Type, RoomBuilder>();

        private TileCatalog _tilesetCatalog = new TileCatalog();

        private CharacterCatalog _characterCatalog = new CharacterCatalog();

        private ItemCatalog _itemCatalog = new ItemCatalog();

        public Cartographer()
        {
            
        }

        public TileCatalog TilesetCatalog
        {
            get { return _tilesetCatalog; }
            set
            {
                _tilesetCatalog = value;
                RaisePropertyChanged("TilesetCatalog");
            }
        }

        public CharacterCatalog CharacterCatalog
        {
            get { return _characterCatalog; }
            set
            {
                _characterCatalog = value;
                RaisePropertyChanged("CharacterCatalog");
            }
        }

        public ItemCatalog ItemCatalog
        {
            get
            {
                return _itemCatalog;
            }
            set
            {
                _itemCatalog = value;
                RaisePropertyChanged("ItemCatalog");
            }
        }

        public MapCreationContext CreateNext()
        {
            // These checks enforce the order of calls: tile-set groups and room builders must be
            // registered before any map can be planned.
            if (!_tilesetCatalog.GroupNames.Any())
                throw new Exception("## Cartographer cannot create a map without any registered tile-sets!");

            if (_roomBuildersByType.Count <= 0)
                throw new Exception("## Cartographer cannot create a map without any registered room builders!");

            var tileset = _tilesetCatalog.CreateTileSet();

            // Level is one past the number of maps created so far, so the first call gives level 1
            // and the name Level 1.
            int nLevel = _maps.Count + 1;
            // Size grows with level: at level 1 with a random offset of 2, the width is 1 + 2 = 3,
            // and each later level adds one more.
            int width = nLevel + Randomizer.Current.Next(2, 4);
            int height = nLevel + Randomizer.Current.Next(2, 4);

            var ctx = new MapCreationContext
                      {
                            Level = nLevel,
                            Name = "Level " + nLevel,
                            Width = width,
                            Height = height,
                            RoomBuilders = _roomBuildersByType.Values.ToArray(),
                            Tileset = tileset,
                            Beasts =
                                CharacterCatalog.CreateRandomSet<Beast>(nLevel, 6)
                      };

            return ctx;
        }

        public Map CreateMap(MapCreationContext a_context)
        {
            // The first map ever created becomes the top map whatever the context says, and the
            // flag is also written back onto the context.
            if (_maps.Count <= 0)
                a_context.IsTopMap = true;

            var map = new Map(a_context.Level, a_context.Width, a_context.Height)
                      {
                          TestMode = a_context.TestMode,
                          MapName = a_context.Name,
                          IsTopMap = a_context.IsTopMap,
                          Beasts = a_context.Beasts,
                      };

            map.Randomize();
            map.Build(a_context.Tileset, a_context.RoomBuilders);

            // Linking both ways connects the new map to the previous deepest level before it is
            // added, so the chain stays in level order.
            var lastMap = _maps.LastOrDefault();
            if (lastMap != null)
            {
                lastMap.NextMap = map;
                map.PreviousMap = lastMap;
            }

            _maps.Add(map);

            // The event fires only after the map is stored and linked, so handlers see it already
            // in the chain.
            RaiseMapCreatedEvent(map);

            return map;
        }

        public void RegisterRoomBuilder<TRoomBuilder>(TRoomBuilder a_roomBuilder, double a_dWeight)
            where TRoomBuilder : RoomBuilder
        {
            if (a_roomBuilder == null) throw new ArgumentNullException("a_roomBuilder");

            // The weight is stored on the builder instance itself, so registering the same
            // instance again overwrites its earlier weight.
            a_roomBuilder.Weight = a_dWeight;
            // The key is the runtime type, not TRoomBuilder, so a derived builder passed as its
            // base type registers under its own type.
            _roomBuildersByType[a_roomBuilder.GetType()] = a_roomBuilder;
        }

        public void RegisterRoomBuilder<TRoomBuilder>(double a_dWeight)
            where TRoomBuilder : RoomBuilder, new()
        {
            // Each call creates a fresh builder, which replaces any builder already registered for
            // that type.
            RegisterRoomBuilder(new TRoomBuilder(), a_dWeight);
        }

        private void RaiseMapCreatedEvent(Map a_map)
        {
            if (MapCreated != null)
                MapCreated(this, new ItemEventArgs<Map>(a_map));
        }
    }
}
