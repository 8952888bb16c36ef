/*
 * Names date units starting at 1, so 0 is not a named member.
 */
namespace cyvavo.utilities
{
	public enum DatePart
	{
		Year = 1,
		Month,
		Day,
		Hour,
		Minute,
		Second,
		Week
	}
}
