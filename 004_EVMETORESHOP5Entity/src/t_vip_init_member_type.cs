using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 门店开卡会员类型
    /// </summary>
    public class t_vip_init_member_type : BaseEntity
    {
        /// <summary>
        /// 门店代码
        /// </summary>
        [Key, Column(Order = 0)]
        public string branch_no { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        [Key, Column(Order = 1)]
        public string type_id { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime oper_date { get; set; }
    }
}
