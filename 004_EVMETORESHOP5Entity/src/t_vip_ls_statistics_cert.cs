using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    [Serializable]
    public class t_vip_ls_statistics_cert : BaseEntity
    {
        /// <summary>
        /// 子方案 
        /// </summary>		
        [Key, Column(Order = 0)]
        public string plan_no
        {
            // plan_no and cert_code pair a plan with a coupon set and form the key.
            get;
            set;
        }
        /// <summary>
        /// 优惠券套号 
        /// </summary>		
        [Key, Column(Order = 1)]
        public string cert_code
        {
            get;
            set;
        }
    }
}
