using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// 会员特价方案明细表(rm_vip_speprice_detail) 
    /// </summary>
    [Serializable]
    public class t_rm_vip_speprice_detail : BaseEntity
    {
        /// <summary>
        /// 特价方案单号 
        /// </summary>		
        [Key, Column(Order = 0)]
        public string sheet_no { get; set; }
        /// <summary>
        /// 商品编号 
        /// </summary>		
        [Key, Column(Order = 1)]
        public string item_no { get; set; }
        /// <summary>
        /// 方案售价 
        /// </summary>		
        [Precision(16, 4)]
        public decimal? sale_price { get; set; }
        /// <summary>
        /// 会员限量 
        /// </summary>		
        [Precision(16, 4)]
        public decimal? vip_sheet_qty { get; set; }
    }
}
