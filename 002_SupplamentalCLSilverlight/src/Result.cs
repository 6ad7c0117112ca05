/*
 * Carries a success flag together with a message and an optional exception, and converts
 * implicitly to bool so a result can be tested directly.
 */
namespace SupplamentalCL.Silverlight {
	using System;
	using SupplamentalCL.Silverlight.Interfaces;
	
	public class Result {
		string _strMessage;
		Exception _exception;
		bool _bSuccess = true;
		public Result(bool a_bSuccess) {
			_bSuccess = a_bSuccess;
			// Without a message the text is just "Succeeded" or "Failed".
			_strMessage = _bSuccess ? "Succeeded" : "Failed";
		}
		public Result(bool a_bSuccess, string a_strMessage) {
			_bSuccess = a_bSuccess;
			_strMessage = a_strMessage;
		}
		public Result(bool a_bSuccess, IResourceProvider<string> a_strings, string a_strStringName) {
			_bSuccess = a_bSuccess;
			_strMessage = a_strings.GetValue(a_strStringName);
		}
		public Result(bool a_bSuccess, IGroupedResourceProvider<string> a_strings, string a_strGroupName, string a_strStringName) {
			_bSuccess = a_bSuccess;
			_strMessage = a_strings.GetGroupedValue(a_strGroupName, a_strStringName);
		}
		
		public bool Success { get { return _bSuccess; } set { _bSuccess = value; } }
		public string Message { get { return _strMessage; } set { _strMessage = value; } }
		public Exception Exception { get { return _exception; } set { _exception = value; } }
		
		/// <summary>
		/// OK is one shared instance and its properties are settable, so a change to it is seen by
		/// every user.
		/// </summary>
		public static readonly Result OK = new Result(true);
		
		/// <summary>
		/// A null result throws here instead of converting to false.
		/// </summary>
		public static implicit operator bool(Result a_result) {
			return a_result.Success;
		}
	}
}
