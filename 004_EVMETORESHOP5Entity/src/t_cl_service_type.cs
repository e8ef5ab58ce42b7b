using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 服务项目类型表 
    /// </summary>
    [Serializable]
    public class t_cl_service_type : BaseEntity
    {
        /// <summary>
        /// 类型编号 
        /// </summary>
        [Key]
        public string type_no { get; set; }
        /// <summary>
        /// 类型名称 
        /// </summary>
        public string type_name { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string memo { get; set; }
    }
}
