/*
 * Lists deflate strategies; Default is 0, so an unset field means Default.
 */
namespace ICSharpCode.SharpZipLib.Zip.Compression
{
	public enum DeflateStrategy
	{
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2
	}
}
