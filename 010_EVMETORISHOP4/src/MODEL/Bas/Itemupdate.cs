/*
 * Carries one bulk item-edit request from the page to the code that applies it. Its members form
 * three groups. The selection is either the item_no list or, when that is empty, the condition
 * properties plus the ProCodes dictionary. Then come the target branch_no and the new values, each
 * meant to be applied only when its is_ flag is set. The class only holds data, so nothing here
 * checks that a set flag has a value.
 */
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL.Bas
{
    /// <summary>
    /// 商品批量修改的内容：选中的商品（item_no 编码列表，或按类别、供应商、品牌等条件），要改的机构 branch_no（"ALL" 为全部机构），
    /// 各项新值；is_ 开头的标志表示该项要改，没有标志的项（promote_flag、sale_price_min）不为 null 时改
    /// </summary>
    public class Itemupdate
    {
        /// <summary>
        /// There is one dictionary per request; it is created with the object and never replaced,
        /// so ProCodes is never null. Keys are column names.
        /// </summary>
        private readonly Dictionary<string, string> _proCodes = new Dictionary<string, string>();

        /// <summary>
        /// 选中的商品，写法如 "'01','02'"；为空时按条件选商品
        /// </summary>
        public string item_no { get; set; }
        public string branch_no { get; set; }

        #region 选商品的条件
        /// <summary>
        /// 类别（含下级）
        /// </summary>
        public string item_clsno { get; set; }
        public string main_supcust { get; set; }
        /// <summary>
        /// 品牌（含下级）
        /// </summary>
        public string item_brand { get; set; }
        public string year_no { get; set; }
        public string season_no { get; set; }
        public string price_property { get; set; }
        /// <summary>
        /// 零售价小于或等于此值
        /// </summary>
        public string sale_price { get; set; }

        /// <summary>
        /// 自定义属性条件：列 pro_code1…pro_code15 等于 value
        /// </summary>
        public void AddProCode(string column, string value)
        {
            // Uses indexer assignment rather than Add, so repeating a column replaces its value.
            // AddProCode("pro_code2","A") followed by AddProCode("pro_code2","B") leaves only
            // pro_code2 = B.
            _proCodes[column] = value;
        }

        /// <summary>
        /// 自定义属性条件（列名 -> 值）
        /// </summary>
        public Dictionary<string, string> ProCodes
        {
            // Returns the live dictionary, not a copy, so a caller that changes it also changes
            // this request's conditions.
            get { return _proCodes; }
        }
        #endregion

        #region 新值
        /// <summary>
        /// 机构经营状态：0 正常 1 停售 2 淘汰 3 停购
        /// </summary>
        public int sale_flag { get; set; }
        /// <summary>
        /// These two have no is_ flag, so null means unchanged. For example, sale_price_min null
        /// leaves the minimum price alone, while 0 sets it to zero.
        /// </summary>
        public string promote_flag { get; set; }
        public decimal? sale_price_min { get; set; }
        public string new_item_brand { get; set; }
        public string new_item_clsno { get; set; }
        public string new_main_supcust { get; set; }
        public decimal new_purchase_tax { get; set; }
        public decimal new_sale_tax { get; set; }
        public int branch_price { get; set; }
        public int pos_change_price { get; set; }
        public int en_dis { get; set; }
        public int en_gift { get; set; }
        public int vip_acc_flag { get; set; }
        public int item_stock { get; set; }
        public int item_day_clear { get; set; }
        public string measure_flag { get; set; }
        public decimal return_rate { get; set; }
        public string dpfm_type { get; set; }
        /// <summary>
        /// The reminders are nullable, so null differs from 0 here. The plain int and decimal
        /// values above simply read as 0 when never set.
        /// </summary>
        public int? first_remind { get; set; }
        public int? second_remind { get; set; }
        public int? third_remind { get; set; }
        /// <summary>
        /// 联营扣率
        /// </summary>
        public decimal supcust_rate { get; set; }
        /// <summary>
        /// 改价：价格列 price_ValName 改为价格列 price_MulValName 乘以 price_discount
        /// </summary>
        public string price_ValName { get; set; }
        public string price_MulValName { get; set; }
        /// <summary>
        /// Multiplier for the price change. With price_ValName vip_price, price_MulValName
        /// sale_price and price_discount 0.9, an item whose sale price is 100 gets vip_price 90,
        /// then rounded per priceupdate_round or price_point.
        /// </summary>
        public decimal price_discount { get; set; }
        /// <summary>
        /// 改价结果保留的小数位（批改其他商品页）
        /// </summary>
        public decimal price_point { get; set; }
        /// <summary>
        /// 改价结果保留的小数位（商品批量修改页），空为按 price_point
        /// </summary>
        public string priceupdate_round { get; set; }
        #endregion

        #region 要改的项
        public bool is_new_item_brand { get; set; }
        public bool is_new_item_clsno { get; set; }
        public bool is_new_main_supcust { get; set; }
        public bool is_new_purchase_tax { get; set; }
        public bool is_new_sale_tax { get; set; }
        public bool is_sale_falg { get; set; }
        public bool is_branch_price { get; set; }
        public bool is_pos_change_price { get; set; }
        public bool is_en_dis { get; set; }
        public bool is_en_gift { get; set; }
        public bool is_vip_acc_flag { get; set; }
        public bool is_item_stock { get; set; }
        public bool is_change_price { get; set; }
        public bool is_return_typerate { get; set; }
        public bool is_remind_flag { get; set; }
        public bool is_day_clear { get; set; }
        public bool is_measure_flag { get; set; }
        public bool is_supcust_rate { get; set; }
        #endregion
    }
}
