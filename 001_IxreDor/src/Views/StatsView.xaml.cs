using System;
using System.Windows;
using System.Windows.Controls;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Views
{
	/// <summary>
	/// Provides a UserControl for the display of statistics for display, itemization, etc.
	/// </summary>
	public partial class StatsView : UserControl
	{
		#region DependencyProperties
		public static readonly DependencyProperty StatsProperty =
			DependencyProperty.Register(
				"Stats",
				typeof(IStats),
				typeof(StatsView),
				new PropertyMetadata(null, OnStatsPropertyChanged));
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the StatsView class.
		/// </summary>
		public StatsView()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the associated stats instance.
		/// </summary>
		public IStats Stats
		{
			get { return GetValue(StatsProperty) as IStats; }
			set { SetValue(StatsProperty, value); }
		}
		#endregion

		#region General Event Handlers

		private void OnStatsChanged()
		{
			// Binds the inner root rather than the control itself, so a DataContext set on this
			// control from outside keeps working for its own Stats binding.
			this._layoutRoot.DataContext = this.Stats;
			if (this.Stats == null) return;
			this.Stats.HealthPoints.StatChanged += OnHealthPointsChanged;
			OnHealthPointsChanged(this.Stats.HealthPoints, EventArgs.Empty);
		}

		/// <summary>
		/// The sender must be an IReserveStat&lt;int&gt;. Point values map straight to pixel
		/// widths: 40 of 100 HP gives a 40-wide bar over a 100-wide track.
		/// </summary>
		private void OnHealthPointsChanged(object sender, EventArgs e)
		{
			IReserveStat<int> hps = sender as IReserveStat<int>;
			this._hpMax.Width = hps.Maximum;
			this._hpCurrent.Width = hps.Current;

		}
		#endregion

		#region Dependency Property Changed Event Handlers
		private static void OnStatsPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			(obj as StatsView).OnStatsChanged();
		}
		#endregion
	}
}
