/*
 * Picks chart rendering; SelfDefine is 0 and is the default value.
 */
namespace cyvavo.velvilix.sdk
{
	public enum ChartDisplayMode
	{
		SelfDefine,
		Line,
		BarVertical,
		BarHorizontal,
		Pie
	}
}
