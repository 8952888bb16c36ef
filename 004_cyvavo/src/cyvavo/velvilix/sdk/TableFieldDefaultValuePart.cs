/*
 * Lists parts used to build a field default value, numbered from 1.
 */
namespace cyvavo.velvilix.sdk
{
	public enum TableFieldDefaultValuePart
	{
		prefix = 1,
		serialNumber,
		dateFormat,
		randomNumber,
		guid,
		sql
	}
}
