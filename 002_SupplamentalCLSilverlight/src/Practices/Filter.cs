namespace SupplamentalCL.Silverlight.Practices
{
	using System.Collections.Generic;

	public static class Filter
	{
		/// <summary>
		/// Applies the filters in list order; each filter receives the previous filter's result.
		/// </summary>
		public static TPayload Apply<TPayload>(IEnumerable<FilterBase<TPayload>> a_filters, TPayload a_payload)
		{
			var resultPayload = a_payload;
			foreach (var filter in a_filters)
				resultPayload = filter.Apply(resultPayload);
			return resultPayload;
		}
	}
}
