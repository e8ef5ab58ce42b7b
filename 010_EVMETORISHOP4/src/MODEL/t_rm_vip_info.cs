/*
 * Carries one membership card row between pages and the data layer, together with values joined in
 * from the card type and masked copies of name and phones. It has no behaviour of its own.
 */
using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员卡（t_rm_vip_info）。residual_amt 为储值余额的存储格式（RMVipInfoBll.Encrypt 所得）；
    /// Type_Name、SavingFlag、AccingFlag 取自卡类别（t_rm_vip_type：type_name、saving_flag、acc_flag）；
    /// vip_name_hidden、vip_tel_hidden、mobile_hidden 为隐去部分字符的姓名与电话；
    /// save_amt、consum_amt 在充值、反充值、退卡时为本次的储值金额与收（退）款金额
    /// </summary>
    public class t_rm_vip_info
    {
        public string card_id { get; set; }
        public string card_no { get; set; }
        public string card_type { get; set; }
        public string vip_name { get; set; }
        public string vip_tel { get; set; }
        public string mobile { get; set; }
        public string card_status { get; set; }
        public string branch_no { get; set; }
        public DateTime oper_date { get; set; }
        public string oper_id { get; set; }
        /// <summary>
        /// Stored as a string, not a number, so it must go through the encrypt and decrypt helpers
        /// before any arithmetic.
        /// </summary>
        public string residual_amt { get; set; }
        public decimal save_amt { get; set; }
        public decimal consum_amt { get; set; }
        /// <summary>
        /// The four points fields are nullable, so an unset value stays null rather than 0, and
        /// readers must handle null before doing arithmetic.
        /// </summary>
        public decimal? acc_num { get; set; }
        public decimal? now_acc_num { get; set; }
        public decimal? dec_num { get; set; }
        public decimal? use_num { get; set; }
        public string pass { get; set; }
        public string memo { get; set; }
        public string sale_id { get; set; }
        /// <summary>
        /// Both validity ranges use nullable dates, so a missing bound stays null instead of
        /// becoming DateTime.MinValue.
        /// </summary>
        public DateTime? vip_start_date { get; set; }
        public DateTime? vip_end_date { get; set; }
        public DateTime? sav_start_date { get; set; }
        public DateTime? sav_end_date { get; set; }
        public string vip_name_hidden { get; set; }
        public string vip_tel_hidden { get; set; }
        public string mobile_hidden { get; set; }
        public string Type_Name { get; set; }
        public string SavingFlag { get; set; }
        public string AccingFlag { get; set; }
    }
}
