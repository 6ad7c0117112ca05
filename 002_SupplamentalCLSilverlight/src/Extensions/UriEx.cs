using System;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class UriEx
    {
        public static Uri ToHttps(this Uri a_this)
        {
            if (Uri.CheckSchemeName(a_this.Scheme))
                return new Uri(Uri.UriSchemeHttps + a_this.ToString().Substring(a_this.Scheme.Length), UriKind.Absolute);

            else
                return a_this;
        }

        public static Uri ToHttp(this Uri a_this)
        {
            if (Uri.CheckSchemeName(a_this.Scheme))
                return new Uri(Uri.UriSchemeHttp + a_this.ToString().Substring(a_this.Scheme.Length), UriKind.Absolute);

            else
                return a_this;
        }

        public static Uri MatchScheme(this Uri a_this, Uri a_other)
        {
            // Both schemes must pass the syntax check before the other Uri's scheme is applied.
            if (Uri.CheckSchemeName(a_this.Scheme) && Uri.CheckSchemeName(a_other.Scheme))
                return new Uri(a_other.Scheme + a_this.ToString().Substring(a_this.Scheme.Length), UriKind.Absolute);

            else
                return a_this;
        }
    }
}
