/*
 * Fills an item-maintenance web page and the shared `model` entity from each other. CopyAdd turns
 * a loaded item into the start of a new one: it clears identity and audit fields, enables price
 * boxes from position flags in GVar.PriceRight, optionally zeroes prices, rebinds the child grids
 * from the still-displayed source item number, then clears that number and copies the picture file
 * under a fresh GUID name. ControlToModel reads the input controls and posted form values into
 * `model`, turning display labels and checkboxes into code strings and building the barcode rows.
 * btnHid_Click reacts to a supplier choice by reading that supplier's mode, reverting the choice
 * when a stock rule forbids it, and then setting the stock checkbox and rate box for that mode.
 */
using System;
using System.Data;
using EVMETOR.ESHOP5.Application;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
using EVMETOR.ISHOP4.BLL;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.Common;
using EVMETOR.WebControl;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using System.IO;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    /// <summary>
    /// 设定复制新增状态参数
    /// true 有复制值，不需要绑定
    /// false（默认）没有赋值处理，需要绑定
    /// </summary>
    private void CopyAdd(bool isHasVale = false)
    {
        //保存新增或者修改的标志
        strTitle = "复制新增商品";
        // The add checkbox and the up/down buttons are disabled while the form is in the copy
        // state.
        cbxAdd.Enabled = false;
        btnUp.Enabled = false;
        btnDown.Enabled = false;
        txtItemNo.Focus();
        // The sub number and the modifier fields are blanked, and the creator and build time are
        // reset to the current operator and now, so the copy does not inherit the source item's
        // audit trail.
        txtSubNo.Text = "";
        txtBuildMan.Text = GVar.OperName;
        txtBuildDate.Text = DateTime.Now.ToString();
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1") {
            txtNewProd.Text = txtBuildDate.Text;
        }
        
        txtModiOper.Text = "";
        txtModiDate.Text = "";
        hidItem.Value = "";
        txtItemNo.Focus();
        //价格归属判断处理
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
        txtMlRate.Enabled = GVar.PriceRight.Substring(0, 1).Equals("1");
        //勾选“价格”的CheckBox为false的处理
        if (cbxPrice.Checked == false)
        {
            // With the price checkbox cleared, no prices are carried into the copy: every price
            // box, including the tag price, is reset to "0.00", and the margin rate is reset
            // through PubClass.FormatRate.
            txtPrice.Text = "0.00"; txtSalePrice.Text = "0.00"; txtBasePrice.Text = "0.00"; txtVipPrice.Text = "0.00"; txtSchemePrice.Text = "0.00"; txtSaleMinPrice.Text = "0.00";
            txtVipPrice2.Text = "0.00"; txtVipPrice3.Text = "0.00"; txtVipPrice4.Text = "0.00"; txtVipPrice5.Text = "0.00";
            txtBasePrice1.Text = "0.00"; txtBasePrice2.Text = "0.00"; txtBasePrice3.Text = "0.00"; txtBasePrice4.Text = "0.00";
            txtBasePrice5.Text = "0.00"; txtBasePrice6.Text = "0.00"; txtBasePrice7.Text = "0.00"; txtBasePrice8.Text = "0.00";
            txtTags_Price.Text = "0.00";
            txtMlRate.Text = PubClass.FormatRate("0.00");

            // All price boxes except the tag price are also switched back to single-line text
            // mode.
            txtPrice.TextMode = TextBoxMode.SingleLine; txtSalePrice.TextMode = TextBoxMode.SingleLine; txtSaleMinPrice.TextMode = TextBoxMode.SingleLine; txtBasePrice.TextMode = TextBoxMode.SingleLine; txtBasePrice1.TextMode = TextBoxMode.SingleLine;
            txtBasePrice2.TextMode = TextBoxMode.SingleLine; txtBasePrice3.TextMode = TextBoxMode.SingleLine; txtBasePrice4.TextMode = TextBoxMode.SingleLine; txtBasePrice5.TextMode = TextBoxMode.SingleLine;
            txtBasePrice6.TextMode = TextBoxMode.SingleLine; txtBasePrice7.TextMode = TextBoxMode.SingleLine; txtBasePrice8.TextMode = TextBoxMode.SingleLine; txtVipPrice.TextMode = TextBoxMode.SingleLine;
            txtVipPrice2.TextMode = TextBoxMode.SingleLine; txtVipPrice3.TextMode = TextBoxMode.SingleLine; txtVipPrice4.TextMode = TextBoxMode.SingleLine; txtVipPrice5.TextMode = TextBoxMode.SingleLine;
            txtSchemePrice.TextMode = TextBoxMode.SingleLine; txtMlRate.TextMode = TextBoxMode.SingleLine;
        }
        lblSupAlert.Visible = true;
        lblBranchPrice.Visible = true;

        if (!isHasVale)
        {
            /*绑定*/
            BindBranchList(txtItemNo.Text.Trim());
            BindBarcodeList(txtItemNo.Text.Trim());
            BindSupList(txtItemNo.Text.Trim());
            BindFabricList(txtItemNo.Text.Trim());
            BindLiningList(txtItemNo.Text.Trim());
        }

        // The item number is emptied and made editable so a new one can be entered, and the
        // supplier button is disabled.
        btn1Supcust.Enabled = false;
        txtItemNo.Text = "";
        txtItemNo.Enabled = true;
        // Any bi_auto_itemno_set value other than "0" or empty hides spItem_no and sets
        // txtItemNoSet to "1".
        string bi_auto_itemno_set = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
        if (bi_auto_itemno_set != "0" && bi_auto_itemno_set != "")
        {
            spItem_no.Visible = false;
            txtItemNoSet.Text = "1";
        }

        // The color/size button stays enabled only when the sub-code rule is not "3" and the item
        // type is not "1".
        btnColorSize.Enabled = !string.Equals(ddlSubCodeRule.SelectedValue, "3") && !string.Equals(ddlItemType.SelectedValue, "1");

        //复制图片处理
        if (string.IsNullOrWhiteSpace(this.upLoadImg.imgUrl))
        {
            // With no picture there is nothing to copy, and the method ends here.
            return;
        }
        var oldImgurl = string.Empty;
        var newImgurl = string.Empty;
        var oldImgName = string.Empty;
        // The copied picture gets a GUID file name so it cannot overwrite the source item's file.
        var newImgName = Guid.NewGuid().ToString();
        oldImgurl = this.upLoadImg.imgUrl;
        // start is the index just after the last '/', and end is the length of the file name
        // between that slash and the last '.'. For "/upload/img/abc.jpg", the last '/' is at 11
        // and the '.' at 15, so start is 12 and end is 15-11-1=3, giving "abc".
        var start = oldImgurl.LastIndexOf('/') + 1;
        var end = oldImgurl.LastIndexOf('.') - oldImgurl.LastIndexOf('/') - 1; ;
        // If the URL has no dot after the last slash, end is negative and the method returns,
        // leaving the upload control still pointing at the source item's picture.
        if (start + end >= oldImgurl.Length || start < 0 || end < 0)
        {
            return;
        }
        oldImgName = oldImgurl.Substring(start, end);
        if (!string.IsNullOrWhiteSpace(oldImgName))
        {
            newImgurl = oldImgurl.Replace(oldImgName, newImgName);
        }
        // The file is copied only when the source exists on disk. File.Copy without the overwrite
        // flag throws IOException if the target already exists.
        if (File.Exists(Server.MapPath(oldImgurl)) && !string.IsNullOrWhiteSpace(newImgurl))
        {
            File.Copy(Server.MapPath(oldImgurl), Server.MapPath(newImgurl));
        }
        // The control is switched to the new URL even when no file was copied. If the old name was
        // empty, newImgurl stays empty and an empty URL is set.
        upLoadImg.SetImage(newImgurl);

    }

    /// <summary>
    /// 将页面控件数据copy至实体对象中
    /// </summary>
    private void ControlToModel()
    {
        // Every assignment writes into the shared `model` field, so the caller reads its result
        // there after this returns.
        model.item_no = txtItemNo.Text.Trim();
        model.item_name = txtItemName.Text.Trim();
        model.item_englishname = txtEnglishName.Text.Trim();
        model.item_subname = txtSubName.Text.Trim();
        // When system value bi_sub_have_set is "1", an empty sub number is stored as "0";
        // otherwise the typed text is stored as is, empty included.
        if (PubClass.GetSystemValue("bi_sub_have_set") != "1")
        {
            model.item_subno = txtSubNo.Text.Trim();
        }
        else
        {
            if (txtSubNo.Text.Trim() == "")
            {
                model.item_subno = "0";
            }
            else
            {
                model.item_subno = txtSubNo.Text.Trim();
            }
        }

        model.item_rem = txtHelpCode.Text.Trim();
        // Class and brand codes are trimmed and upper-cased so lowercase input matches stored
        // codes.
        model.item_clsno = this.txtItemCls.objNo.Text.Trim().ToUpper();
        model.item_brand = this.txtBranch.objNo.Text.Trim().ToUpper();
        // The displayed supplier-mode label is mapped to a one-letter code, for example "联营" to
        // "C". Any other text, including an empty box, falls to "A", and no label maps to "E".
        switch (this.txtSupFlag.Text.Trim())
        {
            case "购销":
                model.item_sup_flag = "A"; break;
            case "代销":
                model.item_sup_flag = "B"; break;
            case "联营":
                model.item_sup_flag = "C"; break;
            case "租赁":
                model.item_sup_flag = "D"; break;
            case "扣率代销":
                model.item_sup_flag = "F"; break;
            default:
                model.item_sup_flag = "A"; break;
        }
        model.sup_rate = SIString.TryDec(this.txtCombRate.Text.Trim());
        model.main_supcust = this.txtSupNo.objNo.Text.Trim();
        model.unit_no = this.ddlUnitNo.SelectedItem.Text.ToString();
        model.combine_sta = this.ddlItemType.SelectedValue.ToString();
        model.po_cycle = SIString.TryInt(txtPoCycle.Text.Trim());
        // Usage days, unsold days, valid days and the three reminders are not read from the form
        // and are always stored as 0.
        model.used_days = 0;
        model.not_sale_days = 0;
        model.first_remind = 0;
        model.second_remind = 0;
        model.third_remind = 0;
        model.vip_acc_num = SIString.TryDec(txtVipAccNum.Text.Trim());
        model.sale_flag = ddlSaleFlag.SelectedValue;

        model.item_supcust = this.txtItemSupcust.Text.Trim();
        model.memo = txtItemRemark.Text.Trim();

        model.valid_days = 0;

        model.item_size = this.txtItemSize.Text.Trim();
        model.product_area = this.txtProductArea.Text.Trim();
        model.purchase_spec = SIString.TryDec(this.txtPurchaseSpec.Text.Trim());
        // An empty build date means now. Otherwise Convert.ToDateTime parses the text and throws
        // FormatException if it cannot.
        if (this.txtBuildDate.Text.Trim() == "")
        {
            model.build_date = DateTime.Now;
        }
        else
        {
            model.build_date = Convert.ToDateTime(this.txtBuildDate.Text.Trim());
        }
        // The new-product date defaults to the build date as "yyyy-MM-dd" only when system value
        // "newprod_tiem" is "1" and the box is empty; in every other case the box text is stored,
        // even when empty.
        if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1" && string.IsNullOrEmpty(this.txtNewProd.Text.Trim()))
        {
            model.newprod_tiem = model.build_date.Value.Date.ToString("yyyy-MM-dd");
        }
        else {
            model.newprod_tiem = txtNewProd.Text.Trim();
        }
        // A blank creator name, or one equal to the current operator's name, stores GVar.OperId.
        // Any other name keeps the id held in txtBuildNo.
        if (this.txtBuildMan.Text.Trim() == "" || this.txtBuildMan.Text.Trim() == GVar.OperName)
        {
            model.new_oper_id = GVar.OperId;
        }
        else
        {
            model.new_oper_id = this.txtBuildNo.Text.Trim();
        }
        model.unit_no = this.ddlUnitNo.SelectedItem.Text.ToString();
        model.item_picture = this.upLoadImg.imgUrl;
        // The package ratio is always stored as 1.
        model.packge_ratio = 1;
        model.pro_code1 = this.txtProCode1.objNo.Text;
        model.pro_code2 = this.txtProCode2.objNo.Text;
        model.pro_code3 = this.txtProCode3.objNo.Text;
        model.pro_code4 = this.txtProCode4.objNo.Text;
        model.pro_code5 = this.txtProCode5.objNo.Text;
        model.pro_code6 = this.txtProCode6.objNo.Text;
        model.pro_code7 = this.txtProCode7.objNo.Text;
        model.pro_code8 = this.txtProCode8.objNo.Text;
        model.pro_code9 = this.txtProCode9.objNo.Text;
        model.pro_code10 = this.txtProCode10.objNo.Text;
        model.pro_code11 = this.txtProCode11.objNo.Text;
        model.pro_code12 = this.txtProCode12.objNo.Text;
        model.pro_code13 = this.txtProCode13.objNo.Text;
        model.pro_code14 = this.txtProCode14.objNo.Text;
        model.pro_code15 = this.txtProCode15.objNo.Text;
        // The purchase tax goes through decimal.Parse, which throws FormatException on non-numeric
        // text.
        model.purchase_tax = this.txtPurchaseTax.Text.Trim() != "" ? decimal.Parse(this.txtPurchaseTax.Text.Trim()) : 0;
        model.sale_tax = this.txtSaleTax.Text.Trim() != "" ? SIString.TryDec(this.txtSaleTax.Text) : 0;
        // Each price box that is blank after trimming stores 0. Otherwise its text is passed to
        // SIString.TryDec.
        model.price = this.txtPrice.Text.Trim() != "" ? (SIString.TryDec(this.txtPrice.Text)) : 0;

        model.sale_price = this.txtSalePrice.Text.Trim() != "" ? (SIString.TryDec(this.txtSalePrice.Text)) : 0;
        model.base_price = this.txtBasePrice.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice.Text)) : 0;
        model.base_price1 = this.txtBasePrice1.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice1.Text)) : 0;
        model.base_price2 = this.txtBasePrice2.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice2.Text)) : 0;
        model.base_price3 = this.txtBasePrice3.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice3.Text)) : 0;
        model.base_price4 = this.txtBasePrice4.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice4.Text)) : 0;
        model.base_price5 = this.txtBasePrice5.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice5.Text)) : 0;
        model.base_price6 = this.txtBasePrice6.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice6.Text)) : 0;
        model.base_price7 = this.txtBasePrice7.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice7.Text)) : 0;
        model.base_price8 = this.txtBasePrice8.Text.Trim() != "" ? (SIString.TryDec(this.txtBasePrice8.Text)) : 0;
        model.tags_price = this.txtTags_Price.Text.Trim() != "" ? (SIString.TryDec(this.txtTags_Price.Text)) : 0;
        model.vip_price = this.txtVipPrice.Text.Trim() != "" ? (SIString.TryDec(this.txtVipPrice.Text)) : 0;
        model.vip_price2 = this.txtVipPrice2.Text.Trim() != "" ? (SIString.TryDec(this.txtVipPrice2.Text)) : 0;
        model.vip_price3 = this.txtVipPrice3.Text.Trim() != "" ? (SIString.TryDec(this.txtVipPrice3.Text)) : 0;
        model.vip_price4 = this.txtVipPrice4.Text.Trim() != "" ? (SIString.TryDec(this.txtVipPrice4.Text)) : 0;
        model.vip_price5 = this.txtVipPrice5.Text.Trim() != "" ? (SIString.TryDec(this.txtVipPrice5.Text)) : 0;
        model.scheme_price = this.txtSchemePrice.Text.Trim() != "" ? SIString.TryDec(this.txtSchemePrice.Text.Trim()) : 0;
        model.sale_min_price = this.txtSaleMinPrice.Text.Trim() != "" ? SIString.TryDec(this.txtSaleMinPrice.Text.Trim()) : 0;

        // Each checkbox below is stored as the string "1" when checked and "0" when not.
        if (this.ckBranchPrice.Checked)                                   //门店区别价格
        {
            model.branch_price = "1";
        }
        else
        {
            model.branch_price = "0";
        }

        #region  判断商品销售方式、可否前为进货加权和差价进货
        string t_valid_flag = PubClass.GetSystemValue("TradeVersions").Trim();
        // base_sn_flag is always stored as "0", whatever TradeVersions holds.
        model.base_sn_flag = "0";
        #endregion

        #region  判断商品变价方式、可否顺价为变价方式、作为赠品和实行折扣
        if (this.ckChangePrice.Checked)
        {
            model.change_price = "1";
        }
        else
        {
            model.change_price = "0";
        }

        if (this.ckPresentPrice.Checked)
        {
            model.en_gift = "1";
        }
        else
        {
            model.en_gift = "0";
        }

        if (this.ckStock.Checked)
        {
            model.item_stock = "1";
        }
        else
        {
            model.item_stock = "0";
        }

        // The daily-clear flag is always "0".
        model.item_day_clear = "0";

        //若是组合商，则不允许使用库存的商品和批发商品
        if (model.combine_sta == "1" || model.combine_sta == "P")
        {
            // Combined item types "1" and "P" force item_stock to "0", overriding ckStock. This
            // must stay after the ckStock block above.
            model.item_stock = "0";
        }

        // Every saved item gets status "1".
        model.status = "1";

        if (this.ckDiscount.Checked)
        {
            model.en_dis = "1";
        }
        else
        {
            model.en_dis = "0";
        }

        if (this.ckPoint.Checked)
        {
            model.vip_acc_flag = "1";
        }
        else
        {
            model.vip_acc_flag = "0";
        }

        if (this.ckPromoteflag.Checked)
        {
            model.promote_flag = "1";
        }
        else
        {
            model.promote_flag = "0";
        }

        if (this.ckTryflag.Checked)
        {
            model.try_flag = "1";
        }
        else
        {
            model.try_flag = "0";
        }
        #endregion

        model.stock_type = "B";                  //库存管理方式 P70 表b批次  W表u物料

        model.dpfm_type = this.ddlListDpfmType.SelectedValue;
        // Only null or empty text gives a return rate of 0; whitespace-only text is passed on to
        // SIString.TryDec.
        if (string.IsNullOrEmpty(this.txtRate.Text))
        {
            model.return_rate = 0;
        }
        else
        {
            model.return_rate = SIString.TryDec(this.txtRate.Text);
        }

        model.product_area = this.txtProductArea.Text.Trim();
        if (this.ckVipMarkPercentageCompute.Checked)
        {
            model.vip_mark_percentage = "1";
        }
        else
        {
            model.vip_mark_percentage = "0";
        }
        model.code_order = this.ddlSubCodeRule.SelectedValue;
        model.year_no = this.txtYear.Text;
        model.season_no = this.ddlSeason.SelectedValue;
        model.fabric_no = this.ucFabric.objNo.Text.Trim();
        model.lining_no = this.ucLining.objNo.Text.Trim();
        model.item_level = this.txtItemLevel.Text.Trim();
        model.model = this.txtItemModel.Text.Trim();
        model.safe_standard = this.txtSafeStandard.Text.Trim();
        model.exec_standard = this.txtExecStandard.Text.Trim();
        model.price_property = this.ddlPriceProperty.SelectedValue;
        model.age_id = this.ddlAgeGroup.SelectedValue;
        // Size and color group ids are only overwritten when the hidden field holds a value;
        // otherwise the model keeps whatever it already had.
        if (!string.IsNullOrWhiteSpace(hidSizeGroupId.Value))
        {
            model.size_group_id = hidSizeGroupId.Value;
        }
        if (!string.IsNullOrWhiteSpace(hidColorGroupId.Value))
        {
            model.color_group_id = hidColorGroupId.Value;
        }
        // The barcode list is rebuilt from scratch on every call. It stays empty when no sub-codes
        // are posted and the code rule is not "3".
        model.subcodes = new List<t_bd_item_barcode>();
        var bi_auto_itemno_set = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();

        // Each posted sub-code may carry a custom barcode at the same position in "customcodes"; a
        // missing or empty entry falls back to the sub-code itself; a blank entry keeps its
        // position.
        if (!string.IsNullOrWhiteSpace(Request.Form["subcodes"]))
        {
            // index walks customcodes in step with the sub-codes. Because customcodes keeps empty
            // entries but subcodes drops them, an empty sub-code entry shifts the pairing:
            // subcodes "A1,,A2" with customcodes "X,Y,Z" pairs A1 with X and A2 with Y.
            var index = 0;
            // For example, subcodes "A1,A2,A3" with customcodes ",X," produce barcodes A1, X and
            // A3.
            var customcodes = Request.Form["customcodes"] == null
                ? new string[0]
                : Request.Form["customcodes"].Split(new[] { ',' }, StringSplitOptions.None);
            var subcodes = Request.Form["subcodes"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var subcode in subcodes)
            {
                var code = customcodes.Length <= index || string.IsNullOrEmpty(customcodes[index]) ? subcode : customcodes[index];
                // Color and size come from form fields named after the sub-code, such as
                // "colorA1", and are null when those fields are absent.
                var color = Request.Form[string.Format("color{0}", subcode)];
                var size = Request.Form[string.Format("size{0}", subcode)];
                //有启用条码规则，且为新增商品的条码需要生成
                if (bi_auto_itemno_set != "0" && !string.IsNullOrEmpty(bi_auto_itemno_set) && isAdd)
                {
                    // For a new item under a non-empty, non-"0" bi_auto_itemno_set, every
                    // "********" in the code is replaced by the item number, so "********01" with
                    // item "1001" becomes "100101".
                    model.subcodes.Add(new t_bd_item_barcode
                    {
                        item_no = model.item_no,
                        item_barcode = code.Replace("********", model.item_no),
                        modify_date = System.DateTime.Now,
                        color_code = color,
                        size_code = size
                    });
                }
                else
                {
                    // In all other cases the code is stored exactly as posted or as the sub-code.
                    model.subcodes.Add(new t_bd_item_barcode()
                    {
                        item_no = model.item_no,
                        item_barcode = code,
                        modify_date = System.DateTime.Now,
                        color_code = color,
                        size_code = size
                    });
                }
                index++;
            }
        }
        else if (string.Equals(model.code_order, "3"))
        {
            // With no posted sub-codes under code rule "3", the item gets one barcode equal to its
            // item number, with color and size "00".
            model.subcodes.Clear();
            model.subcodes.Add(new t_bd_item_barcode()
            {
                item_no = model.item_no,
                item_barcode = model.item_no,
                modify_date = System.DateTime.Now,
                color_code = "00",
                size_code = "00"
            });
        }
    }
    protected void gvList_Bind()
    {
    }

    /// <summary>
    /// 绑定供应商列表
    /// 必须在控件OnRowDataBound，如供应商列表：gvSupList_OnRowDataBound,否则无效
    /// 只设置子表要设置的，主表要设置的要在.aspx文件中添加到OnRowDataBound方法中
    /// 例如,供应商列表
    /// <asp:TemplateField HeaderText="序号" ItemStyle-HorizontalAlign="Center" HeaderStyle-HorizontalAlign="Center">
    ///     <ItemTemplate>
    ///         <label>
    ///            <%# Container.DataItemIndex + 1 %>
    ///         </label>
    ///     </ItemTemplate>
    ///     <HeaderStyle Width="6%" />
    ///     <ItemStyle Width="6%" HorizontalAlign="Center" />
    /// </asp:TemplateField>
    /// </summary>
    protected void gvSupList_Bind()
    {
        // Each grid's _Bind method only applies the common column setup from
        // ColumnsSetting.SetGeneralColunms to its own grid. Row content is handled elsewhere, as
        // the summary above notes.
        ColumnsSetting.SetGeneralColunms(this.gvSupList);
    }

    protected void gvFabricList_Bind()
    {
        ColumnsSetting.SetGeneralColunms(this.gvFabricList);
    }

    protected void gvLiningList_Bind()
    {
        ColumnsSetting.SetGeneralColunms(this.gvLiningList);
    }
    protected void gvBranchList_Bind()
    {
        ColumnsSetting.SetGeneralColunms(this.gvBranchList);
    }

    protected void gvBarcodeList_Bind()
    {
        ColumnsSetting.SetGeneralColunms(this.gvBarcodeList);
    }

    protected void btnHid_Click(object sender, EventArgs e)
    {
        // TradeVersions is used only in the "购销" branch, where it is compared with "A".
        string tag = PubClass.GetSystemValue("TradeVersions");
        // The supplier's mode is expected as "label#rate", for example "联营#15". An empty result,
        // or one without '#', leaves the form unchanged apart from the script registered at the
        // end.
        string supFlag = _objSupBll.selSupFlag2(txtSupNo.objNo.Text.Trim());
        if (supFlag != "")
        {
            if (supFlag.Split('#').Length > 1)
            {
                txtSupFlag.Text = supFlag.Split('#')[0];
                string flag = txtSupFlag.Text.Trim();
                
                //判断当前逻辑 
                //筛选进销存ItemStock中是否已有库存
                // 如果有 则不能修改成其他供应，如果无 则修改成功；

                string valuestrSupTag = strSupTag;

                // With system value bi_stock_sup_set at "1", an item that already has stock may
                // not move to a supplier with a different mode. strSupTag is the mode label that
                // the new one is compared with and that is restored on refusal.
                bool booljudge = (PubClass.GetSystemValue("bi_stock_sup_set", "0") == "1");

                if (booljudge)
                {
                    BDItemInfoBll _itemInfoBLL = new BDItemInfoBll();
                    // Any returned stock row at all counts as the item having stock.
                    bool booljudgehasitem = _itemInfoBLL.GetGoodsStockByItemNo(txtItemNo.Text.Trim()).Count > 0;//如果有库存信息则存在

                    //判断当前供应商属性是否相同

                    if (flag != valuestrSupTag)
                    {
                        if (booljudgehasitem)
                        {
                            // On refusal, the saved main supplier and its name are reloaded from
                            // the item record and the old mode label is put back. If the item
                            // record is missing, the supplier fields are cleared instead.
                            DataTable dtitem = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());

                            if (dtitem.Rows.Count > 0)
                            {
                                txtSupNo.objNo.Text = dtitem.Rows[0]["main_supcust"].ToString().Trim();
                                txtSupNo.objName.Text = dtitem.Rows[0]["sup_name"].ToString().Trim();
                                txtSupNo.objTextShow.Text = "[" + txtSupNo.objNo.Text.Trim() + "]" + txtSupNo.objName.Text.Trim();
                                txtSupFlag.Text = valuestrSupTag;
                            }
                            else
                            {
                                txtSupNo.objNo.Text = "";
                                txtSupNo.objName.Text = "";
                                txtSupNo.objTextShow.Text = "";
                                txtSupFlag.Text = "";
                            }

                            BasePage.Alert("商品有库存时，不允许转换不同经营方式的供应商：！", this.Page);
                            // This return also skips the client script registration at the end of
                            // the method.
                            return;
                        }
                    }
                }
                // The switch reads the text box, which at this point holds the new supplier's mode
                // label.
                switch (txtSupFlag.Text.Trim())
                {
                    case "购销":
                        // With TradeVersions "A", stock is only checked for item types other than
                        // "A" and only enabled for types other than "A" and "4". Otherwise ckStock
                        // keeps its previous enabled state.
                        if (tag.Equals("A"))
                        {
                            if (ddlItemType.SelectedValue.Trim() != "A")
                            {
                                ckStock.Checked = true;
                                if (ddlItemType.SelectedValue.Trim() != "4")
                                {
                                    ckStock.Enabled = true;
                                }
                            }
                            txtCombRate.Enabled = false;
                            txtCombRate.Text = PubClass.FormatRate("0");
                        }
                        else
                        {
                            ckStock.Checked = true;
                            ckStock.Enabled = true;
                            txtCombRate.Enabled = false;
                            txtCombRate.Text = PubClass.FormatRate("0");
                        }
                        break;
                    case "代销":
                        // Consignment forces stock on and locks the checkbox, with a zero rate
                        // that cannot be edited.
                        ckStock.Checked = true;
                        ckStock.Enabled = false;
                        txtCombRate.Enabled = false;
                        txtCombRate.Text = PubClass.FormatRate("0");
                        break;
                    case "联营":
                        ckStock.Checked = false;
                        ckStock.Enabled = false;
                        // Only this branch and "扣率代销" rewrite lblCombRate, so the other branches
                        // leave the label with whatever text it last had.
                        lblCombRate.Text = "联营扣率：";

                        txtCombRate.Enabled = true;
                        // The rate part after '#' fills the editable rate box through
                        // PubClass.FormatRate.
                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                        checkSupplyWithWeight();
                        break;
                    case "扣率代销":
                        ckStock.Checked = true;
                        ckStock.Enabled = false;
                        lblCombRate.Text = "代销扣率：";

                        txtCombRate.Enabled = true;
                        txtCombRate.Text = PubClass.FormatRate(supFlag.Split('#')[1]);
                        checkSupplyWithWeight();
                        break;
                    default:
                        // Unknown or empty labels get stock checked and editable, with a locked
                        // zero rate.
                        ckStock.Checked = true;
                        ckStock.Enabled = true;
                        txtCombRate.Enabled = false;
                        txtCombRate.Text = PubClass.FormatRate("0");
                        break;
                }
            }
        }

        //页面内html注册javascript代码
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "reload", "rebindSubcodeEventsHandle();", true);
    }
}
