namespace SupplamentalCL.Silverlight.Extensions
{
    using System.Text;

    using SupplamentalCL.Silverlight.Interfaces;

    public static class AddressEx
    {
        /// <summary>
        /// Copies an address in to a given areas address.
        /// </summary>
        /// <param name="a_this">The this.</param>
        /// <param name="a_target">The a_target.</param>
        public static void ToAddress(this IAddress a_this, IAddress a_target)
        {
            // Copies every field, overwriting the target's values even when the source's values
            // are null.
            a_target.Street1 = a_this.Street1;
            a_target.Street2 = a_this.Street2;
            a_target.Street3 = a_this.Street3;
            a_target.City = a_this.City;
            a_target.State = a_this.State;
            a_target.ZipCode = a_this.ZipCode;
        }

        /// <summary>
        /// Gets the address as a multi-line string.
        /// </summary>
        /// <param name="a_this">The this.</param>
        /// <returns>System.String.</returns>
        public static string ToText(this IAddress a_this)
        {
            // The default form is multi-line.
            return a_this.ToText(false);
        }

        /// <summary>
        /// Gets the address as a multi-line string.
        /// </summary>
        /// <param name="a_this">The this.</param>
        /// <returns>System.String.</returns>
        public static string ToText(this IAddress a_this, bool a_bSingleLine)
        {
            // Blank street lines are skipped; city, state and zip are always written, so a null
            // one throws.
            StringBuilder pBuilder = new StringBuilder();

            // Build address block
            if (!string.IsNullOrWhiteSpace(a_this.Street1))
                pBuilder.Append(a_this.Street1.Trim() + (a_bSingleLine ? ", " : System.Environment.NewLine));

            if (!string.IsNullOrWhiteSpace(a_this.Street2))
                pBuilder.Append(a_this.Street2.Trim() + (a_bSingleLine ? ", " : System.Environment.NewLine));

            if (!string.IsNullOrWhiteSpace(a_this.Street3))
                pBuilder.Append(a_this.Street3.Trim() + (a_bSingleLine ? ", " : System.Environment.NewLine));

            // Example: "1 Main St, Springfield, IL  62701" when single-line. No separator is added
            // after the zip.
            pBuilder.Append(a_this.City.Trim() + ", ");
            pBuilder.Append(a_this.State.Trim() + "  ");
            // The two spaces written after the state separate it from the zip.
            pBuilder.Append(a_this.ZipCode.Trim());

            return pBuilder.ToString();
        }
    }
}
