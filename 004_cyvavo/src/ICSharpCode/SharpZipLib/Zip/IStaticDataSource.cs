/*
 * Supplies a data stream without needing any entry or name context.
 */
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	public interface IStaticDataSource
	{
		Stream GetSource();
	}
}
