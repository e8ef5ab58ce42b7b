/*
 * Sets up the item-entry form for a new item by clearing or defaulting its controls, then lays
 * stored default values over them. NewToControl clears the inputs and applies any class, brand or
 * supplier passed in the query string. It also applies system settings, a cookie and the
 * operator's price rights. It calls GetDefaultData last, so the stored "default" row wins over
 * anything set earlier. Both methods use the same supplier-flag rule: the flag decides whether the
 * stock checkbox is on and locked, and whether the combined-rate box is editable.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data.OleDb;
using EVMETOR.ESHOP5.Application.Core;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    /// <summary>
    /// 新增商品时转化控件
    /// </summary>
    private void NewToControl()
    {
        // The supplier alert label and the branch-price label are shown only while a new item is
        // being entered.
        lblSupAlert.Visible = true;
        lblBranchPrice.Visible = true;
        strTitle = "新增商品";
        upLoadImg.SetImage("");
        // The item number can be edited here because it is the key of a new item, and the cursor
        // is placed on it first.
        txtItemNo.Enabled = true;
        txtItemNo.Focus();
        txtSize.Value = "";
        txtItemName.Text = "";
        txtEnglishName.Text = "";
        txtSubName.Text = "";
        txtItemNo.Text = "";
        txtSubNo.Text = "";
        txtHelpCode.Text = "";
        cbxAdd.Enabled = true;
        // The "cbxAdd" cookie keeps the checkbox state between visits: "1" checks it, and any
        // other value unchecks it. With no cookie, the checkbox keeps its current state.
        if (System.Web.HttpContext.Current.Request.Cookies["cbxAdd"] != null)
        {
            cbxAdd.Checked = System.Web.HttpContext.Current.Request.Cookies["cbxAdd"].Value == "1" ? true : false;
        }
        // Any value of bi_auto_itemno_set other than "0" or empty hides the item-number marker and
        // sets txtItemNoSet to "1". With "0" or empty, both are left as they were.
        string item_no = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
        if (item_no != "0" && item_no != "")
        {
            spItem_no.Visible = false;
            txtItemNoSet.Text = "1";
        }
        // Item types are selected only when the list has entries, because setting SelectedIndex to
        // 0 on an empty list would throw.
        if (ddlItemType.Items.Count > 0)
        {
            ddlItemType.SelectedIndex = 0;
        }
        txtPoCycle.Text = "0";
        txtVipAccNum.Text = "0.00";
        ckBranchPrice.Checked = false;
        ckChangePrice.Checked = true;
        ckDiscount.Checked = true;
        ckPresentPrice.Checked = true;
        ckTryflag.Checked = false;
        txtItemRemark.Text = "";
        txtItemSupcust.Text = "";
        ckStock.Checked = true;
        // An operator name already in the builder box is kept, so only an empty box gets the
        // current operator.
        if (txtBuildMan.Text.Trim() == "")
        {
            txtBuildMan.Text = GVar.OperName;
        }
        // The build date is the server's local time, formatted in the current culture's default
        // date-time format.
        txtBuildDate.Text = DateTime.Now.ToString();
        // When newprod_tiem is "1", the new-product date copies the exact build-date text.
        // Otherwise it keeps whatever it held.
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1")
        {
            txtNewProd.Text = txtBuildDate.Text;
        }
        txtModiOper.Text = "";
        txtModiDate.Text = "";
        // A class number in the query string presets the class picker. The matching item_clsname
        // parameter is read without a null check, so it has to come with it. With no class number,
        // the number, name and display text are all cleared.
        if (!String.IsNullOrEmpty(Request.QueryString["item_clsno"]))
        {
            txtItemCls.objNo.Text = Request.QueryString["item_clsno"].ToString();
            txtItemCls.objName.Text = Request.QueryString["item_clsname"].ToString();
        }
        else
        {
            txtItemCls.objNo.Text = "";
            txtItemCls.objName.Text = "";
            txtItemCls.objTextShow.Text = "";
        }
        // Brand presets follow the same rule: item_brand non-empty means brand_name is read
        // alongside it. Otherwise all three brand fields are emptied.
        if (!String.IsNullOrEmpty(Request.QueryString["item_brand"]))
        {
            txtBranch.objNo.Text = Request.QueryString["item_brand"].ToString();
            txtBranch.objName.Text = Request.QueryString["brand_name"].ToString();
        }
        else
        {
            txtBranch.objNo.Text = "";
            txtBranch.objName.Text = "";
            txtBranch.objTextShow.Text = "";
        }
        // A supplier passed in main_supcust also fills the supplier flag and combined rate from
        // the supplier record. supcust_name has to come with it.
        if (!String.IsNullOrEmpty(Request.QueryString["main_supcust"]))
        {
            txtSupNo.objNo.Text = Request.QueryString["main_supcust"].ToString();
            txtSupNo.objName.Text = Request.QueryString["supcust_name"].ToString();
            // selSupFlag2 returns the flag and a rate joined by '#'. For example, "联营#0.17" gives
            // the flag "联营" and the rate text "0.17".
            String sup_flag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
            if (sup_flag != "")
            {
                // A result without '#' splits into one part, so the flag, stock box and rate are
                // left unchanged. The same happens with an empty result.
                if (sup_flag.Split('#').Length > 1)
                {
                    txtSupFlag.Text = sup_flag.Split('#')[0];
                    switch (txtSupFlag.Text.Trim())
                    {
                        // Purchase-sale ("购销") and any unrecognised flag leave stock tracking on
                        // and editable, and lock the rate at zero.
                        case "购销":
                            ckStock.Checked = true;
                            ckStock.Enabled = true;
                            txtCombRate.Enabled = false;
                            txtCombRate.Text = PubClass.FormatRate("0");
                            break;
                        // Consignment ("代销") forces stock tracking on and locks it, and the rate
                        // stays zero and read-only.
                        case "代销":
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                            txtCombRate.Enabled = false;
                            txtCombRate.Text = PubClass.FormatRate("0");
                            break;
                        // Joint operation ("联营") turns stock tracking off and locks it. It
                        // relabels the rate box and fills it from the part after '#'.
                        case "联营":
                            ckStock.Checked = false;
                            ckStock.Enabled = false;
                            lblCombRate.Text = "联营扣率：";
                            txtCombRate.Enabled = true;
                            txtCombRate.Text = PubClass.FormatRate(sup_flag.Split('#')[1]);
                            break;
                        // Rate consignment ("扣率代销") keeps stock tracking on but locked, and makes
                        // the rate editable from the part after '#'. lblCombRate is changed only
                        // in this case and the previous one, so other flags keep whatever label
                        // was last set.
                        case "扣率代销":
                            ckStock.Checked = true;
                            ckStock.Enabled = false;
                            lblCombRate.Text = "代销扣率：";
                            txtCombRate.Enabled = true;
                            txtCombRate.Text = PubClass.FormatRate(sup_flag.Split('#')[1]);
                            break;
                        default:
                            ckStock.Checked = true;
                            ckStock.Enabled = true;
                            txtCombRate.Enabled = false;
                            txtCombRate.Text = PubClass.FormatRate("0");
                            break;
                    }
                }
            }
        }
        else
        {
            // With no supplier, the supplier fields and flag are cleared and the rate is zero.
            // Stock tracking becomes editable again, and its checked state stays as set above
            // (true).
            txtSupNo.objNo.Text = "";
            txtSupNo.objName.Text = "";
            txtSupNo.objTextShow.Text = "";
            txtSupFlag.Text = "";
            txtCombRate.Text = PubClass.FormatRate("0");
            ckStock.Enabled = true;
        }
        ckPoint.Checked = true;
        ckPromoteflag.Checked = true;
        // When cbxPrice is checked, every price field keeps the previous item's values and text
        // mode. Only an unchecked box resets them all to 0.00 and single-line mode.
        if (!cbxPrice.Checked)
        {
            txtPrice.Text = "0.00";
            txtSalePrice.Text = "0.00";
            txtBasePrice.Text = "0.00";
            txtBasePrice1.Text = "0.00";
            txtBasePrice2.Text = "0.00";
            txtBasePrice3.Text = "0.00";
            txtBasePrice4.Text = "0.00";
            txtBasePrice5.Text = "0.00";
            txtBasePrice6.Text = "0.00";
            txtBasePrice7.Text = "0.00";
            txtBasePrice8.Text = "0.00";
            txtTags_Price.Text = "0.00";
            txtSaleMinPrice.Text = "0.00";
            txtVipPrice.Text = "0.00";
            txtVipPrice2.Text = "0.00";
            txtVipPrice3.Text = "0.00";
            txtVipPrice4.Text = "0.00";
            txtVipPrice5.Text = "0.00";
            txtSchemePrice.Text = "0.00";
            // The margin rate goes through FormatRate, not a fixed "0.00", so its display matches
            // the rate format used elsewhere.
            txtMlRate.Text = PubClass.FormatRate("0.00");
            txtPrice.TextMode = TextBoxMode.SingleLine;
            txtSalePrice.TextMode = TextBoxMode.SingleLine;
            txtSaleMinPrice.TextMode = TextBoxMode.SingleLine;
            txtBasePrice.TextMode = TextBoxMode.SingleLine;
            txtBasePrice1.TextMode = TextBoxMode.SingleLine;
            txtBasePrice2.TextMode = TextBoxMode.SingleLine;
            txtBasePrice3.TextMode = TextBoxMode.SingleLine;
            txtBasePrice4.TextMode = TextBoxMode.SingleLine;
            txtBasePrice5.TextMode = TextBoxMode.SingleLine;
            txtBasePrice6.TextMode = TextBoxMode.SingleLine;
            txtBasePrice7.TextMode = TextBoxMode.SingleLine;
            txtBasePrice8.TextMode = TextBoxMode.SingleLine;
            txtVipPrice.TextMode = TextBoxMode.SingleLine;
            txtVipPrice2.TextMode = TextBoxMode.SingleLine;
            txtVipPrice3.TextMode = TextBoxMode.SingleLine;
            txtVipPrice4.TextMode = TextBoxMode.SingleLine;
            txtVipPrice5.TextMode = TextBoxMode.SingleLine;
            txtSchemePrice.TextMode = TextBoxMode.SingleLine;
            txtMlRate.TextMode = TextBoxMode.SingleLine;
        }
        // Both tax rates default to 0.13. GetDefaultData may replace them later.
        txtPurchaseTax.Text = "0.13";
        txtSaleTax.Text = "0.13";
        txtRate.Text = "0.00";
        if (ddlListDpfmType.Items.Count > 0)
        {
            // Selecting by value requires an item with value "0" in the list. The count check only
            // protects against an empty list.
            ddlListDpfmType.SelectedValue = "0";
        }
        txtItemSize.Text = "";
        txtPurchaseSpec.Text = "1.00";
        txtProductArea.Text = "";
        // ClearSelection runs before SelectedIndex = 0 so that no earlier selection stays marked.
        // The unit list must not be empty, or SelectedIndex would throw.
        ddlUnitNo.ClearSelection();
        ddlUnitNo.SelectedIndex = 0;
        #region 多包装单位
        // The move-up and move-down buttons for packaging units start disabled for a new item.
        btnUp.Enabled = false;
        btnDown.Enabled = false;
        #endregion
        // PriceRight is read one character per right, where "1" grants editing. Position 0 is
        // purchase price, 2 sale and minimum sale, 3 base prices, 4 member prices, and 5 scheme
        // price. Position 1 is not read here. The string needs at least six characters, or
        // Substring throws.
        txtPrice.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        txtSalePrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtSaleMinPrice.Enabled = GVar.PriceRight.Substring(2, 1).Equals("1");
        txtBasePrice.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice1.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice2.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice3.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice4.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice5.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice6.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice7.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtBasePrice8.Enabled = GVar.PriceRight.Substring(3, 1).Equals("1");
        txtVipPrice.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice2.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice3.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice4.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtVipPrice5.Enabled = GVar.PriceRight.Substring(4, 1).Equals("1");
        txtSchemePrice.Enabled = GVar.PriceRight.Substring(5, 1).Equals("1");
        // The margin rate is editable under the same right as purchase price (position 0), because
        // it is derived from purchase and sale price.
        txtMlRate.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        btn1Supcust.Enabled = false;
        ckVipMarkPercentageCompute.Checked = true;
        BindBranchList("_________________");
        // The sub-code read flag is reset to "0" for each new item.
        HLSubCodeIsRead.Value = "0";
        // GetDefaultData runs last, so any non-empty class, brand, supplier, price or flag in the
        // "default" row overwrites the query-string and reset values above.
        GetDefaultData();
    }

    /// <summary>
    /// 获取商品默认值
    /// </summary>
    public void GetDefaultData()
    {
        // Nothing is changed when no "default" setup record exists. The form then keeps the values
        // set by NewToControl.
        if (_bdSetup.Exists("default"))
        {
            // The whole setup table is loaded, then filtered in memory to the row whose item_no is
            // "default". Only the first match is used.
            DataTable dt = _bdSetup.Select();
            DataRow[] dr = dt.Select(" item_no='default'");
            if (dr != null && dr.Length > 0)
            {
                // Class and brand are overwritten only when the default row has a non-empty value.
                // Blank defaults keep the query-string presets.
                if (!String.IsNullOrEmpty(dr[0]["item_clsno"].ToString().Trim()))
                {
                    txtItemCls.objNo.Text = dr[0]["item_clsno"].ToString().Trim();
                }
                if (!String.IsNullOrEmpty(dr[0]["item_brand"].ToString().Trim()))
                {
                    txtBranch.objNo.Text = dr[0]["item_brand"].ToString().Trim();
                }
                // combine_sta picks the item type, and an empty value picks the first entry. Types
                // "1" and "P" switch stock tracking off and lock it. A value missing from the list
                // throws, and the catch skips the stock settings. Either way, stock's checked
                // state is set again from item_stock further down.
                try
                {
                    if (dr[0]["combine_sta"].ToString() == "" || dr[0]["combine_sta"].ToString() == null)
                    {
                        ddlItemType.SelectedIndex = 0;
                    }
                    else
                    {
                        ddlItemType.SelectedValue = dr[0]["combine_sta"].ToString();
                    }
                    if (ddlItemType.SelectedValue.Trim() == "1" || ddlItemType.SelectedValue.Trim() == "P")
                    {
                        ckStock.Checked = false;
                        ckStock.Enabled = false;
                    }
                    else
                    {
                        ckStock.Checked = true;
                        ckStock.Enabled = true;
                    }
                }
                catch (Exception err)
                {
                }
                // Sub-name and help code are copied as they are, so a blank default clears them.
                txtSubName.Text = dr[0]["item_subname"].ToString();
                txtHelpCode.Text = dr[0]["item_rem"].ToString();
                txtYear.Text = dr[0]["year_no"] == DBNull.Value ? "" : dr[0]["year_no"].ToString().Trim();
                try
                {
                    // A season that is not in the list, DBNull read as "" included, makes
                    // SelectedValue throw. The catch then clears the selection.
                    ddlSeason.SelectedValue = dr[0]["season_no"] == DBNull.Value ? "" : dr[0]["season_no"].ToString().Trim();
                }
                catch (Exception err)
                {
                    ddlSeason.SelectedIndex = -1;
                }
                // The age group never gets a default; its selection is always cleared.
                ddlAgeGroup.SelectedIndex = -1;
                string unitName = dr[0]["unit_no"].ToString().Trim();
                if (!string.IsNullOrEmpty(unitName))
                {
                    // The unit is matched by display text, not by value. An unknown name leaves
                    // the index-0 unit chosen in NewToControl.
                    if (ddlUnitNo.Items.FindByText(unitName) != null)
                    {
                        ddlUnitNo.ClearSelection();
                        ddlUnitNo.Items.FindByText(unitName).Selected = true;
                    }
                }
                txtItemSize.Text = dr[0]["item_size"].ToString().Trim();
                // A default supplier runs the same flag switch as NewToControl, so stock tracking
                // and rate follow that supplier. A row with an empty supplier keeps the earlier
                // supplier settings.
                if (!string.IsNullOrEmpty(dr[0]["main_supcust"].ToString().Trim()))
                {
                    txtSupNo.objNo.Text = dr[0]["main_supcust"].ToString().Trim();
                    if (!string.IsNullOrEmpty(txtSupNo.objNo.Text))
                    {
                        String sup_flag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
                        if (sup_flag != "")
                        {
                            if (sup_flag.Split('#').Length > 1)
                            {
                                txtSupFlag.Text = sup_flag.Split('#')[0];
                                switch (txtSupFlag.Text.Trim())
                                {
                                    case "购销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        txtCombRate.Enabled = false;
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        txtCombRate.Enabled = false;
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                    case "联营":
                                        ckStock.Checked = false;
                                        ckStock.Enabled = false;
                                        lblCombRate.Text = "联营扣率：";
                                        txtCombRate.Enabled = true;
                                        txtCombRate.Text = PubClass.FormatRate(sup_flag.Split('#')[1]);
                                        break;
                                    case "扣率代销":
                                        ckStock.Checked = true;
                                        ckStock.Enabled = false;
                                        lblCombRate.Text = "代销扣率：";
                                        txtCombRate.Enabled = true;
                                        txtCombRate.Text = PubClass.FormatRate(sup_flag.Split('#')[1]);
                                        break;
                                    default:
                                        ckStock.Checked = true;
                                        ckStock.Enabled = true;
                                        txtCombRate.Enabled = false;
                                        txtCombRate.Text = PubClass.FormatRate("0");
                                        break;
                                }
                            }
                        }
                    }
                }
                // A stored tax of exactly 0.13 (for example "0.130000") is formatted from the
                // literal "0.13". Any other value is formatted from its stored text.
                txtPurchaseTax.Text = dr[0]["purchase_tax"].ToString().TryDec()
                    .Equals(0.13M) ? PubClass.FormatRate("0.13") : PubClass.FormatRate(dr[0]["purchase_tax"].ToString());//进项税
                txtSaleTax.Text = dr[0]["sale_tax"].ToString().TryDec().Equals(0.13M)
                    ? PubClass.FormatRate("0.13")
                    : PubClass.FormatRate(dr[0]["sale_tax"].ToString());//销项税
                // Margin is (sale price − purchase price) / sale price, rounded to two decimals
                // and then formatted as a rate. For sale 10 and price 7.5: (10 − 7.5) / 10 = 0.25,
                // giving "0.25". A sale price that is empty or not above zero gives "0.0", which
                // also avoids dividing by zero.
                if ((!string.IsNullOrEmpty(dr[0]["sale_price"].ToString().Trim())) &&
                    dr[0]["sale_price"].ToString().Trim().TryDec() > 0)
                {
                    txtMlRate.Text =
                        PubClass.FormatRate((((dr[0]["sale_price"].ToString().Trim().TryDec() -
                                  dr[0]["price"].ToString().Trim().TryDec()) /
                                 dr[0]["sale_price"].ToString().Trim().TryDec()).ToString("0.00")));
                }
                else
                {
                    txtMlRate.Text = PubClass.FormatRate("0.0");
                }
                // These defaults overwrite the prices even when cbxPrice kept the previous item's
                // prices, because they run after the reset.
                txtPrice.Text = PubClass.FormatPrice(dr[0]["price"].ToString().Trim());
                txtSalePrice.Text = PubClass.FormatPrice(dr[0]["sale_price"].ToString().Trim());
                txtBasePrice.Text = PubClass.FormatPrice(dr[0]["base_price"].ToString().Trim());
                txtVipPrice.Text = PubClass.FormatPrice(dr[0]["vip_price"].ToString());
                txtPoCycle.Text = PubClass.FormatPrice(dr[0]["po_cycle"].ToString());
                txtSaleMinPrice.Text = PubClass.FormatPrice(dr[0]["sale_min_price"].ToString());
                txtSchemePrice.Text = PubClass.FormatPrice(dr[0]["trans_price"].ToString());
                // This sets stock's checked state from the default row after the supplier switch
                // and item-type rules. The Enabled (locked) state those rules set is left as it
                // was.
                ckStock.Checked = dr[0]["item_stock"].ToString().Trim() == "1" ? true : false;//进销存
                ckDiscount.Checked = dr[0]["en_dis"].ToString().Trim() == "1" ? true : false;//是否允许折扣
                ckPoint.Checked = dr[0]["vip_acc_flag"].ToString().Trim() == "1" ? true : false;//是否允许积分
                // Promotion is checked when promote_flag is empty or "1". Any other non-empty
                // value such as "0" unchecks it, so an empty field counts as allowed.
                ckPromoteflag.Checked = !string.IsNullOrEmpty(dr[0]["promote_flag"].ToString().Trim()) && dr[0]["promote_flag"].ToString().Trim() != "1" ? false : true;//促销标志
                ckBranchPrice.Checked = dr[0]["branch_price"].ToString().Trim() == "1" ? true : false;
                ckChangePrice.Checked = dr[0]["change_price"].ToString().Trim() == "1" ? true : false;//改价许可
                ckPresentPrice.Checked = dr[0]["en_gift"].ToString().Trim() == "1" ? true : false;//赠品许可
                // dpfm_type must match an item in ddlListDpfmType. This assignment is outside any
                // try, so an unmatched value throws out of the method.
                ddlListDpfmType.SelectedValue = dr[0]["dpfm_type"].ToString().Trim();
                txtRate.Text = PubClass.FormatRate(dr[0]["return_rate"].ToString());
                // One BDBaseCodeBll serves all fifteen product-code lookups. Each lookup pairs a
                // pro_codeN column with its own code type (S1–S9, then SM, SF, SG, SH, SN, SJ).
                BDBaseCodeBll bll = new BDBaseCodeBll();
                if (!string.IsNullOrEmpty(dr[0]["pro_code1"].ToString().Trim()))
                {
                    // When the code is found, both number and name are filled. An unknown code
                    // still fills the number but leaves the name as it was. An empty column
                    // changes neither.
                    DataTable code1 = bll.SelectByTypeNoAndCodeId("S1", dr[0]["pro_code1"].ToString().Trim());
                    if (code1.Rows.Count > 0)
                    {
                        txtProCode1.objNo.Text = dr[0]["pro_code1"].ToString().Trim();
                        txtProCode1.objName.Text = code1.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code1"].ToString().Trim()))
                    {
                        txtProCode1.objNo.Text = dr[0]["pro_code1"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code2"].ToString().Trim()))
                {
                    DataTable code2 = bll.SelectByTypeNoAndCodeId("S2", dr[0]["pro_code2"].ToString().Trim());
                    if (code2.Rows.Count > 0)
                    {
                        txtProCode2.objNo.Text = dr[0]["pro_code2"].ToString().Trim();
                        txtProCode2.objName.Text = code2.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code2"].ToString().Trim()))
                    {
                        txtProCode2.objNo.Text = dr[0]["pro_code2"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code3"].ToString().Trim()))
                {
                    DataTable code3 = bll.SelectByTypeNoAndCodeId("S3", dr[0]["pro_code3"].ToString().Trim());
                    if (code3.Rows.Count > 0)
                    {
                        txtProCode3.objNo.Text = dr[0]["pro_code3"].ToString().Trim();
                        txtProCode3.objName.Text = code3.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code3"].ToString().Trim()))
                    {
                        txtProCode3.objNo.Text = dr[0]["pro_code3"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code4"].ToString().Trim()))
                {
                    DataTable code4 = bll.SelectByTypeNoAndCodeId("S4", dr[0]["pro_code4"].ToString().Trim());
                    if (code4.Rows.Count > 0)
                    {
                        txtProCode4.objNo.Text = dr[0]["pro_code4"].ToString().Trim();
                        txtProCode4.objName.Text = code4.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code4"].ToString().Trim()))
                    {
                        txtProCode4.objNo.Text = dr[0]["pro_code4"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code5"].ToString().Trim()))
                {
                    DataTable code5 = bll.SelectByTypeNoAndCodeId("S5", dr[0]["pro_code5"].ToString().Trim());
                    if (code5.Rows.Count > 0)
                    {
                        txtProCode5.objNo.Text = dr[0]["pro_code5"].ToString().Trim();
                        txtProCode5.objName.Text = code5.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code5"].ToString().Trim()))
                    {
                        txtProCode5.objNo.Text = dr[0]["pro_code5"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code6"].ToString().Trim()))
                {
                    DataTable code6 = bll.SelectByTypeNoAndCodeId("S6", dr[0]["pro_code6"].ToString().Trim());
                    if (code6.Rows.Count > 0)
                    {
                        txtProCode6.objNo.Text = dr[0]["pro_code6"].ToString().Trim();
                        txtProCode6.objName.Text = code6.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code6"].ToString().Trim()))
                    {
                        txtProCode6.objNo.Text = dr[0]["pro_code6"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code7"].ToString().Trim()))
                {
                    DataTable code7 = bll.SelectByTypeNoAndCodeId("S7", dr[0]["pro_code7"].ToString().Trim());
                    if (code7.Rows.Count > 0)
                    {
                        txtProCode7.objNo.Text = dr[0]["pro_code7"].ToString().Trim();
                        txtProCode7.objName.Text = code7.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code7"].ToString().Trim()))
                    {
                        txtProCode7.objNo.Text = dr[0]["pro_code7"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code8"].ToString().Trim()))
                {
                    DataTable code8 = bll.SelectByTypeNoAndCodeId("S8", dr[0]["pro_code8"].ToString().Trim());
                    if (code8.Rows.Count > 0)
                    {
                        txtProCode8.objNo.Text = dr[0]["pro_code8"].ToString().Trim();
                        txtProCode8.objName.Text = code8.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code8"].ToString().Trim()))
                    {
                        txtProCode8.objNo.Text = dr[0]["pro_code8"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code9"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("S9", dr[0]["pro_code9"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode9.objNo.Text = dr[0]["pro_code9"].ToString().Trim();
                        txtProCode9.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code9"].ToString().Trim()))
                    {
                        txtProCode9.objNo.Text = dr[0]["pro_code9"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code10"].ToString().Trim()))
                {
                    // From pro_code10 on, the code types are letter codes instead of numbered
                    // ones. The lookup and fill rule is otherwise the same as for codes 1–9.
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SM", dr[0]["pro_code10"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode10.objNo.Text = dr[0]["pro_code10"].ToString().Trim();
                        txtProCode10.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code10"].ToString().Trim()))
                    {
                        txtProCode10.objNo.Text = dr[0]["pro_code10"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code11"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SF", dr[0]["pro_code11"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode11.objNo.Text = dr[0]["pro_code11"].ToString().Trim();
                        txtProCode11.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code11"].ToString().Trim()))
                    {
                        txtProCode11.objNo.Text = dr[0]["pro_code11"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code12"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SG", dr[0]["pro_code12"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode12.objNo.Text = dr[0]["pro_code12"].ToString().Trim();
                        txtProCode12.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code12"].ToString().Trim()))
                    {
                        txtProCode12.objNo.Text = dr[0]["pro_code12"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code13"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SH", dr[0]["pro_code13"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode13.objNo.Text = dr[0]["pro_code13"].ToString().Trim();
                        txtProCode13.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code13"].ToString().Trim()))
                    {
                        txtProCode13.objNo.Text = dr[0]["pro_code13"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code14"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SN", dr[0]["pro_code14"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode14.objNo.Text = dr[0]["pro_code14"].ToString().Trim();
                        txtProCode14.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code14"].ToString().Trim()))
                    {
                        txtProCode14.objNo.Text = dr[0]["pro_code14"].ToString().Trim();
                    }
                }
                if (!string.IsNullOrEmpty(dr[0]["pro_code15"].ToString().Trim()))
                {
                    DataTable code9 = bll.SelectByTypeNoAndCodeId("SJ", dr[0]["pro_code15"].ToString().Trim());
                    if (code9.Rows.Count > 0)
                    {
                        txtProCode15.objNo.Text = dr[0]["pro_code15"].ToString().Trim();
                        txtProCode15.objName.Text = code9.Rows[0]["code_name"].ToString().Trim();
                    }
                    else if (!string.IsNullOrEmpty(dr[0]["pro_code15"].ToString().Trim()))
                    {
                        txtProCode15.objNo.Text = dr[0]["pro_code15"].ToString().Trim();
                    }
                }
                // The four standard and model fields are copied through SIString.TryStr instead of
                // ToString, and they overwrite whatever the boxes held.
                txtSafeStandard.Text = SIString.TryStr(dr[0]["safe_standard"]);//物料安全标准
                txtExecStandard.Text = SIString.TryStr(dr[0]["exec_standard"]);//物料执行的技术标准
                txtItemLevel.Text = SIString.TryStr(dr[0]["item_level"]);//物料等级
                txtItemModel.Text = SIString.TryStr(dr[0]["model"]);//物料型号
                // Member-points percentage calculation is on only when the stored flag is "1",
                // which replaces the true set in NewToControl.
                ckVipMarkPercentageCompute.Checked = dr[0]["vip_mark_percentage"].ToString().Trim() == "1" ? true : false;
                // An empty code_order picks sub-code rule "0". Any other value has to exist in
                // ddlSubCodeRule.
                ddlSubCodeRule.SelectedValue = string.IsNullOrEmpty(dr[0]["code_order"].ToString().Trim()) ? "0" : dr[0]["code_order"].ToString().Trim();
                // The colour/size button is disabled when the sub-code rule is "3" or the item
                // type is "1". This is evaluated after both dropdowns are final, so it uses the
                // default row's values.
                btnColorSize.Enabled = !string.Equals(ddlSubCodeRule.SelectedValue, "3") && !string.Equals(ddlItemType.SelectedValue, "1");
            }
        }
    }
}
