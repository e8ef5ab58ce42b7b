namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info）：界面由供应商表的行转成的对象
    /// </summary>
    public class t_bd_supcust_info
    {
        /// <summary>编码</summary>
        public string supcust_no { get; set; }

        /// <summary>S 供应商，C 客户</summary>
        public string supcust_flag { get; set; }

        /// <summary>名称</summary>
        public string sup_name { get; set; }

        /// <summary>所属机构（总部的为 "0000"，加盟商的为其机构号）</summary>
        public string branch_grant { get; set; }

        /// <summary>折扣：客户为合并率，供应商为代销/联营扣率</summary>
        public decimal discount { get; set; }

        /// <summary>定价策略（客户）或账款级别（供应商）</summary>
        public string acc_level { get; set; }

        /// <summary>客户的所属机构</summary>
        public string other1 { get; set; }

        /// <summary>保底定额（代销、联营供应商）</summary>
        public decimal backup_amt { get; set; }

        /// <summary>客户的会员卡号</summary>
        public string vip_card_id { get; set; }

        /// <summary>结账日期</summary>
        public decimal check_out_date { get; set; }

        /// <summary>结账周期（天）</summary>
        public decimal check_out_day { get; set; }

        /// <summary>结账方式</summary>
        public string check_out_flag { get; set; }

        /// <summary>信用额度</summary>
        public decimal credit_amt { get; set; }

        /// <summary>业务员</summary>
        public string oper_id { get; set; }

        /// <summary>订货方式</summary>
        public string order_flag { get; set; }

        /// <summary>手机</summary>
        public string mobile { get; set; }

        /// <summary>备注</summary>
        public string memo { get; set; }

        /// <summary>付款方式</summary>
        public string pay_flag { get; set; }

        /// <summary>订货周期（天）</summary>
        public int po_cycle { get; set; }

        /// <summary>注册类型</summary>
        public string reg_type { get; set; }

        /// <summary>经营方式：A 购销 B 代销 C 联营 D 租赁 F 扣率代销</summary>
        public string sale_way { get; set; }

        /// <summary>营业执照号</summary>
        public string shopcard { get; set; }

        /// <summary>助记码</summary>
        public string sub_no { get; set; }

        /// <summary>开户银行</summary>
        public string sup_acct_back { get; set; }

        /// <summary>银行账号</summary>
        public string sup_acct_no { get; set; }

        /// <summary>账户名称</summary>
        public string sup_acct_name { get; set; }

        /// <summary>地址</summary>
        public string sup_addr { get; set; }

        /// <summary>电子邮箱</summary>
        public string sup_email { get; set; }

        /// <summary>传真</summary>
        public string sup_fax { get; set; }

        /// <summary>联系人</summary>
        public string sup_man { get; set; }

        /// <summary>税号</summary>
        public string sup_tax_no { get; set; }

        /// <summary>电话</summary>
        public string sup_tel { get; set; }

        /// <summary>单位类型（基础代码 CT）</summary>
        public string sup_type { get; set; }

        /// <summary>区域（t_bd_supcust_cls）</summary>
        public string supcust_clsno { get; set; }

        /// <summary>邮编</summary>
        public string zip { get; set; }

        /// <summary>商品大类编码（超市模式）</summary>
        public string item_cls_no { get; set; }

        /// <summary>商品大类名称（超市模式）</summary>
        public string item_cls_name { get; set; }
    }
}
