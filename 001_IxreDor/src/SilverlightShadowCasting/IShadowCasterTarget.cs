namespace SilverlightShadowCasting
{
	/// <summary>
	/// Provides an interface for a shadow casting target.
	/// </summary>
	public interface IShadowCasterTarget
	{
		#region Methods
		/// <summary>
		/// Resets the shadow casting surface.
		/// </summary>
		void Reset();

		/// <summary>
		/// Sets a single element to the InFieldOfView state.
		/// </summary>
		/// <param name="a_nX">X-ordinate of the element.</param>
		/// <param name="a_nY">Y-ordinate of the element.</param>
		void SetInFieldOfView(int a_nX, int a_nY);

		/// <summary>
		/// Retrieves a value that indicates whether an element
		/// is opaque.
		/// </summary>
		/// <param name="a_nX">X-ordinate of the element.</param>
		/// <param name="a_nY">Y-ordinate of the element.</param>
		/// <returns>
		/// Returns true if the element is opaque; false otherwise.
		/// </returns>
		bool GetIsOpaque(int a_nX, int a_nY);
		#endregion
	}
}
