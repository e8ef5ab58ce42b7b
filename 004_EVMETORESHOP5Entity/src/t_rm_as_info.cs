using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common;


namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类 售后服务登记表 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_rm_as_flow : BaseEntity
    {
        /// <summary>
        /// 单号
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [DisplayName("单号")]
        public decimal com_no { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string flow_no { get; set; }
        /// <summary>
        /// 管理类别ID
        /// </summary>
        public string code_id { get; set; }
        /// <summary>
        /// 额外花费金额
        /// </summary>
        public decimal? as_amt { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? oper_date { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DisplayName("备注")]
        [LengthValid(0, 120)]
        public string memo { get; set; }
    }

    /// <summary>
    /// t_rm_as_info is keyed on flow_no. flow_no, item_no and item_barcode are required under
    /// RequiredValid, and memo is limited to 120 characters. t_rm_as_flow above keys on the
    /// database-generated com_no instead and holds flow_no, code_id, as_amt and the operator fields
    /// without item details. Both keep as_amt nullable, so a record may carry no extra cost, and
    /// only memo has a length check in either class.
    /// </summary>
    public class t_rm_as_info : BaseEntity
    {
        /// <summary>
        /// 单号
        /// </summary>
        [RequiredValid(true)]
        [DisplayName("单号")]
        [Key]
        public string flow_no { get; set; }
        /// <summary>
        /// 管理类别ID
        /// </summary>
        public string code_id { get; set; }
        /// <summary>
        /// 款号
        /// </summary>
        [RequiredValid(true)]
        [DisplayName("款号")]
        public string item_no { get; set; }
        /// <summary>
        /// 子码
        /// </summary>
        [DisplayName("子码")]
        [RequiredValid(true)]
        public string item_barcode { get; set; }
        /// <summary>
        /// 售后服务人员
        /// </summary>
        public string as_oper { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string as_tel { get; set; }
        /// <summary>
        /// 售后服务日期
        /// </summary>
        public DateTime? as_date { get; set; }
        /// <summary>
        /// 额外花费金额
        /// </summary>
        public decimal? as_amt { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? oper_date { get; set; }
        /// <summary>
        /// 售后服务信息
        /// </summary>
        public string as_info { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [DisplayName("备注")]
        [LengthValid(0, 120)]
        public string memo { get; set; }
    }
}
