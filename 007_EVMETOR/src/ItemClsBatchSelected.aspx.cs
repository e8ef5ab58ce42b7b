/*
 * Serves a category picker page that can show which categories were already chosen. Each load
 * greys the search box while it holds its prompt text. It also copies a pipe-separated list of
 * preselected category codes from the query string into HidSelIdStr and asks the grid to rebind.
 * DataBindGridView fetches the categories that match the search text and sets each row's isChecked
 * flag from that hidden list. It then gives the table to the grid as its data source.
 */
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CommonPage_ItemClsBatchSelected : BasePage
{
    #region 成员变量
    /// <summary>
    /// 商品类型信息
    /// </summary>
    protected BDItemClsBll _itemClsBll = new BDItemClsBll();

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        if (txtQuery.Text == "关键字可输入分类名称进行查询")
        {
            txtQuery.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtQuery.ForeColor = System.Drawing.Color.Black;
        }
        Title = "商品分类选择";
        // The hidden field is only overwritten when the query value is present, so a request
        // without it keeps the value already held.
        string selIDStr = Request.QueryString["SelIDStr"];
        if (!string.IsNullOrEmpty(selIDStr))
        {
            HidSelIdStr.Value = selIDStr;
        }
        // Rebinds on every request, postbacks included, so the grid always reflects the current
        // search box and selection.
        this.gvItemList.DataTableBing();
    }

    #region 分类信息表

    /// <summary>
    /// 绑定分类信息表
    /// </summary>
    protected void gvItemList_Bind()
    {
        DataBindGridView();
    }

    public void DataBindGridView()
    {
        string queryText = "";
        // The prompt text counts as no filter, so an empty search string is passed in that case.
        if (txtQuery.Text.Trim() != "关键字可输入分类名称进行查询")
            queryText = txtQuery.Text.Trim();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        var dtbrand = _itemClsBll.SelectCls("", queryText);
        if (dtbrand == null)
        {
            // Only a null table is rejected; an empty table is bound normally and shows no rows.
            throw new Exception("设置信息残缺！");
        }
        //把现有选取的数据置为已选
        string selIDStr = HidSelIdStr.Value;
        // When no selection is held, isChecked is left as the query returned it.
        if (!string.IsNullOrEmpty(selIDStr))
        {
            // Example: "A01|B02" splits to ["A01","B02"]. A row whose trimmed item_clsno is "A01"
            // gets 1, and a row with "A010" gets 0 because matching is on the whole string.
            string[] selArr = selIDStr.Split('|');
            foreach (DataRow dr in dtbrand.Rows)
            {
                if (selArr.Contains(dr["item_clsno"].ToString().Trim()))
                {
                    dr["isChecked"] = 1;
                }
                else
                {
                    dr["isChecked"] = 0;
                }
            }
        }

        this.gvItemList.DtSource = dtbrand;
    }

    /// <summary>
    /// 根据搜索条件查询出所需部分数据
    /// </summary>
    /// <param name="dt">原数据集</param>
    /// <param name="condition">查询条件</param>
    /// <returns>新的数据集</returns>
    private DataTable GetNewDataTable(DataTable dt, string condition)
    {
        DataTable newdt = new DataTable();
        newdt = dt.Clone(); //克隆dt 的结构，包括所有 dt 架构和约束
        // condition is a DataTable.Select filter expression. Clone copies only the columns and
        // constraints, so when nothing matches the result is an empty table with the same schema.
        DataRow[] dr = dt.Select(condition);
        for (int i = 0; i < dr.Length; i++)
        {
            newdt.ImportRow(dr[i]);
        }
        return newdt;
    }

    #endregion


    /// <summary>
    /// 查询
    /// </summary>
    protected void hidQuery_OnClick(object sender, EventArgs e)
    {
        // Clears the prompt before rebinding so the grid is not filtered by it.
        if (txtQuery.Text == "关键字可输入分类名称进行查询")
        {
            txtQuery.Text = "";

        }
        this.gvItemList.DataTableBing();
    }
}
