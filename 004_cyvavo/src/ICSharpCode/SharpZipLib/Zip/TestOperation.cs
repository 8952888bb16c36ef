/*
 * Names the stages reported while testing an archive, from Initialising to Complete.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum TestOperation
	{
		Initialising,
		EntryHeader,
		EntryData,
		EntryComplete,
		MiscellaneousTests,
		Complete
	}
}
