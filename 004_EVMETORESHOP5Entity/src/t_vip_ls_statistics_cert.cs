using System;

namespace EVMETOR.ESHOP5.Entity
{
    [Serializable]
    public class t_vip_ls_statistics_cert : BaseEntity
    {
        /// <summary>
        /// 子方案 
        /// </summary>		
        public string plan_no
        {
            // plan_no and cert_code pair a plan with a coupon set. No key attribute is declared
            // here.
            get;
            set;
        }
        /// <summary>
        /// 优惠券套号 
        /// </summary>		
        public string cert_code
        {
            get;
            set;
        }
    }
}
