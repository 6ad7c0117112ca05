/*
 * Carries the outcome of an asynchronous call: a caller-supplied state object and an optional
 * exception with a handled flag, plus a payload in the generic forms. HasError is derived from
 * Error, which only constructors and subclasses can set. The static Create methods choose the
 * concrete type from the argument, and the payload form exposes its result through a list of
 * filters applied on each read.
 */
namespace SupplamentalCL.Silverlight.Practices
{
	using System;
	using System.Collections.Generic;

	public class AsyncOperation
	{
		#region UserState
		private Object _UserState;
		public Object UserState
		{
			get { return _UserState; }
			set { _UserState = value; }
		}
		#endregion UserState

		#region Error
		private Exception _Error;
		public Exception Error
		{
			get { return _Error; }
			protected set { _Error = value; }
		}
		#endregion Error

		#region ErrorIsHandled
		private Boolean _ErrorIsHandled;
		public Boolean ErrorIsHandled
		{
			get { return _ErrorIsHandled; }
			set { _ErrorIsHandled = value; }
		}
		#endregion ErrorIsHandled

		#region HasError
		public Boolean HasError
		{
			get { return Error != null; }
		}
		#endregion HasError

		#region ctors

		public AsyncOperation() { }

		public AsyncOperation(Object a_userState) : this() 
		{
			UserState = a_userState;
		}

		public AsyncOperation(Exception a_error, Object a_userState) : this() 
		{
			UserState = a_userState;
			Error = a_error;
			ErrorIsHandled = false;
		}
		#endregion ctors

		#region Static ctors

		public static AsyncOperation Create(Object a_userState = null)
		{
			return new AsyncOperation(a_userState);
		}

		/// <summary>
		/// An argument typed as List&lt;T&gt; binds here rather than to the IEnumerable overload,
		/// because its identity conversion to TPayload beats the conversion to
		/// IEnumerable&lt;T&gt;.
		/// </summary>
		public static AsyncOperation<TPayload> Create<TPayload>(TPayload a_result, Object a_userState = null)
		{
			return new AsyncOperation<TPayload>(a_result, a_userState);
		}

		public static AsyncQueryOperation<TPayload> Create<TPayload>(IEnumerable<TPayload> a_result, Object a_userState = null)
		{
			return new AsyncQueryOperation<TPayload>(a_result, a_userState);
		}

		#endregion Static ctors
	}

	public class AsyncOperation<TPayload> : AsyncOperation
	{
		private readonly TPayload _result = default(TPayload);
		public TPayload Result
		{
			// Every read passes the stored, readonly payload and the current Filters list to
			// Filter.Apply; the stored value itself is never replaced.
			get { return Filter.Apply(Filters, _result); }
		}

		#region Filters
		private List<FilterBase<TPayload>> _Filters;
		public List<FilterBase<TPayload>> Filters
		{
			get { return _Filters; }
			private set { _Filters = value; }
		}
		#endregion Filters

		protected AsyncOperation() : base()
		{
			Filters = new List<FilterBase<TPayload>>();
		}

		public AsyncOperation(TPayload a_result, object a_userState) : base(a_userState)
		{
			_result = a_result;
			Filters = new List<FilterBase<TPayload>>();
		}

		/// <summary>
		/// An error result leaves the payload at default(TPayload).
		/// </summary>
		public AsyncOperation(Exception a_error, object a_userState) : base(a_error, a_userState) 
		{
			Filters = new List<FilterBase<TPayload>>();
		}
	}

	public class AsyncQueryOperation<TPayload> : AsyncOperation<IEnumerable<TPayload>> 
	{
		public AsyncQueryOperation(IEnumerable<TPayload> a_result, object a_userState) : base(a_result, a_userState) { }

		public AsyncQueryOperation(Exception a_error, object a_userState) : base(a_error, a_userState) { }
	}
}
