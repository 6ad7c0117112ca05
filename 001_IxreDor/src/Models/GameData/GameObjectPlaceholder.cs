namespace IxreDor.Models.GameData
{
    /// <summary>
    ///     Game object placeholder. A placeholder returns a game object when asked for it. The placeholder can be
    ///     serialized.
    /// </summary>
    /// <typeparam name="TGameObject">The type of the game object.</typeparam>
    public class GameObjectPlaceholder<TGameObject>
        where TGameObject : GameObject
    {
        private readonly IGameDataProvider _gameDataProvider = null;
        private readonly IGameObjectFactory _gameObjectFactory = null;
        private TGameObject _actual = null;

        public GameObjectPlaceholder(IGameDataProvider a_gameDataProvider, IGameObjectFactory a_gameObjectFactory)
        {
            _gameDataProvider = a_gameDataProvider;
            _gameObjectFactory = a_gameObjectFactory;
        }

        /// <summary>
        /// Builds the object through the factory on first access. A null result, or one of another
        /// type, leaves _actual null, so the factory is tried again on the next access.
        /// </summary>
        public TGameObject Value
        {
            get
            {
                if (_actual == null) _actual = _gameObjectFactory.Create(_gameDataProvider) as TGameObject;
                return _actual;
            }
        }
    }
}
