/*
 * Keeps named values of mixed types in one dictionary, boxed as object. Every SetValue overload
 * uses Add, so storing a name a second time throws ArgumentException and a null name throws
 * ArgumentNullException; call Remove first to replace a value. The typed getters return the
 * caller's default when the name is missing or the stored value is null, and otherwise convert
 * with Convert, so they cross types. GetValue and TryGetValue do no conversion and accept only a
 * stored object that is already of the requested type.
 */
using System;
using System.Collections.Generic;

namespace SupplamentalCL.Silverlight.Utilities
{
    public class ObjectDictionary
    {
        /// <summary>
        /// Keys compare with the default string comparer, so names are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        public ObjectDictionary()
        {
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool ContainsKey(string a_strName)
        {
            return _dictionary.ContainsKey(a_strName);
        }

        public void SetValue(string a_strName, Int16 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, Int32 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, Int64 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, UInt16 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, UInt32 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, UInt64 a_nValue)
        {
            _dictionary.Add(a_strName, a_nValue);
        }

        public void SetValue(string a_strName, double a_dValue)
        {
            _dictionary.Add(a_strName, a_dValue);
        }

        public void SetValue(string a_strName, float a_fValue)
        {
            _dictionary.Add(a_strName, a_fValue);
        }

        public void SetValue(string a_strName, bool a_bValue)
        {
            _dictionary.Add(a_strName, a_bValue);
        }

        public void SetValue(string a_strName, char a_cValue)
        {
            _dictionary.Add(a_strName, a_cValue);
        }

        public void SetValue(string a_strName, string a_strValue)
        {
            _dictionary.Add(a_strName, a_strValue);
        }

        /// <summary>
        /// The compiler picks the overload from the argument's static type, but every overload
        /// stores the same boxed object; the typed overloads add no checks of their own.
        /// </summary>
        public void SetValue(string a_strName, object a_value)
        {
            _dictionary.Add(a_strName, a_value);
        }

        public Int16 GetShortValue(string a_strName)
        {
            return GetShortValue(a_strName, 0);
        }

        public Int16 GetShortValue(string a_strName, Int16 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            // Convert can throw here: a stored 40000 gives OverflowException, and a non-numeric
            // string gives FormatException.
            return Convert.ToInt16(objValue);
        }

        public Int32 GetIntValue(string a_strName)
        {
            return GetIntValue(a_strName, 0);
        }

        public Int32 GetIntValue(string a_strName, Int32 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            // Convert rounds doubles to the nearest even integer, so a stored 2.5 reads as 2 and
            // 3.5 reads as 4.
            return Convert.ToInt32(objValue);
        }

        public Int64 GetLongValue(string a_strName)
        {
            return GetLongValue(a_strName, 0);
        }

        public Int64 GetLongValue(string a_strName, Int64 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            return Convert.ToInt64(objValue);
        }

        public UInt16 GetUShortValue(string a_strName)
        {
            return GetUShortValue(a_strName, 0);
        }

        public UInt16 GetUShortValue(string a_strName, UInt16 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            return Convert.ToUInt16(objValue);
        }

        public UInt32 GetUIntValue(string a_strName)
        {
            return GetUIntValue(a_strName, 0);
        }

        public UInt32 GetUIntValue(string a_strName, UInt32 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            return Convert.ToUInt32(objValue);
        }

        public UInt64 GetULongValue(string a_strName)
        {
            return GetULongValue(a_strName, 0);
        }

        public UInt64 GetULongValue(string a_strName, UInt64 a_nDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_nDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_nDefault;
            return Convert.ToUInt64(objValue);
        }

        public double GetDoubleValue(string a_strName)
        {
            return GetDoubleValue(a_strName, 0);
        }

        public double GetDoubleValue(string a_strName, double a_dDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_dDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_dDefault;
            return Convert.ToDouble(objValue);
        }

        public float GetFloatValue(string a_strName)
        {
            return GetFloatValue(a_strName, 0);
        }

        public float GetFloatValue(string a_strName, float a_fDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_fDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_fDefault;
            return Convert.ToSingle(objValue);
        }

        public bool GetBoolValue(string a_strName)
        {
            return GetBoolValue(a_strName, false);
        }

        public bool GetBoolValue(string a_strName, bool a_bDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_bDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_bDefault;
            // A stored string is parsed, so "True" reads as true, while "yes" throws
            // FormatException; a stored number reads as true when non-zero.
            return Convert.ToBoolean(objValue);
        }

        public char GetCharValue(string a_strName)
        {
            return GetCharValue(a_strName, '\0');
        }

        public char GetCharValue(string a_strName, char a_cDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_cDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_cDefault;
            // Convert.ToChar accepts integer and string types but throws InvalidCastException for
            // bool, double and float values.
            return Convert.ToChar(objValue);
        }

        public string GetStringValue(string a_strName)
        {
            return GetStringValue(a_strName, string.Empty);
        }

        public string GetStringValue(string a_strName, string a_strDefault)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_strDefault;

            object objValue = _dictionary[a_strName];
            if (objValue == null)
                return a_strDefault;
            // Any stored object is accepted, since ToString is used rather than Convert.
            return objValue.ToString();
        }

        public TValue GetValue<TValue>(string a_strName)
        {
            return GetValue<TValue>(a_strName, default(TValue));
        }

        public TValue GetValue<TValue>(string a_strName, TValue a_default)
        {
            if (!_dictionary.ContainsKey(a_strName))
                return a_default;

            object objValue = _dictionary[a_strName];
            // This is a type test, not a conversion, so a stored Int32 asked for as long returns
            // the default; a stored null also fails the test, even for reference types.
            if (!(objValue is TValue))
                return a_default;
            return (TValue)objValue;
        }

        /// <summary>
        /// Returns false for a missing name, a stored null or a value of another type, and sets the
        /// output to default(TValue) in each of these cases.
        /// </summary>
        public bool TryGetValue<TValue>(string a_strName, out TValue a_value)
        {
            if (!_dictionary.ContainsKey(a_strName))
            {
                a_value = default(TValue);
                return false;
            }

            object objValue = _dictionary[a_strName];
            if (!(objValue is TValue))
            {
                a_value = default(TValue);
                return false;
            }

            a_value = (TValue)objValue;
            return true;
        }

        public bool Remove(string a_strName)
        {
            return _dictionary.Remove(a_strName);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }
    }
}
