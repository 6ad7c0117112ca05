/*
 * Shared base for character factories, keeping the CharacterCatalog passed at construction so
 * subclasses can ask it for each new character's controller.
 */
using IxreDor.Models.GameData;

namespace IxreDor.Models.Characters.Factories
{
    public abstract class CharacterFactory<TCharacter> : GameObjectFactory<TCharacter> where TCharacter : Character
    {
        readonly private CharacterCatalog _characterCatalog = null;
        public CharacterFactory(CharacterCatalog a_charactercatalog)
        {
            _characterCatalog = a_charactercatalog;
        }
        public CharacterCatalog CharacterCatalog { get { return _characterCatalog; } }
    }
}
