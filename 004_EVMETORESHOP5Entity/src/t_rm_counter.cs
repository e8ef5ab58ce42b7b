/*
 * Defines a counter record with id, name, status and memo, each tagged with a display name and
 * with validation attributes from the Common.Attributes namespace.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Marked serializable so instances can go through .NET serialization; counter_id alone is the
    /// key and carries LengthValid bounds of 2 and 4.
    /// </summary>
    [Serializable]
    public class t_rm_counter : BaseEntity
    {
        /// <summary>
        /// 编号ID 
        /// </summary>    
        [DisplayName("编号ID")]
        [RequiredValid(true)]
        [LengthValid(2, 4)]
        [Key]
        public string counter_id { get; set; }

        /// <summary>
        /// 柜台名称
        /// </summary>
        [DisplayName("名称")]
        [RequiredValid(true)]
        [LengthValid(1, 10)]
        public string counter_name { get; set; }

        /// <summary>
        /// 柜台状态
        /// </summary>
        [DisplayName("状态")]
        [RequiredValid(true)]
        public string sale_status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DisplayName("备注")]
        [LengthValid(0, 10)]
        public string memo { get; set; }
    }
}
