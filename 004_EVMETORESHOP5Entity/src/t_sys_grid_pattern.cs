/*
 * Stores one grid_pattern string for each operator and grid_flag pair.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace EVMETOR.ESHOP5.Entity
{
    /// <summary>
    /// Because oper_id and grid_flag form the key, each operator has at most one row per flag
    /// value; grid_pattern is plain text with no length limit declared here.
    /// </summary>
    public class t_sys_grid_pattern : BaseEntity
    {
        /// <summary>
        /// 操作员ID 
        /// </summary>		
        [Key, Column(Order = 0)]
        public string oper_id
        {
            get;
            set;
        }
        /// <summary>
        /// 机构标识 
        /// </summary>		
        [Key, Column(Order = 1)]
        public string grid_flag
        {
            get;
            set;
        }
        /// <summary>
        /// 网格模式 
        /// </summary>		
        public string grid_pattern
        {
            get;
            set;
        }
    }

}
