using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace SupplamentalCL.Silverlight.Reporting
{
	public static class LineItems
	{
		/// <summary>
		/// Returns a new LineItemCollection from an existing IEnumerable of ILineItem.
		/// </summary>
		public static LineItemCollection<ILineItem> ToLineItemCollection(this IEnumerable<ILineItem> a_this)
		{
			// ToList copies the items, so later changes to the source sequence are not reflected.
			return (new LineItemCollection<ILineItem>(a_this.ToList()));
		}

		/// <summary>
		/// Returns a new LineItemCollection from an existing list of ILineItem.
		/// </summary>
		public static LineItemCollection ToLineItemCollection(this IEnumerable<LineItemBase> a_this)
		{
			return (new LineItemCollection(a_this.ToList()));
		}
	}

	/// <summary>
	/// An ObservableCollection of TLineItems. Also provides notification of total amounts.
	/// </summary>
	public class LineItemCollection<TLineItem> : ObservableCollection<TLineItem> where TLineItem : ILineItem
	{
		#region Constructor

		public LineItemCollection() { }

		public LineItemCollection(IEnumerable<TLineItem> a_source) : base(a_source) { }

		#endregion

		#region Properties

		/// <summary>
		/// Gets the total quantity from all contained items.
		/// </summary>
		public int TotalQuantity
		{
			get
			{
				// Computed on each read; an empty collection gives 0, and an int sum past
				// Int32.MaxValue throws OverflowException because Enumerable.Sum is checked.
				return (this.Sum(i => i.Quantity));
			}
		}

		/// <summary>
		/// Gets the total amount from all contained items.
		/// </summary>
		public decimal TotalAmount
		{
			get
			{
				return (this.Sum(i => i.Amount));
			}
		}

		#endregion

		#region Methods

		private void RaisePropertyChanged(string a_strPropertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(a_strPropertyName));
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Overriden for when the collection changes.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// Totals are announced only on add, remove, replace, move or reset, not when a held
			// item's Quantity or Amount changes.
			base.OnCollectionChanged(e);
			RaisePropertyChanged("TotalQuantity");
			RaisePropertyChanged("TotalAmount");
		}

		#endregion
	}

	public class LineItemCollection : LineItemCollection<LineItemBase>
	{
		public LineItemCollection() { }

		/// <summary>
		/// Takes IList so the extension's ToList result maps straight to the base constructor.
		/// </summary>
		public LineItemCollection(IList<LineItemBase> a_source) : base(a_source) { }
	}
}
