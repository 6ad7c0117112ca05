using System;

namespace SupplamentalCL.Silverlight
{
    /// <summary>
    /// <para>
    /// Used for creating instances of T with a given method delegate defined at creation.
    /// </para>
    /// </summary>
    /// <typeparam name="TItem">The type of object to create.</typeparam>
    public class DelegateFactory<TItem> : Factory<TItem>
    {
        #region - Private Memebers -

        /// <summary>
        /// <para>
        /// The method delegate used to create instances of T.
        /// </para>
        /// </summary>
        private Func<TItem> _delegate = null;
        #endregion

        #region - Constructor -
        /// <summary>
        /// <para>
        /// Creates a new instance of the <see cref="DelegateFactory{TItem}" />.
        /// </para>
        /// </summary>
        /// <param name="a_delegate">The a_delegate.</param>
        public DelegateFactory(Func<TItem> a_delegate)
        {
            // The delegate is stored as given; a null delegate only fails when Create is called.
            _delegate = a_delegate;
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// <para>
        /// Creates and returns an instance of the type of the factory using the given method delegate.
        /// </para>
        /// </summary>
        /// <returns>Returns a newly created instance of given type T.</returns>
        public override TItem Create()
        {
            // Each call runs the delegate again, so whether a new instance is returned depends
            // entirely on the delegate.
            return _delegate.Invoke();
        }
        #endregion
    }

    /// <summary>
    /// <para>
    /// Used for creating instances of T based on the given input parameter and with a given method delegate defined at creation.
    /// </para>
    /// </summary>
    /// <typeparam name="TParam">The type of the parameter used to determine the return, or creation, of T.</typeparam>
    /// <typeparam name="TItem">The type of object to create.</typeparam>
    public class DelegateFactory<TParam, TItem> : Factory<TParam, TItem>
    {
        #region - Memebers -

        /// <summary>
        /// Maps a parameter to an item; the delegate decides whether it creates a new instance or
        /// returns an existing one.
        /// </summary>
        private Func<TParam, TItem> _delegate = null;
        #endregion

        #region - Constructor -
        /// <summary>
        /// Creates a new Factory instance with the given delegate defined.
        /// </summary>
        /// <param name="a_delegate">The a_delegate.</param>
        public DelegateFactory(Func<TParam, TItem> a_delegate)
        {
            // The delegate is stored as given; a null delegate only fails when Create is called.
            _delegate = a_delegate;
        }
        #endregion

        #region - Public Methods -

        /// <summary>
        /// Creates a new instance of TItem with the given method delegate.
        /// </summary>
        /// <param name="a_param">The a_param.</param>
        /// <returns>TItem.</returns>
        public override TItem Create(TParam a_param)
        {
             // Passes the parameter straight through to the delegate.
             return _delegate.Invoke(a_param);
        }
        #endregion
    }
}
