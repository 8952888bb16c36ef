/*
 * Declares the callback signature for reporting a directory failure during scanning.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);
}
