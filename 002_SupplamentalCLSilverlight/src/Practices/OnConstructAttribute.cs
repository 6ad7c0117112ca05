namespace SupplamentalCL.Silverlight.Practices
{
	using System;

	/// <summary>
	/// Marks a private parameterless method that sets up an object when it is constructed; the
	/// constructors call it themselves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public sealed class OnConstructAttribute : Attribute
	{
	}
}
