/*
 * Plain data row of seven fields: name, edit and work strings, two required short integers and two
 * optional integers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class pbcatedt : BaseEntity
    {
       public  string pbe_name { get; set; } // pbe_name
       public  string pbe_edit { get; set; } // pbe_edit
       public  short pbe_type { get; set; } // pbe_type
       public  int? pbe_cntr  { get; set; } // pbe_cntr
       /// <summary>
       /// Non-nullable short, so an unset pbe_seqn is 0.
       /// </summary>
       public  short pbe_seqn  { get; set; } // pbe_seqn
       public  int? pbe_flag  { get; set; } // pbe_flag
       public  string pbe_work  { get; set; } // pbe_work
    }
}
