/*
 * Plain data row of four strings, sup_flag, sup_no, sup_name and to_sup, with no key or validation
 * attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class cw_t_sup_info : BaseEntity
    {

        public  string sup_flag  { get; set; } // sup_flag
        public  string sup_no  { get; set; } // sup_no
        public  string sup_name  { get; set; } // sup_name
        public  string to_sup  { get; set; } // to_sup

    }
}
