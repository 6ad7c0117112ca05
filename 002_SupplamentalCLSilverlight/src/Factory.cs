using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Silverlight
{
    /// <summary>
    /// <para>
    /// Used for creating instances of T.
    /// </para>
    /// </summary>
    /// <typeparam name="TItem">The type of object to create.</typeparam>
    public abstract class Factory<TItem> : BindableBase
    {
        /// <summary>
        /// <para>
        /// Creates and returns an instance of T.
        /// </para>
        /// </summary>
        /// <returns>Returns a newly created instance of given type T.</returns>
        public abstract TItem Create();
    }

    /// <summary>
    /// <para>
    /// Used for creating instances of T based on the given input parameter tyep, TParam.
    /// </para>
    /// </summary>
    /// <typeparam name="TParam">The type of the parameter used to determine the return, or creation, of T.</typeparam>
    /// <typeparam name="TItem">The type of object to create.</typeparam>
    public abstract class Factory<TParam, TItem> : BindableBase
    {
        /// <summary>
        /// <para>
        /// Creates and returns instance (or existing instance) of T based on the given paramater.
        /// </para>
        /// </summary>
        /// <param name="a_param">A parameter such as a string, numeric index, or object which will determine the creation of T.</param>
        /// <returns>Returns an newly created instance of the given type, T, or returns an existing instance of T according to the paramater value given.</returns>
        public abstract TItem Create(TParam a_param);
    }
}
