using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SupplamentalCL.Silverlight.Linq
{
    /// <summary>
    /// A group of items combined into one, exposed with its first member.
    /// </summary>
    public interface ICombinedItem<TItem> : IEnumerable<TItem>
    {
        TItem First { get; }
    }
}
