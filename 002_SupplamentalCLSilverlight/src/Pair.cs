/*
 * Holds two values as a bindable pair; each setter stores the value and then raises a notification
 * naming First or Second, even when the value is unchanged.
 */
namespace SupplamentalCL.Silverlight
{
	using Practices;


	public class Pair<TFirst, TSecond> : BindableBase
	{
		#region First
		private TFirst _First;
		public TFirst First
		{
			get { return _First; }
			set { _First = value; RaisePropertyChanged("First"); }
		}
		#endregion First

		#region Second
		private TSecond _Second;
		public TSecond Second
		{
			get { return _Second; }
			set { _Second = value; RaisePropertyChanged("Second"); }
		}
		#endregion Second
	}
}
