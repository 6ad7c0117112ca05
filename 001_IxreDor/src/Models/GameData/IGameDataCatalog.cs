using System.Collections.Generic;

namespace IxreDor.Models.GameData
{
	/// <summary>
	/// Defines a catalog that contains IGameDataProviders.
	/// </summary>
	public interface IGameDataCatalog
	{
		/// <summary>
		/// Gets a collection of GameDataProvider instances for iteration.
		/// </summary>
		IEnumerable<IGameDataProvider> Providers { get; }
	}
}
