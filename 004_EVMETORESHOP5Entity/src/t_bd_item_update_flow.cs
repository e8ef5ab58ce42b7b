using EVMETOR.ESHOP5.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_bd_item_update_flow: BaseEntity
    {
        /// <summary>
        /// flow_no is a decimal here but a string in the other flow tables, and it is not marked as
        /// generated. flag "0" means unreviewed and "1" confirmed; type "0" edits an item and "1"
        /// creates one.
        /// </summary>
        public decimal flow_no { get; set; }

        /// <summary>
        /// 原商品编码
        /// </summary>
        public string old_itemno { get; set; }

        /// <summary>
        /// 新商品编码
        /// </summary>
        public string new_itemno { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? oper_date { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string oper_id { get; set; }

        /// <summary>
        /// 审核状态 0:未审核 1:确认下发
        /// </summary>
        public string flag { get; set; }

        /// <summary>
        /// 类型 0:修改商品信息 1:新建商品信息 
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 广珠标志
        /// </summary>
        public string com_flag { get; set; }
    }
}
