/*
 * Numbers configurable resource kinds, each with a Chinese Description label, in groups based on
 * hundreds.
 */
using System.ComponentModel;

namespace cyvavo.velvilix.sdk
{
	public enum ResourceType
	{
		[Description("列表查询")]
		HomeListQuery = 101,
		/// <summary>
		/// Members without a value count on: EditGridQuery is 102, ListFind 103, BoardQuery 104,
		/// and later TableDependent 202 and InfoExtend 203.
		/// </summary>
		[Description("主细表结构编辑页")]
		EditGridQuery,
		[Description("清单查找")]
		ListFind,
		[Description("看板视图")]
		BoardQuery,
		[Description("表数据字典")]
		TableFieldSetting = 201,
		[Description("表间依赖")]
		TableDependent,
		[Description("基础档案字段显示")]
		InfoExtend,
		[Description("打印模板")]
		PrintTmplate = 301,
		[Description("数据报表")]
		Report = 401,
		[Description("图形报表")]
		Chart = 501,
		[Description("标签模板")]
		LabelTemplate = 601,
		[Description("考勤组")]
		WorkGrp = 901,
		/// <summary>
		/// SystemSetting is 900, which is below WorkGrp's 901 even though it is declared after it.
		/// </summary>
		[Description("系统设定")]
		SystemSetting = 900,
		[Description("网站同步设置")]
		SiteSyncSetting = 902
	}
}
