using System;

namespace cyvavo.velvilix.sdk
{
    /// <summary>
    /// Per-function usage entry. PurviewType is 0 for a menu, 1 for a button, and 2 for business
    /// inside a menu.
    /// </summary>
    public class VelvilixUseRecord
    {
        /// <summary>
        /// 权限类型，0：菜单权限；1：按钮权限；2：菜单内业务权限
        /// </summary>
        public int PurviewType;
        /// <summary>
        /// 菜单或按钮ID
        /// </summary>
        public int FunID;
        /// <summary>
        /// 菜单或按钮名称
        /// </summary>
        public string FunName;
        /// <summary>
        /// 所操作的菜单关联业务类型
        /// </summary>
        public int BussinessType;
        /// <summary>
        /// 业务名称
        /// </summary>
        public string BussinessName;
        /// <summary>
        /// 操作次数
        /// </summary>
        public int UseTimes;
        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime LastUseDate;
        /// <summary>
        /// 最后用户名称
        /// </summary>
        public string LastUserName;
    }
}
