/*
 * Selects Zip64 handling; Off is 0, so an unset value disables it.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum UseZip64
	{
		Off,
		On,
		Dynamic
	}
}
