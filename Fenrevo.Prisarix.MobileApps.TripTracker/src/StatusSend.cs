/*
 * Sending states for a record, from not yet sent through to discarded.
 */
namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
	enum StatusSend
	{
		WithoutSending = 0,
		Sent = 1,
		RetryShipping = 2,
		DiscardShippin = 3

	}
}
