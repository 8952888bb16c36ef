/*
 * Numbers business document and record types, each with a Chinese Description label. Every value
 * is set explicitly and each is distinct, so reordering members keeps stored numbers stable.
 * Groups follow ranges: 10–24 system, 101–112 base records, and the 200s to 900s for sales,
 * purchasing, inventory, finance, projects, and HR.
 */
using System.ComponentModel;

namespace cyvavo.velvilix.sdk
{
	public enum VelvilixBussinessType
	{
		/// <summary>
		/// None is 0, so an unset value reads as None.
		/// </summary>
		[Description("无")]
		None = 0,
		[Description("网站")]
		Site = 1,
		/// <summary>
		/// The sales range runs from 201 to 207, skipping 203.
		/// </summary>
		[Description("客户询价单")]
		CAAsk = 201,
		[Description("产品牌价")]
		CSProductPrice = 202,
		[Description("销售订单")]
		CSOrder = 204,
		[Description("销售订单其它应收项目")]
		CsOrderDB = 205,
		[Description("分销对账单")]
		CSConsign = 206,
		[Description("集团间业务")]
		CSIntraTrade = 207,
		/// <summary>
		/// The purchasing range runs from 403 to 410, and SPOrderDB at 409 is declared before 407
		/// and 408.
		/// </summary>
		[Description("供应商产品目录")]
		SPSupplierProduct = 403,
		[Description("采购询价")]
		SPLookUp = 404,
		[Description("采购申请")]
		SPBuyReq = 405,
		[Description("采购订单")]
		SPOrder = 406,
		[Description("采购订单其它应收项目")]
		SPOrderDB = 409,
		[Description("代销对账单")]
		SPConsign = 407,
		[Description("代销提货单")]
		SPConsignReq = 408,
		[Description("供应商直发记录")]
		SPDirectOut = 410,
		/// <summary>
		/// The inventory range runs from 507 to 520, with 512 and 514 unused.
		/// </summary>
		[Description("入库单")]
		IMIn = 507,
		[Description("出库单")]
		IMOut = 508,
		[Description("库存记录")]
		IMStock = 509,
		[Description("质检单")]
		IMCoa = 510,
		[Description("盘点单")]
		IMCheck = 511,
		[Description("拣配单")]
		IMPick = 513,
		[Description("库存价格调整")]
		IMChangePrice = 515,
		[Description("库存位置调整")]
		IMChangeLocation = 516,
		[Description("分装作业单")]
		IMSubpackage = 517,
		[Description("库存统计分析")]
		IMStockProduct = 518,
		[Description("库存锁定记录")]
		IMLock = 519,
		[Description("调拔单")]
		IMTuneOut = 520,
		/// <summary>
		/// The finance range runs from account balance at 600 through fund transfer at 606.
		/// </summary>
		[Description("账户余额")]
		FMAccount = 600,
		[Description("收款单")]
		FMRec = 601,
		[Description("付款单")]
		FMPay = 602,
		[Description("费用单")]
		FMExpenses = 603,
		[Description("销售发票")]
		FMRecInvoice = 604,
		[Description("采购发票")]
		FMPayInvoice = 605,
		[Description("资金调拨")]
		FMTuneOut = 606,
		/// <summary>
		/// The projects and experiments range covers 701–705, plus 716 and 717 for the experiment
		/// record template and the experiment record.
		/// </summary>
		[Description("项目管理")]
		DMProject = 701,
		[Description("研发报价")]
		DMQuote = 702,
		[Description("实验室临时库存")]
		DMStock = 703,
		[Description("项目成本核算单")]
		DMCost = 704,
		[Description("生产任务单")]
		DMProduction = 705,
		[Description("实验记录模板")]
		EMElnTemplate = 716,
		[Description("实验记录")]
		EMEln = 717,
		/// <summary>
		/// The HR range holds attendance at 801–803 and office supplies in, out and stock at
		/// 901–903.
		/// </summary>
		[Description("打卡记录")]
		HRPunch = 801,
		[Description("请假/加班/外出/补卡")]
		HROrder = 802,
		[Description("考勤记录")]
		HRCheck = 803,
		[Description("办公用品入库")]
		HRCMIn = 901,
		[Description("办公用品出库")]
		HRCMOut = 902,
		[Description("办公用品库存")]
		HRCMStock = 903,
		/// <summary>
		/// The system range runs from 10 to 24, with 13 unused.
		/// </summary>
		[Description("系统设置")]
		SysSetting = 10,
		[Description("权限控制")]
		SysPurview = 11,
		[Description("附件")]
		SysAttachment = 12,
		[Description("审批")]
		SysApprove = 14,
		[Description("快递")]
		SysExpress = 15,
		[Description("节假日")]
		AHoliday = 16,
		[Description("币种汇率设置")]
		SysCurrency = 17,
		[Description("实施记录")]
		SysWorkRecord = 18,
		[Description("系统消息")]
		SysMessager = 19,
		[Description("邮件")]
		SysEmail = 20,
		[Description("多语言")]
		SysLanguage = 21,
		[Description("单据动态")]
		SysTrack = 22,
		[Description("结构与反应式")]
		SysReaction = 23,
		[Description("常用术语")]
		SysText = 24,
		/// <summary>
		/// Base records run from 101 to 112, with 105 and 107 unused.
		/// </summary>
		[Description("产品档案")]
		AProduct = 101,
		[Description("客户档案")]
		ACustomer = 102,
		[Description("供应商档案")]
		ASupplier = 103,
		[Description("仓库档案")]
		AWarehourse = 104,
		[Description("消耗品档案")]
		AConsumable = 106,
		[Description("用户档案")]
		SysUser = 108,
		[Description("部门档案")]
		SysDeparment = 109,
		[Description("岗位档案")]
		SysPost = 110,
		[Description("产品库存预警设置")]
		AProductWarn = 111,
		[Description("物料清单")]
		ABom = 112
	}
}
