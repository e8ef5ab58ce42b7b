using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员特价方案(rm_vip_speprice_master)
    /// </summary>
    [Serializable]
    public class t_rm_vip_speprice_master : BaseEntity
    {
        /// <summary>
        /// 特价方案单号 
        /// </summary>	 	
        [Key]
        [Column(Order = 0)]
        public string sheet_no { get; set; }
        /// <summary>
        /// 方案备注 
        /// </summary>	 	
        public string sheet_memo { get; set; }
        /// <summary>
        /// 方案开始日期 
        /// </summary>	 	
        public DateTime begin_date { get; set; }
        /// <summary>
        /// 方案截止日期 
        /// </summary>	 	
        public DateTime end_date { get; set; }
        /// <summary>
        /// 会员类型 
        /// </summary>	 	
        public string vip_type { get; set; }
        /// <summary>
        /// 制单日期 
        /// </summary>	 	
        public DateTime oper_date { get; set; }
        /// <summary>
        /// 制单人员 
        /// </summary>	 	
        public string oper_man { get; set; }
        /// <summary>
        /// 审核日期 
        /// </summary>	 	
        public DateTime? confirm_date { get; set; }
        /// <summary>
        /// 审核人员 
        /// </summary>	 	
        public string confirm_man { get; set; }
        /// <summary>
        /// 停用日期 
        /// </summary>	 	
        public DateTime? stop_date { get; set; }
        /// <summary>
        /// 停用人员 
        /// </summary>	 	
        public string stop_man { get; set; }
        /// <summary>
        /// 审核状态  
        /// </summary>	 	
        public ApprovalStatus approve_flag { get; set; }
        /// <summary>
        /// 操作机构 
        /// </summary>	 	
        public string oper_branch { get; set; }
        /// <summary>
        /// 方案模式 
        /// </summary>	 	
        public string mode_type { get; set; }
        /// <summary>
        /// 方案总量 
        /// </summary>	 	
        public decimal? total_limit_qty { get; set; }
        /// <summary>
        /// 会员方案量 
        /// </summary>	 	
        public decimal? vip_limit_qty { get; set; }
        /// <summary>
        /// 单日限量 
        /// </summary>	 	
        public decimal? day_limit_qty { get; set; }
    }
}
