/*
 * Holds a lining code keyed on lining_id with its name, a memo and the operator fields oper_id and
 * oper_date, shaped like t_bd_fabric_code.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 实体类t_bd_lining_code 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class t_bd_lining_code : BaseEntity
    {

        /// <summary>
        /// 编号ID
        /// </summary>
        [Key]
        public string lining_id { get; set; }

        /// <summary>
        /// 衬料名称
        /// </summary>
        public string lining_name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
        public string oper_id { get; set; }
        /// <summary>
        /// oper_date is a non-nullable DateTime, so a record built without setting it holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime oper_date { get; set; }

    }
}
