using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	/// <summary>
	/// Holds an item status per branch_no and item_no: "0" enables, "1" stops and "2" freezes the
	/// item; oper_date is nullable.
	/// </summary>
	public class t_bd_item_self: BaseEntity
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        [Key, Column(Order = 0)]
        public string branch_no { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [Key, Column(Order = 1)]
        public string item_no { get; set; }

        /// <summary>
        /// 商品状态 0:启用 1:停用 2:冻结
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? oper_date { get; set; }
        
	}
}
