/*
 * Declares an empty class with no members, state or behavior.
 */
namespace SupplamentalCL.Silverlight {
	public class NamedAction {}
}
