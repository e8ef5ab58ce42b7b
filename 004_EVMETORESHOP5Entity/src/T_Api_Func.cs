/*
 * Row keyed by the string func_id, with two more strings, func_name and func_procedure.
 */
using System.ComponentModel.DataAnnotations;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_api_func : BaseEntity
    {
        [Key]
        public string func_id { get; set; }
        public string func_name { get; set; }
        public string func_procedure { get; set; }
    }
}
