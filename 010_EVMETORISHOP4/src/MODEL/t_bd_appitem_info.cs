/*
 * Model of a new-item request row: the item fields to create once the request is approved, plus
 * the requesting branch, the approval state and the colour and size barcodes requested with it.
 * Prices, rates and tax values are non-nullable decimals, so an unset value reads as 0, not as
 * missing. The dates are nullable, and newprod_tiem is text in which empty means none. Yes/no
 * switches such as branch_price, en_dis and promote_flag are strings, with "1" meaning yes.
 */
using System;
using System.Collections.Generic;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 新品申请（t_bd_appitem_info）：申请的商品，字段同商品档案，审核后成为商品
    /// </summary>
    public class t_bd_appitem_info
    {
        /// <summary>
        /// Only subcodes is initialised here. Every string property starts null, and every decimal
        /// or int starts at 0.
        /// </summary>
        public t_bd_appitem_info()
        {
            // Starts as an empty list so callers can add barcodes or loop over it without a null
            // check. The public setter can still replace it, even with null.
            subcodes = new List<t_bd_item_barcode>();
        }

        /// <summary>款号</summary>
        public string item_no { get; set; }

        /// <summary>自编码</summary>
        public string item_subno { get; set; }

        /// <summary>品名</summary>
        public string item_name { get; set; }

        /// <summary>简称</summary>
        public string item_subname { get; set; }

        /// <summary>助记码</summary>
        public string item_rem { get; set; }

        /// <summary>类别</summary>
        public string item_clsno { get; set; }

        /// <summary>品牌</summary>
        public string item_brand { get; set; }

        /// <summary>经营方式：A 购销，B 代销，C 联营，D 租赁</summary>
        public string item_sup_flag { get; set; }

        /// <summary>联营（代销）扣率</summary>
        public decimal sup_ly_rate { get; set; }

        /// <summary>主供应商</summary>
        public string main_supcust { get; set; }

        /// <summary>单位（名称）</summary>
        public string unit_no { get; set; }

        /// <summary>图片路径</summary>
        public string item_picture { get; set; }

        /// <summary>商品类型</summary>
        public string combine_sta { get; set; }

        /// <summary>订货周期</summary>
        public int po_cycle { get; set; }

        /// <summary>积分值</summary>
        public decimal vip_acc_num { get; set; }

        /// <summary>计量标志</summary>
        public string measure_flag { get; set; }

        /// <summary>销售状态</summary>
        public string sale_flag { get; set; }

        /// <summary>供应商货号</summary>
        public string item_supcust { get; set; }

        /// <summary>备注</summary>
        public string memo { get; set; }

        /// <summary>保质期（天）</summary>
        public decimal valid_days { get; set; }

        /// <summary>规格</summary>
        public string item_size { get; set; }

        /// <summary>产地</summary>
        public string product_area { get; set; }

        /// <summary>进货规格</summary>
        public decimal purchase_spec { get; set; }

        /// <summary>建档日期</summary>
        public DateTime? build_date { get; set; }

        /// <summary>新品日期（yyyy-MM-dd，空为无）</summary>
        public string newprod_tiem { get; set; }

        /// <summary>申请人</summary>
        public string oper_id { get; set; }

        /// <summary>修改时间</summary>
        public DateTime? modify_date { get; set; }

        /// <summary>修改人</summary>
        public string modify_oper_id { get; set; }

        /// <summary>子码规则</summary>
        public string code_order { get; set; }

        /// <summary>年份</summary>
        public string year_no { get; set; }

        /// <summary>季节</summary>
        public string season_no { get; set; }

        /// <summary>面料</summary>
        public string fabric_no { get; set; }

        /// <summary>里料</summary>
        public string lining_no { get; set; }

        /// <summary>等级</summary>
        public string item_level { get; set; }

        /// <summary>型号</summary>
        public string model { get; set; }

        /// <summary>安全标准</summary>
        public string safe_standard { get; set; }

        /// <summary>执行标准</summary>
        public string exec_standard { get; set; }

        /// <summary>价格特性</summary>
        public string price_property { get; set; }

        /// <summary>年龄段</summary>
        public string age_id { get; set; }

        /// <summary>尺码组</summary>
        public string size_group_id { get; set; }

        /// <summary>花色组</summary>
        public string color_group_id { get; set; }

        /// <summary>进项税率</summary>
        public decimal purchase_tax { get; set; }

        /// <summary>销项税率</summary>
        public decimal sale_tax { get; set; }

        /// <summary>进价</summary>
        public decimal price { get; set; }

        /// <summary>零售价</summary>
        public decimal sale_price { get; set; }

        /// <summary>批发价</summary>
        public decimal base_price { get; set; }

        /// <summary>批发价1</summary>
        public decimal base_price1 { get; set; }

        /// <summary>批发价2</summary>
        public decimal base_price2 { get; set; }

        /// <summary>批发价3</summary>
        public decimal base_price3 { get; set; }

        /// <summary>批发价4</summary>
        public decimal base_price4 { get; set; }

        /// <summary>批发价5</summary>
        public decimal base_price5 { get; set; }

        /// <summary>批发价6</summary>
        public decimal base_price6 { get; set; }

        /// <summary>批发价7</summary>
        public decimal base_price7 { get; set; }

        /// <summary>批发价8</summary>
        public decimal base_price8 { get; set; }

        /// <summary>会员价</summary>
        public decimal vip_price { get; set; }

        /// <summary>会员价2</summary>
        public decimal vip_price2 { get; set; }

        /// <summary>会员价3</summary>
        public decimal vip_price3 { get; set; }

        /// <summary>会员价4</summary>
        public decimal vip_price4 { get; set; }

        /// <summary>会员价5</summary>
        public decimal vip_price5 { get; set; }

        /// <summary>政策售价</summary>
        public decimal scheme_price { get; set; }

        /// <summary>最低售价</summary>
        public decimal sale_min_price { get; set; }

        /// <summary>分店变价：1 允许</summary>
        public string branch_price { get; set; }

        /// <summary>前台议价：1 允许</summary>
        public string change_price { get; set; }

        /// <summary>可赠送：1 是</summary>
        public string en_gift { get; set; }

        /// <summary>管理库存：1 是</summary>
        public string item_stock { get; set; }

        /// <summary>状态</summary>
        public string status { get; set; }

        /// <summary>可打折：1 是</summary>
        public string en_dis { get; set; }

        /// <summary>会员积分：1 是</summary>
        public string vip_acc_flag { get; set; }

        /// <summary>参与促销：1 是</summary>
        public string promote_flag { get; set; }

        /// <summary>配送方式</summary>
        public string dpfm_type { get; set; }

        /// <summary>扣率</summary>
        public decimal return_rate { get; set; }

        /// <summary>自定义属性1</summary>
        public string pro_code1 { get; set; }

        /// <summary>自定义属性2</summary>
        public string pro_code2 { get; set; }

        /// <summary>自定义属性3</summary>
        public string pro_code3 { get; set; }

        /// <summary>自定义属性4</summary>
        public string pro_code4 { get; set; }

        /// <summary>自定义属性5</summary>
        public string pro_code5 { get; set; }

        /// <summary>自定义属性6</summary>
        public string pro_code6 { get; set; }

        /// <summary>自定义属性7</summary>
        public string pro_code7 { get; set; }

        /// <summary>自定义属性8</summary>
        public string pro_code8 { get; set; }

        /// <summary>自定义属性9</summary>
        public string pro_code9 { get; set; }

        /// <summary>自定义属性10</summary>
        public string pro_code10 { get; set; }

        /// <summary>自定义属性11</summary>
        public string pro_code11 { get; set; }

        /// <summary>自定义属性12</summary>
        public string pro_code12 { get; set; }

        /// <summary>自定义属性13</summary>
        public string pro_code13 { get; set; }

        /// <summary>自定义属性14</summary>
        public string pro_code14 { get; set; }

        /// <summary>自定义属性15</summary>
        public string pro_code15 { get; set; }

        /// <summary>申请机构</summary>
        public string app_branch_no { get; set; }

        /// <summary>审核状态：0 未审核，1 已审核</summary>
        public string approve_flag { get; set; }

        /// <summary>子码：申请的花色尺码条码（存 t_bd_item_barcode_request）</summary>
        public List<t_bd_item_barcode> subcodes { get; set; }
    }
}
