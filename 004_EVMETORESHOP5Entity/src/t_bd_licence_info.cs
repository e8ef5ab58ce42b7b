using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
	public class t_bd_licence_info: BaseEntity
    {
        /// <summary>
        /// Ties a licence string to a sheet_no, branch_no, item_no and item_barcode; flow_id is the
        /// key.
        /// </summary>
        [Key]
        public decimal flow_id { get; set; }
        public string sheet_no { get; set; }
        public string branch_no { get; set; }
        public string item_no { get; set; }
        public string item_barcode { get; set; }
        public string licence { get; set; }
	}
}
