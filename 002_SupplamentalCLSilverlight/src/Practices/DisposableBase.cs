/*
 * Raises Disposed once, from Dispose or else from the finalizer, and then calls OnDispose for
 * subclass cleanup. The event fires before the flag is set. RaiseDisposed itself skips the flag
 * check, so a direct call raises the event again.
 */
using System;

namespace SupplamentalCL.Silverlight.Practices
{
	public abstract class DisposableBase: IDisposable
    {
        private bool _bDisposed = false;

        ~DisposableBase()
        {
            if (!_bDisposed) RaiseDisposed();
        }

        public event EventHandler Disposed;

        public void Dispose()
        {
            if (!_bDisposed) RaiseDisposed();
        }

        protected void RaiseDisposed()
        {
            if (Disposed != null) Disposed( this, EventArgs.Empty );

            _bDisposed = true;

            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
