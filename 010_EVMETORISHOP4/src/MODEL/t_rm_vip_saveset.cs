using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 充值赠送规则（t_rm_vip_saveset）：机构 branch_no（ALL 为全部机构）在 begin_date 至 end_date 内，
    /// 充值金额在 start_amt 至 end_amt 之间时赠送 send_amt（分 send_cnt 次）与积分 send_acc；
    /// cert_type 0 为送券（Send_Cert_code 每次 Send_cert_perqty 张，共 Send_cert_cnt 次），其他为送券包
    /// （certbags_id，certbags_sale_num 份）。Send_Cert_Name、Send_Cert_Amt、certbags_name、certbags_price、
    /// certbags_amt 为读出时带出的券与券包的名称、面额与售价
    /// </summary>
    public class t_rm_vip_saveset
    {
        public int flow_id { get; set; }
        public string branch_no { get; set; }
        public decimal start_amt { get; set; }
        public decimal end_amt { get; set; }
        public DateTime begin_date { get; set; }
        public DateTime end_date { get; set; }
        public decimal send_amt { get; set; }
        public decimal send_acc { get; set; }
        public int send_cnt { get; set; }
        public string card_type { get; set; }
        public string memo { get; set; }
        public string cert_type { get; set; }
        public string Send_Cert_code { get; set; }
        public int Send_cert_perqty { get; set; }
        public int Send_cert_cnt { get; set; }
        public string certbags_id { get; set; }
        public int certbags_sale_num { get; set; }
        public string Send_Cert_Name { get; set; }
        public decimal Send_Cert_Amt { get; set; }
        public string certbags_name { get; set; }
        public decimal certbags_price { get; set; }
        public decimal certbags_amt { get; set; }
    }
}
