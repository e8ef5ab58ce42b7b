using System;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 系统时间：网站服务器的本地时间（与 TimeOut cookie 的比较同用 DateTime.Now）
    /// </summary>
    public static class SysDateTime
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
