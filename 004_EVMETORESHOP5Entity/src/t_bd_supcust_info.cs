/*
 * Maps one supplier or customer master row, identified by number plus flag, with contact, bank,
 * tax, credit, settlement and purchasing details. Nullable numeric columns read back as null when
 * empty, while discount is a plain decimal.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 未分类
    /// </summary>
    public class t_bd_supcust_info : BaseEntity
    {
        /// <summary>
        /// The key is the pair (supcust_no, supcust_flag), so one number may exist once for each
        /// flag value.
        /// </summary>
        [Key, Column(Order = 0)]
        public string supcust_no { get; set; }

        [Key, Column(Order = 1)]
        public string supcust_flag { get; set; }

        public string sup_name { get; set; }

        public string region_no { get; set; }

        public string sup_type { get; set; }

        public string sup_man { get; set; }

        public string sup_addr { get; set; }

        public string zip { get; set; }

        public string sup_email { get; set; }

        public string sup_tel { get; set; }

        public string sup_fax { get; set; }

        public string sup_acct_back { get; set; }

        public string sup_acct_no { get; set; }

        public string sup_tax_no { get; set; }

        public string display_flag { get; set; }

        public string check_out_flag { get; set; }

        /// <summary>
        /// Stored as a nullable decimal rather than a DateTime, so it holds a number, not a
        /// calendar value.
        /// </summary>
        public decimal? check_out_date { get; set; }

        public decimal? check_out_day { get; set; }

        public decimal? credit_amt { get; set; }

        public string sub_no { get; set; }

        public string pay_flag { get; set; }

        public string order_flag { get; set; }

        public int? purchase_day { get; set; }

        public int? po_cycle { get; set; }

        public string acc_level { get; set; }

        public string reg_type { get; set; }

        public string oper_id { get; set; }

        public string purchase_week { get; set; }

        public string sale_way { get; set; }

        public string shopcard { get; set; }

        public DateTime? modify_date { get; set; }

        public string settle_branch { get; set; }

        public string com_flag { get; set; }

        public string mobile { get; set; }

        /// <summary>
        /// This is non-nullable, so an entity built without setting it carries 0, and a null column
        /// value cannot fit this type.
        /// </summary>
        public decimal discount { get; set; }

        public string trans_flag { get; set; }

        public string vip_card_id { get; set; }

        public string memo { get; set; }

        /// <summary>
        /// Has the same name as the first key column of t_bd_supcust_cls, whose second key column
        /// is supcust_flag.
        /// </summary>
        public string supcust_clsno { get; set; }

        public string other1 { get; set; }

        public string other2 { get; set; }

        public string other3 { get; set; }

        public decimal? backup_amt { get; set; }

        public string branch_grant { get; set; }
        public string item_cls_no { get; set; }
        public string item_cls_name { get; set; }
        public string sup_acct_name { get; set; }
    }
}
