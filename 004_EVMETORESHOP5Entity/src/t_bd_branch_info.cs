using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Branches, stores and warehouses (organisation units) with their type, head office and credit limit.
    /// </summary>
    public class t_bd_branch_info : BaseEntity
    {
        [Key]
        public string branch_no { get; set; }
        public string branch_name { get; set; }
        public string branch_clsno { get; set; }
        public string branch_header { get; set; }
        public string branch_up { get; set; }
        public string trade_type { get; set; }
        public string ubranch_type { get; set; }
        public string IsClose { get; set; }
        public decimal? pi_limited { get; set; }
        public string other2 { get; set; }
    }
}
