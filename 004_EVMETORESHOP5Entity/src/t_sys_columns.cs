using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// System column definitions: the list columns of one screen (frm_id), grid (table_id) and operator (oper_id),
    /// as ColumnsSetting saves them (010 SYSColumnsDAL inserts without flow_id; col_visible is "1" or "0").
    /// </summary>
    public class t_sys_columns : BaseEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public decimal flow_id { get; set; }
        public string frm_id { get; set; }
        public int table_id { get; set; }
        public string oper_id { get; set; }
        public string col_name { get; set; }
        public string col_title { get; set; }
        public int col_width { get; set; }
        public string col_visible { get; set; }
        public int col_order { get; set; }
    }
}
