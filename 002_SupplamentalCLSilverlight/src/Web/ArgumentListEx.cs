using System;
using System.Linq;
using SupplamentalCL.Silverlight.Collections;

namespace SupplamentalCL.Silverlight.Web
{
    public static class ArgumentListEx
    {
        /// <summary>
        /// Joins each name=value pair with '&amp;'. EscapeUriString leaves '&amp;', '=' and '?' as
        /// they are, so a value containing them changes how the query reads. A null value throws.
        /// </summary>
        public static String ToQueryString(this ArgumentList a_argumentList)
        {
            var args = a_argumentList.ArgumentNames.Select(strArgumentName =>
                new
                {
                    strArgumentName = strArgumentName,
                    argumentValue = a_argumentList[strArgumentName]
                }).Select(e =>
                Uri.EscapeUriString(e.strArgumentName) + "=" + Uri.EscapeUriString(e.argumentValue.ToString()));

            return string.Join("&", args.ToArray());
        }
    }
}
