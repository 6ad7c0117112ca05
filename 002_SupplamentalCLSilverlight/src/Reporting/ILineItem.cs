using System.ComponentModel;

using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Silverlight.Reporting
{
	/// <summary>
	/// Read-only view of a reported line; raising PropertyChanged keeps bound totals current.
	/// </summary>
	public interface ILineItem : INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// Gets the line item description.
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Gets the line item quantity.
		/// </summary>
		int Quantity { get; }

		/// <summary>
		/// Gets the line item cost. May sometimes be useful to override this with a more complex way of generating Amount
		/// like Cost * Quantity for instance.
		/// </summary>
		decimal Amount { get; }

		#endregion
	}

	/// <summary>
	/// Settable variant; the new members hide the read-only ILineItem ones.
	/// </summary>
	public interface IFixedLineItem : ILineItem
	{
		#region Properties

		/// <summary>
		/// Gets/sets the line item quantity.
		/// </summary>
		new int Quantity { get; set; }

		/// <summary>
		/// Gets/sets the line item cost.
		/// </summary>
		new decimal Amount { get; set; }

		#endregion
	}

	/// <summary>
	/// A simple class used to report on a LineItem and an associated Entity.
	/// </summary>
	public class LineItemBase : BindableBase, ILineItem, IFixedLineItem
	{
		#region Members

		private string _strDescription = "";
		private decimal _dAmount = 0.0M;
		/// <summary>
		/// Quantity starts at 1, so a new item counts once in TotalQuantity before anything is set.
		/// </summary>
		private int _nQuantity = 1;

		#endregion
		
		#region Constructor

		public LineItemBase() { }

		#endregion

		#region Properties

		public string Description
		{
			get
			{
				return (_strDescription);
			}
			set
			{
				_strDescription = value;
				// Raised on every set, even when the value is unchanged.
				RaisePropertyChanged("Description");
			}
		}

		public int Quantity
		{
			get
			{
				return (_nQuantity);
			}
			set
			{
				_nQuantity = value;
				RaisePropertyChanged("Quantity");
			}
		}

		public decimal Amount
		{
			get
			{
				return (_dAmount);
			}
			set
			{
				_dAmount = value;
				// A collection holding this item does not hear this event, so its TotalAmount
				// notification is not raised by it.
				RaisePropertyChanged("Amount");
			}
		}

		#endregion
	}
}
