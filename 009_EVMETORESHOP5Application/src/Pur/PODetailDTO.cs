using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购订单（PO）明细，字段与 t_pm_sheet_detail 同名；单价 price 即 valid_price。零售价 sale_price、税率 tax 只在界面上用，不保存
    /// </summary>
    public class PODetailDTO
    {
        public string item_no { get; set; }
        public decimal? real_qty { get; set; }

        /// <summary>单价（进价）</summary>
        [JsonProperty("valid_price")]
        public decimal? price { get; set; }

        public decimal? sub_amt { get; set; }

        /// <summary>包装率：数量须为它的倍数</summary>
        public decimal? package_ratio { get; set; }

        /// <summary>零售价</summary>
        public decimal? sale_price { get; set; }

        /// <summary>税率（商品的进项税率）</summary>
        public decimal? tax { get; set; }
    }
}
