using Newtonsoft.Json.Converters;

namespace EVMETOR.ESHOP5.Common
{
    /// <summary>
    /// JSON 日期时间格式 yyyy-MM-dd HH:mm:ss
    /// </summary>
    public class EvmetorDateTimeConverter : IsoDateTimeConverter
    {
        public EvmetorDateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }

    /// <summary>
    /// JSON 日期格式 yyyy-MM-dd
    /// </summary>
    public class EvmetorDateTimeYMDConverter : IsoDateTimeConverter
    {
        public EvmetorDateTimeYMDConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
