using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	/// <summary>
	/// Each place can name a parent_place and belongs to a branch_no; status is a string where "0"
	/// is enabled, "1" stopped and "2" frozen.
	/// </summary>
	public class t_bd_item_place: BaseEntity
    {
     
        /// <summary>
        ///货区编码
        /// </summary>
        [Key]
        public string place_no { get; set; }

        /// <summary>
        ///货区名称
        /// </summary>
        public string place_name { get; set; }

        /// <summary>
        ///货区父编码
        /// </summary>
        public string parent_place { get; set; }

        /// <summary>
        ///启用标志 0/启用 1/停用 2/冻结
        /// </summary>
        public string status { get; set; }

        /// <summary>
        ///货区描述
        /// </summary>
        public string place_desc { get; set; }

        /// <summary>
        ///门店编码
        /// </summary>
        public string branch_no { get; set; }
       
    }
}
