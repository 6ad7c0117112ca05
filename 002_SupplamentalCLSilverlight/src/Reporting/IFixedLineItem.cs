namespace SupplamentalCL.Silverlight.Reporting
{
    /// <summary>
    /// Read-only invoice line: description, quantity and amount.
    /// </summary>
    public interface IFixedLineItem
    {
        string Description { get; }
        int Quantity { get; }
        decimal Amount { get; }
    }
}
