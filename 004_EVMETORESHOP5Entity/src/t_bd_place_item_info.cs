/*
 * Assigns an item_no to a slot place_no within a branch_no; none of the three strings is marked as
 * a key, so the class sets no rule against repeated assignments.
 */
using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	public class t_bd_place_item_info:BaseEntity
    {

        /// <summary>
        ///卡槽编号
        /// </summary>
        public string place_no { get; set; }

        /// <summary>
        ///商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        ///门店编码
        /// </summary>
        public string branch_no { get; set; }

    }
}
