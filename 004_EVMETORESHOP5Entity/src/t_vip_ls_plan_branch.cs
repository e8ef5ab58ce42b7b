using System;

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
        public string plan_no { get; set; }
        /// <summary>
        /// 门店编号 
        /// </summary>
        public string branch_no { get; set; }
    }
}
