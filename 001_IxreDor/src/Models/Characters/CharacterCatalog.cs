/*
 * Loads character definitions from embedded resources in an assembly and keeps one provider per
 * definition, so characters can be built from them later. The constructor registers the Beast and
 * Player factories with GameObjectContainer. SearchAssembly copies each definition's id, name,
 * type and level range into that provider's metadata, adds the providers and then registers the
 * catalog, so it must run before any Create method can find a character. CreateCharacter looks a
 * provider up by ID. CreateRandom and CreateRandomSet filter by the generic type's full name, and
 * CreateRandomSet also filters by level range before handing its picks to a CharacterSet along
 * with that type's factory. CreateController builds a controller from a definition's "controller"
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxreDor.Models.GameData;
using IxreDor.Models.Characters.Factories;
using SupplamentalCL.Silverlight.Linq;
using IxreDor.Models.Common;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Models.Characters
{
    public class CharacterCatalog : IGameDataCatalog
    {
        /// <summary>
        /// Each SearchAssembly call appends to this list. Nothing in this class removes entries, so
        /// searching the same assembly twice leaves duplicate providers.
        /// </summary>
        private List<IGameDataProvider> _characterDataProviders = new List<IGameDataProvider>();

        public CharacterCatalog()
        {
            // Each factory is given this catalog. Beast and Player are the only types this class
            // registers, so CreateRandomSet can fetch a factory only for types registered
            // somewhere.
            GameObjectContainer.RegisterFactory<Beast>(new BeastFactory(this));
            GameObjectContainer.RegisterFactory<Player>(new PlayerFactory(this));
        }

        public void SearchAssembly(Assembly a_assembly)
        {
            // Resource names are matched by a case-sensitive substring test. The second from
            // flattens every provider that each matching resource yields into one sequence.
            var qResourceLocations =
                 from strResourceName in a_assembly.GetManifestResourceNames()
                 where strResourceName.Contains("Characters.gamedata")
                 from IGameDataProvider gameDataProvider in AssemblyGameDataProvider.FromAssemblyResource(a_assembly, strResourceName)
                 select gameDataProvider;

            // ToArray materialises the query once. The metadata loop and the AddRange below then
            // work on the same provider instances instead of reading the resources again.
            var characterDataProviders = qResourceLocations.ToArray();

            // Copy values from the data into the metadata of each IGameDataProvider
            foreach (var characterDataProvider in characterDataProviders)
            {
                // The string casts give null for a missing attribute, so a definition without
                // "type" still gets ID and Name entries.
                string strID = (string)characterDataProvider.Data.Attribute("id");
                string strName = (string)characterDataProvider.Data.Attribute("name");
                string strType = (string)characterDataProvider.Data.Attribute("type");
                RangedStat level = null;

                var xStats = characterDataProvider.Data.Element("stats");
                if (xStats != null)
                {
                    var xLevel = xStats.Element("level");
                    if (xLevel != null)
                    {
                        // Once a level element exists, both min and max are required. The int
                        // casts fail on a missing or non-numeric value, which aborts the whole
                        // search before any provider is added.
                        level = new RangedStat(
                            (int)xLevel.Attribute("min"),
                            (int)xLevel.Attribute("max"));
                    }
                }


                characterDataProvider.Metadata.SetValue("ID", strID);
                characterDataProvider.Metadata.SetValue("Name", strName);
                characterDataProvider.Metadata.SetValue("TypeName", strType);
                // Only definitions with a stats/level element get the Level, Level.Min and
                // Level.Max keys. CreateRandomSet and CharacterSet.SelectInverseOfLevel read those
                // keys.
                if (level != null)
                {
                    characterDataProvider.Metadata.SetValue("Level", level);
                    characterDataProvider.Metadata.SetValue("Level.Min", level.Minimum);
                    characterDataProvider.Metadata.SetValue("Level.Max", level.Maximum);
                }

                // Type.GetType resolves the name from the type attribute. A name it cannot resolve
                // leaves Type null.
                characterDataProvider.Metadata.Type = Type.GetType(strType);
            }


            // Providers are added only after their metadata is filled in, so the list never holds
            // a half-populated entry.
            _characterDataProviders.AddRange(characterDataProviders);
            GameObjectContainer.RegisterCatalog(this);
        }

        /// <summary>
        /// Creates a Character of the given ID.
        /// </summary>
        /// <param name="a_strID">Case-insensitive key that corresponds to the resource you want to load.</param>
        public TCharacter CreateCharacter<TCharacter>(string a_strID)
            where TCharacter : Character
        {
            // With duplicate IDs, the provider added first wins: earlier searched assemblies come
            // before later ones.
            var provider = _characterDataProviders
                .Where(qGameDataProvider => qGameDataProvider.ID == a_strID)
                .FirstOrDefault();

            if (provider == null)
            {
                throw new InvalidOperationException(
                    "## CharacterCatalog.CreateCharacter: Given ID Does not exist in this catalog!");
            }

            // The as cast returns null, rather than throwing, when the created object is not a
            // TCharacter.
            return GameObjectContainer.CreateObject(provider) as TCharacter;
        }

        /// <summary>
        /// Creates a random Character
        /// </summary>
        public TCharacter CreateRandom<TCharacter>()
            where TCharacter : Character
        {
            // Equality on the full name means only providers declared with exactly this type
            // match. Providers for derived types are not included.
            var strTypeName = typeof(TCharacter).FullName;

            var charactersOfType = _characterDataProviders
                .Where(gameDataProvider => gameDataProvider.TypeName == strTypeName);

            // Returning null here keeps PickRandom from ever receiving an empty sequence.
            if (!charactersOfType.Any())
            {
                return default(TCharacter);
            }


            var randomCharacter =
                charactersOfType.PickRandom(Randomizer.Current);

            return GameObjectContainer.CreateObject(randomCharacter) as TCharacter;
        }

        public CharacterSet<TCharacter> CreateRandomSet<TCharacter>(int a_count)
            where TCharacter : Character
        {
            // Level 0 is used, so only definitions whose level range includes 0 qualify.
            return CreateRandomSet<TCharacter>(0, a_count);
        }

        public CharacterSet<TCharacter> CreateRandomSet<TCharacter>(
            int a_level,
            int a_count)
            where TCharacter : Character
        {
            var strTypeName = typeof(TCharacter).FullName;

            // The level range is inclusive at both ends. For example, a definition with min 3 and
            // max 7 qualifies for levels 3 through 7, but not for 8.
            var qEligibleCharacters =
                from gameDataProvider in _characterDataProviders
                where gameDataProvider.TypeName == strTypeName
                where gameDataProvider.Metadata.GetIntValue("Level.Min") <= a_level
                where gameDataProvider.Metadata.GetIntValue("Level.Max") >= a_level
                select gameDataProvider;

            var qRandomData = qEligibleCharacters.PickRandomSubset(a_count);
            var characterFactory = GameObjectContainer.GetFactory<TCharacter>();

            // ToList fixes the random selection, so the set keeps using the same providers however
            // often it is used.
            var characterSet = new CharacterSet<TCharacter>(
                qRandomData.ToList(), characterFactory);

            return characterSet;
        }

        /// <summary>
        /// Each missing piece returns null instead of throwing: no provider, no data, no controller
        /// element, no type attribute, or an unresolvable type. Activator needs a public
        /// parameterless constructor, and a type that is not a ControllerBase yields null through
        /// the as cast.
        /// </summary>
        public Controllers.ControllerBase CreateController(IGameDataProvider a_gameDataProvider)
        {
            if (a_gameDataProvider == null) { return null; }
            if (a_gameDataProvider.Data == null) { return null; }

            var xController = a_gameDataProvider.Data.Element("controller");
            if (xController == null) { return null; }

            string strTypeName = (string)xController.Attribute("type");
            if (strTypeName == null) { return null; }

            var type = Type.GetType(strTypeName);
            if (type == null) { return null; }

            var controller = Activator.CreateInstance(type) as Controllers.ControllerBase;
            return controller;
        }



        #region IGameDataCatalog Members

        /// <summary>
        /// This exposes the live list, not a copy, so later SearchAssembly calls show up through
        /// it.
        /// </summary>
        IEnumerable<IGameDataProvider> IGameDataCatalog.Providers
        {
            get { return _characterDataProviders; }
        }

        #endregion
    }
}
