using IxreDor.Models.Graphics;

namespace IxreDor.Models.Characters
{
	/// <summary>
	/// Provides a single layer definition for a paper doll.
	/// </summary>
	public interface IPaperDollComponent
	{
		/// <summary>
		/// Retrieves the layer that this component is to be displayed upon.
		/// </summary>
		int Layer { get; }

		/// <summary>
		/// Gets the corresponding sprite information.
		/// </summary>
		Sprite Sprite { get; }
	}
}
