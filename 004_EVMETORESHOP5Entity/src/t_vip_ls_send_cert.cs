using System;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 微信销售发券子方案(t_vip_ls_send_cert) 
    /// </summary>
    [Serializable]
    public class t_vip_ls_send_cert : BaseEntity
    {
        /// <summary>
        /// 子方案 
        /// </summary>
        public string plan_no { get; set; }
        /// <summary>
        /// 优惠券套号 
        /// </summary>
        public string cert_code { get; set; }
        /// <summary>
        /// 发放张数 
        /// </summary>
        public decimal? send_num { get; set; }
    }
}
