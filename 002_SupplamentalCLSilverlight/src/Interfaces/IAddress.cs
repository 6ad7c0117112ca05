/*
 * Describes a postal address as six settable strings: three street lines, city, state and zip
 * code.
 */
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Interfaces
{
    public interface IAddress
    {
        string Street1 { get; set; }
        string Street2 { get; set; }
        string Street3 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string ZipCode { get; set; }
    }
}
