using System.Collections.Generic;





namespace SupplamentalCL.Silverlight.Linq
{
    /// <summary>
    /// Representation of a combined group of equal objects.
    /// NOTE: call Combine function call
    /// </summary>
    public interface ICombinedItem<out TItem>: IEnumerable<TItem>
    {
        /// <summary>
        /// First item of the combined set.
        /// </summary>
        TItem First
        {
            // Groups from Combine are never empty, so this is a real member.
            get;
        }
    }


}
