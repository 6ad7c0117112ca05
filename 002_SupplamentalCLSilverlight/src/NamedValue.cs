/*
 * Pairs a settable name with a value. The non-generic form holds an object and sets both
 * properties again after the base constructor.
 */
using SupplamentalCL.Silverlight.Interfaces;

namespace SupplamentalCL.Silverlight {
	public class NamedValue<TValue> : INamed {
		public NamedValue(string a_strName,TValue a_value) {
			Name = a_strName;
			Value = a_value;
		}
		public string Name {
			get;
			set;
		}
		public TValue Value { get; set; }
	}
	public class NamedValue : NamedValue<object> {
		public NamedValue(string a_strName,object a_value)
			: base(a_strName,a_value) {
			Name = a_strName;
			Value = a_value;
		}
	}
}
