/*
 * Plain data classes for one system's configuration, usage counts and limits, with no logic beyond
 * constructor defaults. VelvilixSystemSetting is the root: it holds identity, database and licence
 * fields plus one settings object per module. Its constructor creates each module object and the
 * Branches list, so a newly built instance has none of these null. Each module class sets its own
 * defaults, while VelvilixBranch and VelvilixPrintSetting have no constructor, so their fields
 * start as null or zero.
 */
using System;
using System.Collections.Generic;

namespace cyvavo.velvilix.sdk
{
    /// <summary>
    /// The only class here built from auto-properties. Every value starts at zero until filled in.
    /// </summary>
    public class VelvilixUseState
    {
        /// <summary>
        /// 系统编号
        /// </summary>
        public int SystemId { get; set; }
        /// <summary>
        /// 磁盘容量
        /// </summary>
        public long DiskSize { get; set; }
        /// <summary>
        /// 附件容量
        /// </summary>
        public int FileCount { get; set; }
        /// <summary>
        /// 数据库容量
        /// </summary>
        public long DatabaseSize { get; set; }
        /// <summary>
        /// ES索引总大小
        /// </summary>
        public long EsDatabaseSize { get; set; }
        /// <summary>
        /// 记录数
        /// </summary>
        public int RecordCount { get; set; }
        /// <summary>
        /// 业务记录数
        /// </summary>
        public int BusinessRecordCount { get; set; }
        /// <summary>
        /// 系统记录数
        /// </summary>
        public int SystemRecordCount { get; set; }
        /// <summary>
        /// 日志数
        /// </summary>
        public int LogCount { get; set; }
        /// <summary>
        /// 物流条数
        /// </summary>
        public int ExpressCount { get; set; }
        /// <summary>
        /// 运行天数
        /// </summary>
        public int UseDays { get; set; }

    }

    /// <summary>
    /// Pairs a VelvilixUseState snapshot with limits such as MaxDays and MaxDiskSize. UseState is
    /// not created here and stays null until assigned.
    /// </summary>
    public class VelvilixDisplayState
    {
        /// <summary>
        /// 系统使用情况
        /// </summary>
        public VelvilixUseState UseState;
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime ExpireDate;
        /// <summary>
        /// 授权天数
        /// </summary>
        public int MaxDays;
        /// <summary>
        /// 授权磁盘容量
        /// </summary>
        public long MaxDiskSize;
        /// <summary>
        /// 物流查询数
        /// </summary>
        public int MaxExpressCount;
    }

    /// <summary>
    /// velvilix 系统信息，标准版中，仅用于本机客户端，云端用户系统中，此数据位于用户中心，通过api传输过来
    /// </summary>
    public class VelvilixSystemSetting
    {
        /// <summary>
        /// 系统ID
        /// </summary>
        public int SystemId;
        /// <summary>
        /// 系统类型
        /// </summary>
        public VelvilixSystemType SystemType;
        /// <summary>
        /// 负责人编号
        /// </summary>
        public string OpenId;
        /// <summary>
        /// Logo图（PS：暂时发现在系统配置界面和登陆界面使用）需要从服务器下载
        /// </summary>
        public string LogoPic;
        /// <summary>
        /// 磁盘大小
        /// </summary>
        public long DiskSize;
        /// <summary>
        /// 物流查询数量
        /// </summary>
        public int ExpressQueryCount;
        /// <summary>
        /// 系统对应的数据库的密码
        /// </summary>
        public string DBPassword;
        /// <summary>
        /// 系统对应的数据库的用户名
        /// </summary>
        public string DBUserName;
        /// <summary>
        /// 系统对应的数据库名称
        /// </summary>
        public string DBName;
        /// <summary>
        /// 系统对应的数据库的服务器
        /// </summary>
        public string DBServer;
        /// <summary>
        /// 授权单：新增（用于试用期生成授权文件）
        /// </summary>
        public string DocStatus;

