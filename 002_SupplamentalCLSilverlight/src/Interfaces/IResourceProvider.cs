/*
 * Looks up a TResource by name with extra parameters; GetValueOrDefault adds a string default, and
 * GetResource is obsolete in favour of GetValue.
 */
using System;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public interface IResourceProvider<TResource>
    {
        TResource GetValueOrDefault(string a_strName, string a_strDefault, params object[] a_arrParams);
        TResource GetValue(string a_strName, params object[] a_arrParams);
        [Obsolete("Use GetValue instead!")]
        TResource GetResource(string a_strName, params object[] a_arrParams);
    }
}
