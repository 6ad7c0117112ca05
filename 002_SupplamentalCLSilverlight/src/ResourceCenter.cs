/*
 * Serves localized strings from XML files embedded in an assembly. Each file is read for the
 * "Language" element whose Culture equals the current culture name, with "Neutral" as the
 * fallback. The first file's language tree becomes the base, and later files merge their groups
 * and resources into it by name and Precedence. Lookups find a Resource by group and name, expand
 * nested "[~Group.Name]" references, apply string.Format arguments and turn "<br>" into newlines.
 * A static table keeps one lazily created instance per concrete type.
 */
namespace SupplamentalCL.Silverlight {
	using System;
	using System.Windows;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using System.Xml.Linq;
	using System.Text.RegularExpressions;
	using SupplamentalCL.Silverlight.Interfaces;
	
	public class ResourceCenter : DependencyObject, IResourceProvider<string>, IGroupedResourceProvider<string> {
		public ResourceCenter() {
			LoadLocal();
		}
		/// <summary>
		/// Loads only the named resource. A null assembly means the assembly of the runtime type.
		/// </summary>
		public ResourceCenter(string a_strResourcePath, Assembly a_assembly = null) {
			this.Load(a_strResourcePath, a_assembly);
		}
		
		
		#region Interface - IResourceProvider<string>
		public string GetValue(string a_strName, params object[] a_arrParams) {
			return this.GetValueOrDefault(a_strName, a_strName, a_arrParams);
		}
		public string GetValueOrDefault(string a_strName, string a_strDefault, params object[] a_arrParams) {
			// Splits an optional group prefix from the name, e.g. "Errors.Missing" gives group
			// "Errors" and name "Missing", and "Missing" gives group "Default". A name with other
			// characters, such as "a-b", fails the match and is looked up whole in "Default".
			Regex regAlt = new Regex(@"^(?:(?<Group>\w*)\.)?(?<Name>\w*)$");
			Match matchAlt = regAlt.Match(a_strName);
			string strRealName = a_strName;
			string strDefaultGroup = "Default";
			if (matchAlt.Success) {
				strRealName = matchAlt.Groups["Name"].Value;
				strDefaultGroup = matchAlt.Groups["Group"].Value;
				if (string.IsNullOrEmpty(strDefaultGroup)) strDefaultGroup = "Default";
			}
			return this.GetGroupedValueOrDefault(strDefaultGroup, strRealName, a_strDefault, a_arrParams);
		}
		#endregion IResourceProvider<string>
		
		
		#region Interface - IGroupedResourceProvider<string>
		public string GetGroupedValue(string a_strGroup, string a_strName, params object[] a_arrParams) {
			return this.GetGroupedValueOrDefault(a_strGroup, a_strName, a_strName, a_arrParams);
		}
		public string GetGroupedValueOrDefault(string a_strGroup, string a_strName, string a_strDefault, params object[] a_arrParams) {
			if (_dicCachedStrings.ContainsKey(a_strGroup + "." + a_strName)) return _dicCachedStrings[a_strGroup + "." + a_strName];
			// With no language loaded, the caller's default comes back unformatted.
			if (_languageRoot == null) return a_strDefault;
			
			if (string.IsNullOrWhiteSpace(a_strGroup)) a_strGroup = "Default";
			var xNs = _languageRoot.GetDefaultNamespace();
			
			// Only Group and Resource elements in the language root's default namespace count;
			// among resources with the same name in that group, the first one is used.
			var qResource = from qGroup in _languageRoot.Elements(xNs.GetName("Group"))
			                where (string)qGroup.Attribute("Name") == a_strGroup
			                from qGroupResource in qGroup.Elements(xNs.GetName("Resource"))
			                select new { qGroup, qResource = qGroupResource };
			
			var qRes = from e in qResource
				where (string)e.qResource.Attribute("Name") == a_strName
				select e.qResource;
			
			var xResource = qRes.FirstOrDefault();
			
			if (xResource == null || xResource.Value == null) return a_strDefault;
			string strTemplate = xResource.Value;
			// A template can reference other resources as "[~Group.Name]" or "[~Name]", the latter
			// meaning the "Default" group. The loop runs until none are left, because a
			// substituted value may itself contain references. A resource that refers back to
			// itself would never finish. A "[~" that forms no reference is left as text.
			while (strTemplate.Contains("[~")) {
				Regex reg = new Regex(@"\[~(?:(?<Group>\w*)\.)?(?<Name>\w*)\]");
				if (!reg.IsMatch(strTemplate)) break;
				strTemplate = reg.Replace(strTemplate, (Match match) => {
					string strGroup = match.Groups["Group"].Value;
					string strName = match.Groups["Name"].Value;
					if (string.IsNullOrEmpty(strGroup)) strGroup = "Default";
					// The nested call passes no format arguments and an empty default, so an
					// unknown reference becomes an empty string and a found one is formatted and
					// has its "<br>" converted before it is inserted.
					return this.GetGroupedValueOrDefault(strGroup, strName, "");
				});
			}
			// Resource text is a format template, so literal braces must be written as "{{" and
			// "}}".
			string strReturn = string.Format(strTemplate, a_arrParams);
			// This runs after formatting, so a "<br>" inside an argument value becomes a newline
			// as well.
			strReturn = strReturn.Replace("<br>", "\n");
			return strReturn;
		}
		#endregion IGroupedResourceProvider<string>
		
		
		#region Convenience Methods
		public MessageBoxResult ShowMessageBox(string a_strGroupName, string a_strMessageName, MessageBoxButton a_buttons = MessageBoxButton.OK) {
			// Looks up "<message>_Text" and "<message>_Caption", e.g. "Save" uses "Save_Text" and
			// "Save_Caption". A missing one shows the looked-up name itself.
			return MessageBox.Show(
				                GetGroupedValue(a_strGroupName, a_strMessageName + "_Text"),
				                GetGroupedValue(a_strGroupName, a_strMessageName + "_Caption"),
				                a_buttons
				               );
		}
		
