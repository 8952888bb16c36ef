/*
 * Declares the callback signature invoked when a scan processes a file.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
}
