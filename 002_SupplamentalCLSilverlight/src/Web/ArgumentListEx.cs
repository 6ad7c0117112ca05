using System;
using System.Linq;
using SupplamentalCL.Silverlight.Collections;

namespace SupplamentalCL.Silverlight.Web
{
    public static class ArgumentListEx
    {
        /// <summary>
        /// Joins each name=value pair with '&amp;'. EscapeDataString escapes '&amp;', '=' and '?'
        /// too, so a value containing them stays one value. A null value throws.
        /// </summary>
        public static String ToQueryString(this ArgumentList a_argumentList)
        {
            var args = a_argumentList.ArgumentNames.Select(strArgumentName =>
                new
                {
                    strArgumentName = strArgumentName,
                    argumentValue = a_argumentList[strArgumentName]
                }).Select(e =>
                Uri.EscapeDataString(e.strArgumentName) + "=" + Uri.EscapeDataString(e.argumentValue.ToString()));

            return string.Join("&", args.ToArray());
        }
    }
}
