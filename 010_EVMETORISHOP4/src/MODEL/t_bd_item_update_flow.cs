/*
 * Records one change of item code: the old and new codes, the item name, the operator, an
 * operation time that may be null, and code-kind, status and memo text.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品更新记录（t_bd_item_update_flow）：原编码、新编码、操作员与时间；type 为编码种类，flag 为记录状态
    /// </summary>
    public class t_bd_item_update_flow
    {
        public string old_itemno { get; set; }
        public string new_itemno { get; set; }
        public string item_name { get; set; }
        public DateTime? oper_date { get; set; }
        public string oper_id { get; set; }
        public string flag { get; set; }
        public string type { get; set; }
        public string memo { get; set; }
    }
}
