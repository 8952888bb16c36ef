/*
 * Lists where a value's choices come from; None is the default.
 */
namespace cyvavo.orm
{
	public enum SourceType
	{
		None,
		StringArray,
		Fixed,
		Custom,
		System,
		ListFind,
		Sql
	}
}
