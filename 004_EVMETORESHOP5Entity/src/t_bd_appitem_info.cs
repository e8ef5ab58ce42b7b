using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// New-item applications (items requested by branches before they enter t_bd_item_info).
    /// </summary>
    public class t_bd_appitem_info : BaseEntity
    {
        [Key]
        public string item_no { get; set; }
    }
}
