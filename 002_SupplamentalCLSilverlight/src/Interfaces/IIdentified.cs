using System;

namespace SupplamentalCL.Silverlight.Interfaces
{
    /// <summary>
    /// An interface representing various Silverlight elements that can be identified by the specified identity value.
    /// </summary>
    /// <typeparam name="TIdentity">Specifies the type that identifies instances of this type.</typeparam>
    public interface IIdentified<TIdentity> where TIdentity : IEquatable<TIdentity>
    {
        /// <summary>
        /// The identifier for this instance.
        /// </summary>
        TIdentity ID { get; }
    }
}
