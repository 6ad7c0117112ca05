using System;

namespace SupplamentalCL.Silverlight.Primitives
{
    /// <summary>
    /// Abstract base coordinate class. This is a pure value class that does not support modification.
    /// </summary>
    public abstract class Coord<TValue> : GeoPrimitiveBase<TValue> where TValue : struct, IComparable<TValue>, IEquatable<TValue>
    {
        #region Members

        /// <summary>
        /// Only the constructor assigns these; the private setters are never called, so an instance
        /// keeps its coordinates.
        /// </summary>
        private TValue _x = default(TValue);
        private TValue _y = default(TValue);

        #endregion

        #region Constructor

        public Coord(TValue a_x, TValue a_y)
        {
            _x = a_x;
            _y = a_y;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the coordinate's X component.
        /// </summary>
        public TValue X
        {
            // X and Y are read-only to callers because the setters are private.
            get
            {
                return _x;
            }
            private set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Gets/sets the coordinate's Y component.
        /// </summary>
        public TValue Y
        {
            get
            {
                return _y;
            }
            private set
            {
                _y = value;
            }
        }

        #endregion
    }
}
