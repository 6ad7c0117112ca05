/*
 * Looks up a TResource by group and name, with extra parameters passed through; one variant takes
 * a string default, and GetResource is obsolete in favour of GetGroupedValue.
 */
using System;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public interface IGroupedResourceProvider<TResource>
    {
        TResource GetGroupedValueOrDefault(string a_strGroup, string a_strName, string a_strDefault, params object[] a_arrParams);
        TResource GetGroupedValue(string a_strGroup, string a_strName, params object[] a_arrParams);
        [Obsolete("Use GetGroupedValue instead!")]
        TResource GetResource(string a_strGroup, string a_strName, params object[] a_arrParams);
    }
}
