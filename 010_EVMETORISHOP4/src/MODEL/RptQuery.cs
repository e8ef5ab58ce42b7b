using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 查询界面的查询条件（RptQueryBll）
    /// </summary>
    public class RptQuery
    {
        /// <summary>
        /// 操作员（like 模式，"%" 为全部）
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 机构（like 模式，"%" 为全部）
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 单号或关键字（like 模式，"%" 为全部）
        /// </summary>
        public string TranNo { get; set; }

        /// <summary>
        /// 内容中含有的文字，空为不限
        /// </summary>
        public string ModifyValue { get; set; }

        /// <summary>
        /// 开始时间，空为不限
        /// </summary>
        public DateTime? BeginDate { get; set; }

        /// <summary>
        /// 结束时间（含），空为不限
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 单号；操作日志查询中为登录机构
        /// </summary>
        public string SheetNo { get; set; }
    }
}
