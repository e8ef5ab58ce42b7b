using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    ///美容师资料表 
    /// </summary>
    [Serializable]
    public class t_cl_beautician_info : BaseEntity
    {
        /// <summary>
        /// 美容师编号 
        /// </summary>
        [Key]
        public string beautician_no { get; set; }
        /// <summary>
        /// 美容师姓名 
        /// </summary>
        public string beautician_name { get; set; }
        /// <summary>
        /// 美容师类型 
        /// </summary>
        public string type_no { get; set; }
        /// <summary>
        /// 门店编号 
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 状态 
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string memo { get; set; }
    }
}
