/*
 * Holds a request payload that signs itself on construction with APIDataPackValidate.CreateCode.
 */
using System;

namespace cyvavo.velvilix.sdk
{
    public class APIDataPack
    {
        public string openid;
        public int create_dt;
        public string code;
        public string host;
        public APIStateCode status;
        public object data;
        public string callbackUrl;

        public APIDataPack() { }
        public APIDataPack(object data = null, string _openid = null, int? _create_dt=null)
        {
            openid = _openid ?? openid;
            this.data = data;
            create_dt = _create_dt ?? new APIDataPackValidate().Date2TimeSpan(DateTime.Now);
            // The code covers create_dt, openid, host and data as they stand here, so later
            // changes to them break validation.
            code = new APIDataPackValidate().CreateCode(this);
        }
    }
}
