namespace SupplamentalCL.Silverlight.Linq.Attaché
{
    /// <summary>
    /// Extension methods that let an item read or write its value in a given AttachéScope through
    /// call syntax on the item itself.
    /// </summary>
    public static class AttachéEx
    {
        /// <summary>
        /// Gets the value of attached property on the owner object.
        /// </summary>
        /// <typeparam name="TItem">The reference type of the owner object.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="a_item">The owner object.</param>
        /// <param name="a_attaché">The attaché object.</param>
        /// <param name="a_default">The default value of TProperty.</param>
        /// <returns>The value of the attached property on the owner object.</returns>
        public static TProperty GetAttachéProperty<TItem, TProperty>(this TItem a_item, AttachéScope<TItem, TProperty> a_attaché, TProperty a_default = default(TProperty))
        {
            // Returns a_default when the item has no value stored in this scope.
            return a_attaché.GetPropertyValue(a_item, a_default);
        }

        /// <summary>
        /// Sets the value of an attached property on the owner object.
        /// </summary>
        /// <typeparam name="TItem">The reference type of the owner object.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="a_item">The owner object.</param>
        /// <param name="a_attaché">The attaché object.</param>
        /// <param name="a_value">The value to be applied to the property.</param>
        public static void SetAttachéProperty<TItem, TProperty>(this TItem a_item, AttachéScope<TItem, TProperty> a_attaché, TProperty a_value)
        {
            // Overwrites any value already stored for the item.
            a_attaché.SetPropertyValue(a_item, a_value);
        }

        /// <summary>
        /// Clears the attached property of the owner object.
        /// </summary>
        /// <typeparam name="TItem">The reference type of the owner object.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="a_item">The owner object.</param>
        /// <param name="a_attaché">The attaché object.</param>
        public static void ClearAttachéProperty<TItem, TProperty>(this TItem a_item, AttachéScope<TItem, TProperty> a_attaché)
        {
            // Has no effect if the item has no value stored.
            a_attaché.ClearPropertyValue(a_item);
        }
    }
}
