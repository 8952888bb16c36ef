/*
 * Holds relative API route strings as instance fields. The constructor sets them, so each new
 * instance carries the same values.
 */
namespace cyvavo.velvilix.sdk
{
    public class VelvilixAPICode
    {
        public string GetUserInfo;
        public string ToUserCenter;
        public string NeedDownloadVelvilixSetting;
        public string DownLoadVelvilixSetting;

        #region velvilix
        public string GetHoliday;
        #endregion

        public VelvilixAPICode()
        {
            GetUserInfo = "/api/GetUserInfo";
            ToUserCenter = "/api/ToUserCenter";
            NeedDownloadVelvilixSetting = "/api/NeedDownloadVelvilixSetting";
            DownLoadVelvilixSetting = "/api/DownLoadVelvilixSetting";
            GetHoliday = "";
        }
    }
}
