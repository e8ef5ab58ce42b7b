using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class pbcatvld : BaseEntity
    {
       public  string pbv_name  { get; set; } // pbv_name
       public  string pbv_vald  { get; set; } // pbv_vald
       /// <summary>
       /// pbv_type is a non-nullable short; pbv_cntr and pbv_jalvonor may be null.
       /// </summary>
       public  short pbv_type  { get; set; } // pbv_type
       public  int? pbv_cntr { get; set; } // pbv_cntr
       public  string pbv_jalvonor  { get; set; } // pbv_jalvonor
    }
}
