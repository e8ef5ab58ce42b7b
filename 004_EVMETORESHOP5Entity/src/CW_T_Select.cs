/*
 * Plain data row of nine properties, eight strings plus an optional integer tab_order, with no key
 * or validation attributes declared on any of them.
 */
using EVMETOR.ESHOP5.Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    public class cw_t_select : BaseEntity
    {

        public string trans_no { get; set; } // trans_no
        public string db_no { get; set; } // db_no
        public string item_code { get; set; } // item_code
        public string item_desc { get; set; } // item_desc
        public string select_flag { get; set; } // select_flag
        public string title { get; set; } // title
        public string item_value { get; set; } // item_value
        public string change_flag { get; set; } // change_flag
        /// <summary>
        /// Nullable, so a row may carry no ordering value at all instead of defaulting to 0.
        /// </summary>
        public int? tab_order { get; set; } // tab_order

    }
}
