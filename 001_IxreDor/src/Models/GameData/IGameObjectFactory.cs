namespace IxreDor.Models.GameData
{
	/// <summary>
	/// Provides a definition for a class that will generate
	/// properly instantiated GameObjects from a provider.
	/// </summary>
	public interface IGameObjectFactory
	{
		/// <summary>
		/// Asks the factory to create a new GameObject instance
		/// from a Provider.
		/// </summary>
		/// <param name="a_gameDataProvider">
		/// Provider instance with all of the necessary data
		/// and resources for instantiating a new object.
		/// </param>
		/// <returns>
		/// Returns a reference to the newly created GameObject.
		/// </returns>
		GameObject Create(IGameDataProvider a_gameDataProvider);
	}
}
