using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Members' milk delivery reservation plans (item, unit price, branch and state of each plan).
    /// </summary>
    public class t_rm_vip_reserve_milk_plan : BaseEntity
    {
        [Key]
        public int id { get; set; }
        public PlanState plan_state { get; set; }
        public string item_no { get; set; }
        public decimal? unit_price { get; set; }
        public string branch_no { get; set; }
    }

    /// <summary>
    /// State of a milk reservation plan (stored as an int in plan_state).
    /// </summary>
    public enum PlanState
    {
        Start = 0,
        Pause = 1,
        Stop = 2
    }
}
