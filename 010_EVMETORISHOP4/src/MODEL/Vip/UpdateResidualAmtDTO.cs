namespace EVMETOR.ISHOP4.MODEL.Vip
{
    /// <summary>
    /// 储值充值（RMVipInfoBll.UpdateResidualAmt）的参数：会员 model（residual_amt 为充值后余额，save_amt 为计入
    /// 基础储值的金额，consum_amt 为实收）、充值单号 flow_no、付款方式 payType、赠送额 sendAmt（分 sendCnt 次）、
    /// 专项储值 specsav 与专项赠送 specsavsend（无则为 null）、赠券 sendCertCode（每次 sendCertQty 张，共 sendCertCnt 次）、
    /// 券包 certbags_id（certbags_sale_num 份，单价 certbags_price）、移动支付交易号 tradeNo；失败时 errMessage 为原因
    /// </summary>
    public class UpdateResidualAmtDTO
    {
        public t_rm_vip_specsav specsav { get; set; }
        public t_rm_vip_specsav specsavsend { get; set; }
        public t_rm_vip_info model { get; set; }
        public string flow_no { get; set; }
        public decimal favAmt { get; set; }
        public string payType { get; set; }
        public decimal sendAmt { get; set; }
        public string sendCnt { get; set; }
        public string sendCertCode { get; set; }
        public int sendCertQty { get; set; }
        public int sendCertCnt { get; set; }
        public string tradeNo { get; set; }
        public string certbags_id { get; set; }
        public decimal certbags_price { get; set; }
        public int certbags_sale_num { get; set; }
        public string errMessage { get; set; }
    }
}
