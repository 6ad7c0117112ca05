/*
 * Builds a Beast from game data: loads it from the provider, then attaches the controller the
 * character catalog chooses for the same data.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Characters.Factories
{
    public class BeastFactory : CharacterFactory<Beast>
    {
        public BeastFactory(CharacterCatalog a_characterCatalog)
            : base(a_characterCatalog)
        {
        }

        public override Beast Create(IGameDataProvider a_gameDataProvider)
        {
            // A null provider yields null instead of a Beast.
            if (a_gameDataProvider != null)
            {
                Beast retVal = new Beast();
                retVal.Load(a_gameDataProvider);
                retVal.Controller = CharacterCatalog.CreateController(a_gameDataProvider);
                return retVal;
            }
            return null;
        }
    }
}
