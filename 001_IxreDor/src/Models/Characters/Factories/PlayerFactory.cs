/*
 * Builds a Player by loading it from the provider and attaching the controller the catalog chooses
 * for that data.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Characters.Factories
{
    public class PlayerFactory : CharacterFactory<Player>
    {
        public PlayerFactory(CharacterCatalog a_characterCatalog)
            : base(a_characterCatalog)
        {
        }

        public override Player Create(IGameDataProvider a_gameDataProvider)
        {
            // Unlike BeastFactory, there is no null check here; the provider is passed to Load and
            // CreateController as given.
            Player retVal = new Player();
            retVal.Load(a_gameDataProvider);
            retVal.Controller = CharacterCatalog.CreateController(a_gameDataProvider);
            return retVal;
        }
    }
}
