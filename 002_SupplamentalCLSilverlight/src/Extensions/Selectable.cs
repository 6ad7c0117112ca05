/*
 * Wraps a set of ISelectable items in a selection context that tracks which of them are selected.
 * The extension methods copy a sequence into a single- or multi-selection context.
 * SelectionContextBase keeps the items in a private list and subscribes to each item's
 * IsSelectedChanged when it is attached, then raises its own SelectionChanged for every item
 * change. The single-selection context also clears the other items whenever one becomes selected.
 * SettingsCollection reads "setting" elements from an embedded XML resource and looks them up by
 * their "name" attribute.
 */
namespace SupplamentalCL.Silverlight.Extensions {
	using System;
	using System.Linq;
	using System.Windows;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using SupplamentalCL.Silverlight.Interfaces;
	
	
	public static class SelectableEx {
		/// <summary>
		/// The source is enumerated once into the context's own list, so items added to the source
		/// later are not tracked.
		/// </summary>
		public static SingleSelectionContext CreateSingleSelectionContext(this IEnumerable<ISelectable> a_this) {
			return new SingleSelectionContext(a_this);
		}
		public static MultiSelectionContext CreateMultiSelectionContext(this IEnumerable<ISelectable> a_this) {
			return new MultiSelectionContext(a_this);
		}
	}
}
namespace SupplamentalCL.Silverlight {
	using System;
	using System.Linq;
	using System.Reflection;
	using System.Xml;
	using System.Xml.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using SupplamentalCL.Silverlight.Linq;
	using SupplamentalCL.Silverlight.Practices;
	using SupplamentalCL.Silverlight.Interfaces;
	
	
	public abstract class SelectionContextBase : DisposableBase, ICollection<ISelectable> {
		public SelectionContextBase() {
		}
		/// <summary>
		/// Each item is subscribed as it is copied, so a selection change on any source item raises
		/// SelectionChanged from the moment construction ends.
		/// </summary>
		public SelectionContextBase(IEnumerable<ISelectable> a_source) {
			_lstSelectableItems = new List<ISelectable>(a_source);
			foreach(var selectable in _lstSelectableItems) Attach(selectable);
		}
		
		public event EventHandler SelectionChanged;
		
		#region Collection Members
		public int Count { get { return _lstSelectableItems.Count; } }
		bool ICollection<ISelectable>.IsReadOnly { get { return false; } }
		/// <summary>
		/// Attach runs before the item joins the list, so a subclass override of Attach sees the
		/// list without the new item.
		/// </summary>
		public void Add(ISelectable a_item) {
			Attach(a_item);
			_lstSelectableItems.Add(a_item);
		}
		public void Clear() {
			// Detach is passed as the per-item callback, which unhooks this context from each
			// item's IsSelectedChanged event.
			_lstSelectableItems.Clear( (item) => Detach(item));
		}
		public bool Contains(ISelectable a_item) {
			return _lstSelectableItems.Contains(a_item);
		}
		public void CopyTo(ISelectable[] a_array, int a_nArrayIndex) {
			_lstSelectableItems.CopyTo(a_array, a_nArrayIndex);
		}
		public bool Remove(ISelectable a_item) {
			Detach(a_item);
			return _lstSelectableItems.Remove(a_item);
		}
		public IEnumerator<ISelectable> GetEnumerator() {
			return _lstSelectableItems.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return _lstSelectableItems.GetEnumerator();
		}
		#endregion Collection Members
		
		/// <summary>
		/// Overrides should call the base method, or the item's selection changes no longer reach
		/// OnIsSelectedChanged and SelectionChanged.
		/// </summary>
		protected virtual void Attach(ISelectable a_item) {
			a_item.IsSelectedChanged += OnIsSelectedChanged;
		}
		protected virtual void Detach(ISelectable a_item) {
			a_item.IsSelectedChanged -= OnIsSelectedChanged;
		}
		
		/// <summary>
		/// Clearing on dispose unsubscribes this context from every item, so the items' events no
		/// longer hold a reference to it.
		/// </summary>
		protected override void OnDispose() {
			base.OnDispose();
			Clear();
		}
		
		protected virtual void OnIsSelectedChanged(object sender, EventArgs e) {
			if (SelectionChanged != null) SelectionChanged(this, e);
		}
		
		List<ISelectable> _lstSelectableItems = new List<ISelectable>();
	}
	
	public class MultiSelectionContext : SelectionContextBase {
		public MultiSelectionContext() {
		}
		public MultiSelectionContext(IEnumerable<ISelectable> a_source) : base(a_source) {
		}
		/// <summary>
		/// The filter is lazy and runs again on each enumeration, so it always reflects the items'
		/// current IsSelected values.
		/// </summary>
		public IEnumerable<ISelectable> SelectedItems {
			get {
				return this.Where((item) => item.IsSelected);
			}
		}
	}
	// END class MultiSelectionContext
	
