/*
 * Chooses whether archive testing stops at the first error or continues.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum TestStrategy
	{
		FindFirstError,
		FindAllErrors
	}
}