        /// <summary>
        /// 开通日期
        /// </summary>
        public DateTime OpDate;

        /// <summary>
        /// Has no default, so it stays DateTime.MinValue until assigned, as does OpDate.
        /// </summary>
        public DateTime ExpireDate;

        /// <summary>
        /// 已经使用的物流查询
        /// </summary>
        public int UseExpressQueryCount;
        public VelvilixSystemSetting()
        {
            // Barcode creation defaults to Unique.
            BarcodeCreateType = BarcodeCreateType.Unique;
            Branches = new List<VelvilixBranch>();
            PrintSetting = new VelvilixPrintSetting();
            CommonSetting = new VelvilixCommonSetting();
            SRMSetting = new VelvilixSRMSetting();
            IMSetting = new VelvilixIMSetting();
            DMSetting = new VelvilixDMSetting();
            CRMSetting = new VelvilixCRMSetting();
        }
        public BarcodeCreateType BarcodeCreateType;

        #region 其他
        /// <summary>
        /// Starts empty, and nothing in these classes adds branches.
        /// </summary>
        public List<VelvilixBranch> Branches;
        #endregion
        #region 系统设置
        public VelvilixPrintSetting PrintSetting;
        #endregion

        #region 公共模块
        public VelvilixCommonSetting CommonSetting;
        #endregion
        #region 采购管理模块

        public VelvilixSRMSetting SRMSetting;
        #endregion

        #region 库存管理模块
        public VelvilixIMSetting IMSetting;
        #endregion

        #region 药物管理模块
        public VelvilixDMSetting DMSetting;
        #endregion

        #region 客户管理模块
        public VelvilixCRMSetting CRMSetting;
        #endregion
    }

    public class VelvilixCommonSetting
    {
        /// <summary>
        /// 禁用功能
        /// </summary>
        public List<string> disableMenus;
        /// <summary>
        /// 显示所有分仓数据的功能
        /// </summary>
        public List<string> displayAllBranchMenus;
        /// <summary>
        /// 服务器授权IP
        /// </summary>
        public string LimitIP;
        /// <summary>
        /// 是否结构名称唯一
        /// </summary>
        public bool ChemdrawNameForbidRepeat;
        /// <summary>
        /// 系统全称
        /// </summary>
        public string DisplayName;
        public VelvilixCommonSetting()
        {
            // Both menu lists start empty, while LimitIP and DisplayName stay null and
            // ChemdrawNameForbidRepeat stays false.
            disableMenus = new List<string>();
            displayAllBranchMenus = new List<string>();
        }
    }
    public class VelvilixSRMSetting
    {

