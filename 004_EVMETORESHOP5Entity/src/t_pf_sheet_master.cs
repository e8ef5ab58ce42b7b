using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    ///批发变价单(sheet_master) 
    /// </summary>
    public class t_pf_sheet_master : BaseBusinessMaster
    {
        /// <summary>
        /// 供应商分类 
        /// </summary>
        public string branch_list { get; set; }
        /// <summary>
        /// 供应商客商 
        /// </summary>
        public string supcust_no { get; set; }
        /// <summary>
        /// 生效起始日 
        /// </summary>
        public DateTime? start_date { get; set; }
        /// <summary>
        /// 生效截止日 
        /// </summary>
        public DateTime? end_date { get; set; }
        /// <summary>
        /// 停用时间 
        /// </summary>
        public DateTime? stop_date { get; set; }
        /// <summary>
        /// 停用人员 
        /// </summary>
        public string stop_man { get; set; }
        /// <summary>
        /// 审核状态 
        /// </summary>
        public string audit_status { get; set; }
    }
}
