/*
 * Declares the callback receiving a test status and accompanying message.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}
