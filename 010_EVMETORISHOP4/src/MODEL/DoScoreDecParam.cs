namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 积分冲减/兑换的请求（页面脚本以 AjaxPro 调用 DoScoreDec）：会员卡号、密码、是否兑换礼品（"true"）、
    /// 礼品串（每项 "商品,条码,数量,积分" 以 | 分隔）、冲减积分、备注
    /// </summary>
    public class DoScoreDecParam
    {
        public string VipNo { get; set; }
        public string VipPwd { get; set; }
        public string IsCbGood { get; set; }
        public string ItemStr { get; set; }
        public string UseScore { get; set; }
        public string Memo { get; set; }
    }
}
