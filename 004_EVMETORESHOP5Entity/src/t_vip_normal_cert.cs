using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员送券赠送方式(vip_normal_cert) 
    /// </summary>
    [Serializable]
    public class t_vip_normal_cert : BaseEntity
    {
        /// <summary>
        /// 卡类别 
        /// </summary>	 	
        [Key, Column(Order = 0)]
        public string card_type { get; set; }
        /// <summary>
        /// 优惠券套号
        /// </summary> 	
        [Key, Column(Order = 2)]
        public string cert_code { get; set; }
        /// <summary>
        /// 发送方式 
        /// </summary>	 	
        [Key, Column(Order = 1)]
        public string send_type { get; set; }
        /// <summary>
        /// 发送张数 
        /// </summary>	 	
        public decimal? send_num { get; set; }
    }
}
