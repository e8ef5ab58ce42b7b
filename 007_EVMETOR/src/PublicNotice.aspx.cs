/*
 * Notice list page: binds a paged grid of notices for the login branch and operator. It also opens
 * a modal dialog to add or view a notice, deletes the checked notices and opens column settings.
 * Client script fills two hidden fields with the selection: HFlowID holds the notice to view and
 * HFlowID2 the ids to delete. Both are cleared after each bind and on each request.
 */
using System;
using EVMETOR.Common;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using System.Web;
using System.Web.UI;
using EVMETOR.WebControl;
public partial class ProCode_Amd_PublicNotice : BasePage
{
    private EVMETOR.ISHOP4.BLL.SYSMailmsgInfoBll _sysMessageBll = new EVMETOR.ISHOP4.BLL.SYSMailmsgInfoBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        // These client guards are added on every request, postbacks included. RunCheck and
        // RunCheckDel receive the hidden field to check and cancel the postback when they return
        // false.
        btnModify.Attributes.Add("onclick", "if(!RunCheck('" + this.HFlowID.ClientID + "')) return false;");
        btnDelete.Attributes.Add("onclick", "if(!RunCheckDel('" + this.HFlowID2.ClientID + "')) return false;");
        if (!IsPostBack)
        {
            SetData();
        }
        // After every request the checkboxes, the client list arrItemList and both hidden fields
        // are reset, so no selection survives a postback.
        RegisterJs2("checkFalse", "$('input:checkbox').attr('checked',false);arrItemList=[];$('#" + this.HFlowID.ClientID + "').val('');$('#" + this.HFlowID2.ClientID + "').val('');", this.Page);
        RegisterJs2("divHegith", "SetDivHegith(1, '', 'divQuery');", this.Page);
        RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvJalvonor', 'gvdiv')", this.Page);
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        SetData();
    }

    /// <summary>
    /// 数据绑定
    /// </summary>
    public void SetData()
    {
        this.gvJalvonor.DataTableBing();
    }

    public void gvJalvonor_Bind()
    {
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, this.gvJalvonor);
        PagingBase pageModel = ColumnsSetting.GetPagingModel(this.gvJalvonor);//获取列参数
        // The list is filtered by the login branch number and the operator id.
        _sysMessageBll.GetMailMessageList(pageModel, GVar.LoginBranchNo, GVar.OperId);
        ColumnsSetting.SetPagingModel(pageModel,this.gvJalvonor);//给Grid赋值
        this.HFlowID.Value = "";
        this.HFlowID2.Value = "";
        RegisterJs2("clearlist", "arrItemList=[];", this.Page);
    }
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        string sd = "var iWidth=640;var iHeight=410;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // The random filter parameter makes each dialog URL different. type=1 with an empty
        // type_id asks for a new notice.
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> " + sd + "window.showModalDialog('PublicNoticeInput.aspx?type_id=&type=1&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; title=系统公告 - 新增; center=yes; scroll=no; resizable=no; status=no');</script>", false);
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        this.SetData();
    }
    protected void btnModify_Click(object sender, EventArgs e)
    {
        string sd = "var iWidth=640;var iHeight=400;var iTop = (window.screen.availHeight-30-iHeight)/2;var iLeft = (window.screen.availWidth-10-iWidth)/2;";
        // type=3 opens the selected notice for viewing, with its id passed through ScriptUrlParam
        // before it goes into the URL. The grid is rebound after the script is registered.
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW",
            "<script> " + sd + "window.showModalDialog('PublicNoticeInput.aspx?type_id=" + ScriptUrlParam(this.HFlowID.Value) + "&type=3&filter='+Math.random(), window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=系统公告 - 查看; center=yes; scroll=no; resizable=no; status=no');</script>",
            false);
        this.hidTypeId.Text = "";
        this.SetData();
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string IDS = this.HFlowID2.Value;
        // An empty selection stops here. A delete that affects no rows shows no alert, but still
        // clears the selection and rebinds.
        if (IDS.Trim() == "")
        { 
            Alert("请至少选择一笔，才可以删除！", Page);
            return;
        }
        if (_sysMessageBll.DelMailMessage(IDS) > 0)
        {
            BasePage.Alert("删除成功！", this.Page);
        }
        this.HFlowID2.Value = "";
        this.hidTypeId.Text = "";
        SetData();
        RegisterJs2("clearlist", "arrItemList=[];", this.Page);
    }
    protected void btnSet_Click(object sender, EventArgs e)
    {
        string strMenuId = Request["menuId"].Trim();
        int iFlag = 1;
        string sOperId = GVar.OperId; ;
        // CheckSettings runs on the grid before the column settings window opens, and the query
        // button's client ID is passed to that window.
        ColumnsSetting.CheckSettings(strMenuId, iFlag, sOperId, this.gvJalvonor);
        BasePage.OpenColumnsSettingWindow(strMenuId, iFlag, BasePage.GVar.OperId,this.gvJalvonor,this.Page,this.btnQuery.ClientID,null);
    }
}
