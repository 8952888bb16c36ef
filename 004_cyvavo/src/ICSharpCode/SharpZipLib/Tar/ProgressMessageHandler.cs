/*
 * Declares a tar callback receiving the archive, current entry and message text.
 */
namespace ICSharpCode.SharpZipLib.Tar
{
	public delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
}
