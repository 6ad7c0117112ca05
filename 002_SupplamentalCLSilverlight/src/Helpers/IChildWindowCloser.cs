/*
 * Declares a single CloseRequested event whose arguments are ItemEventArgs of bool.
 */
using System;

namespace SupplamentalCL.Silverlight.Helpers
{
    public interface IChildWindowCloser
    {
        event EventHandler<ItemEventArgs<bool>> CloseRequested;
    }
}
