using System.Collections.Generic;

namespace IxreDor.Models.Characters
{
	/// <summary>
	/// Provides a definition for a set of characters.
	/// </summary>
	public interface ICharacterSet
	{
		/// <summary>
		/// Creates a random character.
		/// </summary>
		/// <param name="a_playerLevel">Player's character level.</param>
		/// <param name="a_mapLevel">Current map's level.</param>
		/// <returns>Returns a new character.</returns>
		Character CreateRandom(int a_playerLevel, int a_mapLevel);

		/// <summary>
		/// Creates a collection of random characters.
		/// </summary>
		/// <param name="a_nCount">Number of characters to create.</param>
		/// <param name="a_playerLevel">Player's character level.</param>
		/// <param name="a_mapLevel">Current map's level.</param>
		/// <returns>Returns a set of new characters.</returns>
		IEnumerable<Character> CreateRandom(int a_nCount, int a_playerLevel, int a_mapLevel);
	}

	/// <summary>
	/// Provides a definition for a set of characters.
	/// </summary>
	/// <typeparam name="TCharacter">Character Type.</typeparam>
	public interface ICharacterSet<out TCharacter> : ICharacterSet where TCharacter : Character
	{
		/// <summary>
		/// Creates a random character.
		/// </summary>
		/// <param name="a_playerLevel">Player's character level.</param>
		/// <param name="a_mapLevel">Current map's level.</param>
		/// <returns>Returns a new character.</returns>
		new TCharacter CreateRandom(int a_playerLevel, int a_mapLevel);

		/// <summary>
		/// Creates a collection of random characters.
		/// </summary>
		/// <param name="a_count">Number of characters to create.</param>
		/// <param name="a_playerLevel">Player's character level.</param>
		/// <param name="a_mapLevel">Current map's level.</param>
		/// <returns>Returns a set of new characters.</returns>
		new IEnumerable<TCharacter> CreateRandom(int a_count, int a_playerLevel, int a_mapLevel);
	}
}
