/*
 * Plain data row of four strings, sys_cls, sys_item, sys_value and memo, with no key attribute
 * declared.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class cw_t_system : BaseEntity
    {
        public string sys_cls { get; set; } // sys_cls
        public string sys_item { get; set; } // sys_item
        public string sys_value { get; set; } // sys_value
        public string memo { get; set; } // memo
    }
}
