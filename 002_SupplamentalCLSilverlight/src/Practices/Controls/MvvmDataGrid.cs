/*
 * Shows and hides DataGrid columns from a shared object, and forwards grid edits to view-model
 * bindings and commands. The aggregator keeps a visibility for each column name and raises
 * VisibilityChanged whenever a value is set. When an aggregator is assigned to ColumnVisibility,
 * the grid subscribes to it and copies each stored visibility onto the columns whose attached
 * ColumnName matches. Ending a cell edit runs UpdatedCommand. While a cell is being edited, text
 * and combo box changes are written to their binding sources straight away.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;

namespace SupplamentalCL.Silverlight.Practices.Controls
{
	public class MvvmColumnVisibilityAggregator
	{
		/// <summary>
		/// Holds only the names that have been set; any other name reads as Visible.
		/// </summary>
		Dictionary<string, Visibility> _dicVisibility = new Dictionary<string, Visibility>();
		public event MvvmColumnVisibilityChangedEventHandler VisibilityChanged;

		/// <summary>
		/// Overwrites any earlier value for the name, then tells subscribers about the stored
		/// visibility.
		/// </summary>
		public void SetVisibility(string a_strColumnName, System.Windows.Visibility a_visibility)
		{
			_dicVisibility[a_strColumnName] = a_visibility;
			OnVisibilityChanged(a_strColumnName);
		}
		public System.Windows.Visibility GetVisibility(string a_strColumnName)
		{
			// A missing entry falls back to Visible, so GetIsVisible returns true for a name that
			// was never set.
			if (_dicVisibility.ContainsKey(a_strColumnName)) return _dicVisibility[a_strColumnName];
			else return Visibility.Visible;
		}

		public void SetIsVisible(string a_strColumnName, bool a_bVisibility)
		{
			SetVisibility(a_strColumnName, a_bVisibility ? Visibility.Visible : Visibility.Collapsed);
			OnVisibilityChanged(a_strColumnName);
		}

		public bool GetIsVisible(string a_strColumnName)
		{
			return GetVisibility(a_strColumnName) == Visibility.Visible;
		}

		public void OnVisibilityChanged(string a_strColumnName)
		{
			// The visibility is read back through GetVisibility, so subscribers receive the stored
			// value.
			if (VisibilityChanged != null) VisibilityChanged(this, new MvvmColumnVisibilityChangedEventArgs(a_strColumnName, GetVisibility(a_strColumnName)));
		}
	}

	/// <summary>
	/// Carries one column name and the visibility that columns with that name should take.
	/// </summary>
	public class MvvmColumnVisibilityChangedEventArgs
	{
		public MvvmColumnVisibilityChangedEventArgs(string a_strColumnName, Visibility a_visibility)
		{
			Visibility = a_visibility;
			ColumnName = a_strColumnName;
		}

		public Visibility Visibility { get; set; }
		public string ColumnName { get; set; }
	}

	public class MvvmDataGrid : DataGrid
	{
	#region // Dependency properties
		public static DependencyProperty UpdatedCommandProperty =
			DependencyProperty.Register("UpdatedCommand", typeof(ICommand), typeof(MvvmDataGrid), new PropertyMetadata(null, OnUpdatedCommandPropertyChanged));

		/// <summary>
		/// Attached property that names a column, so the aggregator's entries can be matched to it.
		/// </summary>
		public static DependencyProperty ColumnNameProperty = 
			DependencyProperty.RegisterAttached("ColumnName", typeof(string), typeof(MvvmDataGrid), new PropertyMetadata("", OnColumnNamePropertyChanged));

		public static DependencyProperty ColumnVisibilityProperty =
			DependencyProperty.Register("ColumnVisibility", typeof(MvvmColumnVisibilityAggregator), typeof(MvvmDataGrid), new PropertyMetadata(null, OnColumnVisibilityPropertyChanged));
	#endregion

		/// <summary>
		/// The handler most recently subscribed to an aggregator, kept so that it can be
		/// unsubscribed when ColumnVisibility is replaced.
		/// </summary>
		private MvvmColumnVisibilityChangedEventHandler _visibilityChangedHandler;

	#region //
		private static void OnUpdatedCommandPropertyChanged(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
		}

		private static void OnColumnNamePropertyChanged(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			DataGridColumn column = ob as DataGridColumn;
			if (column == null) return;

			column.SetValue(ColumnNameProperty, e.NewValue);
		}

		private static void OnColumnVisibilityPropertyChanged(DependencyObject ob, DependencyPropertyChangedEventArgs e)
		{
			DataGrid grid = ob as DataGrid;
			if (grid == null) return;

			// The handler on the old aggregator is removed, so it no longer keeps this grid alive or
			// changes its columns.
			MvvmDataGrid mvvmGrid = ob as MvvmDataGrid;
			MvvmColumnVisibilityAggregator oldAggregator = e.OldValue as MvvmColumnVisibilityAggregator;
			if (mvvmGrid != null && oldAggregator != null) oldAggregator.VisibilityChanged -= mvvmGrid._visibilityChangedHandler;

			MvvmColumnVisibilityAggregator visibilityAggregator = e.NewValue as MvvmColumnVisibilityAggregator;
			// With no new aggregator, the old handler is already gone and the columns keep their
			// current visibility.
			if (visibilityAggregator == null) return;
			// The handler captures this grid; the aggregator keeps the grid reachable while it
			// lives.
			MvvmColumnVisibilityChangedEventHandler handler = delegate(object s, MvvmColumnVisibilityChangedEventArgs ev)
			{
				foreach (DataGridColumn c in grid.Columns)
				{
					// The match is by name, so every column that shares the name changes together.
					if (GetColumnName(c) == ev.ColumnName) c.Visibility = ev.Visibility;
				}
			};
			if (mvvmGrid != null) mvvmGrid._visibilityChangedHandler = handler;
			visibilityAggregator.VisibilityChanged += handler;
			// Applies the current state once when the aggregator is attached, so columns do not
			// wait for the next event; columns whose names were never set become Visible.
			foreach (DataGridColumn c in grid.Columns)
			{
				c.Visibility = visibilityAggregator.GetVisibility(GetColumnName(c));
			}
		}
	#endregion

	#region // Mvvm Command Pattern
		public ICommand UpdatedCommand
		{
			get { return (ICommand)GetValue(UpdatedCommandProperty); }
			set { SetValue(UpdatedCommandProperty, value); }
		}

		/// <summary>
		/// The command receives arguments with reason CellEdited and runs only if CanExecute
		/// accepts them, before the base handling.
		/// </summary>
		protected override void OnCellEditEnded(DataGridCellEditEndedEventArgs e)
		{
			MvvmDataGridCommandArgs commandArgs = new MvvmDataGridCommandArgs()
			{
				Reason = MvvmDataGridCommandReason.CellEdited
			};

			if (UpdatedCommand != null && UpdatedCommand.CanExecute(commandArgs)) UpdatedCommand.Execute(commandArgs);

			base.OnCellEditEnded(e);
		}
	#endregion

	#region // Accessors
		public static void SetColumnName(DependencyObject element, string value)
		{
			element.SetValue(ColumnNameProperty, value);
		}

		public static string GetColumnName(DependencyObject element)
		{
			return (string)element.GetValue(ColumnNameProperty);
		}

		public static void SetColumnVisibility(DependencyObject element, MvvmColumnVisibilityAggregator value)
		{
			element.SetValue(ColumnVisibilityProperty, value);
		}


		public static MvvmColumnVisibilityAggregator GetColumnVisibility(DependencyObject element)
		{
			return (MvvmColumnVisibilityAggregator)element.GetValue(ColumnVisibilityProperty);
		}
	#endregion

	#region // For Editing ComboBox & TextBox.
		/// <summary>
		/// Hooks the editor so that changes are pushed to the source as they happen, not only when
		/// the edit is committed.
		/// </summary>
		protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
		{
			base.OnPreparingCellForEdit(e);

			TextBox editor = e.EditingElement as TextBox;
			if(editor  != null) 
			{
				// Removing the handler before adding it keeps a reused editor from getting a
				// second subscription.
				editor.TextChanged -= OnTextChanged;
				editor.TextChanged += OnTextChanged;
			}

			ComboBox comboBox = e.EditingElement as ComboBox;
			if(comboBox  == null)
			{
				// When the editing element is not a ComboBox itself, the first visible, enabled
				// ComboBox among its descendants is used.
				comboBox = VisualTreeEnumeration.Descendents(e.EditingElement
						 ).OfType<ComboBox>(
						 ).Where(element => element.Visibility == Visibility.Visible && element.IsEnabled == true
						 ).FirstOrDefault();
			}
			if(comboBox != null)
			{
				comboBox.SelectionChanged -= OnSelectionChanged;
				comboBox.SelectionChanged += OnSelectionChanged;
				// Focusing the box and opening its drop-down lets the user pick a value without
				// another click.
				comboBox.Focus();
				comboBox.IsDropDownOpen = true;
			}
		}

		void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;
			if(comboBox == null) return;

			// SelectedValue and SelectedItem are both pushed, because either one may be the bound
			// property; a property with no binding is skipped.
			BindingExpression bindingExpression = comboBox.GetBindingExpression(ComboBox.SelectedValueProperty);
			if(bindingExpression != null) bindingExpression.UpdateSource();

			bindingExpression = comboBox.GetBindingExpression(ComboBox.SelectedItemProperty);
			if(bindingExpression != null) bindingExpression.UpdateSource();
		}
		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox editor = sender as TextBox;
			if(editor == null) return;

			BindingExpression bindingExpression = editor.GetBindingExpression(TextBox.TextProperty);
			if (bindingExpression == null) return;

			// Runs on every text change, so the source follows each keystroke.
			bindingExpression.UpdateSource();
		}
	#endregion
	}
}
