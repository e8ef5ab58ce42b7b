/*
 * Builds the list of members for a new follow-up visit and saves one visit record per member in a
 * single batch. On first load the grid gets a blank one-row table. btnInsertVip_Click opens a
 * selection dialog and passes it hidBtn's client id. hidBtn_Click then loads the table stored in
 * Session["seldt"] into the grid. btnDelete_Click removes one row from that table. btnSave_Click
 * validates the date, subject and branch. It then refuses the whole batch if any member already
 * has a visit for that date and subject. Otherwise it inserts the records and closes the dialog.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Visit_AddVip : BasePage
{
    private static readonly int index = 0;
    private RMVipVisitMasterBll _rmVisitMaster = new RMVipVisitMasterBll();
    private RMVipInfoBll _rmVipMaster = new RMVipInfoBll();
    private RMVipVisitBll _rmVipVisitBll = new RMVipVisitBll();
    private RMVipVisitClsBll _rmVipvisClsBll = new RMVipVisitClsBll();
    private BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            txtVisitDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            GetSubjectMaster();
            // Pressing Enter while btnSave has focus fires its click on the client, so Enter
            // submits the save.
            btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13) {$('#" + btnSave.ClientID + "').click();}");
            // The client-side CheckDeleteVip check must return true, or the postback to
            // btnDelete_Click is cancelled.
            btnDelete.Attributes.Add("onclick", "if(!CheckDeleteVip()) return false;");
            // A new table has no rows, so the grid is given one empty row with the six columns the
            // later code reads (card_id among them), and it still renders.
            DataTable dt = new DataTable();
            DataColumn cardId = new DataColumn();
            DataColumn cardNo = new DataColumn();
            DataColumn cardName = new DataColumn();
            DataColumn cardSex = new DataColumn();
            DataColumn vipTel = new DataColumn();
            DataColumn mobile = new DataColumn();
            cardId.ColumnName = "card_id";
            cardNo.ColumnName = "card_no";
            cardName.ColumnName = "vip_name";
            cardSex.ColumnName = "vip_sex";
            vipTel.ColumnName = "vip_tel";
            mobile.ColumnName = "mobile";
            dt.Columns.Add(cardId);
            dt.Columns.Add(cardNo);
            dt.Columns.Add(cardName);
            dt.Columns.Add(cardSex);
            dt.Columns.Add(vipTel);
            dt.Columns.Add(mobile);
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
            }
            gvVipInfo3.DataSource = dt;
            gvVipInfo3.DataBind();
        }
        // The header setup script is registered on every request, postbacks included, so the fixed
        // grid header survives each round trip.
        RegisterJs2("", "SetHeader('div_RootHeader','gvVipInfo3', 'SheetDetailDiv')", Page);
    }

    /// <summary>
    /// 回访参考对象
    /// </summary>
    public void GetSubjectMaster()
    {
    }

    

    /// <summary>
    /// 选择回访会员
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnInsertVip_Click(object sender, EventArgs e)
    {
        // Centres a 700×510 dialog. For example, an availWidth of 1280 gives iLeft =
        // (1280-10-700)/2 = 285.
        string jsString = "var iWidth=700;" +
                     "var iHeight=510;" +
                     "var iTop = (window.screen.availHeight-30-iHeight)/2;" +
                     "var iLeft = (window.screen.availWidth-10-iWidth)/2;";

        // The page needs menuId in its query string; it is escaped and forwarded. Refreshid
        // carries hidBtn's client id to the dialog, and the random filter value makes each dialog
        // URL distinct.
        ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW",
            "<script> " + jsString + "window.showModalDialog('AddVisit.aspx?menuId=" + Uri.EscapeDataString(Request.QueryString["menuId"].ToString()) + "&Refreshid=" + hidBtn.ClientID + "&filter='+Math.random(), window, " +
            "'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px;title=" + Title + "会员回访-会员选择; center=yes; scroll=no; resizable=no; status=no');</script>", false);


    }


    public void btnRefresh_Click(object sender, System.EventArgs e)
    {

    }

    public void btnDelete_Click(object sender, System.EventArgs e)
    {
        if (hidCardId.Text.Trim() != "")
        {
            // hidSelectedRowId is 1-based, so selected row 3 removes index 2 of the grid's source
            // table before it is rebound.
            int currow = System.Convert.ToInt32(hidSelectedRowId.Text.Trim()) - 1;
            gvVipInfo3.DtSource.Rows.RemoveAt(currow);
            gvVipInfo3.DataTableBing();
            hidCardId.Text = "";
        }
      
    }
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void btnClose_Click(object sender, System.EventArgs e)
    {
        RegisterJs("parent.close();", Page);
    }
    public void btnSave_Click(object sender, System.EventArgs e)
    {
        DataTable dtCardId = gvVipInfo3.DtSource;
        string visitSubject = ucVisitSubject.objNo.Text.Trim();
        string visitdate = txtVisitDate.Text.Trim();
        string visitBranchNo = GVar.LoginBranchNo;
        string ExitVipId =  "";
        string newVipId = "";
        string[] vipIdIsArr = null;
        string MemberIds = "";
        // The checks run in order: date, subject, branch/area, table. The first failure alerts and
        // returns without closing the dialog.
        if (visitdate == "")
        {
            Alert("请选择回访时间！", Page);
            return;
        }
      
        if (visitSubject == "")
        {
            Alert("请选择回访主题！", Page);
            return;
        }
        // An area operator logged in as branch "0000" is blocked when ExistBranchArear is false
        // for their area.
        if (GVar.IsAreaOper &&!_objBranchBll.ExistBranchArear(GVar.CBranchAearNo) &&GVar.LoginBranchNo.Trim().Equals("0000"))
        {
            RegisterJs2("SHOW1", "alert('当前区域不包含总部，请选择分店登录！')", Page);
            return;
        }
        if (dtCardId == null)
        {
            Alert("没有可以回访的会员,请重新选择会员！", Page);
            return;
        }
        // Joins the card_id values with '|'. Ids A and B give "A|B|", which splits to A, B and a
        // trailing empty entry. The empty entry is skipped below. The blank placeholder row yields
        // only empty entries, so nothing is inserted.
        for (int i = 0; i < dtCardId.Rows.Count; i++)
        {
            MemberIds = MemberIds + dtCardId.Rows[i]["card_id"].ToString().Trim() + "|";
        }
        if (MemberIds.Trim().Contains("|"))
        {
            vipIdIsArr = MemberIds.Split('|');
            for(int j=0;j<vipIdIsArr.Length;j++){
                if (vipIdIsArr[j] != "")
                {
                    // Each member is checked against the same date and subject. Existing ones are
                    // collected with commas for the message, new ones with '|'.
                    if (_rmVipVisitBll.isExistVipVisit(visitdate, visitSubject, vipIdIsArr[j]))
                    {
                        ExitVipId = ExitVipId + vipIdIsArr[j] + ",";
                    }
                    else
                    {
                        newVipId = newVipId + vipIdIsArr[j] + "|";
                    }
                }
               
            }
            // A single existing visit rejects the whole batch, so none of the selected members is
            // saved.
            if (ExitVipId.Trim() != "")
            {
                Alert("会员[" + ExitVipId + "]在" + visitdate + "已有回访记录，请重新选择会员", Page);
                return;
            }
            else
            {
                    //需要保存的vipid
                    if (newVipId.Trim().Contains("|"))
                    {
                        // Reaching here means no member already had a visit, so the full split
                        // array is passed, trailing empty entry included.
                        int count = _rmVipVisitBll.InsertVipVisit(vipIdIsArr, visitSubject, visitdate, visitBranchNo);
                        if (count > 0)
                        {
                            Alert("会员回访记录新增成功！", Page);
                        }
                        else
                        {
                            Alert("会员回访记录新增失败，请检查！", Page);
                        }
                    }

            }
        }
         

        // Runs after a successful insert and also when nothing was saved. It closes the dialog and
        // tries to click the opener's refresh button, and any script error is swallowed.
        RegisterJs("parent.close();try{Doc.parentModalDialog().document.getElementById('ctl00_MPContent_btnRefresh').click();}catch(e){}", Page);
        
    }

  

    protected void hidBtn_Click(object sender, EventArgs e)
    {
        // The grid source is replaced even when the session table is null or empty, but the grid
        // is only rebound when rows exist.
        DataTable dt = (DataTable)Session["seldt"];
        gvVipInfo3.DtSource = dt;
        if (dt != null && dt.Rows.Count > 0)
        {
            gvVipInfo3.DataTableBing();
        }
    }

   
}
