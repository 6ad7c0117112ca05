/*
 * Turns a Close call with a boolean result into a CloseRequested event; with no subscribers the
 * call does nothing.
 */
using System.Windows.Controls;
using System;

namespace SupplamentalCL.Silverlight.Helpers
{
    public class ChildWindowCloser: IChildWindowCloser
    {
        public event EventHandler<ItemEventArgs<bool>> CloseRequested;

        public void Close(bool a_bResult)
        {
            if (CloseRequested != null) CloseRequested(this, new ItemEventArgs<bool>(a_bResult));
        }
    }
}
