namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 促销参与分店
    /// </summary>
    public class t_vip_rebate_plan_branch : BaseEntity
    {
        /// <summary>
        /// 促销计划代码
        /// </summary>
        public string plan_no { get; set; }

        /// <summary>
        /// 门店代码
        /// </summary>
        public string branch_no { get; set; }
    }
}
