/*
 * Sets up and fills an item entry form. InitUI reads system settings to show or hide fifteen
 * custom attribute rows, loads the unit list, presets the copy, source-capture and continuous-add
 * checkboxes from settings, a cookie and the query string, binds the season, price-feature and age
 * dropdowns, and finally puts a blank first entry in dropdowns named in the required-option
 * setting. Two click handlers only register client script that switches tabs. The Bind methods
 * each load one grid (suppliers, fabric, lining, barcodes, branch prices) for an item number
 * through the page's business-layer fields. Supplier and branch-price binding also use the login
 * context in GVar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EVMETOR.Common;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    #region 初始化界面
    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitUI()
    {
        #region 自定义属性
        // Each setting is read as a flag then a caption: a leading "1" shows the row, and
        // Substring(2) drops the first two characters, so "1,Colour" gives the label "Colour：".
        string zdy1 = PubClass.GetSystemValue("item_pro_code1").Trim();
        string zdy2 = PubClass.GetSystemValue("item_pro_code2").Trim();
        string zdy3 = PubClass.GetSystemValue("item_pro_code3").Trim();
        string zdy4 = PubClass.GetSystemValue("item_pro_code4").Trim();
        string zdy5 = PubClass.GetSystemValue("item_pro_code5").Trim();
        string zdy6 = PubClass.GetSystemValue("item_pro_code6").Trim();
        string zdy7 = PubClass.GetSystemValue("item_pro_code7").Trim();
        string zdy8 = PubClass.GetSystemValue("item_pro_code8").Trim();
        string zdy9 = PubClass.GetSystemValue("item_pro_code9").Trim();

        // Settings 10 to 15 use letter suffixes rather than numbers; they map to controls 10 to 15
        // only by their order in this list.
        string zdy10 = PubClass.GetSystemValue("item_pro_codeM").Trim();
        string zdy11 = PubClass.GetSystemValue("item_pro_codeF").Trim();
        string zdy12 = PubClass.GetSystemValue("item_pro_codeG").Trim();
        string zdy13 = PubClass.GetSystemValue("item_pro_codeH").Trim();
        string zdy14 = PubClass.GetSystemValue("item_pro_codeN").Trim();
        string zdy15 = PubClass.GetSystemValue("item_pro_codeJ").Trim();

        string zdy = "";
        int iZdyCon = 0;
        // Label and textbox are only made visible here; when the flag is not "1", the whole table
        // row is hidden instead.
        if (zdy1.StartsWith("1"))
        {
            lbZdy1.Visible = true;
            txtProCode1.Visible = true;
            zdy = zdy1.Substring(2);
            lbZdy1.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode1.Visible = false;
        }

        if (zdy2.StartsWith("1"))
        {
            lbZdy2.Visible = true;
            txtProCode2.Visible = true;
            zdy = zdy2.Substring(2);
            lbZdy2.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode2.Visible = false;
        }

        if (zdy3.StartsWith("1"))
        {
            lbZdy3.Visible = true;
            txtProCode3.Visible = true;
            zdy = zdy3.Substring(2);
            lbZdy3.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode3.Visible = false;
        }

        if (zdy4.StartsWith("1"))
        {
            lbZdy4.Visible = true;
            txtProCode4.Visible = true;
            zdy = zdy4.Substring(2);
            lbZdy4.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode4.Visible = false;
        }

        if (zdy5.StartsWith("1"))
        {
            lbZdy5.Visible = true;
            txtProCode5.Visible = true;
            zdy = zdy5.Substring(2);
            lbZdy5.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode5.Visible = false;
        }

        if (zdy6.StartsWith("1"))
        {
            lbZdy6.Visible = true;
            txtProCode6.Visible = true;
            zdy = zdy6.Substring(2);
            lbZdy6.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode6.Visible = false;
        }

        if (zdy7.StartsWith("1"))
        {
            lbZdy7.Visible = true;
            txtProCode7.Visible = true;
            zdy = zdy7.Substring(2);
            lbZdy7.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode7.Visible = false;
        }

        if (zdy8.StartsWith("1"))
        {
            lbZdy8.Visible = true;
            txtProCode8.Visible = true;
            zdy = zdy8.Substring(2);
            lbZdy8.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode8.Visible = false;
        }

        if (zdy9.StartsWith("1"))
        {
            lbZdy9.Visible = true;
            txtProCode9.Visible = true;
            zdy = zdy9.Substring(2);
            lbZdy9.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode9.Visible = false;
        }

        if (zdy10.StartsWith("1"))
        {
            lbZdy10.Visible = true;
            txtProCode10.Visible = true;
            zdy = zdy10.Substring(2);
            lbZdy10.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode10.Visible = false;
        }

        if (zdy11.StartsWith("1"))
        {
            lbZdy11.Visible = true;
            txtProCode11.Visible = true;
            zdy = zdy11.Substring(2);
            lbZdy11.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode11.Visible = false;
        }

        if (zdy12.StartsWith("1"))
        {
            lbZdy12.Visible = true;
            txtProCode12.Visible = true;
            zdy = zdy12.Substring(2);
            lbZdy12.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode12.Visible = false;
        }

        if (zdy13.StartsWith("1"))
        {
            lbZdy13.Visible = true;
            txtProCode13.Visible = true;
            zdy = zdy13.Substring(2);
            lbZdy13.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode13.Visible = false;
        }

        if (zdy14.StartsWith("1"))
        {
            lbZdy14.Visible = true;
            txtProCode14.Visible = true;
            zdy = zdy14.Substring(2);
            lbZdy14.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode14.Visible = false;
        }

        if (zdy15.StartsWith("1"))
        {
            lbZdy15.Visible = true;
            txtProCode15.Visible = true;
            zdy = zdy15.Substring(2);
            lbZdy15.Text = zdy.ToString().Trim() + "：";
            zdy = "";
            iZdyCon = iZdyCon + 1;
        }
        else
        {
            trProCode15.Visible = false;
        }
        // iZdyCon counts the enabled attributes, so with none of the fifteen enabled the button
        // for the custom-attribute tab is hidden too.
        if (iZdyCon == 0)
        {
            btn1ZdyAttribute.Visible = false;
        }
        #endregion

        #region 计量单位
        BDBaseCodeBll baseCodeBll = new BDBaseCodeBll();
        // Unit codes are fetched by type "DW" with an empty code id, and each row becomes an
        // option showing code_name with code_id as its value, appended after any items already in
        // the list.
        DataTable  dt = baseCodeBll.SelectByTypeNoAndCodeId("DW", "");
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                ddlUnitNo.Items.Add(new System.Web.UI.WebControls.ListItem(dr["code_name"].ToString(), dr["code_id"].ToString()));
            }
        }
        #endregion

        #region 自身是否开启 一键复制商品价格  复制条码属性  来源信息
        // Only an exact "1" checks the price-copy box; in the empty branch the comparison with "1"
        // is always false, so an unset value leaves it unchecked.
        string goodsPrice = PubClass.GetSystemValue("auto_copy_goodsPrice", "");
        if (!string.IsNullOrEmpty(goodsPrice))
        {
            if (goodsPrice.Equals("1"))
            {
                cbxPrice.Checked = true;
            }
            else
            {
                cbxPrice.Checked = false;
            }
        }
        else
        {
            cbxPrice.Checked = goodsPrice == "1" ? true : false;
        }

        // Must run after the price block: unless auto_addcopy_goods is exactly "1", the price box
        // is forced unchecked and disabled, overriding whatever the setting above chose, so price
        // copying is only offered alongside barcode-attribute copying.
        string barcodeAttribute = PubClass.GetSystemValue("auto_addcopy_goods", "");
        if (!string.IsNullOrEmpty(barcodeAttribute))
        {
            if (barcodeAttribute.Equals("1"))
            {
                cbxAdd2.Checked = true;
                cbxPrice.Enabled = true;
            }
            else
            {
                cbxAdd2.Checked = false;
                cbxPrice.Checked = false;
                cbxPrice.Enabled = false;
            }
        }
        else
        {
            cbxAdd2.Checked = false;
            cbxPrice.Checked = false;
            cbxPrice.Enabled = false;
        }

        //A版 自动加工商品添加商品类型：自动加工
        if (PubClass.GetSystemValue("TradeVersions") == "A" && isOpenAutoProcess)
        {
            // The "P" item type is added only when both the trade version is "A" and
            // isOpenAutoProcess is true.
            ddlItemType.Items.Add(new System.Web.UI.WebControls.ListItem("自动加工", "P"));
        }

        // Unlike the two settings above, an empty value here defaults the source-capture box to
        // checked; a non-empty value checks it only when it is "1".
        string sourceInformation = PubClass.GetSystemValue("Is_GetGoodsInfo", "");
        if (string.IsNullOrEmpty(sourceInformation))
        {
            //默认商品来源信息抓取
            cbxCheckItem.Checked = true;
        }
        else
        {
            cbxCheckItem.Checked = sourceInformation == "1" ? true : false;
        }
        #endregion


        //--积分商品设置
        if (!_blWareHouse)
        {
            // The ckTryflag checkbox is hidden when _blWareHouse is false.
            ckTryflag.Visible = false;
        }

        #region 根据Cookie设置 是否连续添加
        // Without the cookie, cbxAdd keeps its markup default. With it, the box is checked for a
        // cookie value of "1", but a query string type of "3" always unchecks it, whatever the
        // cookie says.
        if (Request.Cookies["cbxAdd"] != null)
        {
            if (Request.QueryString["type"] == "3")
            {
                cbxAdd.Checked = false;
            }
            else
            {
                cbxAdd.Checked = Request.Cookies["cbxAdd"].Value == "1" ? true : false;
            }
        }
        #endregion

        //--初始化季节
        ddlSeason.DataSource = _objItemClsBll.GetSeasonData(false, "");
        // Season options come from GetSeasonData(false, ""); the price-feature and age lists below
        // are bound the same way, and all three must be bound before the blank entries are
        // inserted further down.
        ddlSeason.DataBind();
        //--初始化特性
        ddlPriceProperty.DataSource = _objItemClsBll.GetPriceFeatureData();
        ddlPriceProperty.DataBind();
        //--初始化年龄段
        ddlAgeGroup.DataSource = _objItemClsBll.GetAgeGroup();
        ddlAgeGroup.DataBind();

        //--设置选项必填
        string sys_option = PubClass.GetSystemValue("item_required_option");
        // With no required-option setting the method ends here, which is why the required-option
        // handling is kept as its last step.
        if (string.IsNullOrEmpty(sys_option))
        {
            return;
        }
        // The setting is a slash-separated list of field keys matched exactly, so
        // "season_no/age_id" puts a blank entry first in the season and age dropdowns and leaves
        // the price-feature list unchanged.
        string[] optionArr = sys_option.Split(('/'));

        #region 属性

        if (optionArr.Contains("season_no"))
        {
            // The blank entry at index 0 becomes the initial selection, so the user has to pick a
            // season explicitly instead of taking the first bound value.
            ddlSeason.Items.Insert(0, "");
        }
        if (optionArr.Contains("price_property"))
        {
            ddlPriceProperty.Items.Insert(0, "");
        }
        if (optionArr.Contains("age_id"))
        {
            ddlAgeGroup.Items.Insert(0, "");
        }
        #endregion

    }
    #endregion

    #region 加载供应商列表
    /// <summary>
    /// 加载供应商列表
    /// </summary>
    protected void hidSupList_Click(object sender, EventArgs e)
    {
        // Registers script that shows the divBlock7 tab for btn1Supcust and calls
        // rebindSubcodeEventsHandle; no grid data is bound in this handler.
        RegisterJs("TabShowDiv('divBlock7','btn1Supcust');rebindSubcodeEventsHandle()", this.Page);
    }
    #endregion

    #region 加载成分列表
    /// <summary>
    /// 加载成分列表
    /// </summary>
    protected void hidComponentList_Click(object sender, EventArgs e)
    {
        // Same pattern as the supplier handler, switching to divBlock13 for btn1Component.
        RegisterJs("TabShowDiv('divBlock13','btn1Component');rebindSubcodeEventsHandle()", this.Page);
    }
    #endregion

    #region 绑定供应商
    private void BindSupList(string itemNo)
    {
        // An empty supplier list shows lblSupAlert; nothing here hides it again when rows exist.
        DataTable dtSupList = _objSupBll.SelectSupList(itemNo);
        if (dtSupList.Rows.Count < 1 || dtSupList.Rows == null)
        {
            lblSupAlert.Visible = true;
        }
        gvSupList.DtSource = dtSupList;
        gvSupList.DataTableBing();
        // Editing of the supplier grid depends on whether the supplier typed in txtSupNo exists
        // for the current login scope, checked with type "S".
        string supNo = txtSupNo.objNo.Text.Trim();
        Dictionary<string, string> dictWhere = new Dictionary<string, string>();
        // GetDataGrantConditions fills dictWhere by reference first; the login-context keys are
        // added after it, so the same keys must not already be present or Add throws.
        GetDataGrantConditions(ref dictWhere);
        dictWhere.Add("LoginBranchNo", GVar.LoginBranchNo);
        dictWhere.Add("OperId", GVar.OperId);
        dictWhere.Add("IsAreaOper", GVar.IsAreaOper.ToString());
        dictWhere.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
        dictWhere.Add("BranchHeader", GVar.BranchHeader);
        dictWhere.Add("TradeType", GVar.TradeType);
        bool isData = _objSupcustBll.ExistsByBranch(supNo, "S", dictWhere);

        // When the supplier is not found in scope, the grid and the add and delete buttons are
        // disabled and labRemark is shown; otherwise all are re-enabled and the remark hidden, so
        // repeated binding restores the state either way.
        if (!isData)
        {
            gvSupList.Enabled = false;
            btn1AddSup.Enabled = false;
            btn1DelSup.Enabled = false;
            labRemark.Visible = true;
        }
        else
        {
            gvSupList.Enabled = true;
            btn1AddSup.Enabled = true;
            btn1DelSup.Enabled = true;
            labRemark.Visible = false;
        }

    }
    #endregion

    #region 绑定面料成分
    private void BindFabricList(string itemNo)
    {
        // Fabric components are bound with no empty-list handling, unlike the supplier and barcode
        // grids.
        DataTable dtFabricList = _objFabricComponentBll.SelectFabricList(itemNo);
        gvFabricList.DtSource = dtFabricList;
        gvFabricList.DataTableBing();
    }
    #endregion

    #region 绑定里料成分
    private void BindLiningList(string itemNo)
    {
        // Lining components are bound the same way as fabric, through their own business-layer
        // object and with no alert label.
        DataTable dtLiningList = _objLiningComponentBll.SelectLiningList(itemNo);
        gvLiningList.DtSource = dtLiningList;
        gvLiningList.DataTableBing();
    }
    #endregion

    #region 绑定条码列表
    private void BindBarcodeList(string itemNo)
    {
        // Barcodes come from selBarcodeFlag, and lblBarcode is set both ways, shown when the list
        // is empty and hidden otherwise.
        DataTable dtBarcodeList = _objItemBarcodeBll.selBarcodeFlag(itemNo);
        if (dtBarcodeList.Rows.Count < 1 || dtBarcodeList.Rows == null)
        {
            lblBarcode.Visible = true;
        }
        else
        {
            lblBarcode.Visible = false;
        }
        gvBarcodeList.DtSource = dtBarcodeList;
        gvBarcodeList.DataTableBing();
    }
    #endregion


    #region 绑定分店价格
    private void BindBranchList(string itemNo)
    {
        string loginBranchNo = GVar.LoginBranchNo;
        string loginOper = GVar.OperId;
        string tradeType = GVar.TradeType;
        // A head-office login ("0000") by an area operator queries with the operator's area number
        // and trade type "99" instead of the login branch and its own trade type.
        if (loginBranchNo == "0000" && GVar.IsAreaOper)
        {
            loginBranchNo = GVar.CBranchAearNo;
            tradeType = "99";
        }
        DataTable dtBranchList = _objItemInfoBll.GetBranchPrice(itemNo, loginBranchNo, tradeType, loginOper);
        // On no rows, the label shows a message saying there is no branch price for the item or no
        // permission to view it; it is not hidden again when rows exist.
        if (dtBranchList.Rows.Count < 1 || dtBranchList.Rows == null)
        {
            lblBranchPrice.Visible = true;
            lblBranchPrice.Text = "没有与商品对应的分店价格或无查看权限";
        }
        // The grid is bound even when empty, so any earlier branch rows are replaced rather than
        // left on screen.
        gvBranchList.DtSource = dtBranchList;
        gvBranchList.DataTableBing();
    }
    #endregion
}
