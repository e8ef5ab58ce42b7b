using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// POS payment flow: the payments of each sale or card transaction.
    /// </summary>
    public class t_rm_payflow : BaseEntity
    {
        [Key]
        public string flow_no { get; set; }
    }
}
