/*
 * Distinguishes Authorization and Cloud system types; Authorization is the default.
 */
namespace cyvavo.velvilix.sdk
{
	public enum VelvilixSystemType
	{
		Authorization,
		Cloud
	}
}
