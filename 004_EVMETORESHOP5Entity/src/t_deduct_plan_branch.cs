using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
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
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }
        
        /// <summary>
        /// 门店代码
        /// </summary>
        [Key, Column(Order = 1)]
        public string branch_no { get; set; }


       
    }
}
