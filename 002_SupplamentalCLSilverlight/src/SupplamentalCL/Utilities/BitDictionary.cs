/*
 * Stores named values as raw byte arrays and serialises the whole map into one byte array, so
 * nested maps and IBitConvertible objects travel as opaque entries. Setters encode with
 * BitConverter, whose byte order is the platform's, or with a text encoding, and add the result
 * under the name. Getters look the name up and fall back to a default when the entry is absent,
 * null or too short, while integer getters widen shorter data. ToBytes and FromBytes write and
 * read the format, and the byte-array constructor loads one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SupplamentalCL.Utilities
{
	public class BitDictionary : IBitConvertible
	{
		#region _dictionary
		/// <summary>
		/// Values are kept already encoded and the type they came from is not recorded, so the
		/// caller must read with the matching getter.
		/// </summary>
		private readonly Dictionary<string, byte[]> _dictionary = new Dictionary<string, byte[]>();
		#endregion _dictionary

		#region Count
		public int Count { get { return _dictionary.Count; } }
		#endregion Count

		#region ctors

		public BitDictionary() { }

		public BitDictionary(byte[] a_bytes)
		{
			FromBytes(a_bytes);
		}
		#endregion ctors

		public bool ContainsKey(string a_strName)
		{
			return _dictionary.ContainsKey(a_strName);
		}

		#region SetValue
		/// <summary>
		/// Every setter uses Dictionary.Add, so setting a name that already exists throws
		/// ArgumentException; call Remove first to overwrite.
		/// </summary>
		public void SetValue(string a_strName, Int16 a_nValue)	{ _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }
		public void SetValue(string a_strName, Int32 a_nValue)	{ _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }
		public void SetValue(string a_strName, Int64 a_nValue)	{ _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }

		public void SetValue(string a_strName, UInt16 a_nValue) { _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }
		public void SetValue(string a_strName, UInt32 a_nValue) { _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }
		public void SetValue(string a_strName, UInt64 a_nValue) { _dictionary.Add(a_strName, BitConverter.GetBytes(a_nValue)); }

		public void SetValue(string a_strName, double a_dValue)	 { _dictionary.Add(a_strName, BitConverter.GetBytes(a_dValue)); }
		public void SetValue(string a_strName, float a_fValue)	 { _dictionary.Add(a_strName, BitConverter.GetBytes(a_fValue)); }

		public void SetValue(string a_strName, bool a_bValue)	 { _dictionary.Add(a_strName, BitConverter.GetBytes(a_bValue)); }
		public void SetValue(string a_strName, char a_cValue)	 { _dictionary.Add(a_strName, BitConverter.GetBytes(a_cValue)); }

		public void SetValue(string a_strName, string a_strValue) { SetValue(a_strName, a_strValue, Encoding.UTF8); }
		public void SetValue(string a_strName, string a_strValue, Encoding a_encoding) 
		{
			_dictionary.Add(a_strName, a_encoding.GetBytes(a_strValue));
		}

		public void SetValue(string a_strName, IBitConvertible a_value)	{ _dictionary.Add(a_strName, a_value.ToBytes()); }
		/// <summary>
		/// Stores a snapshot: ToBytes builds a fresh array, so later changes to the nested
		/// dictionary are not seen until it is set again.
		/// </summary>
		public void SetDictionary(string a_strName, BitDictionary a_value) { _dictionary.Add(a_strName, a_value.ToBytes()); }

		#endregion SetValue

		#region GetValue
		#region Numeric
		public Int16 GetShortValue(string a_strName) { return GetShortValue(a_strName, 0); }
		public Int16 GetShortValue(string a_strName, Int16 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			// Only the first two bytes are read, so a longer entry is truncated; Int32 70000
			// stored as {112,17,1,0} reads back as 4464 on little-endian platforms.
			if (bytes == null || bytes.Length < sizeof(Int16)) return a_nDefault;
			return BitConverter.ToInt16(bytes, 0);
		}

		public Int32 GetIntValue(string a_strName) { return GetIntValue(a_strName, 0); }
		public Int32 GetIntValue(string a_strName, Int32 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			// A zero-length entry is not rejected here: it is widened to all zero bytes and reads
			// as 0, not the default.
			if (bytes == null) return a_nDefault;
			// The int and long getters instead extend short data by its sign, the unsigned getters
			// with zero bytes. On little-endian BitConverter, Int16 -5 stored as bytes {251,255}
			// reads back as Int32 -5.
			if (bytes.Length < sizeof(Int32)) bytes = SignExtend(bytes, sizeof(Int32));
			return BitConverter.ToInt32(bytes, 0);
		}

		public Int64 GetLongValue(string a_strName) { return GetLongValue(a_strName, 0); }
		public Int64 GetLongValue(string a_strName, Int64 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null) return a_nDefault;
			if (bytes.Length < sizeof(Int64)) bytes = SignExtend(bytes, sizeof(Int64));
			return BitConverter.ToInt64(bytes, 0);
		}

		/// <summary>
		/// Pads to a_nSize bytes, filling the new high-order bytes with 0xFF when the last input
		/// byte has its top bit set. On little-endian platforms {0x7F} becomes {0x7F,0,0,0}, which
		/// is 127, and {0x80} becomes {0x80,0xFF,0xFF,0xFF}, which is -128.
		/// </summary>
		private static byte[] SignExtend(byte[] a_bytes, int a_nSize)
		{
			byte[] extended = new byte[a_nSize];
			if (a_bytes.Length > 0 && a_bytes[a_bytes.Length - 1] >= 0x80)
				for (int i = a_bytes.Length; i < a_nSize; i++) extended[i] = 0xFF;
			Array.Copy(a_bytes, extended, a_bytes.Length);
			return extended;
		}

		public UInt16 GetUShortValue(string a_strName) { return GetUShortValue(a_strName, 0); }
		public UInt16 GetUShortValue(string a_strName, UInt16 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null) return a_nDefault;
			// Array.Resize copies into a new, longer array padded with zero bytes at the end, so
			// the stored entry is unchanged; {0xFF} read as UInt16 is 255 on little-endian
			// platforms.
			if (bytes.Length < sizeof(UInt16)) Array.Resize(ref bytes, sizeof(UInt16));
			return BitConverter.ToUInt16(bytes, 0);
		}

		public UInt32 GetUIntValue(string a_strName) { return GetUIntValue(a_strName, 0); }
		public UInt32 GetUIntValue(string a_strName, UInt32 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null) return a_nDefault;
			if (bytes.Length < sizeof(UInt32)) Array.Resize(ref bytes, sizeof(UInt32));
			return BitConverter.ToUInt32(bytes, 0);
		}

		public UInt64 GetULongValue(string a_strName) { return GetULongValue(a_strName, 0); }
		public UInt64 GetULongValue(string a_strName, UInt64 a_nDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_nDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null) return a_nDefault;
			if (bytes.Length < sizeof(UInt64)) Array.Resize(ref bytes, sizeof(UInt64));
			return BitConverter.ToUInt64(bytes, 0);
		}

		public double GetDoubleValue(string a_strName) { return GetDoubleValue(a_strName, 0); }
		public double GetDoubleValue(string a_strName, double a_dDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_dDefault;
			byte[] bytes = _dictionary[a_strName];
			// Floating-point getters do not widen: a four-byte float entry read with
			// GetDoubleValue returns the default.
			if (bytes == null || bytes.Length < sizeof(double)) return a_dDefault;
			return BitConverter.ToDouble(bytes, 0);
		}

		public float GetFloatValue(string a_strName) { return GetFloatValue(a_strName, 0); }
		public float GetFloatValue(string a_strName, float a_fDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_fDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length < sizeof(float)) return a_fDefault;
			return BitConverter.ToSingle(bytes, 0);
		}
		#endregion Numeric

		#region Other
		public bool GetBoolValue(string a_strName) { return GetBoolValue(a_strName, false); }
		public bool GetBoolValue(string a_strName, bool a_bDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_bDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length < sizeof(bool)) return a_bDefault;
			// BitConverter.ToBoolean reads only the first byte and treats any nonzero byte as
			// true.
			return BitConverter.ToBoolean(bytes, 0);
		}

		public char GetCharValue(string a_strName) { return GetCharValue(a_strName, '\0'); }
		public char GetCharValue(string a_strName, char a_cDefault)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_cDefault;
			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length < sizeof(char)) return a_cDefault;
			return BitConverter.ToChar(bytes, 0);
		}

		public string GetStringValue(string a_strName) { return GetStringValue(a_strName, null, Encoding.UTF8); }
		public string GetStringValue(string a_strName, Encoding a_encoding) { return GetStringValue(a_strName, null, a_encoding); }
		public string GetStringValue(string a_strName, string a_strDefault) { return GetStringValue(a_strName, a_strDefault, Encoding.UTF8); }
		public string GetStringValue(string a_strName, string a_strDefault, Encoding a_encoding)
		{
			if (!_dictionary.ContainsKey(a_strName)) return a_strDefault;
			byte[] bytes = _dictionary[a_strName];
			// A zero-length entry returns the default, and so do decoding errors, which the
			// encoding reports as ArgumentException.
			if (bytes == null || bytes.Length <= 0) return a_strDefault;
			try
			{
				return a_encoding.GetString(bytes, 0, bytes.Length);
			}
			catch (System.ArgumentException)
			{
				return a_strDefault;
			}
		}

		public TValue GetValue<TValue>(string a_strName, object a_readContext) where TValue : IBitConvertible, new()
		{
			// For a reference type TValue, a missing or empty entry yields null, not an empty
			// instance.
			if (!_dictionary.ContainsKey(a_strName)) return default(TValue);

			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length <= 0) return default(TValue);

			// The new instance fills itself through its own FromBytes, receiving the caller's read
			// context.
			TValue value = new TValue();
			value.FromBytes(bytes, a_readContext);
			return value;
		}

		public BitDictionary GetDictionary(string a_strName)
		{
			// Unlike GetValue, a missing or empty entry yields a new empty dictionary instead of
			// null, so calls can be chained.
			if (!_dictionary.ContainsKey(a_strName)) return new BitDictionary();

			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length <= 0) return new BitDictionary();

			return new BitDictionary(bytes);
		}

		public bool TryGetValue(string a_strName, IBitConvertible a_value)
		{
			if (a_value == null) return false;
			if (!_dictionary.ContainsKey(a_strName)) return false;

			byte[] bytes = _dictionary[a_strName];
			if (bytes == null || bytes.Length <= 0) return false;

			// The target object itself is passed as the read context.
			a_value.FromBytes(bytes, a_value);
			return true;
		}
		#endregion Other
		#endregion GetValue

		public bool Remove(string a_strName)
		{
			return _dictionary.Remove(a_strName);
		}

		public void Clear()
		{
			_dictionary.Clear();
		}

		#region IBitConvertable
		/// <summary>
		/// Expects an Int32 entry count, then for each entry a length-prefixed string key, an Int32
		/// data length and that many bytes. Entries are written with the indexer, so a key already
		/// present is overwritten instead of throwing as SetValue does, and existing keys absent
		/// from the data are kept.
		/// </summary>
		public void FromBytes(Byte[] a_bytes, Object a_readContext = null)
		{
			var stream = new MemoryStream(a_bytes);
			using (BinaryReader reader = new BinaryReader(stream))
			{
				// A truncated header or key makes BinaryReader throw EndOfStreamException; entries
				// read before that point stay stored.
				var nCount = reader.ReadInt32();
				for (int i = 0; i < nCount; i++)
				{
					string strKey = reader.ReadString();
					int nLength = reader.ReadInt32();
					byte[] data = reader.ReadBytes(nLength);

					_dictionary[strKey] = data;
				}

			}
		}

		public byte[] ToBytes()
		{
			var stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// For example, one entry "a" holding an Int32 gives 14 bytes: four for the count
				// 1, a one-byte length prefix plus one byte for "a", four for the length 4, then
				// the four data bytes.
				writer.Write(Count);
				// Entries are written in the dictionary's enumeration order, so the output is not
				// sorted by key.
				foreach (var pair in _dictionary)
				{
					writer.Write(pair.Key);
					writer.Write(pair.Value.Length);
					writer.Write(pair.Value);
				}
			}
			
			// Only the bytes written; ToArray still works after the writer has closed the stream.
			return stream.ToArray();
		}
		#endregion IBitConvertable
	}
}
