namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品品牌（t_bd_item_brand）：品牌界面新增、修改的一行
    /// </summary>
    public class t_bd_item_brand
    {
        /// <summary>品牌编码（上级编码加本级编码）</summary>
        public string item_brand { get; set; }

        /// <summary>品牌名称</summary>
        public string item_brandname { get; set; }

        /// <summary>上级品牌编码，顶级为空</summary>
        public string brand_parent { get; set; }

        /// <summary>提成比例</summary>
        public decimal comp_rate { get; set; }
    }
}
