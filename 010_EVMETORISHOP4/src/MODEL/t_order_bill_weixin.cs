namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 微信订单（t_order_bill_weixin）：后台处理订单时修改的内容。status 为订单状态（列 order_status：
    /// 0 未处理，1 已处理，2 已取消，3 已完成），modify_oper 为处理人，memo 为处理备注
    /// </summary>
    public class t_order_bill_weixin
    {
        public string sheet_no { get; set; }
        public int status { get; set; }
        public string modify_oper { get; set; }
        public string memo { get; set; }
    }
}
