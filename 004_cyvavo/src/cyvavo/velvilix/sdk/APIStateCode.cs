/*
 * Lists API result codes; PwdError is 0, so a default value means PwdError, not Success.
 */
namespace cyvavo.velvilix.sdk
{
	public enum APIStateCode
	{
		PwdError,
		Success,
		UserIsClose = 101,
		UserIsNotExists,
		AuthPackIsNotValidate = 203,
		AuthPackIsExpired,
		TokenIsExpired
	}
}
