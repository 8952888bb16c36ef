/*
 * Names index kinds: node data, system index and system log.
 */
namespace cyvavo.soft.manager.models
{
	public enum LuceneIndexType
	{
		Node,
		SysIndex,
		SysLog
	}
}
