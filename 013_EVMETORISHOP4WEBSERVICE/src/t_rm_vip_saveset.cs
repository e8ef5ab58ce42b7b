using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 会员充值赠送设置（充值赠送规则 t_rm_vip_saveset 的列，同 EVMETOR.ISHOP4.MODEL.t_rm_vip_saveset）
    /// </summary>
    public class t_rm_vip_saveset
    {
        /// <summary>流水ID</summary>
        public int flow_id { get; set; }
        /// <summary>门店（ALL 为全部门店）</summary>
        public string branch_no { get; set; }
        /// <summary>充值金额下限</summary>
        public decimal start_amt { get; set; }
        /// <summary>充值金额上限（0 为不限）</summary>
        public decimal end_amt { get; set; }
        /// <summary>赠送金额</summary>
        public decimal send_amt { get; set; }
        /// <summary>赠送积分</summary>
        public decimal send_acc { get; set; }
        /// <summary>赠送次数</summary>
        public int send_cnt { get; set; }
        /// <summary>开始日期</summary>
        public DateTime begin_date { get; set; }
        /// <summary>结束日期</summary>
        public DateTime end_date { get; set; }
    }
}
