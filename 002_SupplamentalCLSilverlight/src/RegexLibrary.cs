using System.Text.RegularExpressions;

namespace SupplamentalCL.Silverlight
{
	/// <summary>
	/// A library of commonly used string manipulation regular expressions.
	/// </summary>
	public static class RegexLibrary
	{
		#region Constants

		/// <summary>
		/// A string that will allow you to create a new Regex object which will match U.S. e-mail addresses.
		/// </summary>
		public const string EmailPattern =
				// Match USER@ part
				@"^([a-zA-Z0-9_\-\.]+)" +
				// Match DOMAIN part
				@"@((\[[0-9]{1,3}" +
				@"\.[0-9]{1,3}" +
				@"\.[0-9]{1,3}" +
				@"\.)|(([a-zA-Z0-9\-]+\.)+))" +
				// Match TLD part
				@"([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

		/// <summary>
		/// A string that will allow you to create a new Regex object which will match standard 5 digit zip codes, with an optional
		/// +4 bit.
		/// </summary>
		public const string ZipPattern =
				@"^(?<major>[0-9]{5})(?:\-[0-9]{4})?$";

		#endregion

		#region Library

		/// <summary>
		/// A Regex object to match U.S. e-mail addresses.
		/// </summary>
		public static Regex Email
		{
			get
			{
				// A new Regex is built on every access; callers in a loop should keep one
				// instance.
				return (new Regex(EmailPattern));
			}
		}

		/// <summary>
		/// A Regex object to match zip codes with an optional +4 bit.
		/// </summary>
		public static Regex Zip
		{
			get
			{
				// Same as Email: each read compiles the pattern again.
				return (new Regex(ZipPattern));
			}
		}

		#endregion
		
		#region Extension Methods

		/// <summary>
		/// Returns if a string matches the given Regex.
		/// </summary>
		/// <param name="a_strThis">This string.</param>
		/// <param name="a_regex">This Regex.</param>
		/// <returns>True if this string matches this Regex.</returns>
		public static bool Matches(this string a_strThis, Regex a_regex)
		{
			// Match searches, but both patterns are anchored with ^ and $, so the whole string
			// must conform.
			return (a_regex.Match(a_strThis).Success);
		}

		/// <summary>
		/// Returns if a string matches the given pattern.
		/// </summary>
		/// <param name="a_strThis">This string.</param>
		/// <param name="a_strPattern">The regex pattern.</param>
		/// <returns>True if this string matches the given pattern.</returns>
		public static bool Matches(this string a_strThis, string a_strPattern)
		{
			// A null input string or pattern makes Regex.Match throw ArgumentNullException.
			return (Regex.Match(a_strThis, a_strPattern).Success);
		}

		/// <summary>
		/// Returns if a string matches the given Regex, as well as the resultant GroupCollection
		/// </summary>
		/// <param name="a_strThis">This string.</param>
		/// <param name="a_regex">This Regex.</param>
		/// <param name="a_groups">A GroupCollection of the regex results.</param>
		/// <returns>True if this string matches this Regex.</returns>
		public static bool Matches(this string a_strThis, Regex a_regex, out GroupCollection a_groups)
		{
			Match match = a_regex.Match(a_strThis);
			// Groups is filled even on failure; then only group 0 exists and it is unsuccessful,
			// so check the return value before reading named groups such as major.
			a_groups = match.Groups;
			return (match.Success);
		}

		/// <summary>
		/// Returns if a string matches the given pattern, as well as the resultant GroupCollection
		/// </summary>
		/// <param name="a_strThis">This string.</param>
		/// <param name="a_strPattern">The regex pattern.</param>
		/// <param name="a_groups">A GroupCollection of the regex results.</param>
		/// <returns>True if this string matches the given pattern.</returns>
		public static bool Matches(this string a_strThis, string a_strPattern, out GroupCollection a_groups)
		{
			// The static Regex.Match parses the pattern each call, subject to the Regex cache.
			Match match = Regex.Match(a_strThis, a_strPattern);
			a_groups = match.Groups;
			return (match.Success);
		}

		#endregion
	}
}
