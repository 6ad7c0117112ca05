namespace IxreDor.Models.GameData
{
    /// <summary>
    ///     A caching game object factory.
    /// </summary>
    /// <typeparam name="TGameObject">
    ///     The type of game object the factory handles.
    ///     The type must be derived from <see cref="GameObject" />.
    /// </typeparam>
    public class CachedGameObjectFactory<TGameObject>:GameObjectFactory<TGameObject>
        where TGameObject : GameObject
    {
        /// <summary>
        /// Returns default when the provider is not a CachedGameDataProvider of the same
        /// TGameObject. Otherwise every call yields the same cached instance.
        /// </summary>
        public override TGameObject Create(IGameDataProvider a_gameDataProvider)
        {
            CachedGameDataProvider<TGameObject> cachedGameDataProvider =
                    a_gameDataProvider as CachedGameDataProvider<TGameObject>;
            if (cachedGameDataProvider == null) return default(TGameObject);
            return cachedGameDataProvider.CachedObject;
        }
    }
}
