/*
 * Reads named values out of a string-keyed store as typed results. Each primitive getter comes in
 * two overloads, one taking only the name and one that also takes a fallback default. The generic
 * GetValue pairs up the same way for any other type.
 */
namespace SupplamentalCL.Silverlight.Utilities
{
    public interface IObjectDictionary
    {
        int Count { get; }

        /// <summary>
        /// ContainsKey lets a caller check for a name before calling one of the getters that has no
        /// default.
        /// </summary>
        bool ContainsKey(string a_strName);
        
        short GetShortValue(string a_strName);
        short GetShortValue(string a_strName, short a_nDefault);

        int GetIntValue(string a_strName);
        int GetIntValue(string a_strName, int a_nDefault);

        long GetLongValue(string a_strName);
        long GetLongValue(string a_strName, long a_nDefault);

        ushort GetUShortValue(string a_strName);
        ushort GetUShortValue(string a_strName, ushort a_nDefault);

        uint GetUIntValue(string a_strName);
        uint GetUIntValue(string a_strName, uint a_nDefault);

        ulong GetULongValue(string a_strName);
        ulong GetULongValue(string a_strName, ulong a_nDefault);

        double GetDoubleValue(string a_strName);
        double GetDoubleValue(string a_strName, double a_dDefault);

        float GetFloatValue(string a_strName);
        float GetFloatValue(string a_strName, float a_fDefault);

        bool GetBoolValue(string a_strName);
        bool GetBoolValue(string a_strName, bool a_bDefault);

        char GetCharValue(string a_strName);
        char GetCharValue(string a_strName, char a_cDefault);

        string GetStringValue(string a_strName);
        string GetStringValue(string a_strName, string a_strDefault);

        /// <summary>
        /// The generic form covers types without a dedicated getter, with the same name-only and
        /// name-plus-default pairing.
        /// </summary>
        TValue GetValue<TValue>(string a_strName);
        TValue GetValue<TValue>(string a_strName, TValue a_default);

        /// <summary>
        /// TryGetValue returns whether it produced a value and hands the result back through
        /// a_value, so a caller can branch without supplying a default.
        /// </summary>
        bool TryGetValue<TValue>(string a_strName, out TValue a_value);


    }
}
