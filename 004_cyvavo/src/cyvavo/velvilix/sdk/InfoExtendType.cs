/*
 * Names the extension views, starting at 1, so 0 is unnamed.
 */
namespace cyvavo.velvilix.sdk
{
	public enum InfoExtendType
	{
		list = 1,
		edit,
		editGrid
	}
}
