namespace SupplamentalCL.Silverlight.Practices
{
	/// <summary>
	/// A step that a payload passes through before it reaches its callback or its reader.
	/// </summary>
	public abstract class FilterBase<TPayload>
	{
		public abstract TPayload Apply(TPayload a_payload);
	}
}
