namespace SupplamentalCL.Silverlight.Reporting
{
    /// <summary>
    /// Editable line item; the new members add setters over the read-only base.
    /// </summary>
    public interface ILineItem : IFixedLineItem
    {
        new string Description { get; set; }
        new int Quantity { get; set; }
        new decimal Amount { get; set; }
    }
}
