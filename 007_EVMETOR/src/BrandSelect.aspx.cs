/*
 * Serves a picker list of brands, classes or branches, chosen by the type_no query value, which
 * defaults to Brand when absent. gvList_Bind loads the matching DataTable from a business-layer
 * call. It renames that table's key and name columns to code_id and code_name so the grid gets the
 * same shape for each type, then hands the table to gvList.DtSource. Branch lists are also
 * narrowed by the page's data-grant conditions. OnPreRender sets the window title and copies the
 * resolved type into hidTypeNo on every request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.WebControl;
using System.Collections.Generic;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;

public partial class CommonPage_BrandSelect : BasePage
{
    protected UpdatePanel UpdatePanel1;
    protected TextBox txtQuery;
    protected Button hidQuery;
    protected TextBox hidTypeNo;
    protected GridViewEx gvList;
    protected HiddenField hidMutilSelectFlag;
    protected HiddenField hidShowColorCol;  

    protected void Page_Load(object sender, EventArgs e)
    {        
        if (!this.IsPostBack)
        {          
            string typeNo = Request.QueryString["type_no"];
            if (string.IsNullOrEmpty(typeNo))
            {
                typeNo = "Brand";
            }
            this.gvList.DataTableBing();
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        string typeNo = Request.QueryString["type_no"];
        if (string.IsNullOrEmpty(typeNo))
        {
            typeNo = "Brand";
        }
        // Titles are set only for an exact Brand, Cls or Branch; AllBranch still takes the branch
        // data path in gvList_Bind but keeps the page's default title.
        if (typeNo == "Brand")
        {
            this.Title = "品牌选择";
        }
        else if (typeNo == "Cls")
        {
            this.Title = "类别选择";
        }
        else if (typeNo == "Branch") 
        {
            this.Title = "分店选择";
        }

        this.hidTypeNo.Text = typeNo;
        base.OnPreRender(e);
    }

    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        this.gvList.DataTableBing();
    }

    protected void gvList_Bind()
    {
        string typeNo = Request.QueryString["type_no"];
        if (string.IsNullOrEmpty(typeNo))
        {
            typeNo = "Brand";
        }
        DataTable dt = null;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (typeNo == "Brand")
        {
            var bll = new BDItemBrandBll();
            // Brand search wraps the trimmed text in % wildcards, so typing ab searches %ab%; the
            // class search below passes the text unwrapped.
            dt = bll.SelectMoreBrand("%" + this.txtQuery.Text.Trim() + "%");
            dt.Columns["item_brand"].ColumnName = "code_id";
            dt.Columns["item_brandname"].ColumnName = "code_name";
        }
        else if (typeNo == "Cls")
        {
            var bll = new BDItemClsBll();
            dt = bll.SelectTable(this.txtQuery.Text.Trim());
            dt.Columns["item_clsno"].ColumnName = "code_id";
            dt.Columns["item_clsname"].ColumnName = "code_name";
        }
        else if(typeNo.Contains("Branch"))
        {
            var bll = new BDBranchInfoBll();
            if (typeNo =="AllBranch")
            {
                // For AllBranch, an area operator with TradeType 0 gets the branches of its area
                // number and the typed query is ignored. Other operators with TradeType 0 search
                // by the typed text, and the rest pass the login branch number in its place.
                if (GVar.IsAreaOper && GVar.TradeType == "0")
                {
                    var newbll = new PCPriceFlowMasterBll();
                    dt = newbll.GetBranchList(GVar.CBranchAearNo.Trim());
                }
                else
                {
                    if (!GVar.IsAreaOper && GVar.TradeType == "0")
                    {
                       dt= bll.SelectBranch(this.txtQuery.Text.Trim(), "'0','2','3','8','9'");
                    }
                    else
                    {
                        dt = bll.SelectBranch(GVar.LoginBranchNo.Trim(), "'0','2','3','8','9'");
                    }
                }
            }
            else
            {
                dt = bll.SelectBranch(this.txtQuery.Text.Trim(), "'0','3','8','9'");
            }          
            // Filtering runs before the renames below because the filter expression still refers
            // to branch_no. Example: a DataGrantBranch value of '001','002' yields the condition
            // branch_no IN('001','002').
            GetDataGrantConditions(ref dic);
            //数据权限过滤
            if (dic.Keys.Contains("DataGrantBranch"))
            {
                dt = this.GetNewDataTable(dt, " branch_no IN(" + dic["DataGrantBranch"] + ")");
            }            
            dt.Columns["branch_no"].ColumnName = "code_id";
            dt.Columns["branch_name"].ColumnName = "code_name";
        }
        // A type_no matching none of the cases leaves dt null and ends here with an exception.
        if (dt == null)
        {
            throw new Exception("设置信息残缺！");
        }
        this.gvList.DtSource = dt;
    }

    private DataTable GetNewDataTable(DataTable dt, string condition)
    {
        // Clone copies only the column schema, so the result keeps the source columns. Select
        // picks the rows matching the filter expression, and ImportRow copies each one into the
        // new table.
        DataTable newdt = new DataTable();
        newdt = dt.Clone();

        DataRow[] tmpRow = dt.Select(condition);
        for (int j = 0; j < tmpRow.Length; j++)
        {
            newdt.ImportRow(tmpRow[j]);
        }
        return newdt;
    }
}
