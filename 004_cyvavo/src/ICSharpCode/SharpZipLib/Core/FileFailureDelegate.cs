/*
 * Declares the callback signature for reporting a file failure during scanning.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);
}
