/*
 * Formats in two passes. First, placeholders whose name starts with a letter are replaced by
 * values from a resource provider. Then string.Format fills the remaining numeric ones such as {0}
 * from the parameters. With "Hello" stored for Greeting, "{Greeting}, {0}!" with "Bob" gives
 * "Hello, Bob!".
 */
using SupplamentalCL.Silverlight.Interfaces;
using System.Text.RegularExpressions;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class ResourceProviderEx
    {
        private static string EvalFormatMatch(IResourceProvider<string> a_resourceProvider, Match a_match)
        {
            return a_resourceProvider.GetValue(a_match.Groups["term"].Value);
        }

        private static string EvalFormatMatch(IGroupedResourceProvider<string> a_resourceProvider, Match a_match)
        {
            return a_resourceProvider.GetGroupedValue( a_match.Groups["group"].Value, a_match.Groups["term"].Value);
        }

        public static string Format(this IResourceProvider<string> a_this, string a_strFormatString, params object[] a_params)
        {
            string strFormat = Regex.Replace(a_strFormatString, @"\{(?<term>[A-Za-z][\w\.]*)\}", match => EvalFormatMatch(a_this, match));

            return string.Format(strFormat, a_params);
        }

        public static string Format(this IGroupedResourceProvider<string> a_this, string a_strFormatString, params object[] a_params)
        {
            // The group stops at the first dot. "{Errors.Not.Found}" looks up group "Errors" with
            // term "Not.Found", while "{Name}" gives group "Name" and an empty term.
            string strFormat = Regex.Replace(a_strFormatString, @"\{(?<group>[A-Za-z][\w]*)\.?(?<term>[A-Za-z][\w\.]*)?\}", match => EvalFormatMatch(a_this, match));

            return string.Format(strFormat, a_params);
        }
    }
}
