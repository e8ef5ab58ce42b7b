/*
 * Query page whose grid gvRpt is filled by DIInformationBll.GetBranchDIInfo. The filter is the
 * login branch plus the sheet number, outgoing branch and status from the form, and ColumnsSetting
 * reads the paging from the grid and writes it back.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Adm;
using EVMETOR.ISHOP4.BLL.Adm;
using EVMETOR.WebControl;

public partial class ProCode_Adm_DIInformationQuery : BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hides the master page's filter and print buttons on the first request only, so the
        // master must contain both.
        if (!IsPostBack)
        {
            ((System.Web.UI.HtmlControls.HtmlButton)Master.FindControl("btnFiltrate")).Visible = false;
            ((System.Web.UI.HtmlControls.HtmlButton)Master.FindControl("btnPrint")).Visible = false;
        }
    }

    protected void gvRpt_Bind()
    {
        // Needs a menuId request value; column settings for that menu and operator are applied
        // before the paging model is read.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvRpt);
        PagingBase pb = ColumnsSetting.GetPagingModel(gvRpt);

        Dictionary<string, string> dic = GetConditions();
        DIInformationBll bll = new DIInformationBll();
        bll.GetBranchDIInfo(pb, dic);
        ColumnsSetting.SetPagingModel(pb, gvRpt);
    }

    /// <summary>
    /// All four keys are always added, and blank boxes add empty strings.
    /// </summary>
    private Dictionary<string, string> GetConditions()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("branch_no", GVar.LoginBranchNo.ToString());
        dic.Add("sheet_no", this.txtSheetNo.Text.ToString().Trim());
        dic.Add("outBranch_no", this.txtBranchOut.objNo.Text.ToString().Trim());
        dic.Add("orderStatus", ddlStatus.SelectedValue);
        return dic;
    }
}
