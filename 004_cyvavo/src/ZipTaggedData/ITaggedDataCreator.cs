/*
 * Builds tagged zip extra data from a tag and a byte range.
 */
using ICSharpCode.SharpZipLib.Zip;


namespace ZipTaggedData
{
	internal interface ITaggedDataCreator
	{
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}
}
