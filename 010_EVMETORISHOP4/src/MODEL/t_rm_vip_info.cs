using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 会员（t_rm_vip_info 及其会员类型）：卡号、卡面号、姓名、类型名称、是否积分卡（AccingFlag，类型的 acc_flag）、
    /// 累计积分 acc_num、已冲减积分 dec_num、当前积分 now_acc_num（acc_num - dec_num）、卡状态、有效期、密码；
    /// branch_no、oper_id、memo 为积分冲减时的机构、操作员和备注
    /// </summary>
    public class t_rm_vip_info
    {
        public string card_id { get; set; }
        public string card_no { get; set; }
        public string card_type { get; set; }
        public string Type_Name { get; set; }
        public string vip_name { get; set; }
        /// <summary>
        /// 按系统参数 nameOrPhone_ShowType 隐藏部分字符的姓名
        /// </summary>
        public string vip_name_hidden { get; set; }
        public string AccingFlag { get; set; }
        public decimal? acc_num { get; set; }
        public decimal? dec_num { get; set; }
        public decimal? now_acc_num { get; set; }
        public string card_status { get; set; }
        public DateTime vip_start_date { get; set; }
        public DateTime vip_end_date { get; set; }
        public string pass { get; set; }
        public string branch_no { get; set; }
        public string oper_id { get; set; }
        public string memo { get; set; }

        public string vip_tel { get; set; }

        public string mobile { get; set; }

        public DateTime oper_date { get; set; }

        public string residual_amt { get; set; }

        public decimal save_amt { get; set; }

        public decimal consum_amt { get; set; }

        public decimal? use_num { get; set; }

        public string sale_id { get; set; }

        public DateTime? vip_start_date { get; set; }

        public DateTime? vip_end_date { get; set; }

        public DateTime? sav_start_date { get; set; }

        public DateTime? sav_end_date { get; set; }

        public string vip_tel_hidden { get; set; }

        public string mobile_hidden { get; set; }

        public string SavingFlag { get; set; }
    }
}
