/*
 * Lists three reasons for a data grid command: cell edited, row deleted, row added.
 */
namespace SupplamentalCL.Silverlight.Practices
{
    public enum MvvmDataGridCommandReason { CellEdited, RowDeleted, RowAdded }
}
