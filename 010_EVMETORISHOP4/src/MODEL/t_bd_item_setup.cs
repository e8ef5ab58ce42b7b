namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品缺省值设置（t_bd_item_setup）：新建商品时带出的默认值
    /// </summary>
    public class t_bd_item_setup
    {
        /// <summary>
        /// 货号（缺省值行为 default）
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 自编码
        /// </summary>
        public string item_subno { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 简称
        /// </summary>
        public string item_subname { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        public string item_clsno { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string item_brand { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string item_brandname { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public string combine_sta { get; set; }

        /// <summary>
        /// 季节
        /// </summary>
        public string season_no { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public string year_no { get; set; }

        /// <summary>
        /// 助记码
        /// </summary>
        public string item_rem { get; set; }

        /// <summary>
        /// 自编码规则
        /// </summary>
        public string code_order { get; set; }

        /// <summary>
        /// 单位（名称）
        /// </summary>
        public string unit_no { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string item_size { get; set; }

        /// <summary>
        /// 主供应商
        /// </summary>
        public string main_supcust { get; set; }

        /// <summary>
        /// 进项税率
        /// </summary>
        public decimal purchase_tax { get; set; }

        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal sale_tax { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public decimal sale_price { get; set; }

        /// <summary>
        /// 批发价
        /// </summary>
        public decimal base_price { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal vip_price { get; set; }

        /// <summary>
        /// 订货周期
        /// </summary>
        public int po_cycle { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public decimal sale_min_price { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public decimal trans_price { get; set; }

        /// <summary>
        /// 管理库存
        /// </summary>
        public string item_stock { get; set; }

        /// <summary>
        /// 门店变价
        /// </summary>
        public string branch_price { get; set; }

        /// <summary>
        /// 前台议价
        /// </summary>
        public string change_price { get; set; }

        /// <summary>
        /// 会员积分
        /// </summary>
        public string vip_acc_flag { get; set; }

        /// <summary>
        /// 参与促销
        /// </summary>
        public string promote_flag { get; set; }

        /// <summary>
        /// 允许打折
        /// </summary>
        public string en_dis { get; set; }

        /// <summary>
        /// 采购状态
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 前台赠送
        /// </summary>
        public string en_gift { get; set; }

        /// <summary>
        /// 安全标准
        /// </summary>
        public string safe_standard { get; set; }

        /// <summary>
        /// 执行标准
        /// </summary>
        public string exec_standard { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public string item_level { get; set; }

        /// <summary>
        /// 型号
        /// </summary>
        public string model { get; set; }

        /// <summary>
        /// 经营方式
        /// </summary>
        public string dpfm_type { get; set; }

        /// <summary>
        /// 零售退货率
        /// </summary>
        public decimal return_rate { get; set; }
    }
}
