using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 微信销售子方案(t_vip_ls_plan_branch) 
    /// </summary>
    [Serializable]
    public class t_vip_ls_plan_branch : BaseEntity
    {
        /// <summary>
        /// 子方案 
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }
        /// <summary>
        /// 门店编号 
        /// </summary>
        [Key, Column(Order = 1)]
        public string branch_no { get; set; }
    }
}