	public class SettingsCollection : BindableBase, IResourceProvider<string> {
		public SettingsCollection(string a_strResourcePath) {
			Load(a_strResourcePath, null);
		}
		
		public IEnumerable<string> Keys {
			get {
				// Each element's "name" attribute is cast to string, so a setting with no name
				// yields null in the sequence.
				return _xDocument.Root.Elements("setting").Select(xElement => (string)xElement.Attribute("name"));
			}
		}
		
		/// <summary>
		/// The indexer and both lookup methods try the key with this suffix appended first, then
		/// the bare key. With the base empty suffix the two lookups are the same.
		/// </summary>
		protected virtual string Suffix { get { return ""; } }
		
		/// <summary>
		/// Returns false when the assembly has no resource at that path; the document then stays
		/// the empty one created with the field.
		/// </summary>
		bool Load(string a_strResourcePath, Assembly a_assembly = null) {
			var assembly = a_assembly;
			if (assembly == null) assembly = this.GetType().Assembly;
			using (var stream = assembly.GetManifestResourceStream(a_strResourcePath)) {
				if (stream == null) return false;
				_xDocument = XDocument.Load(XmlReader.Create(stream));
			}
			return true;
		}
		
		public bool ContainsKey(string a_strKey) {
			return (this.GetElement(a_strKey) != null);
		}
		
		public bool IsUserScope(string a_strKey) {
			// A missing "scope" attribute casts to null, which gives false.
			return (string)this.GetElement(a_strKey).Attribute("scope") == "User";
		}
		
		public string this[string a_strKey] {
			get {
				var xElement = this.GetElement(a_strKey + Suffix);
				if (xElement == null)		xElement = this.GetElement(a_strKey);
				// If neither the suffixed nor the bare key exists, xElement is null and reading
				// Value throws.
				return xElement.Value;
			}
		}
		
		XElement GetElement(string a_strKey) {
			// When several settings share a name, the first in document order wins.
			return _xDocument.Root.Elements("setting").Where(xElement => (string)xElement.Attribute("name") == a_strKey).FirstOrDefault();
		}
		
		string IResourceProvider<string>.GetValueOrDefault(string a_strName, string a_strDefault, params object[] a_arrParams) {
			var xResource = this.GetElement(a_strName + Suffix);
			if (xResource == null)		xResource = this.GetElement(a_strName);
			if (xResource == null) return a_strDefault;
			// The setting text is a format template, so its "{0}" markers take a_arrParams and
			// literal braces must be doubled.
			return string.Format(xResource.Value, a_arrParams);
		}
		
		string IResourceProvider<string>.GetValue(string a_strName, params object[] a_arrParams) {
			// The "[Not Found: name]" default is returned as it is, without formatting.
			return ((IResourceProvider<string>)this).GetValueOrDefault(a_strName, "[Not Found: " + a_strName + "]", a_arrParams);
		}
		[Obsolete("Use GetValue instead!")]
		string IResourceProvider<string>.GetResource(string a_strName, params object[] a_arrParams) {
			var xResource = this.GetElement(a_strName + Suffix);
			if (xResource == null)		xResource = this.GetElement(a_strName);
			if (xResource == null) return "[Not Found: " + a_strName + "]";
			return string.Format(xResource.Value, a_arrParams);
		}
		
		XDocument _xDocument = new XDocument();
	}
	// END class SettingsCollection
	
	public class SingleSelectionContext : SelectionContextBase {
		public SingleSelectionContext() {
		}
		public SingleSelectionContext(IEnumerable<ISelectable> a_source) : base(a_source) {
		}
		public ISelectable SelectedItem {
			get {
				// Null when no item is selected.
				return this.Where((item) => item.IsSelected).FirstOrDefault();
			}
			set {
				// The value must be an item this context holds; anything else throws. The
				// deselection of the other items happens in OnIsSelectedChanged once the item
				// raises its change event.
				if (!this.Contains(value)) throw new InvalidOperationException("SingleSelectionContext.SelectedItem cannot be set to a ISelectable that it doesn't contain!");
				value.IsSelected = true;
			}
		}
		/// <summary>
		/// Raises SelectionChanged through the base method for every change, the cleared items'
		/// included, so the last one sees the final selection.
		/// </summary>
		protected override void OnIsSelectedChanged(object sender, EventArgs e) {
			base.OnIsSelectedChanged(sender, e);
			var selectable = sender as ISelectable;
			if (selectable == null || !selectable.IsSelected) return;
			// When an item becomes selected, every other selected item is cleared, which keeps at
			// most one selected. The cleared items raise their own change events, which stop here
			// because their IsSelected is false.
			this.Where((item) => item.IsSelected && !object.ReferenceEquals(item, sender)).Do((item) => item.IsSelected = false);
		}
	}
	// END class SingleSelectionContext
}
