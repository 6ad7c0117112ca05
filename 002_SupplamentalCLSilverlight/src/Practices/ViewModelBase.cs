/*
 * Forwards PropertyChanged notifications from other objects into actions or this object's own
 * change notifications, and keeps each subscription so it can be undone. Each RelayPropertyChanges
 * overload wraps an action in a handler that filters by source property name. It attaches that
 * handler to the source and records the source and handler pair in a shared list.
 * ClearPropertyChangeRelays detaches every recorded pair and empties the list, and disposal calls
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace SupplamentalCL.Silverlight.Practices
{
    public class ViewModelBase : BindableBase
    {
        /// <summary>
        /// The handlers are lambdas, so the stored pair is the only reference that lets them be
        /// unsubscribed. Relaying the same property twice adds two entries and runs the action
        /// twice.
        /// </summary>
        private List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> _lstRelayPairs = new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();

        protected void RelayPropertyChanges(INotifyPropertyChanged a_source, string a_strSourceProperty, string a_strTargetProperty)
        {
            ValidatePropertyName(a_strTargetProperty);
            // The target name is validated against this object; the source name is validated in
            // the overload below only when the source is a ViewModelBase.
            RelayPropertyChanges(a_source, a_strSourceProperty, () => RaisePropertyChanged(a_strTargetProperty));
        }

        protected void RelayPropertyChanges(INotifyPropertyChanged a_source, string a_strSourceProperty, Action a_propertyChanged)
        {
            if (a_source is ViewModelBase) (a_source as ViewModelBase).ValidatePropertyName(a_strSourceProperty);
            // Names are compared with ordinal string equality, so a change event with a null
            // property name does not run the action.
            KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler> pair = new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(
                a_source,
                new PropertyChangedEventHandler((s, e) => { if (e.PropertyName == a_strSourceProperty) a_propertyChanged(); }));
            pair.Key.PropertyChanged += pair.Value;
            _lstRelayPairs.Add(pair);
        }

        protected void RelayPropertyChanges(INotifyPropertyChanged a_source, string a_strSourceProperty, Action a_propertyChanged, object a_value)
        {
            if (a_source is ViewModelBase) (a_source as ViewModelBase).ValidatePropertyName(a_strSourceProperty);
            // The reflection lookup happens once at registration, so a misspelled name fails here
            // instead of silently never firing.
            PropertyInfo propertyInfo = a_source.GetType().GetProperty(a_strSourceProperty);
            if (propertyInfo == null) throw new InvalidOperationException(String.Concat("## Cannot invoke relay properties on the non-existent property ##'", a_strSourceProperty, "'."));
            KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler> pair = new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(
                a_source,
                new PropertyChangedEventHandler((s, e) =>
                {
                    // The value is read on every change of any property of the source, before the
                    // name is compared; a null value equals only a null a_value.
                    Object obj = propertyInfo.GetValue(a_source, null);
                    // For example, relaying IsSelected with a_value true runs the action on
                    // selection but not on deselection.
                    if (e.PropertyName == a_strSourceProperty && Object.Equals(obj, a_value)) a_propertyChanged();
                }));
            pair.Key.PropertyChanged += pair.Value;
            _lstRelayPairs.Add(pair);
        }

        protected void ClearPropertyChangeRelays()
        {
            // Each handler is detached before the list is cleared; clearing alone would leave the
            // sources still calling this object.
            foreach (KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler> pair in _lstRelayPairs) pair.Key.PropertyChanged -= pair.Value;
            _lstRelayPairs.Clear();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ClearPropertyChangeRelays();
        }
    }
}
