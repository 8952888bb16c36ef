/*
 * Lists business modules with Chinese Description labels. The values are explicit, with System set
 * apart at 100.
 */
using System.ComponentModel;

namespace cyvavo.velvilix.sdk
{
	public enum VelvilixModule
	{
		/// <summary>
		/// None is 0, so a default module value is None.
		/// </summary>
		[Description("无")]
		None = 0,
		[Description("销售管理")]
		Sale = 1,
		[Description("采购管理")]
		Buy = 2,
		[Description("库存管理")]
		Im = 3,
		[Description("资金管理")]
		Fm = 4,
		[Description("人事管理")]
		Hr = 5,
		[Description("项目与生产")]
		Dm = 6,
		[Description("基础档案")]
		Baserecord = 7,
		[Description("网站管理")]
		Site = 8,
		[Description("实验管理")]
		Em = 9,
		[Description("系统设置")]
		System = 100
	}
}
