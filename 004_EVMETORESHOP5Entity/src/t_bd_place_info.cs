/*
 * Describes a slot in a branch: place_no, name, branch_no, notes, a usable_flag kept as a string,
 * and super_place_no holding the number of the slot above it, so slots can nest.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	public class t_bd_place_info: BaseEntity
    {
        /// <summary>
        /// place_no carries no Key attribute, so nothing in this class marks it unique.
        /// t_bd_place_item_info refers to slots by this same number.
        /// </summary>
        public string place_no { get; set; }

        /// <summary>
        ///卡槽名称
        /// </summary>
        public string place_name { get; set; }

        /// <summary>
        ///门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string place_notes { get; set; }

        /// <summary>
        ///启用标志
        /// </summary>
        public string usable_flag { get; set; }

        /// <summary>
        ///上级卡槽编号
        /// </summary>
        public string super_place_no { get; set; }
      
	}
}
