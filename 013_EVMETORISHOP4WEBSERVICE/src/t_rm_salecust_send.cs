using System;

namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 大客户送货登记
    /// </summary>
    public class t_rm_salecust_send
    {
        /// <summary>单号</summary>
        public string sheet_no { get; set; }
        /// <summary>门店</summary>
        public string branch_no { get; set; }
        /// <summary>销售单号</summary>
        public string flow_no { get; set; }
        /// <summary>客户</summary>
        public string cust_name { get; set; }
        /// <summary>电话</summary>
        public string cust_tel { get; set; }
        /// <summary>地址</summary>
        public string cust_addr { get; set; }
        /// <summary>送货日期</summary>
        public DateTime? send_date { get; set; }
        /// <summary>付款标志：0 未付 1 已付</summary>
        public string pay_flag { get; set; }
        /// <summary>状态：0 未送 1 已送</summary>
        public string status { get; set; }
        /// <summary>操作员</summary>
        public string oper_id { get; set; }
        /// <summary>时间</summary>
        public DateTime? oper_date { get; set; }
        /// <summary>备注</summary>
        public string memo { get; set; }
    }
}
