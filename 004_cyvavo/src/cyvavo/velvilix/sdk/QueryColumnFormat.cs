/*
 * Picks a date or time display format for a query column; none is 0.
 */
namespace cyvavo.velvilix.sdk
{
	public enum QueryColumnFormat
	{
		none,
		yymmdd,
		yymmddHHmm,
		hhmm
	}
}
