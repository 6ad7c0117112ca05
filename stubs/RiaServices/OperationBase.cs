// Stand-in for WCF RIA Services' OperationBase (System.ServiceModel.DomainServices.Client), which
// cannot be had here: the one member that the built code names.
namespace System.ServiceModel.DomainServices.Client
{
	public abstract class OperationBase
	{
		public object UserState { get; protected set; }
	}
}
