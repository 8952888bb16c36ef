/*
 * Declares the callback signature invoked when a scan processes a directory.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
