namespace IxreDor.Models.Common
{
	/// <summary>
	/// Provides a definition for a target of a PathFinder.
	/// </summary>
	public interface IPathFinderEnvironment
	{
		/// <summary>
		/// Gets the width of the space (the number of discreet
		/// points available in the x-axis)
		/// </summary>
		int Width { get; }

		/// <summary>
		/// Gets the height of the space (the number of discreet
		/// points available in the y-axis)
		/// </summary>
		int Height { get; }

		/// <summary>
		/// Determines if a point on the Space is reachable by a 
		/// path.
		/// </summary>
		/// <param name="a_nX">Point's X component.</param>
		/// <param name="a_nY">Point's Y component.</param>
		/// <returns>Returns a value that indicates whether the
		/// nodes is reachable.</returns>
		bool NodeIsTraversable(int a_nX, int a_nY);
	}
}
