using System.Web.UI.WebControls;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// GridViewEx 的绑定列，ColName 为列设置（t_sys_columns.col_name）中的列名
    /// </summary>
    public class BoundFieldEx : BoundField
    {
        public string ColName
        {
            get { return (string)ViewState["ColName"] ?? ""; }
            set { ViewState["ColName"] = value; }
        }
    }
}
