namespace IxreDor.Models.Items
{
	/// <summary>
	/// Defines an enumeration that defines the context to use
	/// when searching for items that match a profile.
	/// </summary>
	public enum RandomItemContext
	{
		/// <summary>
		/// The general context of the request.
		/// </summary>
		General,

		/// <summary>
		/// The request was the result of a player find.
		/// </summary>
		Find,

		/// <summary>
		/// The request was the result of a player win.
		/// </summary>
		Win,

		/// <summary>
		/// The request was the result of a player purchase.
		/// </summary>
		Shop,
	}
}
