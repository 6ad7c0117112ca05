namespace SupplamentalCL.Silverlight.Linq.Attaché
{
    using SupplamentalCL.Silverlight.Practices;
using System.Collections.Generic;

    /// <summary>
    /// Stores one value per owner item in a dictionary keyed by the owner. Lookups use the key's
    /// equality, and stored owners stay referenced until they are cleared or the scope is disposed.
    /// </summary>
    public class AttachéScope<TItem, TProperty> : DisposableBase
    {
        /// <summary>
        /// Gets the value of attached property on the owner object.
        /// </summary>
        /// <param name="a_item">The owner object.</param>
        /// <param name="a_default">The default value of TProperty.</param>
        /// <returns>The value of the attached property on the owner object.</returns>
        public TProperty GetPropertyValue(TItem a_item, TProperty a_default = default(TProperty))
        {
            // A null item throws ArgumentNullException from the dictionary.
            if (_dicAttachedProperties.ContainsKey(a_item))
                return _dicAttachedProperties[a_item];

            return a_default;
        }

        /// <summary>
        /// Sets the value of an attached property on the owner object.
        /// </summary>
        /// <param name="a_item">The owner object.</param>
        /// <param name="a_value">The value to be applied to the property.</param>
        public void SetPropertyValue(TItem a_item, TProperty a_value)
        {
            // The indexer adds or replaces the value, so a duplicate item simply overwrites.
            _dicAttachedProperties[a_item] = a_value;
        }

        /// <summary>
        /// Clears the attached property of the owner object.
        /// </summary>
        /// <param name="a_item">The owner object.</param>
        public void ClearPropertyValue(TItem a_item)
        {
            // Remove returns false and changes nothing when the item is absent.
            _dicAttachedProperties.Remove(a_item);
        }

        protected override void OnDispose()
        {
            // Disposing the scope drops every stored value at once.
            _dicAttachedProperties.Clear();
        }
        private Dictionary<TItem, TProperty> _dicAttachedProperties = new Dictionary<TItem, TProperty>();
    }
}
