/*
 * Names query clause kinds: Should, Must and NotMust, numbered 0 to 2.
 */
namespace cyvavo.soft.manager.models
{
	public enum QueryType
	{
		Should,
		Must,
		NotMust
	}
}
