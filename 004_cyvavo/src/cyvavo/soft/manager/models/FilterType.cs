/*
 * Lists filter kinds; Number is the only member, with value 0.
 */
namespace cyvavo.soft.manager.models
{
	public enum FilterType
	{
		Number
	}
}
