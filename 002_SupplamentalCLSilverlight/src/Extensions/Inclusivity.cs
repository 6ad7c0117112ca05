using System;

namespace SupplamentalCL.Silverlight.Extensions
{
    /// <summary>
    /// A classification describing which values in a given Enum are considered the "end-points" of that enumeration.
    /// </summary>
    /// <remarks>
    /// This enumeration is intended to be passed around alot, and thus we do not use the Flags keyword. Simple bit-wise operations
    /// apply to this as we would expect.
    /// </remarks>
    public enum Inclusivity { None = 0x00, FirstOnly = 0x01, SecondOnly = 0x02, Both = 0x03 }
}
