/*
 * Loads and saves one template row of new-item default values, kept through BDItemSetupBll under
 * item_no "default". On the first request Page_Load fills the season and item-type lists, and
 * GetData then fills the unit list from base codes of type "DW" and copies each column of the
 * default row into the form controls. The blank season option is inserted only after GetData has
 * run. btnInsert_Click reads the controls back into a t_bd_item_setup, checks that any entered
 * class, supplier and brand exist, and then updates the row if it exists or inserts it. The unit
 * is stored by its display text, not its code, and is matched by text when read back.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;




public partial class ProCode_Bas_NewItemDefault : BasePage
{
    private static String strTitle;
    /// <summary>
    /// Reads and writes the single setup row whose item_no is "default"; both GetData and
    /// btnInsert_Click use it.
    /// </summary>
    private BDItemSetupBll _bdSetup = new BDItemSetupBll();
    private BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    /// <summary>
    /// Provides the season list bound on the first request.
    /// </summary>
    private BDItemClsBll _objItemClsBll = new BDItemClsBll();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are filled only on the first request, so a postback keeps what the user
        // selected instead of reloading the stored defaults.
        if (!IsPostBack)
        {
            // Pressing Enter while btnSave has focus clicks it through jQuery on the client.
            btnSave.Attributes.Add("onkeydown", "if(event.keyCode==13){$('#" + btnSave.ClientID + "').click();}");
            
            //季节
            ddlSeason.DataSource = _objItemClsBll.GetSeasonData(false, "");
            ddlSeason.DataBind();

            // The "自动转货" item type with value "4" is offered only when the system setting
            // ItemType_combine_sta is "1"; GetData can still add it when the stored row uses "4".
            if (PubClass.GetSystemValue("ItemType_combine_sta").Equals("1"))
            {
                ddlItemType.Items.Add(new ListItem("自动转货", "4"));
            }
            GetData();
            // item_required_option is a slash-separated list. For example "season_no/unit_no"
            // splits into ["season_no", "unit_no"], and because it contains season_no, a blank
            // entry is placed first in the season list.
            string s = PubClass.GetSystemValue("item_required_option");
            if (!string.IsNullOrEmpty(s))
            {
                string[] s1 = s.Split('/');
                if (s1.Contains("season_no"))
                {
                    ddlSeason.Items.Insert(0, "");
                }
            }

        }
        this.Page.Title = "新品默认值";
    }
    /// <summary>
    /// Fills the unit list and, if a "default" row exists, copies each of its columns into the
    /// matching control. Without that row every control keeps its markup default.
    /// </summary>
    public void GetData()
    {
        BDBaseCodeBll baseBll = new BDBaseCodeBll();
        DataTable dtPack = baseBll.SelectByTypeNoAndCodeId("DW", "");
        if (dtPack != null && dtPack.Rows.Count > 0)
        {
            foreach (DataRow drPack in dtPack.Rows)
            {
                // Each list item shows code_name and carries code_id as its value.
                ddlUnitNo.Items.Add(new ListItem(drPack["code_name"].ToString(), drPack["code_id"].ToString()));
            }
        }
        ddlUnitNo.ClearSelection();
        ddlUnitNo.SelectedIndex = 0;

        //获取商品
        if (_bdSetup.Exists("default"))
        {
            DataTable dt = _bdSetup.Select();
            // Filters the whole setup table down to the row whose item_no is "default". Only the
            // first match is used.
            DataRow[] dr = dt.Select(" item_no='default'");
            if (dr != null && dr.Length > 0)
            {
                txtItemCls.objNo.Text = dr[0]["item_clsno"].ToString().Trim();
                txtBranch.objNo.Text = dr[0]["item_brand"].ToString().Trim();
                txtBranch.objName.Text = dr[0]["item_brandname"].ToString().Trim();
                // Any exception while choosing the item type or stock option is caught and
                // ignored, so the remaining fields still load.
                try
                {
                    if (dr[0]["combine_sta"].ToString() == "" || dr[0]["combine_sta"].ToString() == null)
                        ddlItemType.SelectedIndex = 0;
                    else
                    {
                        // A stored type of "4" needs its list item even when the system flag did
                        // not add it; otherwise SelectedValue could not select it.
                        // ListItemCollection.Contains compares both text and value.
                        if (dt.Rows[0]["combine_sta"].ToString() == "4"
                            &&
                            !ddlItemType.Items.Contains(new ListItem("自动转货", "4"))
                            )
                        ddlItemType.Items.Add(new ListItem("自动转货", "4"));

                        ddlItemType.SelectedValue = dr[0]["combine_sta"].ToString();
                    }

                    // Type "1" forces the stock option to "0" and locks it, the same rule as
                    // ddlItemType_SelectedIndexChanged. The stored item_stock assigned further
                    // down still replaces this value, but the Enabled state set here remains.
                    if (ddlItemType.SelectedValue.Trim() == "1")
                    {
                        rdoStock.SelectedValue = "0";
                        rdoStock.Enabled = false;
                    }
                    else
                    {
                        rdoStock.SelectedValue = "1";
                        rdoStock.Enabled = true;
                    }
                }
                catch (Exception exp)
                { }
                txtSubName.Text = dr[0]["item_subname"].ToString();
                txtHelpCode.Text = dr[0]["item_rem"].ToString();
                string strCode = dr[0]["unit_no"].ToString().Trim();
                if (!string.IsNullOrEmpty(strCode))
                {
                    // unit_no holds the unit's display text, because btnInsert_Click saves
                    // SelectedItem.Text, so the match is by text. An unknown text leaves the first
                    // unit selected.
                    if (ddlUnitNo.Items.FindByText(strCode) != null)
                    {
                        ddlUnitNo.ClearSelection();
                        ddlUnitNo.Items.FindByText(strCode).Selected = true;
                    }
                }
                txtItemSize.Text = dr[0]["item_size"].ToString().Trim();
                txtSupNo.objNo.Text = dr[0]["main_supcust"].ToString().Trim();

                // A tax rate that parses below zero shows the formatted 0.17 instead. For example,
                // a stored "-1" displays FormatRate("0.17").
                txtPurchaseTax.Text = SIString.TryDec(dr[0]["purchase_tax"].ToString()) < 0 ? PubClass.FormatRate("0.17") : PubClass.FormatRate(dr[0]["purchase_tax"].ToString());
                txtSaleTax.Text = SIString.TryDec(dr[0]["sale_tax"].ToString()) < 0 ? PubClass.FormatRate("0.17") : PubClass.FormatRate(dr[0]["sale_tax"].ToString());
                txtPrice.Text = PubClass.FormatPrice(dr[0]["price"].ToString().Trim());
                txtSalePrice.Text = PubClass.FormatPrice(dr[0]["sale_price"].ToString().Trim());
                txtBasePrice.Text = PubClass.FormatPrice(dr[0]["base_price"].ToString().Trim());
                txtVipPrice.Text = PubClass.FormatPrice(dr[0]["vip_price"].ToString()); ;
                txtPoCycle.Text = PubClass.FormatPrice(dr[0]["po_cycle"].ToString());
                // An empty code_order selects "0".
                ddlSubCodeRule.SelectedValue = string.IsNullOrEmpty(dr[0]["code_order"].ToString().Trim()) ? "0" :
                                                                                    dr[0]["code_order"].ToString().Trim();
                txtSaleMinPrice.Text = PubClass.FormatPrice(dr[0]["sale_min_price"].ToString());
               
                txtSchemePrice.Text = PubClass.FormatPrice(dr[0]["trans_price"].ToString());
                rdoStock.SelectedValue = dr[0]["item_stock"].ToString().Trim();
                rdoPurchase.SelectedValue = dr[0]["status"].ToString().Trim();
                rdoDiscount.SelectedValue = dr[0]["en_dis"].ToString().Trim();
                rdoPoint.SelectedValue = dr[0]["vip_acc_flag"].ToString().Trim();
                // An empty promote_flag selects "1".
                rdoPromoteflag.SelectedValue = string.IsNullOrEmpty(dr[0]["promote_flag"].ToString().Trim()) ? "1" : dr[0]["promote_flag"].ToString().Trim();
                rdoBranchPrice.SelectedValue = dr[0]["branch_price"].ToString().Trim();
                rdoChangePrice.SelectedValue = dr[0]["change_price"].ToString().Trim();
                rdoPosgive.SelectedValue = dr[0]["en_gift"].ToString().Trim();
                ddlListDpfmType.SelectedValue = dr[0]["dpfm_type"].ToString().Trim();
                txtRate.Text = PubClass.FormatRate(dr[0]["return_rate"].ToString());
                // DBNull year and season values become empty strings.
                txtYear.Text = (dr[0]["year_no"] == DBNull.Value) ? "" : dr[0]["year_no"].ToString().Trim();
                ddlSeason.SelectedValue = (dr[0]["season_no"] == DBNull.Value) ? "" : dr[0]["season_no"].ToString().Trim();
                txtSafeStandard.Text = dr[0]["safe_standard"].ToString().Trim();
                txtExecStandard.Text = dr[0]["exec_standard"].ToString();
                txtItemLevel.Text = dr[0]["item_level"].ToString();
                txtItemModel.Text = dr[0]["model"].ToString();
            }
        }
    }

    /// <summary>
    /// Type "1" sets the stock option to "0" and disables it. Any other type sets it to "1" and
    /// enables it.
    /// </summary>
    protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlItemType.SelectedValue.Trim() == "1")
        {
            rdoStock.SelectedValue = "0";
            rdoStock.Enabled = false;
        }
        else
        {
            rdoStock.SelectedValue = "1";
            rdoStock.Enabled = true;
        }
    }
    protected void btnDefault_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Builds the default row from the form, checks it and saves it. Each failed check shows an
    /// alert and returns before anything is written.
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        t_bd_item_setup mode = new t_bd_item_setup();

        string strDefaultKey = "default";
        // strDefaultKey is the literal "default", so item_no is always "default" and the save
        // always targets the one template row that GetData reads.
        mode.item_no = !string.IsNullOrEmpty(strDefaultKey) ? strDefaultKey : "";
        mode.item_subno = "0";
        mode.item_name = "商品默认值设置，不要删除";
        mode.item_subname = "";
        // Class and brand codes are stored uppercased.
        mode.item_clsno = !string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()) ? txtItemCls.objNo.Text.Trim().ToUpper() : "";
        mode.item_brand = !string.IsNullOrEmpty(txtBranch.objNo.Text.Trim()) ? txtBranch.objNo.Text.Trim().ToUpper() : "";
        mode.item_brandname = txtBranch.objName.Text.Trim();
        mode.combine_sta = ddlItemType.SelectedValue.Trim();
        mode.season_no = string.IsNullOrEmpty(ddlSeason.SelectedValue) ? "" : ddlSeason.SelectedValue.Trim();
        mode.year_no = string.IsNullOrEmpty(txtYear.Text) ? "" : txtYear.Text.Trim();
        mode.item_subname = txtSubName.Text.Trim();
        mode.item_rem = txtHelpCode.Text.Trim();
        mode.code_order = ddlSubCodeRule.SelectedValue;
        // An empty unit list means no "DW" base codes were loaded. Saving stops with a request to
        // maintain units in base codes first.
        if (ddlUnitNo.SelectedItem == null || ddlUnitNo.Items == null || ddlUnitNo.Items.Count < 1)
        {
            Alert("请先在[基础代码]中维护单位信息！", Page);
            return;
        }
        // The unit's text, not its code_id value, is stored. GetData matches it back by text.
        mode.unit_no = ddlUnitNo.SelectedItem.Text;
        mode.item_size = txtItemSize.Text.Trim();
        mode.main_supcust = txtSupNo.objNo.Text.Trim();
        mode.purchase_tax = txtPurchaseTax.Text.Trim() != "" ? decimal.Parse(txtPurchaseTax.Text.Trim()) : 0;
        mode.sale_tax = txtSaleTax.Text.Trim() != "" ? SIString.TryDec(txtSaleTax.Text) : 0;
        mode.price = txtPrice.Text.Trim() != "" ? SIString.TryDec(txtPrice.Text) : 0;
        mode.sale_price = txtSalePrice.Text.Trim() != "" ? SIString.TryDec(txtSalePrice.Text) : 0;
        mode.base_price = txtBasePrice.Text.Trim() != "" ? SIString.TryDec(txtBasePrice.Text) : 0;
        mode.vip_price = txtVipPrice.Text.Trim() != "" ? SIString.TryDec(txtVipPrice.Text) : 0;
        // The order cycle is stored as an integer, while the price fields are decimals. An empty
        // box gives 0.
        mode.po_cycle = txtPoCycle.Text.Trim() != "" ? SIString.TryInt(txtPoCycle.Text.Trim()) : 0;
        mode.sale_min_price = txtSaleMinPrice.Text.Trim() != "" ? SIString.TryDec(txtSaleMinPrice.Text.Trim()) : 0;
        mode.trans_price = txtSchemePrice.Text.Trim() != "" ? SIString.TryDec(txtSchemePrice.Text.Trim()) : 0;
        mode.item_stock = rdoStock.SelectedValue.Trim();
        mode.branch_price = rdoBranchPrice.SelectedValue.Trim();
        mode.change_price = rdoChangePrice.SelectedValue.Trim();
        mode.vip_acc_flag = rdoPoint.SelectedValue.Trim();
        mode.promote_flag = rdoPromoteflag.SelectedValue.Trim();
        mode.en_dis = rdoDiscount.SelectedValue.Trim();
        mode.status = rdoPurchase.SelectedValue.Trim();
        mode.en_gift = rdoPosgive.SelectedValue.Trim();
        mode.safe_standard = txtSafeStandard.Text.Trim() != "" ? SIString.TryStr(txtSafeStandard.Text) : string.Empty;
        mode.exec_standard = txtExecStandard.Text.Trim() != "" ? SIString.TryStr(txtExecStandard.Text) : string.Empty;
        mode.item_level = txtItemLevel.Text.Trim() != "" ? SIString.TryStr(txtItemLevel.Text) : string.Empty;
        mode.model = txtItemModel.Text.Trim() != "" ? SIString.TryStr(txtItemModel.Text.Trim()) : string.Empty;
        mode.dpfm_type = ddlListDpfmType.SelectedValue; ;

        //零售退货率(因为web不能为NULL)
        if (string.IsNullOrEmpty(txtRate.Text))
        {
            mode.return_rate = 0;
        }
        else
        {
            mode.return_rate = SIString.TryDec(txtRate.Text);
        }

        BDItemClsBll clsBll = new BDItemClsBll();
        // Class, supplier and brand are checked only when a code was entered. An empty code is
        // saved as empty without any lookup.
        if (!string.IsNullOrEmpty(mode.item_clsno) && !clsBll.Exists(mode.item_clsno, "0"))
        {
            Alert("类别不存在，请重新选择!", Page);
            return;
        }
        BDSupcustInfoBll suppBll = new BDSupcustInfoBll();
        if (!string.IsNullOrEmpty(mode.main_supcust) && !suppBll.Exists(mode.main_supcust, "S"))
        {
            Alert("供应商不存在，请重新选择!", Page);
            return;
        }
        BDItemBrandBll brandBll = new BDItemBrandBll();
        if (!string.IsNullOrEmpty(mode.item_brand) && !brandBll.Exists(mode.item_brand))
        {
            Alert("品牌不存在，请重新选择!", Page);
            return;
        }
        int result = 0;

        // Updates when a "default" row already exists and inserts otherwise, so at most one
        // template row is written by this page.
        if (_bdSetup.Exists("default"))
        {
            result = _bdSetup.Update(mode);
        }
        else
        {
            result = _bdSetup.Insert(mode);
        }
        // The success alert appears only for a positive result. A result of 0 shows no message.
        if (result > 0)
        {
            Alert("保存成功!", Page);
        }
    }
}
