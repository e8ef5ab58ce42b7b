using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// POS 定金单
    /// </summary>
    public class t_rm_salespe_info
    {
        /// <summary>定金单号</summary>
        public string sheet_no { get; set; }
        /// <summary>门店</summary>
        public string branch_no { get; set; }
        /// <summary>销售单号</summary>
        public string flow_no { get; set; }
        /// <summary>卡ID</summary>
        public string card_id { get; set; }
        /// <summary>卡号</summary>
        public string card_no { get; set; }
        /// <summary>客户</summary>
        public string cust_name { get; set; }
        /// <summary>电话</summary>
        public string cust_tel { get; set; }
        /// <summary>定金</summary>
        public decimal deposit_amt { get; set; }
        /// <summary>总金额</summary>
        public decimal total_amt { get; set; }
        /// <summary>状态：DJ 已收定金, JS 已结算</summary>
        public string state { get; set; }
        /// <summary>收银员</summary>
        public string oper_id { get; set; }
        /// <summary>时间</summary>
        public DateTime? oper_date { get; set; }
        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
