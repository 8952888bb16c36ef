/*
 * Lists shipment tracking states, numbered 0 to 9 in declared order.
 */
namespace cyvavo.velvilix.sdk
{
	public enum ExpressStatus
	{
		SendIng,
		Collected,
		Question,
		Close,
		SignBack,
		SameCitySendIng,
		SendBack,
		ChangeOrder,
		Null,
		Error
	}
}
