using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_item_info 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_item_info: BaseEntity
    {
       /// <summary>
       /// item_no is the key of this class. price and base_price are non-nullable and
       /// default to 0, while the other prices are nullable. Most flags are strings where "0" is
       /// the enabled or allowed value per their comments, e.g. en_dis "0" allows discounts and "1"
       /// forbids them; a null flag matches neither. update_date is a string while modify_date is a
       /// DateTime?, though both are labelled 修改日期.
       /// </summary>
       [Key]
       public string item_no { get; set; }

        /// <summary>
        /// 商品子编码
        /// </summary>
        public string item_subno { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 商品子名称
        /// </summary>
        public string item_subname { get; set; }

        /// <summary>
        /// 类别编号
        /// </summary>
        public string item_clsno { get; set; }

        /// <summary>
        /// 品牌编号
        /// </summary>
        public string item_brand { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public string item_brandname { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string unit_no { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string item_size { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 商品进价
        /// </summary>
        public decimal base_price { get; set; }

        /// <summary>
        /// 官网售价
        /// </summary>
        public decimal? sale_price { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal? vip_price { get; set; }

        /// <summary>
        /// 套餐标志 0:普通商品 1:套餐商品
        /// </summary>
        public string combine_sta { get; set; }

        /// <summary>
        /// 计重标志 0:按件计 1:按重量计
        /// </summary>
        public string measure_flag { get; set; }

        /// <summary>
        /// 状态 0启用 1停用 2冻结
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 促销标志 0:参与 1:不参与
        /// </summary>
        public string sale_flag { get; set; }

        /// <summary>
        /// 浏览标志 0:显示 1:不显示
        /// </summary>
        public string display_flag { get; set; }

        /// <summary>
        /// 订货周期 (天)
        /// </summary>
        public short? po_cycle { get; set; }

        /// <summary>
        /// 销售周期 (天)
        /// </summary>
        public short? so_cycle { get; set; }

        /// <summary>
        /// 自动配货标志 0:自动 1: 手动
        /// </summary>
        public string automin_flag { get; set; }

        /// <summary>
        /// 允许赠品 0:允许 1:不允许 
        /// </summary>
        public string en_gift { get; set; }

        /// <summary>
        /// 允许更改价格 0:允许 1:不允许
        /// </summary>
        public string change_price { get; set; }

        /// <summary>
        /// 允许折扣 0:允许 1:不允许
        /// </summary>
        public string en_dis { get; set; }

        /// <summary>
        /// 区域价标志 0:中心价 1:区域价
        /// </summary>
        public string branch_price { get; set; }

        /// <summary>
        /// 商品成分
        /// </summary>
        public string item_com { get; set; }

        /// <summary>
        /// 采购进项税
        /// </summary>
        public decimal? purchase_tax { get; set; }

        /// <summary>
        /// 销售销项税(%)
        /// </summary>
        public decimal? sale_tax { get; set; }

        /// <summary>
        /// 采购进价规(尺)
        /// </summary>
        public decimal? purchase_spec { get; set; }

        /// <summary>
        /// 配送出价规(尺)
        /// </summary>
        public decimal? shipment_spec { get; set; }

        /// <summary>
        /// 出产供应商
        /// </summary>
        public string item_supcust { get; set; }

        /// <summary>
        /// 出产供应商
        /// </summary>
        public string main_supcust { get; set; }

        /// <summary>
        /// 供应商管理标志 0:管理 1:不管理 
        /// </summary>
        public string item_sup_flag { get; set; }

        /// <summary>
        /// 商品提成率(%)
        /// </summary>
        public decimal? sup_rate { get; set; }

        /// <summary>
        /// 库存管理标志 0:管理 1:不管理
        /// </summary>
        public string item_stock { get; set; }

        /// <summary>
        /// 建立日期
        /// </summary>
        public DateTime? build_date { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime? modify_date { get; set; }

        /// <summary>
        /// 禁用日期
        /// </summary>
        public DateTime? stop_date { get; set; }

        /// <summary>
        /// ABC分类
        /// </summary>
        public string abc { get; set; }

        /// <summary>
        /// 商品备注
        /// </summary>
        public string item_rem { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public decimal? sale_min_price { get; set; }

        /// <summary>
        /// 享受会员优惠 0:享受 1:不享受
        /// </summary>
        public string vip_acc_flag { get; set; }

        /// <summary>
        /// 会员优惠比率(%)
        /// </summary>
        public decimal? vip_acc_num { get; set; }

        /// <summary>
        /// 纺织品种类 0 保暖内衣 1针衫...... 
        /// </summary>
        public string dpfm_type { get; set; }

        /// <summary>
        /// 退货折扣率(%)
        /// </summary>
        public decimal? return_rate { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        public string update_date { get; set; }

        /// <summary>
        /// 市场价
        /// </summary>
        public string pro_code1 { get; set; }

        /// <summary>
        /// 米价
        /// </summary>
        public string pro_code2 { get; set; }

        /// <summary>
        /// 米价
        /// </summary>
        public string pro_code3 { get; set; }
        /// <summary>
        /// pro_code4 to pro_code9 continue the string series pro_code1 to pro_code3 and carry no
        /// description.
        /// </summary>
        public string pro_code4 { get; set; }
        public string pro_code5 { get; set; }
        public string pro_code6 { get; set; }
        public string pro_code7 { get; set; }
        public string pro_code8 { get; set; }
        public string pro_code9 { get; set; }
        /// <summary>
        /// 扩展属性10至15（系统参数 item_pro_code10..15 给出名称；基础代码类别 SM、SF、SG、SH、SN、SJ）
        /// </summary>
        public string pro_code10 { get; set; }
        public string pro_code11 { get; set; }
        public string pro_code12 { get; set; }
        public string pro_code13 { get; set; }
        public string pro_code14 { get; set; }
        public string pro_code15 { get; set; }
        /// <summary>
        /// scheme_price and vip_price2 to vip_price5 are nullable, like vip_price above. In C#, a
        /// null in a decimal? sum makes the result null, e.g. 10.00 + null is null, so totals over
        /// these fields must handle null.
        /// </summary>
        public decimal? scheme_price { get; set; }
        public decimal? vip_price2 { get; set; }
        public decimal? vip_price3 { get; set; }
        public decimal? vip_price4 { get; set; }
        public decimal? vip_price5 { get; set; }

        /// <summary>
        /// 有效期（天数）
        /// </summary>
        public decimal? valid_days { get; set; }

        /// <summary>
        /// 产地
        /// </summary>
        public string product_area { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string item_picture { get; set; }
        /// <summary>
        /// picture_type sits beside item_picture. base_price1 to base_price8 are nullable, unlike
        /// the non-nullable base_price, so code reading them must handle null.
        /// </summary>
        public string picture_type { get; set; }
        public decimal? base_price1 { get; set; }
        public decimal? base_price2 { get; set; }
        public decimal? base_price3 { get; set; }
        public decimal? base_price4 { get; set; }
        public decimal? base_price5 { get; set; }
        public decimal? base_price6 { get; set; }
        public decimal? base_price7 { get; set; }
        public decimal? base_price8 { get; set; }
        /// <summary>
        /// new_oper_id and modify_oper_id are plain strings with no validation, named to pair with
        /// build_date and modify_date.
        /// </summary>
        public string new_oper_id { get; set; }
        public string modify_oper_id { get; set; }

        /// <summary>
        /// 序列号标志 0:非序列号管理 1:自动产生串号 2:入库生成串号
        /// </summary>
        public string base_sn_flag { get; set; }

        /// <summary>
        /// 计算机产品
        /// </summary>
        public string com_flag { get; set; }

        /// <summary>
        /// 有效天数
        /// </summary>
        public short? used_days { get; set; }

        /// <summary>
        /// 试用标志  0:启用  1:试用
        /// </summary>
        public string try_flag { get; set; }

        /// <summary>
        /// 库存类型
        /// </summary>
        public string stock_type { get; set; }

        /// <summary>
        /// 滞销天数
        /// </summary>
        public short? not_sale_days { get; set; }

        /// <summary>
        /// 打包系数
        /// </summary>
        public int? package_ratio { get; set; }
        /// <summary>
        /// item_day_clear is a string flag with no description, unlike the documented flags around
        /// it.
        /// </summary>
        public string item_day_clear { get; set; }

        /// <summary>
        /// 面料编码
        /// </summary>
        public string fabric_no { get; set; }

        /// <summary>
        /// 衬料编码
        /// </summary>
        public string lining_no { get; set; }

        /// <summary>
        /// 新品时间
        /// </summary>
        public DateTime? newprod_tiem { get; set; }

        /// <summary>
        /// 季节编码
        /// </summary>
        public string season_no { get; set; }

        /// <summary>
        /// 年份编码
        /// </summary>
        public string year_no { get; set; }

        /// <summary>
        /// 价格特性
        /// </summary>
        public string price_property { get; set; }

        /// <summary>
        /// 大组
        /// </summary>
        public string code_order { get; set; }

        /// <summary>
        /// 执行标准
        /// </summary>
        public string safe_standard { get; set; }

        /// <summary>
        /// exec_standard and model have no description; safe_standard above carries the label 执行标准.
        /// </summary>
        public string exec_standard { get; set; }
        public string model { get; set; }

        /// <summary>
        /// 商品级别
        /// </summary>
        public string item_level { get; set; }
        /// <summary>
        /// tags_price is nullable, unlike price and base_price, so an item may have no tag price;
        /// treat null as missing, not as 0.
        /// </summary>
        public decimal? tags_price { get; set; }

        /// <summary>
        /// 商品单位尺码组组ID
        /// </summary>
        public string size_group_id { get; set; }

        /// <summary>
        /// 商品单位颜色组组ID
        /// </summary>
        public string color_group_id { get; set; }
    }
}
