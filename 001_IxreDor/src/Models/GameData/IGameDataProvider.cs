using System.IO;
using System.Xml.Linq;

namespace IxreDor.Models.GameData
{
	/// <summary>
	/// Provides a definition for a data source of a GameObject.
	/// </summary>
	public interface IGameDataProvider
	{
		/// <summary>
		/// Gets the xml that describes the character.
		/// </summary>
		XElement Data { get; }

		/// <summary>
		/// Gets the name of the group or category of the object to be
		/// created.
		/// </summary>
		string GroupName { get; }

		/// <summary>
		/// Gets the ID of the GameObject to be created.
		/// </summary>
		string ID { get; }

		/// <summary>
		/// Gets the type name of the object to be created.
		/// </summary>
		string TypeName { get; }

		/// <summary>
		/// Gets the metadata that applies to the GameObject
		/// that is to be constructed.
		/// </summary>
		GameMetadata Metadata { get; }

		/// <summary>
		/// Gets a Stream object that contains the associated
		/// resource.
		/// </summary>
		/// <param name="a_strName">Name of resource in catalog.</param>
		/// <returns>Reference to stream of binary data.</returns>
		Stream GetResource(string a_strName);
	}
}