        /// <summary>
        /// 请购单审核人
        /// </summary>
        public string BuyReqUser;
        /// <summary>
        /// 请购单自动分配采购
        /// </summary>
        public bool BuyReqAutoAllot;
        /// <summary>
        /// 采购单新建需要审核
        /// </summary>
        public bool BuyReqNeedApprove;
        /// <summary>
        /// 请购单审核人
        /// </summary>
        public string LookupUser;
        /// <summary>
        /// 请购单自动分配采购
        /// </summary>
        public bool LookupAutoAllot;
        /// <summary>
        /// 报价显示SQL
        /// </summary>
        public string LookupDispalySql;
        /// <summary>
        /// 报价显示费率
        /// </summary>
        public decimal LookupDisplayRate;
        #region 委外
        /// <summary>
        /// The fields in this region default to 0, an empty string and false.
        /// </summary>
        public int ConsignWarehouseRID;
        public string ConsignBoxNum;
        public bool DirectOutNeedCreateStock;
        #endregion
        public VelvilixSRMSetting()
        {
            // String settings start as empty strings rather than null, and every flag starts
            // false.
            BuyReqUser = "";
            BuyReqAutoAllot = false;
            BuyReqNeedApprove = false;
            LookupUser = "";
            LookupAutoAllot = false;
            LookupDispalySql = "";
            // LookupDisplayRate is the one numeric default here that is 1 rather than 0.
            LookupDisplayRate = 1;

            #region 委外
            ConsignWarehouseRID = 0;
            ConsignBoxNum = "";
            DirectOutNeedCreateStock = false;
            #endregion
        }
    }
    public class VelvilixIMSetting
    {
        public bool DisableWarehouse;
        /// <summary>
        /// Day counts are plain ints with no range check.
        /// </summary>
        public int ExpiredRemindDays;
        public int PoorSaleJudgeDays;
        public bool IngoreInspectResult;
        public string ExpiredNoticeUser;
        public string PoorSaleNoticeUser;
        public string WarehouseUser;
        public string QualityInspectorUser;
        /// <summary>
        /// Counted in hours, unlike the day-based fields above.
        /// </summary>
        public int ExpressRefreshHours;
        public bool AutoSelectStockWhenOut;
        public bool MustFullPackWhenOut;
        public VelvilixIMSetting()
        {
            DisableWarehouse = false;
            // ExpiredRemindDays defaults to 14, PoorSaleJudgeDays to 30 and ExpressRefreshHours to
            // 24. Every flag starts false and every user string starts empty.
            ExpiredRemindDays = 14;
            PoorSaleJudgeDays = 30;
            IngoreInspectResult = false;
            ExpiredNoticeUser = "";
            PoorSaleNoticeUser = "";
            WarehouseUser = "";
            QualityInspectorUser = "";
            ExpressRefreshHours = 24;
            AutoSelectStockWhenOut = false;
            MustFullPackWhenOut = false;
        }
    }

    public class VelvilixDMSetting
    {
        /// <summary>
        /// 报价单审核人
        /// </summary>
        public string QuoteUser;
        /// <summary>
        /// 报价单自动分配人员
        /// </summary>
        public bool QuoteAutoAllot;
        /// <summary>
        /// 禁用药物仓库管理
        /// </summary>
        public bool DisableDMStock;

        public int CostLaborType;
        public string CostLaborSql;
        public int CostOtherType;
        public string CostOtherSql;
        public VelvilixDMSetting()
        {
            QuoteUser = "";
            QuoteAutoAllot = false;
            DisableDMStock = false;
            // Both cost types default to 0, each with an empty SQL string beside it.
            CostLaborType = 0;
            CostLaborSql = "";
            CostOtherType = 0;
            CostOtherSql = "";
        }
    }
    public class VelvilixCRMSetting
    {
        #region 报价单
        /// <summary>
        /// 自动带出药品报价品名,单个方式需要外部设置
        /// </summary>
        public bool AutoMatchAskProduct;
        /// <summary>
        /// 自动带价格
        /// </summary>
        public bool AutoFillProductPrice;

        /// <summary>
        /// 自动生产配送计划的溢出系数
        /// </summary>
        public decimal OverflowOutRatio;
        #endregion
        /// <summary>
        /// 订单需审核格
        /// </summary>
        public bool OrderNeedApprove;
        public VelvilixCRMSetting()
        {
            // AutoMatchAskProduct is the only flag in this class that defaults to true.
            // OverflowOutRatio starts at 0.
            AutoMatchAskProduct = true;
            AutoFillProductPrice = false;
            OverflowOutRatio = 0;
            OrderNeedApprove = false;
        }
    }
    /// <summary>
    /// Has no constructor, so Id is 0 and Name and Desc are null until set.
    /// </summary>
    public class VelvilixBranch
    {
        public int Id;
        public string Name;
        public string Desc;
    }

    /// <summary>
    /// Unlike the module settings, this class has no constructor, so every string, including the
    /// three logo fields, starts as null.
    /// </summary>
    public class VelvilixPrintSetting
    {
        public string CompanyName; //公司名称
        public string ContactWay; //联系方式
        public string Logo0;
        public string Logo1;
        public string Logo2;
    }
}
