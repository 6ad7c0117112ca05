/*
 * Pairs a column index with a constraint type that TextTableMaker looks up per column; it acts
 * only on RightAlign. Both values are fixed by the constructor, as the property setters are
 * private.
 */
using System;

namespace SupplamentalCL.Silverlight
{
    public class TableMakerConstraint
    {
        Int32 _nColumn = -1;
        TableMakerConstraintType _type = TableMakerConstraintType.None;

        public TableMakerConstraint(Int32 a_nColumn, TableMakerConstraintType a_type)
        {
            _nColumn = a_nColumn;
            _type = a_type;
        }

        public Int32 Column
        {
            get
            {
                return _nColumn;
            }

            private set
            {
                _nColumn = value;
            }
        }

        public TableMakerConstraintType Type
        {
            get
            {
                return _type;
            }

            private set
            {
                _type = value;
            }
        }
    }
}
