/*
 * Packs a sequence of IBitConvertible items into one byte array and unpacks it again. The layout
 * is a 32-bit item count, followed for each item by a 32-bit length and that many bytes;
 * BinaryWriter and BinaryReader write these Int32 values little-endian. IsSegmented checks that a
 * buffer matches this layout exactly, SplitSegments returns the raw segments, and GetSegmentCount
 * reads only the leading count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Utilities
{
    public static class BitConvertibleEx
    {
        /// <summary>
        /// The sequence is enumerated twice, once by Count() and once by the loop, so both passes
        /// must yield the same items for the count to match the segments written.
        /// </summary>
        public static byte[] ToBytes<TItem>(this IEnumerable<TItem> a_this) where TItem : IBitConvertible
        {
            System.IO.MemoryStream source = new System.IO.MemoryStream();
            using (System.IO.BinaryWriter binary = new System.IO.BinaryWriter(source))
            {
                binary.Write(a_this.Count());
                foreach (var item in a_this)
                {
                    var bytes = item.ToBytes();
                    binary.Write(bytes.Length);
                    binary.Write(bytes);
                }
            }
            // ToArray is called after the writer has closed the stream, which MemoryStream
            // permits.
            return source.ToArray();
        }

        /// <summary>
        /// Appends to the collection without clearing it first. Value-type items start from their
        /// default, reference-type items are created with new TItem(), and each item reads its own
        /// segment with the caller's context. A buffer that ends before a length prefix gives
        /// EndOfStreamException from ReadInt32.
        /// </summary>
        public static void FromBytes<TItem>(this ICollection<TItem> a_this, byte[] a_bytes, object a_readContext = null) where TItem : IBitConvertible, new()
        {
            using (System.IO.MemoryStream source = new System.IO.MemoryStream(a_bytes))
            using (System.IO.BinaryReader binary = new System.IO.BinaryReader(source))
            {
                int count = binary.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Int32 nLength = binary.ReadInt32();
                    byte[] bytes = binary.ReadBytes(nLength);
                    TItem item = default(TItem) != null ? default(TItem) : new TItem();
                    item.FromBytes(bytes, a_readContext);
                    a_this.Add(item);
                }
            }
        }

        /// <summary>
        /// True only when walking the count and length prefixes lands exactly on the end of the
        /// array. Example: count 2, lengths 3 and 5 give 4 + (4+3) + (4+5) = 20 bytes. A walk that
        /// would run past the end gives false.
        /// </summary>
        public static bool IsSegmented(this byte[] a_this)
        {
            if (a_this.Length < 4) return false;
            using (System.IO.MemoryStream source = new System.IO.MemoryStream(a_this))
            {
                Int64 nLength = 0;
                using (System.IO.BinaryReader binary = new System.IO.BinaryReader(source))
                {
                    int count = binary.ReadInt32();
                    nLength += 4;
                    for (int i = 0; i < count; i++)
                    {
                        // Checks that the next length prefix fits before reading it, so a short
                        // buffer returns false instead of throwing.
                        if (nLength + 4 > a_this.Length) return false;
                        var length = binary.ReadInt32();
                        nLength += 4 + length;
                        // nLength is an Int64, so adding even the largest length cannot overflow
                        // before this bound check.
                        if (length < 0 || nLength > a_this.Length) return false;
                        var bytes = binary.ReadBytes(length);
                    }
                    if (nLength == a_this.Length)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does not check the layout, so run IsSegmented first on buffers that may not match it.
        /// ReadBytes returns a short segment as truncated, and a missing prefix throws
        /// EndOfStreamException.
        /// </summary>
        public static IEnumerable<byte[]> SplitSegments(this byte[] a_this)
        {
            using (System.IO.MemoryStream source = new System.IO.MemoryStream(a_this))
            {
                List<byte[]> listResult = new List<byte[]>();
                using (System.IO.BinaryReader binary = new System.IO.BinaryReader(source))
                {
                    int count = binary.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        var length = binary.ReadInt32();
                        var bytes = binary.ReadBytes(length);
                        listResult.Add(bytes);
                    }
                }
                return listResult.AsEnumerable();
            }
        }
        /// <summary>
        /// Returns the leading count without checking the rest; fewer than 4 bytes throws
        /// EndOfStreamException.
        /// </summary>
        public static int GetSegmentCount(this byte[] a_this)
        {
            using (System.IO.MemoryStream source = new System.IO.MemoryStream(a_this))
            {
                using (System.IO.BinaryReader binary = new System.IO.BinaryReader(source))
                {
                    return binary.ReadInt32();
                }
            }
        }
    }
}
