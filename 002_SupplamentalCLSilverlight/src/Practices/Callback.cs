/*
 * Coordinates completion callbacks for asynchronous operations. A CallbackFrame or
 * CallbackFrame<TPayload> wraps a delegate and is passed as the UserState of an operation. The
 * completion handler calls CallbackOnUserState, and the static DoCallback works out the frame type
 * and completes the frame. Each frame keeps a count of pending branches under a lock: ToParallel,
 * BeginParallel and BranchCallbackOnUserState raise it, and each completion lowers it. When the
 * count falls to zero or below, the delegate runs once, and then every registered child frame is
 * completed. Typed frames keep the payload of earlier completions and pass the final payload
 * through Filters before the delegate and the children see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel.DomainServices.Client;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// These extension methods read UserState from a finished operation or event args and treat it
    /// as a callback frame; any other object in UserState gives an ArgumentException.
    /// </summary>
    public static class Callback
    {
        /// <summary>
        /// Completes a frame without a payload. Any CallbackFrameBase is accepted, so a typed frame
        /// goes through its parameterless DoCallback and uses the payload it already holds.
        /// </summary>
        public static void DoCallback(object a_callback)
        {
            if (a_callback == null)
                throw new ArgumentNullException("a_callback");
            else if (a_callback is CallbackFrameBase)
                (a_callback as CallbackFrameBase).DoCallback();
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }

        /// <summary>
        /// The order of the checks matters. A CallbackFrame&lt;TPayload&gt; takes the payload
        /// through its typed overload, and a plain CallbackFrame drops it. Any other frame, such as
        /// a CallbackFrame built for a different payload type, gets the payload boxed through
        /// DoCallback(object), where a payload that doesn't match that frame's type becomes its
        /// type's default.
        /// </summary>
        public static void DoCallback<TPayload>(object a_callback, TPayload a_payload)
        {
            if (a_callback == null)
                throw new ArgumentNullException("a_callback");
            else if (a_callback is CallbackFrame<TPayload>)
                (a_callback as CallbackFrame<TPayload>).DoCallback(a_payload);
            else if (a_callback is CallbackFrame)
                (a_callback as CallbackFrame).DoCallback(a_payload);
            else if (a_callback is CallbackFrameBase)
                (a_callback as CallbackFrameBase).DoCallback(a_payload);
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }

        /// <summary>
        /// There is no null check here, so a null operation throws NullReferenceException when
        /// UserState is read; the Branch methods throw ArgumentNullException instead.
        /// </summary>
        public static void CallbackOnUserState<TPayload>(this OperationBase a_this, TPayload a_payload)
        {
            DoCallback(a_this.UserState, a_payload);
        }
        
        public static void CallbackOnUserState(this OperationBase a_this)
        {
            DoCallback(a_this.UserState);
        }

        public static void CallbackOnUserState<TPayload>(this AsyncCompletedEventArgs a_this, TPayload a_payload)
        {
            DoCallback(a_this.UserState, a_payload);
        }

        public static void CallbackOnUserState(this AsyncCompletedEventArgs a_this)
        {
            DoCallback(a_this.UserState);
        }

        /// <summary>
        /// Adds one pending branch to the frame held in UserState and returns that same instance,
        /// not a copy. The caller passes it as the UserState of a further operation, and the frame
        /// now needs one more completion before its delegate runs. A CallbackFrame&lt;TPayload&gt;
        /// is not a CallbackFrame, so this untyped overload rejects it.
        /// </summary>
        public static CallbackFrame BranchCallbackOnUserState(this OperationBase a_this)
        {
            if (a_this == null)
                throw new ArgumentNullException("a_callback");
            else if (a_this.UserState is CallbackFrame)
                return (a_this.UserState as CallbackFrame).ToParallel();
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }

        /// <summary>
        /// UserState must be a CallbackFrame of this same TPayload; a frame built for another
        /// payload type is a different generic type and fails the check.
        /// </summary>
        public static CallbackFrame<TPayload> BranchCallbackOnUserState<TPayload>(this OperationBase a_this)
        {
            if (a_this == null)
                throw new ArgumentNullException("a_callback");
            else if (a_this.UserState is CallbackFrame<TPayload>)
                return (a_this.UserState as CallbackFrame<TPayload>).ToParallel();
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }

        /// <summary>
        /// Same as the OperationBase overload, but it reads UserState from event-based completion
        /// arguments.
        /// </summary>
        public static CallbackFrame BranchCallbackOnUserState(this AsyncCompletedEventArgs a_this)
        {
            if (a_this == null)
                throw new ArgumentNullException("a_callback");
            else if (a_this.UserState is CallbackFrame)
                return (a_this.UserState as CallbackFrame).ToParallel();
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }

        public static CallbackFrame<TPayload> BranchCallbackOnUserState<TPayload>(this AsyncCompletedEventArgs a_this)
        {
            if (a_this == null)
                throw new ArgumentNullException("a_callback");
            else if (a_this.UserState is CallbackFrame<TPayload>)
                return (a_this.UserState as CallbackFrame<TPayload>).ToParallel();
            else
                throw new ArgumentException("## CallbackFrame.DoCallback: Argument is not a CallbackFrameBase or its derivatives!", "a_callback");
        }
    }

    /// <summary>
    /// Holds the state that both frame kinds share. Subclasses decide what completion does; this
    /// base keeps the counter, the held payload and the children, and lowers the counter through
    /// EndParallel.
    /// </summary>
    public abstract class CallbackFrameBase
    {
        /// <summary>
        /// These frames are completed after this frame's own delegate, in insertion order; null
        /// entries are skipped at that point.
        /// </summary>
        protected List<CallbackFrameBase> _childFrames = new List<CallbackFrameBase>();
        /// <summary>
        /// Payload saved from completions that arrived while branches were still pending; typed
        /// frames and EndParallel read it.
        /// </summary>
        protected object _payload = null;
        /// <summary>
        /// Every change to the counter and the called-back flag happens under this lock, and the
        /// delegates also run while it is held.
        /// </summary>
        protected object _parallelIndexLock = new object();
        /// <summary>
        /// Pending branch count. It starts at 0, so a frame that was never made parallel fires on
        /// its first completion: the count drops to -1, is clamped back to 0, and the delegate
        /// runs. Example: two ToParallel calls give 2; the first completion leaves 1 and nothing
        /// runs, and the second reaches 0 and fires.
        /// </summary>
        protected int _nParallelIndex = 0;
        /// <summary>
        /// Set when the delegate fires. No member here clears it, so later completions never run
        /// the delegate again and a frame fires at most once.
        /// </summary>
        protected bool _bCalledBack = false;
        /// <summary>
        /// When true, every counter change is written with Debug.WriteLine.
        /// </summary>
        protected bool _bTraceOn = false;

        public abstract void DoCallback();
        public abstract void DoCallback(object a_payload);

        /// <summary>
        /// Stored separately from UserState; setting one leaves the other unchanged.
        /// </summary>
        [Obsolete("## Use UserState instead.")]
        public object Tag // This property has been kept for compatible.
        {
            get { return _tag; }
            set { _tag = value; }
        }
        private object _tag;

        /// <summary>
        /// Slot for the caller's own state. A CallbackAction receives the frame itself, so the
        /// callback can read this value back.
        /// </summary>
        public object UserState
        {
            get { return _userState; }
            set { _userState = value; }
        }
        private object _userState;

        public bool TraceOn
        {
            get { return _bTraceOn; }
            set { _bTraceOn = value; }
        }

        /// <summary>
        /// Opens one extra branch and returns a ScopeAction that wraps EndParallel, which takes
        /// that branch back off. The increment happens before the ScopeAction is built, so the
        /// count is already raised when it is returned.
        /// </summary>
        public ScopeAction BeginParallel()
        {
            lock(_parallelIndexLock)
            {
                _nParallelIndex++;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex +1 in BeginParallel: {0}", _nParallelIndex);
                }
            }
            return new ScopeAction(this.EndParallel);
        }

        /// <summary>
        /// If this brings the count to zero, it completes the frame with the held payload through a
        /// further DoCallback. That call steps the count below zero, clamps it back to 0 and fires.
        /// </summary>
        private void EndParallel()
        {
            lock (_parallelIndexLock)
            {
                _nParallelIndex--;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex -1 in EndParallel:   {0}", _nParallelIndex);
                }
                if (_nParallelIndex <= 0)
                {
                    _nParallelIndex = 0;
                    DoCallback(_payload);
                }
            }
        }

        /// <summary>
        /// The list is read when the frame fires, so a child added after that point is never
        /// completed by this frame.
        /// </summary>
        public void RegisterChildFrame(CallbackFrameBase a_child)
        {
            _childFrames.Add(a_child);
        }
    }

    /// <summary>
    /// Frame whose delegate takes no payload. Any payload given to it is ignored, and its children
    /// are completed with null.
    /// </summary>
    public class CallbackFrame : CallbackFrameBase
    {
        private CallbackAction _callback = null;
        private Action _simpleCallback = null;

        /// <summary>
        /// Each constructor sets only one of the two delegates, so CallbackDelegate runs at most
        /// one of them.
        /// </summary>
        public CallbackFrame(CallbackAction a_callback)
        {
            _callback = a_callback;
        }

        public CallbackFrame(Action a_callback)
        {
            _simpleCallback = a_callback;
        }

        public CallbackFrame(CallbackAction a_callback, object a_userState)
        {
            _callback = a_callback;
            this.UserState = a_userState;
        }

        public CallbackFrame(Action a_callback, object a_userState)
        {
            _simpleCallback = a_callback;
            this.UserState = a_userState;
        }

        /// <summary>
        /// Raises the pending count by one and returns this same frame, so it can be handed to one
        /// more operation as its UserState.
        /// </summary>
        public CallbackFrame ToParallel()
        {
            lock (_parallelIndexLock)
            {
                _nParallelIndex++;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex +1 in ToParallel:    {0}", _nParallelIndex);
                }
            }
            return this;
        }

        public override void DoCallback()
        {
            lock (_parallelIndexLock)
            {
                if (_bCalledBack)
                    return;
                _nParallelIndex--;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex -1 in DoCallback:    {0}", _nParallelIndex);
                }
                if (_nParallelIndex <= 0)
                {
                    _nParallelIndex = 0;
                    // Set before the callback runs, so a callback that completes this frame again
                    // re-enters under the same lock and returns at once.
                    _bCalledBack = true;
                    // The delegate runs before the children, and both happen while the lock is
                    // held.
                    CallbackDelegate();
                    foreach (var child in _childFrames)
                    {
                        if (child != null)
                            child.DoCallback(null);
                    }
                }
            }
        }

        /// <summary>
        /// The payload is dropped; completion then works as in the parameterless overload.
        /// </summary>
        public override void DoCallback(object a_payload)
        {
            DoCallback();
        }

        /// <summary>
        /// A CallbackAction is given the frame, so it can read UserState; a plain Action receives
        /// nothing.
        /// </summary>
        private void CallbackDelegate()
        {
            if (_callback != null)
                _callback(this);
            if (_simpleCallback != null)
                _simpleCallback();
        }
    }

    /// <summary>
    /// Frame that carries a payload. Completions that arrive while branches are pending store their
    /// payload, and the final completion supplies the payload the delegate gets. Filters transform
    /// that payload first, and the children then receive the filtered value.
    /// </summary>
    public class CallbackFrame<TPayload> : CallbackFrameBase
    {
        public List<FilterBase<TPayload>> Filters { get; private set; }
        /// <summary>
        /// Every public constructor chains here, so Filters is never null after construction.
        /// </summary>
        private CallbackFrame()
        {
            this.Filters = new List<FilterBase<TPayload>>();
        }

        public CallbackFrame(CallbackAction<TPayload> a_callback)
            : this(a_callback, null)
        {
        }

        public CallbackFrame(Action<TPayload> a_callback)
            : this(a_callback, null)
        {
        }

        public CallbackFrame(CallbackAction<TPayload> a_callback, object a_userState)
            :this()
        {
            _callback = a_callback;
            this.UserState = a_userState;
        }

        public CallbackFrame(Action<TPayload> a_callback, object a_userState)
            : this()
        {
            _simpleCallback = a_callback;
            this.UserState = a_userState;
        }

        /// <summary>
        /// Returns the held payload, or default(TPayload) when nothing of that type is stored, as
        /// before any completion. Setting it supplies the payload that the parameterless DoCallback
        /// will use.
        /// </summary>
        public TPayload Payload
        {
            get
            {
                if (_payload is TPayload)
                    return (TPayload)_payload;
                else
                    return default(TPayload);
            }
            set
            {
                _payload = value;
            }
        }

        public CallbackFrame<TPayload> ToParallel()
        {
            lock (_parallelIndexLock)
            {
                _nParallelIndex++;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex +1 in ToParallel:    {0}", _nParallelIndex);
                }
            }
            return this;
        }

        /// <summary>
        /// Uses the payload saved by an earlier completion.
        /// </summary>
        public override void DoCallback()
        {
            lock (_parallelIndexLock)
            {
                if (_bCalledBack)
                    return;
                _nParallelIndex--;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex -1 in DoCallback:    {0}", _nParallelIndex);
                }
                if (_nParallelIndex <= 0)
                {
                    _nParallelIndex = 0;
                    _bCalledBack = true;
                    // If the held payload is missing or of the wrong type, default(TPayload) is
                    // used instead.
                    TPayload payload = default(TPayload);
                    if (_payload is TPayload)
                        payload = (TPayload)_payload;
                    payload = this.ApplyFilters(payload);
                    CallbackDelegate(payload);
                    foreach (var child in _childFrames)
                    {
                        if (child != null)
                            child.DoCallback(payload);
                    }
                }
            }
        }

        [DebuggerStepThrough]
        public override void DoCallback(object a_payload)
        {
            lock (_parallelIndexLock)
            {
                _nParallelIndex--;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex -1 in DoCallback:    {0}", _nParallelIndex);
                }
                if (_nParallelIndex <= 0)
                {
                    _nParallelIndex = 0;
                    if (a_payload is TPayload)
                        DoCallback((TPayload)a_payload);
                    else
                        DoCallback(default(TPayload));
                    if (_selector != null)
                    {
                        TPayload payload = _selector(a_payload);
                        if (payload != null)
                            DoCallback(payload);
                    }
                }
                else
                {
                    if (a_payload is TPayload)
                    {
                        _payload = (TPayload)a_payload;
                    }
                }
            }
        }

        [DebuggerStepThrough]
        public void DoCallback(TPayload a_payload)
        {
            lock (_parallelIndexLock)
            {
                if (_bCalledBack)
                    return;
                _nParallelIndex--;
                if (_bTraceOn)
                {
                    Debug.WriteLine("ParallelIndex -1 in DoCallback:    {0}", _nParallelIndex);
                }
                if (_nParallelIndex <= 0)
                {
                    _nParallelIndex = 0;
                    _bCalledBack = true;
                    // Filters run once, and the filtered value goes both to the delegate and to
                    // each non-null child.
                    a_payload = this.ApplyFilters(a_payload);
                    CallbackDelegate(a_payload);
                    foreach (var child in _childFrames)
                    {
                        if (child != null)
                            child.DoCallback(a_payload);
                    }
                }
                else
                {
                    _payload = a_payload;
                }
            }
        }

        /// <summary>
        /// Runs the frame-aware delegate first, then the plain one, both with the same payload.
        /// </summary>
        [DebuggerStepThrough]
        private void CallbackDelegate(TPayload a_payload)
        {
            if (_callback != null)
                _callback(this, a_payload);
            if (_simpleCallback != null)
                _simpleCallback(a_payload);
        }

        [DebuggerStepThrough]
        private TPayload ApplyFilters(TPayload a_payload)
        {
            return Filter.Apply(this.Filters, a_payload);
        }

        private Action<TPayload> _simpleCallback = null;
        private CallbackAction<TPayload> _callback = null;
        private Func<object, TPayload> _selector = null;
    }

    /// <summary>
    /// Holds a callback that takes a payload and a state object, together with the state to pass;
    /// both are fixed at construction.
    /// </summary>
    public class CallbackPayload<TPayload>
    {
        public object UserState { get; private set; }
        public Action<TPayload, object> Callback { get; private set; }

        public CallbackPayload(Action<TPayload, object> a_callback)
        {
            this.UserState = null;
            this.Callback = a_callback;
        }

        public CallbackPayload(Action<TPayload, object> a_callback, object a_userState)
        {
            this.UserState = a_userState;
            this.Callback = a_callback;
        }
    }
}
