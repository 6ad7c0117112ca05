/*
 * Round-trips an object through a byte array, reading with an extra context object.
 */
using System;

namespace SupplamentalCL.Utilities
{
    public interface IBitConvertible
    {
        void FromBytes(Byte[] a_bytes, Object a_readContext);
        Byte[] ToBytes();
    }
}
