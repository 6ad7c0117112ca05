// Stand-in for Silverlight's dependency property system (System.Windows): values are kept per object,
// and setting one to a new value calls the property's changed callback.
using System.Collections.Generic;

namespace System.Windows
{
	public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

	public class PropertyMetadata
	{
		public PropertyMetadata(object a_defaultValue, PropertyChangedCallback a_changed)
		{
			DefaultValue = a_defaultValue;
			PropertyChangedCallback = a_changed;
		}

		public object DefaultValue { get; private set; }
		public PropertyChangedCallback PropertyChangedCallback { get; private set; }
	}

	public class DependencyProperty
	{
		private DependencyProperty() { }

		internal PropertyMetadata Metadata { get; private set; }

		public static DependencyProperty Register(string a_name, Type a_propertyType, Type a_ownerType, PropertyMetadata a_metadata)
		{
			return new DependencyProperty { Metadata = a_metadata ?? new PropertyMetadata(null, null) };
		}
	}

	public class DependencyPropertyChangedEventArgs : EventArgs
	{
		internal DependencyPropertyChangedEventArgs(DependencyProperty a_property, object a_oldValue, object a_newValue)
		{
			Property = a_property;
			OldValue = a_oldValue;
			NewValue = a_newValue;
		}

		public DependencyProperty Property { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	public class DependencyObject
	{
		private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

		public object GetValue(DependencyProperty a_property)
		{
			object value;
			return _values.TryGetValue(a_property, out value) ? value : a_property.Metadata.DefaultValue;
		}

		public void SetValue(DependencyProperty a_property, object a_value)
		{
			object old = GetValue(a_property);
			_values[a_property] = a_value;
			if (!Equals(old, a_value) && a_property.Metadata.PropertyChangedCallback != null)
				a_property.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(a_property, old, a_value));
		}
	}

	public class FrameworkElement : DependencyObject
	{
		/// <summary>
		/// DataContext is a plain property here: it neither inherits from a parent nor calls a
		/// changed callback, unlike Silverlight's inherited dependency property.
		/// </summary>
		public object DataContext { get; set; }
	}

	public class RoutedEventArgs : EventArgs
	{
	}
}
