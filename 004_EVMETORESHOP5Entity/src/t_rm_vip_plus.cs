/*
 * Row keyed by an identity-generated decimal flow_id with precision (16, 0), holding a plus_no and
 * name, prices, a validity period in days, rates, flags, check settings and an upgrade card type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_rm_vip_plus : BaseEntity
    {
       /// <summary>
       /// Identity generation means the database assigns flow_id on insert, so a new row is left at
       /// 0 before saving.
       /// </summary>
       [Key]
       [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
       [Precision(16,0)]
        public  decimal flow_id { get; set; } // flow_id (Primary key)
       public  string plus_no  { get; set; } // plus_no
       public  string plus_name { get; set; } // plus_name
       public  decimal sale_price { get; set; } // sale_price
       public  int valid_days { get; set; } // valid_days
       public  string vip_type { get; set; } // vip_type
       public  string dpfm_type { get; set; } // dpfm_type
       /// <summary>
       /// return_rate and consume_rate carry Precision(16, 4); sale_price, source_price and
       /// limit_consume carry no Precision attribute.
       /// </summary>
       [Precision(16, 4)]
       public  decimal return_rate { get; set; } // return_rate
       public  decimal source_price  { get; set; } // source_price
       public  string demo_flag { get; set; } // demo_flag
       public  string memo  { get; set; } // memo
       public  string stop_flag { get; set; } // stop_flag
       public  decimal limit_consume  { get; set; } // limit_consume
       [Precision(16, 4)]
       public  decimal consume_rate { get; set; } // consume_rate
       public  string spec_flag { get; set; } // spec_flag
       public  string check_flag { get; set; } // check_flag
       public  string check_items { get; set; } // check_items
       public  string upgrade_cardtype { get; set; } // upgrade_cardtype
       
       


    }
}
