using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.DomainServices.Client;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// Mirror static class of operation callback methods. These should expand as new *Operation types are used, but should
    /// require an update of the static class for each new combination of operation type and userstate.
    /// </summary>
    public static class OperationMirror
    {
        /// <summary>
        /// Simple LoadOperation callback. Must define an operation userstate of type CallbackFrame.
        /// </summary>
        public static void SimpleCallback<TResult>(LoadOperation<TResult> a_loadOperation) where TResult : Entity
        {
            // handle errors
            if (a_loadOperation.HasError) { throw a_loadOperation.Error; }
            // retrieve frame from userstate
            CallbackFrame<IEnumerable<TResult>> callback = a_loadOperation.UserState as CallbackFrame<IEnumerable<TResult>>;
            // The cast must match CallbackFrame<IEnumerable<TResult>> exactly; a frame typed on a
            // List or array of TResult fails the cast and reaches the throw below.
            if (callback != null) { callback.DoCallback(a_loadOperation.Entities); }
            else { throw new InvalidOperationException("OperationMirror.SimpleCallback could not resolve a callback from type '" + (a_loadOperation.UserState == null ? "null" : a_loadOperation.UserState.GetType().ToString()) + "'."); }
        }

        /// <summary>
        /// Simple InvokeOperation callback. Must define an operation userstate of type CallbackFrame.
        /// </summary>
        public static void SimpleCallback<TResult>(InvokeOperation<TResult> a_invokeOperation)
        {
            // handle errors
            if (a_invokeOperation.HasError) { throw a_invokeOperation.Error; }
            // retrieve frame from userstate
            CallbackFrame<TResult> callback = a_invokeOperation.UserState as CallbackFrame<TResult>;
            // A CallbackFrame<object> or any other type argument does not match here, so the
            // frame's type argument must equal the operation's TResult.
            if (callback != null) { callback.DoCallback(a_invokeOperation.Value); }
            else { throw new InvalidOperationException("OperationMirror.SimpleCallback could not resolve a callback from type '" + (a_invokeOperation.UserState == null ? "null" : a_invokeOperation.UserState.GetType().ToString()) + "'."); }
        }

        /// <summary>
        /// Simple SubmitOperation callback. Must define an operation userstate of type CallbackFrame or CallbackFrame{bool}.
        /// </summary>
        public static void SimpleCallback(SubmitOperation a_submitOperation)
        {
            // handle errors
            if (a_submitOperation.HasError) { throw a_submitOperation.Error; }

            // An error rethrows above before the user state is read, so callbacks only ever run
            // for operations without an error.
            object userState = a_submitOperation.UserState;
            // The plain CallbackFrame is tested first; a frame of both kinds would only get the
            // parameterless call.
            if (userState is CallbackFrame) { (userState as CallbackFrame).DoCallback(); }
            else if (userState is CallbackFrame<bool>) { (userState as CallbackFrame<bool>).DoCallback(a_submitOperation.IsComplete); }
            else { throw new InvalidOperationException("OperationMirror.SimpleCallback could not resolve a callback from type '" + (userState == null ? "null" : userState.GetType().ToString()) + "'."); }
        }
    }
}
