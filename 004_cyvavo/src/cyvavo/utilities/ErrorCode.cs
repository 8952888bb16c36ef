/*
 * Lists error codes; after None, UserNotLogin counts on to 1001 through UserOffline 1004.
 */
namespace cyvavo.utilities
{
	public enum ErrorCode
	{
		None = 0,
		Function = 1000,
		UserNotLogin,
		ViewPage,
		UserNotExists,
		UserOffline
	}
}
