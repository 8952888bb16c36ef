/*
 * Declares the callback signature that receives progress updates with event arguments.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
