/*
 * Admin page for approving computers by MAC address and choosing which login users may use each
 * one. gvMac lists machines filtered by a keyword and the operator's data-grant conditions.
 * gvUsers lists the users for the machine id held in hidSelectedMac. Buttons approve, stop or
 * delete the checked machines (GetMacs builds the list), save remarks, and add or remove users;
 * each action rebinds the grid it changes. gvMac_Bind and gvUsers_Bind fill the grids' paging
 * models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.Common;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Adm_macApproval : BasePage
{
    private SYSMacBll _sysMacBll = new SYSMacBll();
    #region Button Boolean
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            gvMac.DataTableBing();
            gvUsers.DataTableBing();
        }
    }
    protected void gvMac_Bind()
    {
        // Column settings for this menu and operator are loaded before the paging model is read; a
        // request without "menuId" gives null here and Trim throws.
        ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvMac);
        PagingBase modelPag = ColumnsSetting.GetPagingModel(gvMac);
        modelPag = this.GetData(modelPag);
        ColumnsSetting.SetPagingModel(modelPag, gvMac);
    }
    protected void gvUsers_Bind()
    {
        // An empty id is passed through to SelectUsersByMac unchanged.
        string sysMacId = hidSelectedMac.Value.Trim();

        PagingBase modelPag = ColumnsSetting.GetPagingModel(gvUsers);
        modelPag = _sysMacBll.SelectUsersByMac(modelPag, sysMacId);
        ColumnsSetting.SetPagingModel(modelPag, gvUsers);
    }
    protected void btnGvUserBind_Click(object sender, EventArgs e)
    {
        gvUsers.DataTableBing();
    }

    protected void btnAddUser_Click(object sender, EventArgs e)
    {
        string sysMacId = hidSelectedMac.Value.Trim();
        // Unlike btnRemove_Click, this passes both hidden values to AddUsers without checking that
        // a machine or users were chosen.
        string loginUser = hidUsers.Value.Trim();



        _sysMacBll.AddUsers(sysMacId, loginUser);
        gvUsers.DataTableBing();
    }

    protected void btnRemove_Click(object sender, EventArgs e)
    {
        string sysMacId = hidSelectedMac.Value.Trim();
        HtmlInputCheckBox chk;


        string sb = string.Empty;
        for (int i = 0; i < gvUsers.Rows.Count; i++)
        {
            chk = (HtmlInputCheckBox)gvUsers.Rows[i].FindControl("chkUser");
            if (chk.Checked && !string.IsNullOrEmpty(chk.Value.Trim()))
            {
                // Builds a quoted, comma-separated list with single quotes doubled; checked values
                // "a" and "o'b" give "'a','o''b',", and the trailing comma is trimmed below.
                sb += "'" + chk.Value.Trim().Replace("'", "''") + "',";
            }
        }
        sb = sb.TrimEnd(new char[] { ',' });

        // The machine check comes after the loop, so the empty-selection alerts appear in the
        // order: machine, then users.
        if (string.IsNullOrEmpty(sysMacId))
        {
            Alert("请先选择计算机名!", this.Page);
            return;
        }
        if (string.IsNullOrEmpty(sb))
        {
            Alert("请选择要移除的用户!", this.Page);
            return;
        }

        _sysMacBll.RemoveUsers(sysMacId, sb);
        gvUsers.DataTableBing();
    }
    #endregion

    #region "GridView 事件"
    //单元行绑定完成后触发
    protected void gvMac_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridViewEx gv = gvMac;

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string txtClientId = string.Empty;
            string lbClientId = string.Empty;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {

                // A row can have more cells than the grid has columns; the handler stops at the
                // first such cell.
                if (i >= gv.Columns.Count)
                    return;


                IDataField theField = gv.Columns[i] as IDataField;
                if (theField != null)
                {
                    // For the click-to-edit branch column, the text box, label and button are
                    // found at fixed positions in the cell's nested controls. The button opens the
                    // branch picker with the box's and label's client ids so the picker can fill
                    // them.
                    if (theField.ColName.ToLower() == "branch_no" && gv.Columns[i] is EditClickReadonlyCellField)//气泡机构
                    {
                        txtClientId = (e.Row.Cells[i].Controls[0].Controls[0].Controls[0].Controls[0] as TextBox).ClientID;
                        lbClientId = (e.Row.Cells[i].Controls[0].Controls[0].Controls[0].Controls[1] as Label).ClientID;
                        (e.Row.Cells[i].Controls[0].Controls[0].Controls[1].Controls[0] as Button).Attributes.Add("onclick", "PopWindow('../../CommonPage/UCBranchNo.aspx?UCBaseType=Branch&BranchCls=AllBranch&PageName=Connect&HidButtonID=&txtNO=" + txtClientId + "&txtName=" + lbClientId + "','dialogHeight=442px;dialogWidth=560px;title=选择机构;center=yes; scroll=no; resizable=no; status=no','" + txtClientId + "');");
                    }
                }
            }
        }
    }
    protected void gvMac_CellEdit(object sender, GridViewCellEventArgs e)
    {
    }
    #endregion
    #region  "预定义公用方法 "
    //编写查询数据
    public PagingBase GetData(PagingBase pageModel)
    {
        string postCode = txtKeyword.Text.Trim();
        // The placeholder hint text counts as an empty keyword.
        if (postCode.Equals("关键字可输入计算机名、计算机标识进行查询"))
        {
            postCode = "";
        }
        Dictionary<string, string> userGrantConditions = new Dictionary<string, string>();
        GetDataGrantConditions(ref userGrantConditions);
        // The keyword is wrapped in % wildcards; "PC" becomes "%PC%", and an empty keyword becomes
        // "%%".
        return _sysMacBll.SelectAll(pageModel, "%" + postCode + "%", userGrantConditions);
    }
    #endregion

    //搜索
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        gvMac.DataTableBing();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // A remark is saved for every row in the grid's data source, not only for changed rows;
        // rows without mac_addr are skipped.
        DataTable dt = gvMac.DtSource;

        foreach (DataRow dr in dt.Rows)
        {
            string macAddress = SIString.TryStr(dr["mac_addr"]);
            string remark = SIString.TryStr(dr["remark"]);
            if (!string.IsNullOrEmpty(macAddress))
            {
                _sysMacBll.UpdateMacRemark(macAddress, remark);
            }
        }


        Alert("保存成功", this.Page);
    }

    protected void btnPass_Click(object sender, EventArgs e)
    {
        string macs = GetMacs();

        if (!string.IsNullOrEmpty(macs))
        {
            _sysMacBll.ApproveMacs(macs, true);
        }
        else
        {
            Alert("没有任何选择!", this.Page);
            return;
        }

        gvMac.DataTableBing();

        Alert("操作成功!", this.Page);
    }

    /// <summary>
    /// Each checked row gives "checkbox value,text" from the text box in cell 4, and rows are
    /// joined by "|". Two checked rows ("A","x") and ("B","y") give "A,x|B,y"; with nothing checked
    /// the result is empty.
    /// </summary>
    private string GetMacs()
    {
        HtmlInputCheckBox chkMacGrant;
        TextBox txtShow;
        string macs = string.Empty;
        for (int i = 0; i < gvMac.Rows.Count; i++)
        {
            chkMacGrant = (HtmlInputCheckBox)gvMac.Rows[i].FindControl("chkMacGrant");

            if (chkMacGrant.Checked)
            {
                txtShow = (TextBox)gvMac.Rows[i].Cells[4].Controls[0].Controls[0].Controls[0].Controls[0];
                macs += chkMacGrant.Value.Trim() + "," + txtShow.Text.Trim() + "|";
            }
        }
        macs = macs.TrimEnd(new char[] { '|' });
        return macs;
    }

    protected void btnStop_Click(object sender, EventArgs e)
    {
        string macs = GetMacs();

        if (!string.IsNullOrEmpty(macs))
        {
            // The same call as approval, with false to stop the checked machines.
            _sysMacBll.ApproveMacs(macs, false);
        }
        else
        {
            Alert("没有任何选择!", this.Page);
            return;
        }

        gvMac.DataTableBing();

        Alert("操作成功!", this.Page);
    }
    
    protected void btnDel_Click(object sender, EventArgs e)
    {
        string macs = GetMacs();

        if (string.IsNullOrEmpty(macs))
        {
            Alert("没有任何选择行!", this.Page);
            return;
        }

        _sysMacBll.DelMac(macs);
        gvMac.DataTableBing();

        Alert("删除成功!", this.Page);

        // The users grid is rebound as well, because the selected machine may have been deleted.
        gvUsers.DataTableBing();
    }
}
