/*
 * Converts between DateTime and an int count of whole seconds since 1970-01-01, with no time zone
 * conversion, and finds day, week, month and year boundaries from those counts. Day boundaries are
 * plain arithmetic on multiples of 86400 seconds. Week, month and year bounds turn the count back
 * into a DateTime to read the calendar, then convert the start dates forward again. Now and
 * MinOfToday read the local clock, so their values depend on the machine's time zone setting.
 */
using System;

namespace cyvavo.utilities
{
    public class DH
    {
        /// <summary>
        /// Seconds in a day; all the day arithmetic here treats every day as exactly this long.
        /// </summary>
        public const int daySeconds = 86400;
        public const int hourSeconds = 3600;
        public static int Now
        {
            get
            {
                return Date2TimeSpan(DateTime.Now);
            }
        }

        public static int MinOfToday
        {
            get
            {
                return MinOfDay(Now);
            }
        }
        /// <summary>
        /// 返回时间值
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static int Date2TimeSpan(DateTime dt)
        {
            DateTime datetimeStart = new DateTime(1970, 1, 1);
            // A tick is 100 nanoseconds, so dividing by 10,000,000 gives whole seconds and drops
            // any fraction; the subtraction ignores the DateTime Kind.
            return (int)((dt - datetimeStart).Ticks / 10000000);
        }
        public static int Date2TimeSpan(DateTime? dt)
        {
            // A null value maps to 0, which is also the value for the epoch moment itself.
            if (dt.HasValue)
            {
                DateTime datetimeStart = new DateTime(1970, 1, 1);
                return (int)((dt.Value - datetimeStart).Ticks / 10000000);
            }
            else
                return 0;
        }
        public static DateTime TimeSpan2Date(int ticks)
        {
            return new DateTime(1970, 1, 1).AddSeconds(ticks);
        }
        public static DateTime? TimeSpan2Date(object ticks)
        {
            // Null or DBNull gives null; any other value is unboxed as int, so a boxed long or
            // decimal throws InvalidCastException.
            if (ticks == null || ticks is DBNull)
                return null;
            else
                return new DateTime(1970, 1, 1).AddSeconds((int)ticks);
        }
        public static int MinOfDay(int ticks)
        {
            // Drops the seconds past midnight: 90000 gives 86400, the start of the second day.
            return ticks - (ticks % daySeconds);
        }



        /// <summary>
        /// 获取本天的最大时间点
        /// </summary>
        /// <param name="ticks"></param>
        /// <returns></returns>
        public static int MaxOfDay(int ticks)
        {
            // Last second of the same day: 90000 gives 172799.
            return ticks - (ticks % daySeconds) + daySeconds - 1;
        }
        /// <summary>
        /// 计算day天之后的时间戳
        /// </summary>
        /// <param name="ticks"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public static int AddDays(int ticks, int days)
        {
            return ticks + (DH.daySeconds * days);
        }
        /// <summary>
        /// 获取周或者年的起始时间
        /// </summary>
        /// <param name="ticks"></param>
        /// <param name="kind"></param>
        public static void GetMinAndMax(int ticks, DatePart kind, out int min, out int max)
        {
            // Out parameters must be assigned on every path; a kind other than the four handled
            // leaves min at the day start and max at 0.
            min = max = 0;

            DateTime dt = TimeSpan2Date((int)ticks);
            min = DH.MinOfDay((int)ticks);
            if (kind == DatePart.Week)
            {
                // DayOfWeek numbers Sunday as 0, so stepping back one day lets the Monday-based
                // offset below work: Saturday is 6, five days after Monday.
                if (dt.DayOfWeek == DayOfWeek.Sunday)//星期天
                {
                    dt = dt.AddDays(-1);
                    min -= DH.daySeconds;
                }
                // Example: 518400 (Wednesday 1970-01-07, DayOfWeek 3) moves back 2 days to 345600
                // (Monday), and max becomes 345600 + 604800 - 1 = 950399.
                min = min - ((int)dt.DayOfWeek - 1) * DH.daySeconds;
                max = min + DH.daySeconds * 7 - 1;
            }
            else if (kind == DatePart.Month)
            {
                min = DH.Date2TimeSpan(new DateTime(dt.Year, dt.Month, 1));
                // The month length comes from the calendar, so February in a leap year spans 29
                // days.
                max = (min + DateTime.DaysInMonth(dt.Year, dt.Month) * daySeconds - 1);
            }
            else if (kind == DatePart.Day)
            {
                max = min + DH.daySeconds - 1;
            }
            else if (kind == DatePart.Year)
            {
                min = DH.Date2TimeSpan(new DateTime(dt.Year, 1, 1));
                max = DH.Date2TimeSpan(new DateTime(dt.Year, 12, 31)) + DH.daySeconds - 1;
            }
        }

        /// <summary>
        /// 计算时间之间的差多少秒
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="part"></param>
        /// <returns></returns>
        public static decimal DateDiff(int start, int end, DatePart part = DatePart.Hour)
        {
            // Hour and Minute divide the difference in seconds and round it to two places with
            // decimal.Round's default banker's rounding; any other part returns the difference
            // unscaled. Example: 0 to 5400 in hours gives 1.5, and 100 seconds in minutes gives
            // 1.67.
            decimal dv = TH.GetDecimal(end - start);
            if (part == DatePart.Hour)
                dv = decimal.Round(dv / DH.hourSeconds, 2);
            else if (part == DatePart.Minute)
                dv = decimal.Round(dv / 60, 2);
            return dv;
        }
        /// <summary>
        ///  判断两个timestamp的日期是否不一样
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public static bool IsDiff(int date1, int date2)
        {

            // Two values are on the same day only if their midnight starts match, so 86399 and
            // 86400 differ.
            return MinOfDay(date1) != MinOfDay(date2);

        }

        /// <summary>
        /// 获取指定日期，在是一年中是第几周
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int WeekOfYear(int ticks, DayOfWeek firstDayOfWeek = DayOfWeek.Monday)
        {
            System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
            // With CalendarWeekRule.FirstDay, week 1 is the week that holds January 1. Thursday
            // 1970-01-01 is in week 1, and Monday 1970-01-05 starts week 2.
            return gc.GetWeekOfYear(TimeSpan2Date(ticks), System.Globalization.CalendarWeekRule.FirstDay, firstDayOfWeek);
        }
    }
}
