/*
 * Subscribes a callback to one named property's change notifications and returns a token whose
 * Dispose unsubscribes it. Each overload builds a NotifyPropertyChangedToken for the source. It
 * wraps the callback in a PropertyChanged handler that compares the event's property name with the
 * requested one, and the token attaches that handler. The overloads differ only in what the
 * callback receives: nothing, the token itself, or the source cast to a chosen type.
 */
using System;
using System.ComponentModel;


namespace SupplamentalCL.Silverlight
{
	public static class NotifyPropertyChangedEx
	{
		public static IDisposable AddPropertyChangedHandler(this INotifyPropertyChanged a_this, string a_strPropertyName, Action a_handler)
		{
			NotifyPropertyChangedToken token = new NotifyPropertyChangedToken(a_this);
			PropertyChangedEventHandler handler = delegate(object s, PropertyChangedEventArgs ev)
			{
				if (ev.PropertyName == a_strPropertyName) a_handler();
			};
			token.SetHandler(handler);
			return token;
		}

		public static IDisposable AddPropertyChangedHandler(this INotifyPropertyChanged a_this, string a_strPropertyName, Action<IDisposable> a_handler)
		{
			NotifyPropertyChangedToken token = new NotifyPropertyChangedToken(a_this);
			PropertyChangedEventHandler handler = delegate(object s, PropertyChangedEventArgs ev)
			{
				// Passing the token lets the callback dispose it, for example to react only to the
				// first change.
				if (ev.PropertyName == a_strPropertyName) a_handler(token);
			};
			token.SetHandler(handler);
			return token;
		}

		public static IDisposable AddPropertyChangedHandler<TParam>(this INotifyPropertyChanged a_this, string a_strPropertyName, Action<TParam> a_handler)
		{
			NotifyPropertyChangedToken token = new NotifyPropertyChangedToken(a_this);
			PropertyChangedEventHandler handler = delegate(object s, PropertyChangedEventArgs ev)
			{
				// The source object, not the event's sender, is cast; when it is not a TParam the
				// callback is skipped without error.
				if (ev.PropertyName == a_strPropertyName && a_this is TParam) a_handler((TParam)a_this);
			};
			token.SetHandler(handler);
			return token;
		}
	}

	public class NotifyPropertyChangedToken : IDisposable
	{
		private PropertyChangedEventHandler _handler;
		private readonly INotifyPropertyChanged _instance;

		public NotifyPropertyChangedToken(INotifyPropertyChanged a_instance)
		{
			_instance = a_instance;
		}

		internal void SetHandler(PropertyChangedEventHandler a_handler)
		{
			// Detaches any earlier handler first, so calling SetHandler again leaves only one
			// subscription from this token.
			if (_handler != null) _instance.PropertyChanged -= _handler;
			_handler = a_handler;
			_instance.PropertyChanged += _handler;
		}

		public void Dispose()
		{
			_instance.PropertyChanged -= _handler;
		}
	}
}
