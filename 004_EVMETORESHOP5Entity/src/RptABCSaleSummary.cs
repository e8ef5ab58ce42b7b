/*
 * Report row per item holding item description strings, optional decimal sale quantity, amount,
 * profit and two rate values, and abc_type, rpttype and oper_id strings; no key is declared.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVMETOR.ESHOP5.Common.Attributes;

namespace EVMETOR.ESHOP5.Entity
{
    public class RptABCSaleSummary : BaseEntity
    {
       public  string item_no { get; set; } // item_no
       public  string item_name { get; set; } // item_name
       public  string unit_no { get; set; } // unit_no
       public  string item_size { get; set; } // item_size
       public  string item_clsno { get; set; } // item_clsno
       public  string item_brand { get; set; } // item_brand
       /// <summary>
       /// All five figures here are nullable decimals, so a missing value stays null rather than
       /// becoming 0.
       /// </summary>
       public  decimal? sale_qty { get; set; } // sale_qty
       public  decimal? sale_amt { get; set; } // sale_amt
       public  decimal? profit_amt { get; set; } // profit_amt
       public  decimal? amt_rate { get; set; } // amt_rate
       public  decimal? all_amt_rate { get; set; } // all_amt_rate
       public  string abc_type { get; set; } // abc_type
       public  string rpttype { get; set; } // rpttype
        public  string oper_id { get; set; } // oper_id


    }
}
