/*
 * Formats sheet numbers by forwarding to SIString. Maps a date to its settlement period by reading
 * the month-settle day from t_sys_system and comparing the date's day with it, capped to the
 * month's length.
 */
using System;
using System.Linq;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;

namespace EVMETOR.Common
{
    /// <summary>
    /// 公用函数（旧 EVMETOR.Common 程序集）：单号显示、系统账期
    /// </summary>
    public class SIFunctions
    {
        /// <summary>
        /// 单号的显示形式（同 SIString.FormatSheetNo）
        /// </summary>
        public static string FormatSheetNo(string sheetNo)
        {
            return SIString.FormatSheetNo(sheetNo);
        }

        /// <summary>
        /// 日期所属的系统账期（月结期间）：期间 yyyyMM 截止于该月的月结日（系统参数 MonthSettle_Day，
        /// 大于当月天数时为月末），自上月月结日的次日开始，与月结页面的期间相同；参数未设或不在 1 到 31 之间时
        /// 按自然月。返回期间所在月的 1 日
        /// </summary>
        public DateTime GetSystemBill(DateTime date)
        {
            int settleDay;
            using (EvmetorRepository rep = new EvmetorRepository())
            {
                // Reads the first matching system parameter; when the row is missing the value is
                // null, and 31 is the fallback handed to SIConverter.TryInt.
                string value = rep.t_sys_system.Where(s => s.sys_var_id == "MonthSettle_Day").Select(s => s.sys_var_value).FirstOrDefault();
                settleDay = SIConverter.TryInt(value, 31);
            }
            // Zero, negative or above 31 all fall back to 31, which makes endDay the month length
            // and so keeps every date in its own calendar month.
            if (settleDay <= 0 || settleDay > 31)
            {
                settleDay = 31;
            }
            DateTime month = new DateTime(date.Year, date.Month, 1);
            // A settle day past the month's end is capped to the month's last day: settle day 30
            // in a 28-day February gives endDay 28, so every February date stays in February.
            int endDay = Math.Min(settleDay, DateTime.DaysInMonth(date.Year, date.Month));
            // Dates after the settle day belong to the next period: with settle day 25, day 26
            // returns the first of the following month and day 25 returns the first of its own
            // month.
            return date.Day > endDay ? month.AddMonths(1) : month;
        }
    }
}
