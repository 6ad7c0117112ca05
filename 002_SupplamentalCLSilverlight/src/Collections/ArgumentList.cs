/*
 * Holds named arguments in a string-to-object dictionary. The list can be built from a dictionary,
 * from NamedValue items or by parsing comma-separated name=value text, and ToString writes it back
 * as that text. Reading an unknown name gives null, and the shared Empty instance refuses writes
 * through the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Contracts;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace SupplamentalCL.Silverlight.Collections
{
    public class ArgumentList
    {
        /// <summary>
        /// Shared instance. The indexer setter throws on it, so a caller that needs a list to fill
        /// must create its own.
        /// </summary>
        public static readonly ArgumentList Empty = new ArgumentList();

        private Dictionary<string, object> _dicArguments = new Dictionary<string, object>();

        //
        // CONSTRUCTOR
        //
        public ArgumentList()
        {
        }

        public ArgumentList(IDictionary<string, object> a_dicArguments)
        {
            _dicArguments = new Dictionary<string, object>(a_dicArguments);
        }

        public ArgumentList(params NamedValue[] a_arrArguments)
        {
            // ToDictionary throws if two items share a Name. The indexer and Parse differ here: a
            // later value replaces an earlier one.
            _dicArguments = a_arrArguments.ToDictionary(arg => arg.Name, arg => arg.Value);
        }


        //
        // PROPERTIES
        //
        public IEnumerable<string> ArgumentNames
        {
            get => _dicArguments.Keys;
        }

        public object this[string a_strName]
        {
            get
            {
                // A missing name and a name stored with a null value both read as null.
                if (_dicArguments.ContainsKey(a_strName)) return _dicArguments[a_strName];
                else return null;
            }

            set
            {
                if (ReferenceEquals(this, Empty))
                    throw new InvalidOperationException("## ArgumentList.set_Item: Cannot set an argument on ArgumentList.Empty!");
                if (_dicArguments.ContainsKey(a_strName)) _dicArguments[a_strName] = value;
                else _dicArguments.Add(a_strName, value);
            }
        }

        //
        // METHODS
        //
        public override string ToString()
        {
            // Entries with null values are left out, so a=1 with b=null prints as "a=1".
            var s = _dicArguments.Where(nameValue => nameValue.Value != null).Select(nameValue => nameValue.Key + "=" + nameValue.Value.ToString());
            return string.Join(",", s.ToArray());
        }

        //
        // STATIC METHODS
        //
        public static ArgumentList Parse(string a_strString)
        {
            ArgumentList ret = new ArgumentList();

            // Values cannot hold commas: "a=1,2" splits into "a=1" and "2", and the second piece
            // is skipped. "y = 2" also fails the pattern, because '=' must follow the name
            // directly.
            string[] arrPairs = a_strString.Split(new [] { ',' });

            ret._dicArguments.Clear();

            Regex reArgPair = new Regex(@"^(?<name>\w+)\=(?<value>.*)$");

            foreach(var strPair in arrPairs )
            {
                var match = reArgPair.Match(strPair.Trim());
                if (!match.Success) continue;

                string strName = match.Groups["name"].Value;
                string strValue = match.Groups["value"].Value;

                ret._dicArguments[strName] = strValue;
            }

            return ret;
        }
    }
}
