namespace SupplamentalCL.Silverlight.Interfaces
{
    /// <summary>
    /// An interface representing various elements that can be named 
    /// </summary>
    public interface INamed
    {
        /// <summary>
        /// The identifier for this instance.
        /// </summary>
        string Name { get; }
    }
}
