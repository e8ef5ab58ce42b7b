using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 微信调价-分店单据日期(sheet_master) 
    /// </summary>
    public class t_kb_sheet_master : BaseBusinessMaster
    {
        /// <summary>
        /// 微信调价编号 
        /// </summary>
        public string voucher_no { get; set; }
        /// <summary>
        /// 上级单位 
        /// </summary>
        public string supcust_no { get; set; }
        /// <summary>
        /// 审核状态 
        /// </summary>
        public string audit_status { get; set; }
    }
}
