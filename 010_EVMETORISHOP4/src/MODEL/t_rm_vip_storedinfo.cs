/*
 * Holds one count-based service plan row, carrying both the new and the previous branch so an edit
 * that changes the branch can still find the stored record.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 计次方案（t_rm_vip_storedinfo）：方案编号、名称、适用门店（ALL 或以逗号分隔的门店）、计次类型（基础代码 JC）、
    /// 卡类型（0 普通卡按次数和有效天数，其他不限次）、消费金额、次数、有效天数、停用标志、备注
    /// </summary>
    public class t_rm_vip_storedinfo
    {
        public string server_no { get; set; }
        public string server_name { get; set; }
        public string branch_no { get; set; }
        /// <summary>
        /// 修改前的门店（修改时按它找到原记录）
        /// </summary>
        public string old_branch_no { get; set; }
        public string server_id { get; set; }
        public string stored_flag { get; set; }
        public decimal consum_amt { get; set; }
        /// <summary>
        /// consum_count and valid_days are plain ints, so an unset value arrives as 0 rather than
        /// null.
        /// </summary>
        public int consum_count { get; set; }
        public int valid_days { get; set; }
        public string stop_flag { get; set; }
        public string memo { get; set; }
    }
}
