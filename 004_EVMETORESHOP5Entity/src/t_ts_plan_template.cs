/*
 * Row keyed by an identity-generated decimal flow_id of precision (16, 0), linking a ts_plan_no to
 * a template number, table name, template name and data URL.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_ts_plan_template: BaseEntity
    {       
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Precision(16,0)]
        public  decimal flow_id { get; set; } // flow_id (Primary key)
       public  string ts_plan_no { get; set; } // ts_plan_no
        
       public  string template_no { get; set; } // template_no
      
       public  string table_name { get; set; } // table_name
       public  string template_name { get; set; } // template_name
       public  string data_url { get; set; } // data_url
       /// <summary>
       /// Non-nullable int, so an unset sort_no is 0.
       /// </summary>
       public  int sort_no { get; set; } // sort_no
    }
}
