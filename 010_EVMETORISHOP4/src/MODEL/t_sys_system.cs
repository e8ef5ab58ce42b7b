/*
 * Plain row of one system parameter's descriptive columns; it holds no parameter value itself.
 */
namespace EVMETOR.ISHOP4.MODEL
{
    /// <summary>
    /// 系统参数（t_sys_system）的一项：参数编码、用到的字段名、说明与备注
    /// </summary>
    public class t_sys_system
    {
        public string sys_var_id { get; set; }
        public string sys_var_name { get; set; }
        public string sys_var_desc { get; set; }
        public string memo { get; set; }
    }
}
