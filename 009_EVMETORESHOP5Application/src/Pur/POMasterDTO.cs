using System;
using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json;

namespace EVMETOR.ESHOP5.Application.Pur
{
    /// <summary>
    /// 采购订单（PO）表头，字段与 t_pm_sheet_master 同名；供应商编号 sup_no 即 supcust_no
    /// </summary>
    public class POMasterDTO : BaseBusinessMasterDTO
    {
        /// <summary>供应商编号</summary>
        [JsonProperty("supcust_no")]
        public string sup_no { get; set; }

        /// <summary>制单机构</summary>
        public string branch_flag { get; set; }

        /// <summary>采购员</summary>
        public string order_man { get; set; }

        /// <summary>有效期（交货日期）</summary>
        public DateTime? valid_date { get; set; }
    }
}
