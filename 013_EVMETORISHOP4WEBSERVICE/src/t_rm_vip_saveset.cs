using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 会员充值赠送设置
    /// </summary>
    public class t_rm_vip_saveset
    {
        /// <summary>流水ID</summary>
        public int flow_id { get; set; }
        /// <summary>门店（ALL 为全部门店）</summary>
        public string branch_no { get; set; }
        /// <summary>充值金额</summary>
        public decimal save_amt { get; set; }
        /// <summary>赠送金额</summary>
        public decimal send_amt { get; set; }
        /// <summary>赠送积分</summary>
        public decimal send_acc { get; set; }
        /// <summary>赠送券张数</summary>
        public decimal send_cnt { get; set; }
        /// <summary>开始日期</summary>
        public DateTime? start_date { get; set; }
        /// <summary>结束日期</summary>
        public DateTime? end_date { get; set; }
    }
}
