namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// Indicates that a command has been applied to a specific collection.
    /// </summary>
    /// <typeparam name="TItem">Specifies the type of item over which the command was executed.</typeparam>
    /// <param name="sender">The "control" used to update the collection.</param>
    /// <param name="e">Additional event data.</param>
    public delegate void ItemCommandExecutedEventHandler<TItem>(object sender, ItemCommandExecutedEventArgs<TItem> e);
}
