namespace EVMETOR.ESHOP5.WebApi.Timingtask
{
    /// <summary>
    /// 定时任务的启动点：网站启动时（Global.asax）调用 Start 与 StartOne。
    /// 代码中没有指名任何定时任务，所以两者都不启动计时器。
    /// </summary>
    public static class TimingtaskControl
    {
        /// <summary>
        /// 启动周期运行的定时任务（目前没有）
        /// </summary>
        public static void Start()
        {
        }

        /// <summary>
        /// 启动只运行一次的任务（目前没有）
        /// </summary>
        public static void StartOne()
        {
        }
    }
}
