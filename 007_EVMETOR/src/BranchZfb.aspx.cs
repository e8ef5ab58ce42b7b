/*
 * Shows branches with their branch_zno values from BDBranchInfoBll in an editable grid and saves
 * the whole table back in one call. The save handler reads the edited table from the grid's
 * DtSource. Each edit to the branch_zno cell passes the value through SIString.GetString with 60
 * and then rebinds the grid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.WebControl;
using EVMETOR.Common;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System.Data.SqlTypes;

public partial class ProCode_Adm_BranchZfb : BasePage
{
    private BDBranchInfoBll _bf = new BDBranchInfoBll();
    #region Page Event

    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_BranchZfb), Page);
        if (!IsPostBack)
        {
            // The grid is reset before it is filled for the first time.
            this.gvTendItemList.ResetEmptyData();
            ShowTendItem();
        }
        BasePage.RegisterJs("SetDivHegith(11, '', 'Div1');", this.Page);
        BasePage.RegisterJs2("", "SetHeader('div_RootHeader','ctl00_MPContent_gvTendItemList', 'Div1')", this.Page);
    }
    #endregion

    private void ShowTendItem()
    {
        DataTable dt = _bf.GetBranchZnoList();
        this.gvTendItemList.DtSource = dt;
        this.gvTendItemList.DataTableBing();
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        DataTable dt = gvTendItemList.DtSource;
        // The entire grid table is passed, and the boolean result decides which alert is shown.
        if (_bf.updateBranchZno(dt))
        {
            Alert("保存成功！", this.Page);
        }
        else
        {
            Alert("保存失败！", this.Page);
        }
    }
    protected void gvTendItemList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        DataRow dr = e.CurrentRow;
        // The column name is lowercased before it is compared, so the match ignores case.
        if (e.ColumnName.ToLower() == "branch_zno")
        {
            dr["branch_zno"] = SIString.GetString(dr["branch_zno"].ToString(), 60);
        }

        this.gvTendItemList.DataTableBing();
    }
    protected void gvTendItemList_Bind()
    {
        ColumnsSetting.SetGeneralColunms(gvTendItemList);
        if (gvTendItemList.DtSource != null)
        {
            // When the table has no rows, one blank row is added. The new row is created every
            // time but added only in that case.
            DataRow newRow = gvTendItemList.DtSource.NewRow();
            DataRow[] rows = gvTendItemList.DtSource.Select();
            if (rows.Length == 0)
            {
                gvTendItemList.DtSource.Rows.Add(newRow);
            }
        }
        gvTendItemList.DataSumRefresh();
    }
}
