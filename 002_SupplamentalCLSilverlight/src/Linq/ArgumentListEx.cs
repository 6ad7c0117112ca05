/*
 * Turns an ArgumentList into a dictionary that maps each argument name to the value read through
 * the list's indexer for that name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SupplamentalCL.Silverlight.Collections;

namespace SupplamentalCL.Silverlight.Linq
{
	public static class ArgumentListEx
	{
		public static IDictionary<string, object> ToDictionary(this ArgumentList a_argumentList)
		{
			// Repeated names would make ToDictionary throw.
			return a_argumentList.ArgumentNames.Select(strArgumentName => new { strArgumentName, argumentValue = a_argumentList[strArgumentName] }
			).Select(e => new { Name = e.strArgumentName, Value = e.argumentValue }
			).ToDictionary(item => item.Name, item => item.Value);

		}
	}
}
