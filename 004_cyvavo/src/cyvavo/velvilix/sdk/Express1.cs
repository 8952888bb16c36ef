/*
 * Holds the result of a parcel tracking query: raw status strings, carrier and waybill fields,
 * usage counters, and a list of timestamped tracking entries. GetStateCH turns the numeric state
 * string into a Chinese status label by way of the ExpressStatus enum.
 */
using System;
using System.Collections.Generic;

namespace cyvavo.velvilix.sdk
{
    public class ExpressQueryResult
    {
        public string message;
        public string state;
        public string status;
        public string condition;

        /// <summary>
        /// 是否签收
        /// </summary>
        public string ischeck;
        /// <summary>
        /// 快递公司
        /// </summary>
        public string com;
        /// <summary>
        /// 运单号
        /// </summary>
        public string nu;
        /// <summary>
        /// 已占用次数
        /// </summary>
        public int UseExpressCount;
        /// <summary>
        /// 最大数
        /// </summary>
        public int MaxExpressCount;

        /// <summary>
        /// 解析各种快递状态值
        /// </summary>
        /// <returns></returns>
        public string GetStateCH()
        {
            // A null or empty state keeps this default and so reads as awaiting pickup.
            ExpressStatus status = ExpressStatus.Null;
            if (!String.IsNullOrEmpty(state))
            {
                // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
                // outside the int range, while any in-range number casts even if no enum member
                // matches it.
                status = (ExpressStatus)Convert.ToInt32(state);
            }
            // A status that matches none of the branches below returns this empty string.
            string res = String.Empty;
            if (status == ExpressStatus.SendIng)
            {
                res = "派送中";
            }
            else if (status == ExpressStatus.Collected)
            {
                res = "已揽件";
            }
            else if (status == ExpressStatus.Question)
            {
                res = "问题件";
            }
            else if (status == ExpressStatus.Close)
            {
                res = "运送终止";
            }
            else if (status == ExpressStatus.SignBack)
            {
                res = "签收退回";
            }
            else if (status == ExpressStatus.SameCitySendIng)
            {
                res = "同城派送中";
            }
            else if (status == ExpressStatus.SendBack)
            {
                res = "运送退回";
            }
            else if (status == ExpressStatus.ChangeOrder)
            {
                res = "转单";
            }
            else if (status == ExpressStatus.Null)
            {
                res = "待揽件";
            }
            return res;
        }

        public List<ExpressQueryResultDA> data;
        public ExpressQueryResult()
        {
            // Starts data as an empty list rather than null.
            data = new List<ExpressQueryResultDA>();
        }
    }
    public class ExpressQueryResultDA
    {
        public string context;//详细地址
        public string time;//时间
    }
}
