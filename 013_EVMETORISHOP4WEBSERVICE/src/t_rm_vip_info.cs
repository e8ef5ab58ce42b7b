using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 会员资料（POS 服务的传输对象，列同 t_rm_vip_info）
    /// </summary>
    public class t_rm_vip_info
    {
        /// <summary>卡ID</summary>
        public string card_id { get; set; }
        /// <summary>卡号</summary>
        public string card_no { get; set; }
        /// <summary>卡类型</summary>
        public string card_type { get; set; }
        /// <summary>姓名</summary>
        public string vip_name { get; set; }
        /// <summary>性别</summary>
        public string vip_sex { get; set; }
        /// <summary>手机</summary>
        public string mobile { get; set; }
        /// <summary>卡状态：0 正常</summary>
        public string card_status { get; set; }
        /// <summary>发卡门店</summary>
        public string branch_no { get; set; }
        /// <summary>储值余额</summary>
        public decimal residual_amt { get; set; }
        /// <summary>可用积分</summary>
        public decimal vip_acc { get; set; }
        /// <summary>累计消费</summary>
        public decimal consume_amt { get; set; }
        /// <summary>生日</summary>
        public DateTime? birthday { get; set; }
        /// <summary>有效期</summary>
        public DateTime? end_date { get; set; }
        /// <summary>发卡时间</summary>
        public DateTime? oper_date { get; set; }
    }
}
