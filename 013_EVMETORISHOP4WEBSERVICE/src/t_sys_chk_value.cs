namespace EVMETOR.ISHOP4.WEBSERVICE
{
    /// <summary>
    /// 门店档案校验值：POS 下载后与本地的行数比对
    /// </summary>
    public class t_sys_chk_value
    {
        /// <summary>门店</summary>
        public string branch_no { get; set; }
        /// <summary>商品数</summary>
        public int item_count { get; set; }
        /// <summary>条码数</summary>
        public int barcode_count { get; set; }
        /// <summary>会员数</summary>
        public int vip_count { get; set; }
    }
}
