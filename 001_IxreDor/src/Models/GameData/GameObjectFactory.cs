/*
 * Lets typed factories serve IGameObjectFactory callers: the interface's Create forwards to the
 * typed Create and returns its result as a GameObject.
 */
namespace IxreDor.Models.GameData
{
    public abstract class GameObjectFactory<TGameObject> : IGameObjectFactory where TGameObject : GameObject
    {
        public abstract TGameObject Create(IGameDataProvider a_gameDataProvider);
        GameObject IGameObjectFactory.Create(IGameDataProvider a_gameDataProvider) { return Create(a_gameDataProvider); }
    }
}
