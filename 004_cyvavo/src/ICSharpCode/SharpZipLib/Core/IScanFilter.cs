/*
 * Defines a single predicate deciding whether a name passes a scan filter.
 */
namespace ICSharpCode.SharpZipLib.Core
{
	public interface IScanFilter
	{
		bool IsMatch(string name);
	}
}
