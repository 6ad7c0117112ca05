/*
 * Renders rows of objects as a plain-text table, one line per row. Each column is as wide as its
 * longest header or cell text, and cells are padded to that width and joined by ColumnSeparator.
 * When ShowHeader is set, a header line and a line of dashes are written first. Constraints are
 * read at render time, so they may be added after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SupplamentalCL.Silverlight
{
    public class TextTableMaker
    {
        string[] _arrColumnNames = new string[0];
        object[][] _arrDataCells = null;
        string _strColumnSeparator = "     ";
        bool _bShowHeader = true;

        List<TableMakerConstraint> _constraints = new List<TableMakerConstraint>();

        public TextTableMaker(IEnumerable<Object[]> a_dataContext, params String[] a_arrPropertyNames)
        {
            _arrColumnNames = a_arrPropertyNames.ToArray();
            // Every row needs at least as many cells as there are column names.
            _arrDataCells = a_dataContext.ToArray();
        }

        public List<TableMakerConstraint> Constraints
        {
            get
            {
                return _constraints;
            }
        }

        public String ColumnSeparator
        {
            get
            {
                return _strColumnSeparator;
            }
            set
            {
                _strColumnSeparator = value;
            }
        }

        public Boolean ShowHeader
        {
            get
            {
                return _bShowHeader;
            }
            set
            {
                _bShowHeader = value;
            }
        }

        protected Int32 ComputeColumnWidth(Int32 a_nColumnIndex)
        {
            Int32 nWidth = _arrColumnNames[a_nColumnIndex].Length;
            foreach (var arrRow in _arrDataCells)
            {
                var objData = arrRow[a_nColumnIndex];
                // Single cells are widened to Double, as ToString does below, so the measured
                // width matches the printed text.
                if (objData is Single)
                    objData = (Double)((Single?)objData ?? 0.0f);
                // Header "Id" with cells 7 and 123 gives max(2, 1, 3) = 3.
                nWidth = Math.Max(nWidth, objData.ToString().Length);
            }

            return nWidth;
        }

        public override String ToString()
        {
            StringBuilder sbValue = new StringBuilder();
            StringBuilder sbLine = new StringBuilder();

            if (_bShowHeader)
            {
                for (Int32 i = 0; i < _arrColumnNames.Length; ++i)
                {
                    var constraint = _constraints.Where(e => e.Column == i && e.Type == TableMakerConstraintType.RightAlign).FirstOrDefault();
                    // The width is recomputed by scanning all rows for every header and every
                    // cell.
                    var nWidth = ComputeColumnWidth(i);
                    var strValue = _arrColumnNames[i];
                    if (constraint != null)
                        sbValue.Append(strValue.PadLeft(nWidth) + _strColumnSeparator);
                    else
                        sbValue.Append(strValue.PadRight(nWidth) + _strColumnSeparator);
                    sbLine.Append("".PadRight(nWidth, '-') + _strColumnSeparator);
                }
                // A separator follows every cell, so the last one is cut off to keep lines from
                // ending with it.
                sbValue = sbValue.Remove(sbValue.Length - _strColumnSeparator.Length, _strColumnSeparator.Length);
                sbValue.Append("\n" + sbLine + "\n");
            }

            foreach (var arrRow in _arrDataCells)
            {
                for (Int32 j = 0; j < _arrColumnNames.Length; ++j)
                {
                    var constraint = _constraints.Where(e => e.Column == j && e.Type == TableMakerConstraintType.RightAlign).FirstOrDefault();
                    var nWidth = ComputeColumnWidth(j);
                    Object objValue = arrRow[j];
                    if (objValue is Single)
                        objValue = (Double)((Single?)objValue ?? 0.0f);
                    String strValue = objValue.ToString();
                    // With width 3, cell 7 in a RightAlign column becomes "  7", while "Bo" in a
                    // left-aligned column becomes "Bo ".
                    if (constraint != null)
                        sbValue.Append(strValue.PadLeft(nWidth) + _strColumnSeparator);
                    else
                        sbValue.Append(strValue.PadRight(nWidth) + _strColumnSeparator);
                }

                sbValue = sbValue.Remove(sbValue.Length - _strColumnSeparator.Length, _strColumnSeparator.Length);
                sbValue.Append("\n");
            }

            return sbValue.ToString();
        }
    }
}
