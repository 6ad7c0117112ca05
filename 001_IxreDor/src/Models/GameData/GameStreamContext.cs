/*
 * Holds a Game and lets stream readers create game objects by ID through the static
 * GameObjectContainer.
 */
namespace IxreDor.Models.GameData
{
    public class GameStreamContext
    {
        private readonly Game _game = null;

        public GameStreamContext(Game a_game)
        {
            _game = a_game;
        }

        public GameObject CreateObject(string a_strID)
        {
            return GameObjectContainer.CreateObject(a_strID);
        }
    }
}
