using System.Collections.Generic;

namespace cyvavo.velvilix.sdk
{
    /// <summary>
    /// One mail account. There is no constructor, so port starts at 0, enableSsl at false, and the
    /// strings at null.
    /// </summary>
    public class VelvilixUserEmailSetting
    {
        /// <summary>
        /// server
        /// </summary>
        public string host;
        /// <summary>
        /// port
        /// </summary>
        public int port;
        /// <summary>
        /// username
        /// </summary>
        public string userName;
        /// <summary>
        /// mailAccountPwd
        /// </summary>
        public string password;
        /// <summary>
        /// IsSSLConnection
        /// </summary>
        public bool enableSsl;

        public string displayName;
        public string signature;
    }
    /// <summary>
    /// Per-user preferences. Ints without a default, such as DeskType, EditOpenType and Language,
    /// start at 0.
    /// </summary>
    public class VelvilixUserSetting
    {
        /// <summary>
        /// 默认自动生成当日打卡计划
        /// </summary>
        public bool AutoPunch;
        /// <summary>
        /// 打开菜单时是否自动刷新列表
        /// </summary>
        public bool AutoRefreshList;
        /// <summary>
        /// 桌面类型
        /// </summary>
        public int DeskType;
        /// <summary>
        /// 切换界面打开方式
        /// </summary>
        public int EditOpenType;
        /// <summary>
        /// 多语言
        /// </summary>
        public int Language;
        /// <summary>
        /// 是否开启格子式界面
        /// </summary>
        public bool EnableCellView;
        /// <summary>
        /// 是否开启界面滚动
        /// </summary>
        public bool EnableScrollPage;

        /// <summary>
        /// 是否开启新手提示
        /// </summary>
        public bool EnableOprateTips;

        public List<VelvilixUserEmailSetting> Emails;

        #region 其他特殊设置
        /// <summary>
        /// 指定菜单中只显示和当前账户有关的数据
        /// </summary>
        public List<string> onlySelfMenus;
        /// <summary>
        /// 隐藏没有操作权限的菜单
        /// </summary>
        public bool hideNoPurviewMenus;
        /// <summary>
        /// 设置显示所有分仓数据
        /// </summary>
        public List<string> displayAllBranchDataMenus;
        #endregion
        /// <summary>
        /// 首页收藏夹报表统计图
        /// </summary>
        public List<int> favoritesChart;
        /// <summary>
        /// 首页收藏夹菜单
        /// </summary>
        public List<string> favoritesMenu;

        /// <summary>
        /// 已读的视频ID
        /// </summary>
        public List<string> readVideos;
        /// <summary>
        /// 记录上次关掉提示视频的时间
        /// </summary>
        public int LastCloseRemindDate;

        /// <summary>
        /// Every list starts empty so callers can add to it without null checks. AutoPunch and
        /// AutoRefreshList default to true, and the other flags to false.
        /// </summary>
        public VelvilixUserSetting()
        {
            AutoPunch = true;
            AutoRefreshList = true;
            Emails = new List<VelvilixUserEmailSetting>();
            onlySelfMenus = new List<string>();
            hideNoPurviewMenus = false;
            displayAllBranchDataMenus = new List<string>();
            favoritesChart = new List<int>();
            favoritesMenu = new List<string>();
            readVideos = new List<string>();
            LastCloseRemindDate = 0;

        }
    }
}
