namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 扣点促销策略分店设置
    /// </summary>
    public class t_deduct_plan_branch : BaseEntity
    {
        /// <summary>
        /// 促销方案代码
        /// </summary>
        public string plan_no { get; set; }
        
        /// <summary>
        /// 门店代码
        /// </summary>
        public string branch_no { get; set; }


       
    }
}
