/*
 * A static registry that maps game object types to factories and provider IDs to game data
 * providers, then creates objects through them. Each factory is stored under both its Type and
 * that type's FullName, so a provider's type string finds the same factory that a generic call
 * finds by Type. Catalogs must be registered before CreateObject(string) is called, and the
 * matching factory must be registered before any CreateObject call; otherwise an
 * InvalidOperationException is thrown. All three dictionaries are static and shared by every
 * caller.
 */
using System;
using System.Collections.Generic;

namespace IxreDor.Models.GameData
{
    public static class GameObjectContainer
    {
        #region Fields

        /// <summary>
        /// Keyed by Type; read by GetFactory and the generic CreateObject.
        /// </summary>
        public static readonly Dictionary<Type, IGameObjectFactory> _factoriesByType
                = new Dictionary<Type, IGameObjectFactory>();
        /// <summary>
        /// Keyed by Type.FullName and matched against a provider's TypeName, so the data must give
        /// the full type name.
        /// </summary>
        public static readonly Dictionary<string, IGameObjectFactory> _factoriesByTypeName
                = new Dictionary<string, IGameObjectFactory>();
        /// <summary>
        /// Keyed by provider ID; a later provider with the same ID replaces the earlier one.
        /// </summary>
        public static readonly Dictionary<string, IGameDataProvider> _gameDataProvidersByID
                = new Dictionary<string, IGameDataProvider>();

        #endregion

        public static void RegisterFactory<TGameObject>(GameObjectFactory<TGameObject> a_factory)
                where TGameObject : GameObject
        {
            // Indexer assignment rather than Add: registering the same type again replaces the
            // previous factory instead of throwing.
            _factoriesByType[typeof(TGameObject)] = a_factory;
            _factoriesByTypeName[typeof(TGameObject).FullName] = a_factory;
        }

        /// <summary>
        /// Non-generic form for types known only at run time; it fills both dictionaries in the
        /// same way as the generic overload.
        /// </summary>
        public static void RegisterFactory(Type a_type, IGameObjectFactory a_factory)
        {
            _factoriesByType[a_type] = a_factory;
            _factoriesByTypeName[a_type.FullName] = a_factory;
        }

        public static IGameObjectFactory GetFactory<TGameObject>()
        {
            return GetFactory(typeof(TGameObject));
        }

        public static IGameObjectFactory GetFactory(Type a_type)
        {
            // An unregistered type throws instead of returning null.
            if (!_factoriesByType.ContainsKey(a_type))
                throw new InvalidOperationException(
                        string.Format(
                                "## GameObjectContainer.GetFactory: The type '{0}' is not registered in the container!",
                                a_type.FullName));
            return _factoriesByType[a_type];
        }

        public static void RegisterCatalog(IGameDataCatalog a_gameDataCatalog)
        {
            // Providers are only indexed here; no object is created until CreateObject(string)
            // asks for an ID.
            foreach (IGameDataProvider gameDataProvider in a_gameDataCatalog.Providers)
                _gameDataProvidersByID[gameDataProvider.ID] = gameDataProvider;
        }

        public static TGameObject CreateObject<TGameObject>(IGameDataProvider a_gameDataProvider)
                where TGameObject : GameObject
        {
            if (!_factoriesByType.ContainsKey(typeof(TGameObject)))
                throw new InvalidOperationException(
                        string.Format(
                                "## GameObjectContainer.CreateObject: The type '{0}' is not registered in the container!",
                                typeof(TGameObject).FullName));

            // The entry is stored as IGameObjectFactory, so a factory registered through the
            // non-generic overload that is not a GameObjectFactory<TGameObject> fails this cast,
            // and the call returns null instead of throwing.
            GameObjectFactory<TGameObject> factory =
                    _factoriesByType[typeof(TGameObject)] as GameObjectFactory<TGameObject>;
            if (factory == null) return default(TGameObject);
            return factory.Create(a_gameDataProvider);
        }

        /// <summary>
        /// Resolves the factory from the provider's TypeName, so the caller does not need the type
        /// at compile time.
        /// </summary>
        public static GameObject CreateObject(IGameDataProvider a_gameDataProvider)
        {
            if (!_factoriesByTypeName.ContainsKey(a_gameDataProvider.TypeName))
                throw new InvalidOperationException(
                        string.Format(
                                "## GameObjectContainer.CreateObject: The type '{0}' is not registered in the container!",
                                a_gameDataProvider.TypeName));

            IGameObjectFactory factory = _factoriesByTypeName[a_gameDataProvider.TypeName];
            // A null entry can only come from registering a null factory through the non-generic
            // overload; it yields null.
            if (factory == null) return null;
            return factory.Create(a_gameDataProvider);
        }

        /// <summary>
        /// Two-step lookup: first the ID to a provider, then that provider's TypeName to a factory.
        /// Each miss throws with the ID, and the type where known, in the message.
        /// </summary>
        public static GameObject CreateObject(string a_strID)
        {
            if (!_gameDataProvidersByID.ContainsKey(a_strID))
                throw new InvalidOperationException(
                        string.Format("## GameObjectContainer.CreateObject: The id '{0}' is not registered in the container!",
                                      a_strID));

            IGameDataProvider gameDataProvider = _gameDataProvidersByID[a_strID];
            if (gameDataProvider == null) return null;

            string strType = gameDataProvider.TypeName;
            if (!_factoriesByTypeName.ContainsKey(strType))
                throw new InvalidOperationException(
                        string.Format(
                                "## GameObjectContainer.CreateObject: Factory not registered that can handle the game data provider (id = '{0}', type = '{1}')",
                                a_strID,
                                gameDataProvider.TypeName));

            IGameObjectFactory factory = _factoriesByTypeName[gameDataProvider.TypeName];
            if (factory == null) return null;
            return factory.Create(gameDataProvider);
        }
    }
}
