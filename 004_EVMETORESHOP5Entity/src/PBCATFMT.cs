/*
 * Plain data row of four fields: name and format strings, a required short pbf_type and an
 * optional integer pbf_cntr.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class pbcatfmt : BaseEntity
    {
       public  string pbf_name  { get; set; } // pbf_name
       public  string pbf_frmt  { get; set; } // pbf_frmt
       public  short pbf_type  { get; set; } // pbf_type
       public  int? pbf_cntr  { get; set; } // pbf_cntr
    }
}
