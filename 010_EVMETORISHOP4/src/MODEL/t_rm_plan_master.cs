using System;

namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 促销方案主档（t_rm_plan_master）；适用门店在 t_rm_plan_branch，规则参数在 t_rm_plan_detail。
    /// 界面把它放在 ViewState 中，故可序列化
    /// </summary>
    [Serializable]
    public class t_rm_plan_master
    {
        /// <summary>方案编号（单号，PS 开头）</summary>
        public string plan_no { get; set; }

        /// <summary>方案名称</summary>
        public string plan_name { get; set; }

        /// <summary>备注</summary>
        public string plan_memo { get; set; }

        /// <summary>促销规则（DD 单件折扣、PS 特价等）</summary>
        public string rule_no { get; set; }

        /// <summary>促销范围（A 全部、B 品牌、C 类别、I 商品、W、O）</summary>
        public string range_flag { get; set; }

        /// <summary>开始日期与时间</summary>
        public DateTime begin_date { get; set; }

        /// <summary>结束日期与时间</summary>
        public DateTime end_date { get; set; }

        /// <summary>星期一至星期日是否促销，7 位 '1'/'0'</summary>
        public string week { get; set; }

        /// <summary>会员类型：ALL 不限、Y 会员、N 非会员或会员类型编码</summary>
        public string vip_type { get; set; }

        /// <summary>适用门店，以 '|' 分隔（存于 t_rm_plan_branch）</summary>
        public string branch_list { get; set; }

        /// <summary>年份</summary>
        public string year_no { get; set; }

        /// <summary>季节</summary>
        public string season_id { get; set; }

        /// <summary>价格方式：0 零售价，1 吊牌价</summary>
        public int price_option { get; set; }

        /// <summary>按子码（条码）设特价</summary>
        public bool is_subcode_special_price { get; set; }

        /// <summary>状态：0 未审核，1 已审核，2 已终止</summary>
        public string approve_flag { get; set; }

        /// <summary>操作日期</summary>
        public DateTime oper_date { get; set; }

        /// <summary>操作员</summary>
        public string oper_man { get; set; }

        /// <summary>操作员名称</summary>
        public string oper_name { get; set; }

        /// <summary>建立方案的机构</summary>
        public string oper_branch { get; set; }

        /// <summary>审核人</summary>
        public string confirm_man { get; set; }

        /// <summary>审核日期</summary>
        public DateTime? confirm_date { get; set; }

        /// <summary>终止人</summary>
        public string stop_man { get; set; }

        /// <summary>终止日期</summary>
        public DateTime? stop_date { get; set; }

        /// <summary>累计天数（延期时累加）</summary>
        public string SUM_DAY { get; set; }
    }
}
