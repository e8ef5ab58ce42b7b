using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 服务项目资料表 
    /// </summary>
    [Serializable]
    public class t_cl_service_info : BaseEntity
    {
        /// <summary>
        /// 服务项目编号 
        /// </summary>
        [Key]
        public string service_no { get; set; }
        /// <summary>
        /// 服务项目名称 
        /// </summary>
        public string service_name { get; set; }
        /// <summary>
        /// 服务项目类型编号 
        /// </summary>
        public string type_no { get; set; }
        /// <summary>
        /// 项目状态 
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 备注 
        /// </summary>
        public string memo { get; set; }
    }
}
