/*
 * Header of a members' cumulative buy-N-get-gift plan, marked Serializable so instances can go
 * through .NET binary serialization. Its branch list and range type are coded strings that other
 * code interprets.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员累积买满赠方案（t_rm_vipcumalativefullgift_master）：单号、范围类型（I 商品、B 品牌、C 类别、A 全部）、
    /// 会员等级、门店（以 | 分隔）、买满数量、赠送数量、有效期、审核标志（0 未审核、1 已审核、2 终审）、
    /// 制单、审核、终止的人和日期
    /// </summary>
    [Serializable]
    public class t_rm_vipcumalativefullgift_master
    {
        public string sheet_no { get; set; }
        public string range_flag { get; set; }
        public string approve_flag { get; set; }
        public DateTime begin_date { get; set; }
        public DateTime end_date { get; set; }
        public string vip_type { get; set; }
        public string branch_list { get; set; }
        /// <summary>
        /// Decimal quantities allow fractional buy and gift amounts.
        /// </summary>
        public decimal buy_qty { get; set; }
        public decimal gift_qty { get; set; }
        public string sheet_memo { get; set; }
        public string oper_branch { get; set; }
        public string oper_man { get; set; }
        public DateTime oper_date { get; set; }
        public string confirm_man { get; set; }
        /// <summary>
        /// confirm_date and stop_date are nullable, unlike oper_date, so a plan not yet approved or
        /// stopped carries no date instead of DateTime.MinValue.
        /// </summary>
        public DateTime? confirm_date { get; set; }
        public string stop_man { get; set; }
        public DateTime? stop_date { get; set; }
    }
}
