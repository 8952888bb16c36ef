/*
 * Chooses between Safe and Direct archive updating; Safe is the default.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum FileUpdateMode
	{
		Safe,
		Direct
	}
}
