/*
 * Walks a sequence of weak references and hands out their targets as TItem. MoveNext advances the
 * wrapped enumerator until it lands on a live reference. Current then reads that reference again,
 * so a target collected in between, or one that is not a TItem, comes back as default(TItem).
 * Disposing this enumerator disposes the wrapped one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SupplamentalCL.Silverlight.Practices;

namespace SupplamentalCL.Silverlight.Collections
{
    class WeakEnumerator<TItem>
        : DisposableBase, IEnumerator<TItem>
    {
        readonly IEnumerator<WeakReference> _enumerator = null;

        public WeakEnumerator(IEnumerator<WeakReference> a_enumerator)
        {
            _enumerator = a_enumerator;
        }

        protected override void OnDispose()
        {
            _enumerator.Dispose();
        }

        TItem IEnumerator<TItem>.Current
        {
            get 
            {
                if (!_enumerator.Current.IsAlive || !(_enumerator.Current.Target is TItem))
                    return default(TItem);
                
                return (TItem)_enumerator.Current.Target;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                if (!_enumerator.Current.IsAlive || !(_enumerator.Current.Target is TItem))
                    return default(TItem);

                return (TItem)_enumerator.Current.Target;
            }
        }

        Boolean IEnumerator.MoveNext()
        {
            // Dead entries are passed over here, so a list whose targets have all been collected
            // enumerates as empty.
            while (_enumerator.MoveNext())
            {
                if (_enumerator.Current.IsAlive)
                    return true;
            }

            return false;
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset();
        }
    }
}
