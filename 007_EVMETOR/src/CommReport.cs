using System.Data;
using System.Web.UI.WebControls;
using Microsoft.Reporting.WebForms;

/// <summary>
/// 打印数据：界面放入 Session["pintQryData"] 后打开 RdlcDoc/ReportShow.aspx，由其按列表的列显示打印
/// </summary>
public class CommReport
{
    /// <summary>
    /// 打印的菜单
    /// </summary>
    public string menuId { get; set; }

    /// <summary>
    /// 打印的列（列表的列：标题、绑定字段、显示与否、格式）
    /// </summary>
    public DataControlFieldCollection listDf { get; set; }

    /// <summary>
    /// 报表参数：制表人、标题、查询时间等
    /// </summary>
    public ReportParameter[] rptParam { get; set; }

    /// <summary>
    /// 打印的数据行
    /// </summary>
    public DataTable dtdata { get; set; }

    /// <summary>
    /// 标题下另外显示的信息（如日期范围）
    /// </summary>
    public string OtherShowInfo { get; set; }
}
