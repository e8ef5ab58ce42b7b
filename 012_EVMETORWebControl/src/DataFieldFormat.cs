/*
 * Turns a GlobalFormatType into a format string, mostly from system parameters read by
 * PubClass.GetSystemValue with a fallback passed in, and formats a cell value with such a string.
 * BoundFieldEx.GlobalFormatString calls MaskOf when no explicit mask is stored.
 * BoundFieldEx.FormatDataValue hands the value and the mask to Format.
 */
using System;
using System.Globalization;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列格式：GlobalFormat 对应的系统参数格式串，及按格式串显示单元格的值
    /// </summary>
    public static class DataFieldFormat
    {
        /// <summary>
        /// 格式类别对应的格式串（系统参数 PriceMask、MoneyMask、NumberMask、RateMask、DateMask），无格式为空串
        /// </summary>
        public static string MaskOf(GlobalFormatType type)
        {
            // The second argument of each GetSystemValue call is the fallback passed for the
            // parameter, for example 0.00 for PriceMask.
            switch (type)
            {
                case GlobalFormatType.Price:
                case GlobalFormatType.PriceWhole:
                case GlobalFormatType.FormatPrice:
                    return PubClass.GetSystemValue("PriceMask", "0.00");
                case GlobalFormatType.Amount:
                case GlobalFormatType.FormatAmount:
                case GlobalFormatType.Money:
                case GlobalFormatType.MoneyFormat:
                case GlobalFormatType.Currency:
                case GlobalFormatType.MNY:
                case GlobalFormatType.POSMNY:
                case GlobalFormatType.CZMNY:
                case GlobalFormatType.Thousand:
                    return PubClass.GetSystemValue("MoneyMask", "0.00");
                case GlobalFormatType.Quantity:
                case GlobalFormatType.FormatQuantity:
                case GlobalFormatType.FormatRateQuantity:
                case GlobalFormatType.Number:
                case GlobalFormatType.NumberFormat:
                case GlobalFormatType.NUM3:
                case GlobalFormatType.POSLD:
                case GlobalFormatType.Float:
                case GlobalFormatType.Float_Qty:
                    // Quantity-type formats are fixed rather than configurable: 0.#### keeps up to
                    // four decimals and drops trailing zeros, so 1.50 shows 1.5 and 2 shows 2.
                    return "0.####";
                case GlobalFormatType.Float_price:
                    return PubClass.GetSystemValue("PriceMask", "0.00");
                case GlobalFormatType.Float_Amount:
                    return PubClass.GetSystemValue("MoneyMask", "0.00");
                case GlobalFormatType.Float_Rebate:
                case GlobalFormatType.Rate2Format:
                    return "0.00";
                case GlobalFormatType.Rate4Format:
                    return "0.0000";
                case GlobalFormatType.DateTime_yyyyMMdd:
                    return "yyyy-MM-dd";
                case GlobalFormatType.DateTime_yyyyMMdd_HHmmss:
                    return "yyyy-MM-dd HH:mm:ss";
                case GlobalFormatType.Int:
                case GlobalFormatType.INT:
                case GlobalFormatType.Integer:
                case GlobalFormatType.IntFormat:
                case GlobalFormatType.INT4:
                    return PubClass.GetSystemValue("NumberMask", "0");
                case GlobalFormatType.Rate:
                case GlobalFormatType.Percent:
                case GlobalFormatType.Discount:
                    return PubClass.GetSystemValue("RateMask", "0.0000");
                case GlobalFormatType.Date:
                case GlobalFormatType.DATE:
                    return PubClass.GetSystemValue("DateMask", "yyyy-MM-dd");
                case GlobalFormatType.DateTime:
                case GlobalFormatType.DATETIME:
                case GlobalFormatType.DatetimeFormat:
                case GlobalFormatType.DateStampFormat:
                    // Date-time formats reuse the date mask and add a fixed time part, so a
                    // DateMask of yyyy/MM/dd gives yyyy/MM/dd HH:mm:ss.
                    return PubClass.GetSystemValue("DateMask", "yyyy-MM-dd") + " HH:mm:ss";
                default:
                    // Every other type yields an empty string, which Format treats as no format.
                    return "";
            }
        }

        /// <summary>
        /// 按格式串显示值：日期按日期格式，数值按数值格式；空值、无格式或不能转换时原样显示
        /// </summary>
        public static string Format(object value, string mask)
        {
            if (value == null || value == DBNull.Value)
            {
                // Null and database null both display as empty.
                return "";
            }
            if (string.IsNullOrEmpty(mask))
            {
                // Without a mask, dates get a fixed date-time pattern and everything else gets its
                // trimmed text.
                return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value).Trim();
            }
            if (value is DateTime)
            {
                // A DateTime always takes the mask as a date pattern, whichever format type
                // produced it.
                return ((DateTime)value).ToString(mask);
            }
            decimal number;
            // Non-string, non-bool convertible values such as ints, doubles and decimals go
            // through decimal, so int 3 with mask 0.00 shows 3.00; ToString uses the current
            // culture.
            if (value is IConvertible && !(value is string) && !(value is bool))
            {
                return Convert.ToDecimal(value).ToString(mask);
            }
            // Strings are parsed with invariant culture, and only when the mask has no y, M, d or
            // H, so a date mask never reformats numeric text. Example: 12.5 with mask 0.00 shows
            // 12.50.
            if (decimal.TryParse(Convert.ToString(value), NumberStyles.Any, CultureInfo.InvariantCulture, out number) && mask.IndexOfAny(new[] { 'y', 'M', 'd', 'H' }) < 0)
            {
                return number.ToString(mask);
            }
            // Bools, unparseable text, and numeric text under a date mask fall through as trimmed
            // text.
            return Convert.ToString(value).Trim();
        }
    }
}
