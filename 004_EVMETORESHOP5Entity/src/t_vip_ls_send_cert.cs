using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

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
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }
        /// <summary>
        /// 优惠券套号 
        /// </summary>
        [Key, Column(Order = 1)]
        public string cert_code { get; set; }
        /// <summary>
        /// 发放张数 
        /// </summary>
        public decimal? send_num { get; set; }
    }
}
