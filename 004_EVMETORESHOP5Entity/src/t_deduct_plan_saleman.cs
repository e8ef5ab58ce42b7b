using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 扣点促销促销参与员工
    /// </summary>
    public class t_deduct_plan_saleman : BaseEntity
    {
        /// <summary>
        /// 扣点促销单号
        /// </summary>
        [Key, Column(Order = 0)]
        public string plan_no { get; set; }

        /// <summary>
        /// 销售员,为空表示参与全员,empty为设置直接计扣点
        /// </summary>
        [Key, Column(Order = 1)]
        public string sale_id { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
    }
}
