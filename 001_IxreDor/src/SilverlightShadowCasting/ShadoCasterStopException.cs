/*
 * Exception carrying an arbitrary result object, set once at construction.
 */
using System;

namespace SilverlightShadowCasting
{
	public class ShadoCasterStopException : Exception
	{
		public ShadoCasterStopException(Object a_result)
		{
			this.Result = a_result;
		}

		public Object Result { get; private set; }
	}
}
