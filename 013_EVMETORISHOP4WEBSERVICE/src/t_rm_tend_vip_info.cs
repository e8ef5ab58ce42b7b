using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 会员寄存（行李、预付商品）明细
    /// </summary>
    public class t_rm_tend_vip_info
    {
        /// <summary>流水ID</summary>
        public decimal flow_id { get; set; }
        /// <summary>卡ID</summary>
        public string card_id { get; set; }
        /// <summary>卡号</summary>
        public string card_no { get; set; }
        /// <summary>门店</summary>
        public string branch_no { get; set; }
        /// <summary>销售单号</summary>
        public string flow_no { get; set; }
        /// <summary>商品编码</summary>
        public string item_no { get; set; }
        /// <summary>数量</summary>
        public decimal sale_qnty { get; set; }
        /// <summary>未提数量</summary>
        public decimal remain_qnty { get; set; }
        /// <summary>支付金额</summary>
        public decimal pay_amt { get; set; }
        /// <summary>收银员</summary>
        public string oper_id { get; set; }
        /// <summary>时间</summary>
        public DateTime? oper_date { get; set; }
        /// <summary>状态：0 寄存中 1 已提取 2 已退</summary>
        public string status { get; set; }
    }
}
