using EVMETOR.ESHOP5.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;


namespace EVMETOR.ESHOP5.Entity
{
    public class t_bd_licence_type: BaseEntity
    {
        /// <summary>
        /// Lists licence types by type_no and type_name; type_no is the key.
        /// </summary>
        [Key]
        public string type_no { get; set; }

        public string type_name { get; set; }

        public string memo { get; set; }
    }
}
