using System.Diagnostics.Contracts;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class VersionEx
    {
        public static System.Version MaskMinor(this System.Version a_this)
        {
            return  new System.Version(a_this.Major, 0);
        }

        public static System.Version MaskBuild(this System.Version a_this)
        {
            return  new System.Version(a_this.Major, a_this.Minor);
        }

        public static System.Version MaskRevision(this System.Version a_this)
        {
            // On a two-part version Build is -1, which the Version constructor rejects with
            // ArgumentOutOfRangeException.
            return  new System.Version( a_this.Major, a_this.Minor, a_this.Build);
        }



    }
}
