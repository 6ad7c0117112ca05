using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using ImageTools;
using ImageTools.IO.Png;
using IxreDor.Models.Graphics;

namespace IxreDor.Models.GameData
{
    /// <summary>
    ///     A game data provider that comes from an assembly resource. This is the normal way how game parts are
    ///     provided.
    /// </summary>
    public class AssemblyGameDataProvider:IGameDataProvider
    {
        private string _strGroupName = "";
        private readonly System.Reflection.Assembly _assembly = null;
        private readonly XElement _xData = null;
        private readonly string _strResourceRoot = "";
        private readonly GameMetadata _metaData = new GameMetadata();

        /// <summary>
        ///     Initializes a new instance of the <see cref="AssemblyGameDataProvider" /> class.
        /// </summary>
        /// <param name="a_strGroupName">Name of the game data group to which the provider belongs (e.g. "Locations").</param>
        /// <param name="a_xData">The game data resource.</param>
        /// <param name="a_assembly">The assembly of the game data.</param>
        /// <param name="a_strResourceRoot">Namespace in which the game data resources reside.</param>
        public AssemblyGameDataProvider(string a_strGroupName,
                                        XElement a_xData,
                                        System.Reflection.Assembly a_assembly,
                                        string a_strResourceRoot)
        {
            _strGroupName = a_strGroupName;
            _assembly = a_assembly;
            _strResourceRoot = a_strResourceRoot;
            _xData = a_xData;
        }

        #region IGameDataProvider Members

        public string GroupName
        {
            get
            {
                return _strGroupName;
            }
        }

        public XElement Data
        {
            get
            {
                return _xData;
            }
        }

        public string ID
        {
            get
            {
                // Reads the "id" attribute of the element. It is null when the attribute is
                // absent.
                return (string)_xData.Attribute("id");
            }
        }

        public string TypeName
        {
            get
            {
                return (string)_xData.Attribute("type");
            }
        }

        public GameMetadata Metadata
        {
            get
            {
                return _metaData;
            }
        }

        public Stream GetResource(string a_strName)
        {
            // Resource names are the root and the given name joined by a dot. A missing resource
            // gives null rather than an exception, and callers receive that null.
            return _assembly.GetManifestResourceStream(_strResourceRoot + "." + a_strName);
        }

        #endregion

        /// <summary>
        /// Splits one ".gamedata" resource into a provider per child element of the root. The
        /// root's "name" attribute becomes the group name shared by all of them. The result is a
        /// lazy LINQ query, so each enumeration builds new provider instances over the same loaded
        /// document.
        /// </summary>
        public static IEnumerable<AssemblyGameDataProvider> FromAssemblyResource(System.Reflection.Assembly a_assembly,
                                                                                string a_strResourceName)
        {
            // Find resource root and check for ivalid resource name
            Regex regex = new Regex(@"^(?<directory>.*)\.\w*\.gamedata$");
            Match match = regex.Match(a_strResourceName);
            // Names that do not end in ".<word>.gamedata" throw here, before any stream is opened.
            if (!match.Success) throw new Exception("## Resource name is invalid and cannot be parsed!");
            string strResourceRoot = match.Groups["directory"].Value;

            // Extract game parts
            XDocument xdoc;
            using (Stream stm = a_assembly.GetManifestResourceStream(a_strResourceName))
                xdoc = XDocument.Load(stm);
            string strGroupName = (string)xdoc.Root.Attribute("name");

            // Elements() yields only direct children, so nested elements stay inside each
            // provider's Data.
            return xdoc.Root.Elements().Select(xGameObject => new AssemblyGameDataProvider(strGroupName,
                                                                                           xGameObject,
                                                                                           a_assembly,
                                                                                           strResourceRoot));
        }
    }
}
