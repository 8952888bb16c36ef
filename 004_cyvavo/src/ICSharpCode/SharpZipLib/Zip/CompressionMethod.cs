/*
 * Lists compression methods with explicit numeric codes; Stored is 0 by default.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum CompressionMethod
	{
		Stored = 0,
		Deflated = 8,
		Deflate64 = 9,
		BZip2 = 11,
		WinZipAES = 99
	}
}
