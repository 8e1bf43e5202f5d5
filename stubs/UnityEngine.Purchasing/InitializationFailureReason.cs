// Stand-in for Unity IAP (UnityEngine.Purchasing): why initialising failed. The stand-in never fails to initialise, so this is only ever a name.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
	}
}
