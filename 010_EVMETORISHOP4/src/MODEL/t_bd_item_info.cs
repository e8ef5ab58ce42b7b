/*
 * Holds one item master record as saved from the item screen: codes and names, class and brand,
 * supplier and unit, reorder and reminder days, tax rates, price levels, switch flags kept as
 * strings, apparel attributes, and the sub-codes saved with the item. Most numeric fields are
 * nullable, so an unset value stays separate from 0. price and base_price are plain decimals and
 * read 0 when never assigned. subcodes holds t_bd_item_barcode rows and is null until a caller
 * assigns a list.
 */
using System;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 商品档案（t_bd_item_info）：商品资料界面保存的一行，subcodes 为随商品保存的子码（t_bd_item_barcode）
    /// </summary>
    public class t_bd_item_info
    {
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public string item_name { get; set; }
        public string item_englishname { get; set; }
        public string item_subname { get; set; }
        public string item_rem { get; set; }
        public string item_clsno { get; set; }
        public string item_brand { get; set; }
        /// <summary>经营方式：A 购销 B 代销 C 联营 D 租赁 F 扣率代销</summary>
        public string item_sup_flag { get; set; }
        /// <summary>
        /// Nullable rate beside main_supcust; null means no rate was supplied, which differs from a
        /// rate of 0.
        /// </summary>
        public decimal? sup_rate { get; set; }
        public string main_supcust { get; set; }
        public string unit_no { get; set; }
        /// <summary>商品类型</summary>
        public string combine_sta { get; set; }
        /// <summary>
        /// The six day counts from po_cycle to third_remind are nullable ints, so each can be left
        /// unset on its own.
        /// </summary>
        public int? po_cycle { get; set; }
        public int? used_days { get; set; }
        public int? not_sale_days { get; set; }
        public int? first_remind { get; set; }
        public int? second_remind { get; set; }
        public int? third_remind { get; set; }
        public decimal? vip_acc_num { get; set; }
        /// <summary>商品状态：0 正常 1 停售 2 淘汰 3 停购</summary>
        public string sale_flag { get; set; }
        public string item_supcust { get; set; }
        public string memo { get; set; }
        public decimal? valid_days { get; set; }
        public string item_size { get; set; }
        public string product_area { get; set; }
        public decimal? purchase_spec { get; set; }
        /// <summary>
        /// build_date is a DateTime? while the new-product date below is plain text, so the two are
        /// read and compared in different ways.
        /// </summary>
        public DateTime? build_date { get; set; }
        /// <summary>新品日期（yyyy-MM-dd），空为无</summary>
        public string newprod_tiem { get; set; }
        public string new_oper_id { get; set; }
        public DateTime? modify_date { get; set; }
        public string modify_oper_id { get; set; }
        public string item_picture { get; set; }
        /// <summary>包装系数（t_bd_item_info.package_ratio）</summary>
        public int? packge_ratio { get; set; }
        /// <summary>
        /// Fifteen numbered free-text code slots, pro_code1 to pro_code15, each null when unset.
        /// </summary>
        public string pro_code1 { get; set; }
        public string pro_code2 { get; set; }
        public string pro_code3 { get; set; }
        public string pro_code4 { get; set; }
        public string pro_code5 { get; set; }
        public string pro_code6 { get; set; }
        public string pro_code7 { get; set; }
        public string pro_code8 { get; set; }
        public string pro_code9 { get; set; }
        public string pro_code10 { get; set; }
        public string pro_code11 { get; set; }
        public string pro_code12 { get; set; }
        public string pro_code13 { get; set; }
        public string pro_code14 { get; set; }
        public string pro_code15 { get; set; }
        public decimal? purchase_tax { get; set; }
        public decimal? sale_tax { get; set; }
        /// <summary>
        /// Non-nullable, so an item built without a purchase price holds 0, unlike the nullable
        /// sale_price that follows.
        /// </summary>
        public decimal price { get; set; }
        public decimal? sale_price { get; set; }
        /// <summary>
        /// Also non-nullable and 0 by default, whereas its eight numbered siblings base_price1 to
        /// base_price8 are nullable.
        /// </summary>
        public decimal base_price { get; set; }
        public decimal? base_price1 { get; set; }
        public decimal? base_price2 { get; set; }
        public decimal? base_price3 { get; set; }
        public decimal? base_price4 { get; set; }
        public decimal? base_price5 { get; set; }
        public decimal? base_price6 { get; set; }
        public decimal? base_price7 { get; set; }
        public decimal? base_price8 { get; set; }
        public decimal? tags_price { get; set; }
        /// <summary>
        /// vip_price to vip_price5 are five nullable member price levels, matching the same-named
        /// fields in t_pc_branch_price.
        /// </summary>
        public decimal? vip_price { get; set; }
        public decimal? vip_price2 { get; set; }
        public decimal? vip_price3 { get; set; }
        public decimal? vip_price4 { get; set; }
        public decimal? vip_price5 { get; set; }
        public decimal? scheme_price { get; set; }
        public decimal? sale_min_price { get; set; }
        /// <summary>
        /// From here to try_flag the switches are strings rather than bools, so callers compare
        /// them against stored text values.
        /// </summary>
        public string branch_price { get; set; }
        public string base_sn_flag { get; set; }
        public string change_price { get; set; }
        public string en_gift { get; set; }
        public string item_stock { get; set; }
        public string item_day_clear { get; set; }
        public string status { get; set; }
        public string en_dis { get; set; }
        public string vip_acc_flag { get; set; }
        public string promote_flag { get; set; }
        public string try_flag { get; set; }
        /// <summary>库存管理方式：B 标准 P 批次</summary>
        public string stock_type { get; set; }
        public string dpfm_type { get; set; }
        public decimal? return_rate { get; set; }
        public string vip_mark_percentage { get; set; }
        /// <summary>子码规则</summary>
        public string code_order { get; set; }
        /// <summary>
        /// Apparel attributes such as year, season, fabric and lining are kept as code strings,
        /// null when not set.
        /// </summary>
        public string year_no { get; set; }
        public string season_no { get; set; }
        public string fabric_no { get; set; }
        public string lining_no { get; set; }
        public string item_level { get; set; }
        public string model { get; set; }
        public string safe_standard { get; set; }
        public string exec_standard { get; set; }
        public string price_property { get; set; }
        public string age_id { get; set; }
        /// <summary>
        /// Size and colour group codes as text; the colour and size codes of each barcode sit on
        /// the t_bd_item_barcode rows in subcodes.
        /// </summary>
        public string size_group_id { get; set; }
        public string color_group_id { get; set; }
        /// <summary>随商品保存的子码（花色尺码条码）</summary>
        public List<t_bd_item_barcode> subcodes { get; set; }
    }
}
