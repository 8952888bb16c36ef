/*
 * Converts loosely typed values, such as DataRow cells that may be null or DBNull, into CLR types,
 * and formats dates and times for display. Each nullable Get* method returns null for missing
 * input, while its non-nullable twin returns a default such as 0, false, an empty string or today.
 * Times of day are packed as integers, hour*100+minute. GetTimeInt builds them, and GetTimeString
 * and GetDateTime(DateTime?, string) unpack them. InitDatetimeTips writes relative-time labels
 * into a DataTable, and two reflection helpers turn enum descriptions and public static fields
 * into dictionaries.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace cyvavo.utilities
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public class TH
    {
        /// <summary>
        /// Lower bound used by GetNDateTime(object): parsed dates earlier than this come back as
        /// null.
        /// </summary>
        public static readonly DateTime MIN_DATETIME = new DateTime(1900, 1, 1);
        public static readonly DateTime MAX_DATETIME = new DateTime(2079, 1, 1);
        /// <summary>
        /// Together with MAX_DECIMAL this sets the range checked by IsOverDecimal, so any value
        /// beyond ±9999999999.999999999 counts as over.
        /// </summary>
        public static readonly decimal MIN_DECIMAL = -9999999999.999999999M;
        public static readonly decimal MAX_DECIMAL = 9999999999.999999999M;
        /// <summary>
        /// Returns only -1, 0 or 1, taken from the sign of the difference, e.g. Compare(2.5M, 3M)
        /// gives -0.5 and so -1.
        /// </summary>
        public static int Compare(decimal value1, decimal value2)
        {
            decimal result = value1 - value2;
            if (Math.Abs(result) == 0)
                return 0;
            return result < 0 ? -1 : 1;
        }
        /// <summary>
        /// 转换成xx前
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dateColName"></param>
        public static void InitDatetimeTips(DataTable dt, string dateColName, string targetColName)
        {
            // The label for each row comes from the gap between this value and the row's integer
            // in dateColName, so both must be on the same scale.
            int now = DH.Now;

            // The target column is created as string only when absent, and an existing column is
            // reused as it is.
            if (!dt.Columns.Contains(targetColName)) dt.Columns.Add(targetColName, typeof(string));

            // Sunday is 0, so on Sundays the weekday branch below never matches a non-negative
            // delta, and those rows fall through to the full date.
            int dayofweek = (int)DateTime.Now.DayOfWeek;

            foreach (DataRow dr in dt.Rows)
            {
                int delta = now - TH.GetInt32(dr[dateColName]);
                DateTime date = DH.TimeSpan2Date(TH.GetInt32(dr[dateColName]));

                string value = "";
                // Bands are tested in order with integer division, e.g. delta 1500 gives 1500/60 =
                // 25 and "25分钟前", and delta 7300 gives 7300/3600 = 2 and "2小时前".
                if (delta < 600)//10分钟前
                    value = "刚刚";
                else if (delta < 1 * 3600)//1小时前
                    value = delta / 60 + "分钟前";
                else if (delta < 12 * 3600)//12小时前
                    value = delta / 3600 + "小时前";
                else if (delta < ((dayofweek) * 24 * 3600))//本周
                    value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek) + " " + date.ToString("HH:mm");
                else
                    value = date.ToString("yyyy-MM-dd HH:mm");
                dr[targetColName] = value;

            }
        }

        #region 获取


        /// <summary>
        /// Treats both null and DBNull.Value as missing, and every Get* method below relies on this
        /// one check.
        /// </summary>
        public static bool IsNull(object value)
        {
            return value == null || value == DBNull.Value;
        }
        public static bool IsNotNull(object value)
        {
            return !IsNull(value);
        }
        public static long GetInt64(object value)
        {
            return IsNull(value) ? 0 : System.Convert.ToInt64(value);
        }
        public static long? GetNInt64(object value)
        {
            if (IsNull(value))
                return null;
            return System.Convert.ToInt64(value);
        }
        public static int GetInt32(object value)
        {
            return IsNull(value) ? 0 : System.Convert.ToInt32(value);
        }

        public static int? GetNInt32(object value)
        {
            if (IsNull(value))
                return null;
            return System.Convert.ToInt32(value);
        }

        public static short GetInt16(object value)
        {
            return IsNull(value) ? (short)0 : System.Convert.ToInt16(value);
        }

        public static short? GetNInt16(object value)
        {
            if (IsNull(value))
                return null;
            return System.Convert.ToInt16(value);
        }

        public static decimal GetDecimal(object value)
        {
            return IsNull(value) ? 0M : System.Convert.ToDecimal(value);
        }
        public static decimal? GetNDecimal(object value)
        {
            if (IsNull(value))
                return null;
            return System.Convert.ToDecimal(value);
        }
        public static bool IsOverDecimal(decimal value)
        {
            // True when value lies outside MIN_DECIMAL..MAX_DECIMAL, the bounds themselves
            // counting as inside.
            return TH.Compare(value, TH.MAX_DECIMAL) > 0 || TH.Compare(value, TH.MIN_DECIMAL) < 0;
        }
        public static double GetDouble(object value)
        {
            return IsNull(value) ? 0.0 : System.Convert.ToDouble(value);
        }

        public static double? GetNDouble(object value)
        {
            if (IsNull(value))
                return null;
            return System.Convert.ToDouble(value);
        }

        public static DateTime? GetNDateTime(int ticks)
        {
            // Zero or negative ticks give null, while the non-nullable overload below passes any
            // value through.
            if (ticks <= 0) return null;
            return DH.TimeSpan2Date(ticks);
        }
        public static DateTime GetDateTime(int ticks)
        {
            return DH.TimeSpan2Date(ticks);
        }
        public static DateTime GetDateTime(object value)
        {
            // A missing value yields today's date at midnight, not a minimum date.
            return IsNull(value) ? DateTime.Today : System.Convert.ToDateTime(value);
        }
        public static DateTime? GetNDateTime(object value)
        {
            if (IsNull(value)) return null;
            DateTime result = System.Convert.ToDateTime(value);
            // Dates before 1900-01-01 are treated the same as a missing value.
            if (result < MIN_DATETIME)
            {
                return null;
            }
            return result;

        }
        public static DateTime? GetDateTime(DateTime? dt, string time)
        {
            try
            {
                if (!dt.HasValue) return null;
                // An empty time keeps dt as it is. Otherwise, e.g. "08:10" packs to 810, giving
                // hour 810/100 = 8, minute 810%100 = 10 and seconds 0 on dt's date.
                if (!string.IsNullOrEmpty(time))
                {

                    int ltime = GetTimeInt(time);
                    DateTime ndt = new DateTime(dt.Value.Year, dt.Value.Month, dt.Value.Day, ltime / 100, ltime % 100, 0);
                    return ndt;

                }
                return dt.Value;
            }
            catch
            {
                string strErrDt = time;
                if (dt.HasValue) strErrDt = strErrDt + "-" + dt.Value.ToString();

                // Any failure, including a malformed or out-of-range time from GetTimeInt,
                // surfaces as a WarningException naming the time text.
                throw new WarningException(time + "不是有效时间");

            }
        }
        public static string GetTime(DateTime? dt)
        {
            if (dt.HasValue)
            {
                // Seconds are shown only when nonzero, so 08:10:00 prints as "08:10".
                if (dt.Value.Second > 0)
                    return dt.Value.ToString("HH:mm:ss");
                else return dt.Value.ToString("HH:mm");
            }
            else
                return string.Empty;
        }
        public static int GetTimeInt(DateTime dt)
        {
            return dt.Hour * 100 + dt.Minute;
        }
        /// <summary>
        /// 时间转换成 08:10
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string GetTimeString(int time)
        {
            string result = "";
            // Each part is padded to two digits, e.g. 805 gives "08" and "05", so "08:05".
            result += time / 100 > 9 ? (time / 100).ToString() : "0" + (time / 100);
            result += ":";
            result += time % 100 > 9 ? (time % 100).ToString() : "0" + (time % 100);
            return result;
        }
        public static int GetTimeInt(string time)
        {
            if (string.IsNullOrEmpty(time)) return 0;
            // At least one colon is expected. Text without one fails on c[1], and anything after a
            // second colon is ignored.
            string[] c = time.Split(':');
            short hour = System.Convert.ToInt16(c[0]);
            short minute = System.Convert.ToInt16(c[1]);
            if (hour < 0 || hour > 23 || minute > 59 || minute < 0)
                throw new WarningException(time + "不是有效时间");
            return hour * 100 + minute;
        }

        public static string GetString(object value)
        {
            // Casts rather than converts, so a non-string value throws, unlike ConvertToString,
            // which calls ToString.
            return IsNull(value) ? string.Empty : (string)value;
        }

        public static string GetNString(object value)
        {
            return IsNull(value) ? null : value.ToString();
        }

        /// <summary>
        /// 如果为null返回空字符串，否则返回string.valueof
        /// </summary>
        /// <param name="value"></param>
        public static string ConvertToString(object value)
        {
            if (IsNull(value))
                return string.Empty;
            return value.ToString();
        }
        public static bool StringEqual(string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.CurrentCultureIgnoreCase);
        }
        public static bool GetBoolean(object value)
        {
            return !IsNull(value) && System.Convert.ToBoolean(value);
        }

        public static object Convert(Type argtype, object result, bool ThrowException)
        {
            try
            {
                if (
                       argtype.IsGenericType
                       && argtype.GetGenericTypeDefinition() == typeof(Nullable<>)
                   )
                {
                    // For Nullable<T> targets, null or a value whose text is empty gives null.
                    // Otherwise the value is converted to T, not to Nullable<T>.
                    if (result != null && !string.IsNullOrEmpty(TH.GetNString(result)))
                    {
                        object o = System.Convert.ChangeType(result, Nullable.GetUnderlyingType(argtype));
                        return o;
                    }
                    return null;
                }
                return System.Convert.ChangeType(result, argtype);
            }
            catch (Exception ex)
            {
                // With ThrowException false, any conversion error returns null instead.
                if (ThrowException)
                    throw ex;
                return null;
            }

        }

		public static Dictionary<int, string> GetEnumDesc(Type enumType)
        {
            Dictionary<int, string> result = new Dictionary<int, string>();
            Array types = Enum.GetValues(enumType);
            for (long i = 0; i < types.LongLength; i++)
            {
                object o = types.GetValue(i);
                // Each enum value maps to its Description text, or to its name when it has none.
                // The (int) unboxing below works only for int-backed enums.
                FieldInfo fieldInfo = o.GetType().GetField(o.ToString());
                object[] attr = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as object[];

                if (attr != null && attr.Length > 0)
                    result.Add((int)o, (attr[0] as DescriptionAttribute).Description);
                else
                    result.Add((int)o, o.ToString());
            }
            return result;
        }
        #endregion

        public static Dictionary<string, object> GetFieldsKV(Type type)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // A type has values only in its static fields, so only the public static ones are read.
            FieldInfo[] fieldInfo = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            for (int i = 0; i < fieldInfo.Length; i++)
            {
                // GetValue(null) works here because every field in the array is static.
                object obj = fieldInfo[i].GetValue(null);
                result.Add(fieldInfo[i].Name, obj);
            }
            return result;
        }
    }
}
