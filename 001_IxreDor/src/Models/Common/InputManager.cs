/*
 * Dispatches key presses to handlers registered per Key through one shared instance that Current
 * creates on first use. Callers Subscribe handlers, and Publish runs every handler combined for
 * that key, passing the key along. A key with no handlers is ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace IxreDor.Models.Common
{
    public class InputManager
    {
        private Dictionary<Key, Action<Key>> _handlers = new Dictionary<Key,Action<Key>>();
        private static InputManager s_current = null;

        private InputManager() { }

        public static InputManager Current
        {
            get
            {
                if (s_current == null) s_current = new InputManager();
                return s_current;
            }
        }
        
        /// <summary>
        /// Handlers for one key combine into a multicast delegate, so subscribing the same handler
        /// twice makes it run twice per Publish.
        /// </summary>
        public void Subscribe( Key a_key, Action<Key> a_handler )
        {
            if (_handlers.ContainsKey(a_key))
                _handlers[a_key] += a_handler;
            else
                _handlers[a_key] = a_handler;
        }
        public void Unsubscribe( Key a_key, Action<Key> a_handler)
        {
            // Removing the last handler removes the key, so Publish finds no null delegate.
            if (_handlers.ContainsKey(a_key))
            {
                _handlers[a_key] -= a_handler;
                if (_handlers[a_key] == null) _handlers.Remove(a_key);
            }
        }
        public void Publish(Key a_key)
        {
            if( _handlers.ContainsKey(a_key) ) _handlers[a_key](a_key);
        }
    }
}