		public Exception CreateException(string a_strGroupName, string a_strMessageName, params object[] a_params) {
			return new Exception(GetGroupedValue(a_strGroupName, a_strMessageName, a_params));
		}
		
		public Exception CreateException(string a_strGroupName, string a_strMessageName, Exception a_innerException, params object[] a_params) {
			return new Exception(GetGroupedValue(a_strGroupName, a_strMessageName, a_params), a_innerException);
		}
		
		[Obsolete("Use GetValue instead!")]
		public string GetResource(string a_strName, params object[] a_arrParams) {
			return this.GetValueOrDefault(a_strName, a_strName, a_arrParams);
		}
		[Obsolete("Use GetGroupedValue instead!")]
		public string GetResource(string a_strGroup, string a_strName, params object[] a_arrParams) {
			return GetGroupedValueOrDefault(a_strGroup, a_strName, a_strName, a_arrParams);
		}
		#endregion Convenience Methods
		
		
		/// <summary>
		/// The resource prefix is the runtime type's namespace, e.g. a type "A.B.Strings" loads
		/// every ".xml" resource whose name starts with "A.B", compared case-insensitively. Using
		/// GetType lets a subclass load files from its own assembly. Files are loaded in the order
		/// GetManifestResourceNames returns them.
		/// </summary>
		void LoadLocal() {
			var assembly = this.GetType().Assembly;
			string strResourceRoot = this.GetType().FullName;
			strResourceRoot = strResourceRoot.Substring(0, strResourceRoot.LastIndexOf('.'));
			var allResourceNames =
				assembly.GetManifestResourceNames()
				.Where(strResourcePath =>
				       strResourcePath.StartsWith(strResourceRoot, StringComparison.OrdinalIgnoreCase) &&
				       strResourcePath.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
			foreach(var strResourcePath in allResourceNames) {
				this.Load(strResourcePath, assembly);
			}
		}
		
		/// <summary>
		/// Returns false only when the resource is missing; a file with neither a matching nor a
		/// "Neutral" language still returns true.
		/// </summary>
		bool Load(string a_strResourcePath, Assembly a_assembly = null) {
			var assembly = a_assembly;
			if (assembly == null) assembly = this.GetType().Assembly;
			XElement xTargetLanguageRoot = null;
			using (var stream = assembly.GetManifestResourceStream(a_strResourcePath)) {
				if (stream == null) return false;
				_resourceDocument = XDocument.Load(XmlReader.Create(stream));
				XNamespace xNs = _resourceDocument.Root.GetDefaultNamespace();
				xTargetLanguageRoot =
					_resourceDocument.Root.Elements(xNs.GetName("Language"))
						.Where(language => (string)language.Attribute("Culture") == System.Globalization.CultureInfo.CurrentCulture.Name).FirstOrDefault();
				if (xTargetLanguageRoot == null) {
					xTargetLanguageRoot =
						_resourceDocument.Root.Elements(xNs.GetName("Language"))
							.Where(language => (string)language.Attribute("Culture") == "Neutral").FirstOrDefault();
				}
			}
			
			// The first file loaded supplies the base tree. Files loaded later are merged into it;
			// one with no language for this culture adds nothing.
			if (_languageRoot == null)			_languageRoot = xTargetLanguageRoot;
			else if (xTargetLanguageRoot != null)	MergeLanguageRoot(xTargetLanguageRoot);
			return true;
		}
		
		void MergeLanguageRoot(XElement a_languageRoot) {
			if (_languageRoot == null) {
				_languageRoot = a_languageRoot;
			} else {
				XNamespace xNs = _resourceDocument.Root.GetDefaultNamespace();
				// ToArray takes the groups first. Groups and resources that already have a parent
				// are copied, not moved, when added to the other tree.
				foreach (var xNewGroup in a_languageRoot.Elements(xNs.GetName("Group")).ToArray()) {
					string strGroupName = (string)xNewGroup.Attribute("Name");
					var xExistingGroup = _languageRoot.Elements(xNs.GetName("Group"))
						.Where(qExistingGroup => (string) qExistingGroup.Attribute("Name") == strGroupName).FirstOrDefault();
					if (xExistingGroup != null) {
						foreach (var xNewResource in xNewGroup.Elements(xNs.GetName("Resource"))) {
							string strResourceName = (string)xNewResource.Attribute("Name");
							var xExistingResource = xExistingGroup.Elements(xNs.GetName("Resource"))
								.Where(qExistingResource => (string) qExistingResource.Attribute("Name") == strResourceName).FirstOrDefault();
							if (xExistingResource != null) {
								int existingPrecedence = (int?) xExistingResource.Attribute("Precedence") ?? 0;
								int newPrecedence = (int?) xNewResource.Attribute("Precedence") ?? 0;
								// A missing Precedence counts as 0, and a tie goes to the newer
								// file, e.g. existing 5 and new unset keeps the old text, while
								// existing unset and new unset takes the new one.
								if (newPrecedence >= existingPrecedence) {
									// Only the text is copied; the existing element keeps its
									// Precedence attribute, so a later file is compared with that
									// value.
									xExistingResource.Value = xNewResource.Value;
								}
							} else {
								xExistingGroup.Add(xNewResource);
							}
						}
					} else {
						_languageRoot.Add(xNewGroup);
					}
				}
			}
		}
		
		XDocument _resourceDocument;
		XElement _languageRoot;
		Dictionary<string, string> _dicCachedStrings = new Dictionary<string, string>();
		
		#region Current Instance
		static Dictionary<Type, ResourceCenter> s_dicCurrentInstances = new Dictionary<Type, ResourceCenter>();
		
		/// <summary>
		/// Each concrete type gets its own instance, built on the first call through its
		/// parameterless constructor, which loads that type's local resources.
		/// </summary>
		public static TInstance GetCurrentInstance<TInstance>() where TInstance : ResourceCenter, new() {
			if (!s_dicCurrentInstances.ContainsKey(typeof(TInstance))) s_dicCurrentInstances[typeof(TInstance)] = Activator.CreateInstance<TInstance>();
			return s_dicCurrentInstances[typeof(TInstance)] as TInstance;
		}
		#endregion
	}
}
