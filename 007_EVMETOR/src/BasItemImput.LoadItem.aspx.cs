/*
 * Loads one stored item into the item maintenance form. setOrderMessage asks
 * _objItemInfoBll.SelectOrderMessage for the item and copies the first row's columns into text
 * boxes, lookup controls, drop-downs and checkboxes. Side lookups fill in values the row lacks,
 * such as the creating operator's name, the fifteen product code names and the type of a combined
 * item. The digits of GVar.PriceRight decide which price fields show their value and which are
 * masked. The Bind* calls then load the related supplier, fabric, lining, branch and barcode
 * lists, and the page fields strSupTag and dtSupStar are set along the way.
 */
using System;
using EVMETOR.Common;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System.Web.Configuration;
using System.Linq;
using Newtonsoft.Json;
using System.Web.UI;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ISHOP4.DAL;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    /// <summary>
    /// 取订单消息
    /// </summary>
    protected void setOrderMessage(string strItemNO)
    {
        // Read once here and used only in the item-type branch below, where the value "A" turns on
        // the combined-item check for the stock box.
        string systemCenter = PubClass.GetSystemValue("TradeVersions").Trim();       //判断是单店系统还是中心系统


        // Only the first row is read. When the query returns no rows the method does nothing and
        // every control keeps its current state.
        DataTable dt = _objItemInfoBll.SelectOrderMessage(strItemNO);

        if (dt.Rows.Count > 0)
        {
            // Later calls read the item number back from txtItemNo rather than from strItemNO, so
            // this assignment must stay before the combine lookup and the Bind* calls.
            txtItemNo.Text = dt.Rows[0]["item_no"].ToString().Trim();
            txtItemName.Text = dt.Rows[0]["item_name"].ToString().Trim();
            txtEnglishName.Text = dt.Rows[0]["item_englishname"].ToString().Trim();
            txtSubName.Text = dt.Rows[0]["item_subname"].ToString().Trim();
            txtSubNo.Text = dt.Rows[0]["item_subno"].ToString().Trim();
            txtHelpCode.Text = dt.Rows[0]["item_rem"].ToString().Trim();//助记码
            // Lookup controls hold a code in objNo and a display name in objName. Both come
            // straight from the row, so the names shown are the ones this query returned, not
            // fresh lookups.
            txtItemCls.objNo.Text = dt.Rows[0]["item_clsno"].ToString().Trim();
            txtItemCls.objName.Text = dt.Rows[0]["item_clsname"].ToString().Trim();
            ucFabric.objNo.Text = dt.Rows[0]["fabric_no"].ToString().Trim();
            ucFabric.objName.Text = dt.Rows[0]["fabric_name"].ToString().Trim();
            ucLining.objNo.Text = dt.Rows[0]["lining_no"].ToString().Trim();
            ucLining.objName.Text = dt.Rows[0]["lining_name"].ToString().Trim();
            txtBranch.objNo.Text = dt.Rows[0]["item_brand"].ToString().Trim();
            txtBranch.objName.Text = dt.Rows[0]["brand_name"].ToString().Trim();
            // The size and colour group IDs go into hidden fields rather than visible boxes.
            hidSizeGroupId.Value = dt.Rows[0]["size_group_id"].ToString().Trim(); //获得尺码组ID
            hidColorGroupId.Value = dt.Rows[0]["color_group_id"].ToString().Trim();//获得颜色组ID
            // Any exception raised while choosing the item type or the stock box state is caught
            // and dropped, so loading goes on with the supplier flag and the rest of the fields.
            try
            {
                // An empty combine_sta selects the first item type in the list. A database null
                // counts as empty, since DBNull converts to an empty string.
                if (dt.Rows[0]["combine_sta"].ToString() == "" || dt.Rows[0]["combine_sta"].ToString() == null)
                {
                    ddlItemType.SelectedIndex = 0;
                }
                else
                {
                    // The two types "4" and "P" are added to the drop-down only when the stored
                    // value needs them, so the selection below finds a matching item. Contains
                    // compares both text and value, so an item with the same value but different
                    // text does not count as present.
                    if (dt.Rows[0]["combine_sta"].ToString() == "4" && !ddlItemType.Items.Contains(new ListItem("自动转货", "4")))
                    {
                        ddlItemType.Items.Add(new ListItem("自动转货", "4"));
                    }
                    if (dt.Rows[0]["combine_sta"].ToString() == "P" && !ddlItemType.Items.Contains(new ListItem("自动加工", "P")))
                    {
                        ddlItemType.Items.Add(new ListItem("自动加工", "P"));
                    }
                    // Any stored value other than "4" and "P" relies on the drop-down already
                    // holding that item.
                    ddlItemType.SelectedValue = dt.Rows[0]["combine_sta"].ToString();
                }

                // Item types "1", "A" and "P" clear and lock the stock box. The test reads the
                // selected value, so it also covers a type just added above.
                if (ddlItemType.SelectedValue.Trim() == "1" || ddlItemType.SelectedValue.Trim() == "A" || ddlItemType.SelectedValue.Trim() == "P")
                {
                    ckStock.Checked = false;
                    ckStock.Enabled = false;
                }
                else
                {

                    // The stock box depends on a combined item only when the TradeVersions setting
                    // is "A". In that case the box's Enabled state is otherwise left untouched.
                    if (systemCenter == "A")
                    {

                        // The result is trimmed before the length test, so a whitespace-only
                        // answer from itemCombExists counts as no related item.
                        string itemno = new BDItemCombsplitBll().itemCombExists(txtItemNo.Text.Trim()).Trim();

                        if (itemno.Length > 0)  //附属非实物
                        {

                            // The related item's own type decides the outcome. Only when it is "4"
                            // is this item's stock box cleared and locked; any other type, or a
                            // missing row, changes nothing.
                            DataTable itemDT = _objItemInfoBll.GetItemInfoByItem(itemno);
                            if (itemDT.Rows.Count > 0)
                            {
                                string itemType = itemDT.Rows[0]["combine_sta"].ToString().Trim();
                                if (itemType == "4") //传入的主料自动转货,附属属性为非实物
                                {
                                    ckStock.Checked = false;
                                    ckStock.Enabled = false;
                                }
                            }

                        }
                    }
                    else
                    {
                        // Outside system "A" the stock box is unlocked here, though the supplier
                        // flag switch below may lock it again.
                        ckStock.Enabled = true;
                    }
                }
            }
            catch (Exception)
            { }
            // The supplier flag decides the label, whether txtCombRate is editable, and what the
            // stock box and add-supplier button allow. Flags C and F show the stored sup_rate and
            // unlock the rate box: C clears the stock box and F sets it. A and B show a zero rate.
            // Any other value, null included, shows the A label but leaves the stock box and
            // add-supplier button as they are.
            switch (dt.Rows[0]["item_sup_flag"].ToString().Trim())
            {
                case "A":
                    txtSupFlag.Text = "购销";//供应商代码标志类别
                    txtCombRate.Enabled = false;          //联营扣率
                    txtCombRate.Text = PubClass.FormatRate("0");
                    btn1AddSup.Enabled = true;
                    break;
                case "B":
                    txtSupFlag.Text = "代销";//供应商代码标志类别
                    txtCombRate.Enabled = false;          //联营扣率
                    txtCombRate.Text = PubClass.FormatRate("0");
                    // For flag B the stock box is checked and locked. The item_stock column read
                    // further down still overwrites Checked, while Enabled stays false.
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                    btn1AddSup.Enabled = false;
                    break;
                case "C":
                    txtSupFlag.Text = "联营";//供应商代码标志类别
                    txtCombRate.Text = PubClass.FormatRate(dt.Rows[0]["sup_rate"]);
                    txtCombRate.Enabled = true;          //联营扣率
                    lblCombRate.Text = "联营扣率：";
                    ckStock.Checked = false;
                    ckStock.Enabled = false;
                    btn1AddSup.Enabled = false;
                    break;
                case "F":
                    txtSupFlag.Text = "扣率代销";//供应商代码标志类别
                    txtCombRate.Text = PubClass.FormatRate(dt.Rows[0]["sup_rate"]);
                    txtCombRate.Enabled = true;          //联营扣率
                    lblCombRate.Text = "代销扣率：";
                    ckStock.Checked = true;
                    ckStock.Enabled = false;
                    btn1AddSup.Enabled = false;
                    break;
                default:
                    txtSupFlag.Text = "购销";//供应商代码标志类别
                    txtCombRate.Enabled = false;          //联营扣率
                    txtCombRate.Text = PubClass.FormatRate("0");
                    break;
            }
            // strSupTag keeps the label chosen above, for example 代销 for flag B, not the raw flag
            // letter.
            strSupTag = txtSupFlag.Text.Trim();             //记录供应商代码标志

            txtPoCycle.Text = dt.Rows[0]["po_cycle"].ToString().Trim();//订货周期
            // Values pass through the PubClass formatters, so the boxes show formatted text rather
            // than the raw column strings.
            txtVipAccNum.Text = PubClass.FormatNum(dt.Rows[0]["vip_acc_num"].ToString().Trim());//积分数量

            // The margin rate is (sale_price - price) / sale_price, rounded to four places before
            // formatting; for example, sale 100 and cost 60 give (100 - 60) / 100 = 0.4000. The
            // guard keeps a zero or negative sale price out of the decimal division, which would
            // throw on zero, and shows a zero rate instead.
            if (SIString.TryDec(dt.Rows[0]["sale_price"]) > 0)
            {
                txtMlRate.Text = PubClass.FormatRate(((SIString.TryDec(dt.Rows[0]["sale_price"]) - SIString.TryDec(dt.Rows[0]["price"])) / SIString.TryDec(dt.Rows[0]["sale_price"])).ToString("0.0000"));
            }
            else
            {
                txtMlRate.Text = PubClass.FormatRate("0.00");
            }
            // The margin is masked under the same first PriceRight digit that masks the purchase
            // price below. A Password-mode box does not render its Text, so the value is written
            // into the value attribute to keep the box filled but masked.
            if (!GVar.PriceRight.Substring(0, 1).Equals("1"))
            {
                txtMlRate.TextMode = TextBoxMode.Password;
                txtMlRate.Attributes.Add("value", txtMlRate.Text);
            }//无进价权限不能查看


            txtItemSize.Text = dt.Rows[0]["item_size"].ToString().Trim();

            txtProductArea.Text = dt.Rows[0]["product_area"].ToString().Trim();

            txtPurchaseSpec.Text = dt.Rows[0]["purchase_spec"].ToString().Trim();
            if (dt.Rows[0]["build_date"].ToString().Trim() == null)
            {
                txtBuildDate.Text = string.Empty;
            }
            else
            {
                txtBuildDate.Text = dt.Rows[0]["build_date"].ToString();
            }
            // When the newprod_tiem system setting is "1" and the item has no stored new-product
            // date, the build date text is reused, so txtBuildDate must be filled before this
            // point. Otherwise a stored date is shown as yyyy-MM-dd and a missing one as empty
            // text.
            if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1" && DBNull.Value.Equals(dt.Rows[0]["newprod_tiem"]))
            {
                txtNewProd.Text = txtBuildDate.Text;
            }
            else
            {
                txtNewProd.Text = DBNull.Value.Equals(dt.Rows[0]["newprod_tiem"])
                                ? string.Empty : Convert.ToDateTime(dt.Rows[0]["newprod_tiem"]).ToString("yyyy-MM-dd");
            }
            // The creator's name is looked up by operator ID through _sysOperatorBll, and the raw
            // ID goes into txtBuildNo.
            txtBuildMan.Text = _sysOperatorBll.GetOperatorName(dt.Rows[0]["new_oper_id"].ToString().Trim());
            txtBuildNo.Text = dt.Rows[0]["new_oper_id"].ToString().Trim();


            txtModiDate.Text = PubClass.FormatDate(dt.Rows[0]["modify_date"].ToString().Trim());
            // An empty last_modi_name leaves the modifier box blank.
            if (dt.Rows[0]["last_modi_name"].ToString().Trim() != "")
            {
                txtModiOper.Text = dt.Rows[0]["last_modi_name"].ToString().Trim();
            }
            else
            {
                txtModiOper.Text = "";
            }
            txtProductArea.Text = dt.Rows[0]["product_area"].ToString().Trim();

            // The same main supplier code fills both this lookup control and hidSupNo below.
            txtSupNo.objNo.Text = dt.Rows[0]["main_supcust"].ToString().Trim();
            txtSupNo.objName.Text = dt.Rows[0]["supcust_name"].ToString().Trim();
            // Tax rates pass through FormatRate like the rate boxes above.
            txtPurchaseTax.Text = PubClass.FormatRate(dt.Rows[0]["purchase_tax"].ToString()); //进项税率
            txtSaleTax.Text = PubClass.FormatRate(dt.Rows[0]["sale_tax"].ToString()); //销项税率

            //供应商统计/销量及联系人 搜索按钮用到
            hidSupNo.Text = dt.Rows[0]["main_supcust"].ToString().Trim();

            // GVar.PriceRight is read as a string of flag digits, with "1" meaning the value is
            // shown. Position 0 covers the purchase price and margin, 2 the sale and minimum sale
            // price, 3 the nine base prices, 4 the five VIP prices and 5 the scheme price;
            // position 1 is not read here. The string needs at least six characters for these
            // Substring calls.
            if (GVar.PriceRight.Substring(0, 1).Equals("1"))
            {
                txtPrice.Text = PubClass.FormatPrice(dt.Rows[0]["price"].ToString().Trim());//供应商进价
            }
            else
            {
                txtPrice.TextMode = TextBoxMode.Password;
                txtPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["price"].ToString().Trim()));//供应商进价
            }
            if (GVar.PriceRight.Substring(2, 1).Equals("1"))
            {
                txtSalePrice.Text = PubClass.FormatPrice(dt.Rows[0]["sale_price"].ToString().Trim()); //零售价
            }
            else
            {
                txtSalePrice.TextMode = TextBoxMode.Password;
                txtSalePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["sale_price"].ToString().Trim())); //零售价
            }
            // The tag price is shown without any PriceRight check.
            txtTags_Price.Text = PubClass.FormatPrice(dt.Rows[0]["tags_price"].ToString().Trim());                    //吊牌价

            // With digit 3 off, every base price box from base_price to base_price8 switches to
            // Password mode with its value in the attribute, matching the visible branch field for
            // field.
            if (GVar.PriceRight.Substring(3, 1).Equals("1"))
            {
                txtBasePrice.Text = PubClass.FormatPrice(dt.Rows[0]["base_price"].ToString().Trim());//底价
                txtBasePrice1.Text = PubClass.FormatPrice(dt.Rows[0]["base_price1"].ToString().Trim());
                txtBasePrice2.Text = PubClass.FormatPrice(dt.Rows[0]["base_price2"].ToString().Trim());
                txtBasePrice3.Text = PubClass.FormatPrice(dt.Rows[0]["base_price3"].ToString().Trim());
                txtBasePrice4.Text = PubClass.FormatPrice(dt.Rows[0]["base_price4"].ToString().Trim());
                txtBasePrice5.Text = PubClass.FormatPrice(dt.Rows[0]["base_price5"].ToString().Trim());
                txtBasePrice6.Text = PubClass.FormatPrice(dt.Rows[0]["base_price6"].ToString().Trim());
                txtBasePrice7.Text = PubClass.FormatPrice(dt.Rows[0]["base_price7"].ToString().Trim());
                txtBasePrice8.Text = PubClass.FormatPrice(dt.Rows[0]["base_price8"].ToString().Trim());
            }
            else
            {
                txtBasePrice.TextMode = TextBoxMode.Password;
                txtBasePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price"].ToString().Trim()));//底价
                txtBasePrice1.TextMode = TextBoxMode.Password;
                txtBasePrice1.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price1"].ToString().Trim()));
                txtBasePrice2.TextMode = TextBoxMode.Password;
                txtBasePrice2.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price2"].ToString().Trim()));
                txtBasePrice3.TextMode = TextBoxMode.Password;
                txtBasePrice3.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price3"].ToString().Trim()));
                txtBasePrice4.TextMode = TextBoxMode.Password;
                txtBasePrice4.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price4"].ToString().Trim()));
                txtBasePrice5.TextMode = TextBoxMode.Password;
                txtBasePrice5.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price5"].ToString().Trim()));
                txtBasePrice6.TextMode = TextBoxMode.Password;
                txtBasePrice6.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price6"].ToString().Trim()));
                txtBasePrice7.TextMode = TextBoxMode.Password;
                txtBasePrice7.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price7"].ToString().Trim()));
                txtBasePrice8.TextMode = TextBoxMode.Password;
                txtBasePrice8.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["base_price8"].ToString().Trim()));
            }
            // Digit 4 controls all five VIP prices together. The masked branch trims the column
            // text before formatting; the visible branch does not.
            if (GVar.PriceRight.Substring(4, 1).Equals("1"))
            {
                txtVipPrice.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price"].ToString());//VIP价
                txtVipPrice2.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price2"].ToString());//VIP价
                txtVipPrice3.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price3"].ToString());//VIP价
                txtVipPrice4.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price4"].ToString());//VIP价
                txtVipPrice5.Text = PubClass.FormatPrice(dt.Rows[0]["vip_price5"].ToString());//VIP价
            }
            else
            {
                txtVipPrice.TextMode = TextBoxMode.Password;
                txtVipPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price"].ToString().Trim()));              //VIP价
                txtVipPrice2.TextMode = TextBoxMode.Password;
                txtVipPrice2.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price2"].ToString().Trim()));              //VIP价
                txtVipPrice3.TextMode = TextBoxMode.Password;
                txtVipPrice3.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price3"].ToString().Trim()));              //VIP价
                txtVipPrice4.TextMode = TextBoxMode.Password;
                txtVipPrice4.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price4"].ToString().Trim()));              //VIP价
                txtVipPrice5.TextMode = TextBoxMode.Password;
                txtVipPrice5.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["vip_price5"].ToString().Trim()));              //VIP价
            }

            if (GVar.PriceRight.Substring(5, 1).Equals("1"))
            {
                txtSchemePrice.Text = PubClass.FormatPrice(dt.Rows[0]["scheme_price"].ToString());//配方价
            }
            else
            {
                txtSchemePrice.TextMode = TextBoxMode.Password;
                txtSchemePrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["scheme_price"].ToString().Trim()));              //配方价
            }

            // The minimum sale price shares digit 2 with the retail price, so both are shown or
            // masked together.
            if (GVar.PriceRight.Substring(2, 1).Equals("1"))
            {
                txtSaleMinPrice.Text = PubClass.FormatPrice(dt.Rows[0]["sale_min_price"].ToString());//最低售价
            }
            else
            {
                txtSaleMinPrice.TextMode = TextBoxMode.Password;
                txtSaleMinPrice.Attributes.Add("value", PubClass.FormatPrice(dt.Rows[0]["sale_min_price"].ToString().Trim()));
            }

            // Each flag column below checks its box only for the exact text "1"; any other value,
            // empty or null, leaves it unchecked.
            if (dt.Rows[0]["branch_price"].ToString().Trim() == "1")
            {
                ckBranchPrice.Checked = true;
            }
            else
            {
                ckBranchPrice.Checked = false;
            }
            if (dt.Rows[0]["change_price"].ToString().Trim() == "1")
            {
                ckChangePrice.Checked = true;
            }
            else
            {
                ckChangePrice.Checked = false;
            }

            if (dt.Rows[0]["try_flag"].ToString().Trim() == "1")
            {
                ckTryflag.Checked = true;
            }
            else
            {
                ckTryflag.Checked = false;
            }


            // The stored sale_flag is set directly as the selected value, so it relies on
            // ddlSaleFlag holding a matching item.
            ddlSaleFlag.SelectedValue = dt.Rows[0]["sale_flag"].ToString().Trim();

            if (dt.Rows[0]["en_gift"].ToString().Trim() == "1")
            {
                ckPresentPrice.Checked = true;
            }
            else
            {
                ckPresentPrice.Checked = false;
            }
            txtItemSupcust.Text = dt.Rows[0]["item_supcust"].ToString().Trim();//供应商专用货号
            txtItemRemark.Text = dt.Rows[0]["memo"].ToString().Trim();//备注
            // This is the last write to ckStock.Checked, so item_stock decides the tick regardless
            // of what the item type and supplier flag set above. Only the Enabled state from those
            // steps survives.
            if (dt.Rows[0]["item_stock"].ToString().Trim() == "1")
            {
                ckStock.Checked = true;
            }
            else
            {
                ckStock.Checked = false;
            }



            if (dt.Rows[0]["en_dis"].ToString().Trim() == "1")
            {
                ckDiscount.Checked = true;
            }
            else
            {
                ckDiscount.Checked = false;
            }
            if (dt.Rows[0]["vip_acc_flag"].ToString().Trim() == "1")
            {
                ckPoint.Checked = true;
            }
            else
            {
                ckPoint.Checked = false;
            }

            // Unlike the other flags, an empty promote_flag, a database null included, counts as
            // on. Only a stored value other than "1" clears the box.
            if (string.IsNullOrEmpty(dt.Rows[0]["promote_flag"].ToString()) || dt.Rows[0]["promote_flag"].ToString().Trim() == "1")
            {
                ckPromoteflag.Checked = true;
            }
            else
            {
                ckPromoteflag.Checked = false;
            }



            ddlListDpfmType.SelectedValue = dt.Rows[0]["dpfm_type"].ToString().Trim();

            txtRate.Text = PubClass.FormatRate(dt.Rows[0]["return_rate"].ToString());
            // The stored picture text is handed to the upload control's SetImage as is.
            this.upLoadImg.SetImage(dt.Rows[0]["item_picture"].ToString());

            // The unit is matched against the drop-down's display text, not its values. A unit not
            // in the list leaves the current selection unchanged.
            string unit_no = dt.Rows[0]["unit_no"].ToString().Trim();
            if (!string.IsNullOrEmpty(unit_no))
            {
                if (ddlUnitNo.Items.FindByText(unit_no) != null)
                {
                    // ClearSelection comes first because a DropDownList allows only one selected
                    // item, and marking a second item Selected without clearing raises an error
                    // when the page renders.
                    ddlUnitNo.ClearSelection();
                    ddlUnitNo.Items.FindByText(unit_no).Selected = true;
                }
            }


            // The fifteen product code columns are read up front, and each is resolved below
            // against the base code table under its own type code.
            string proCode1 = dt.Rows[0]["pro_code1"].ToString().Trim();
            string proCode2 = dt.Rows[0]["pro_code2"].ToString().Trim();
            string proCode3 = dt.Rows[0]["pro_code3"].ToString().Trim();
            string proCode4 = dt.Rows[0]["pro_code4"].ToString().Trim();
            string proCode5 = dt.Rows[0]["pro_code5"].ToString().Trim();
            string proCode6 = dt.Rows[0]["pro_code6"].ToString().Trim();
            string proCode7 = dt.Rows[0]["pro_code7"].ToString().Trim();
            string proCode8 = dt.Rows[0]["pro_code8"].ToString().Trim();
            string proCode9 = dt.Rows[0]["pro_code9"].ToString().Trim();
            string proCode10 = dt.Rows[0]["pro_code10"].ToString().Trim();
            string proCode11 = dt.Rows[0]["pro_code11"].ToString().Trim();
            string proCode12 = dt.Rows[0]["pro_code12"].ToString().Trim();
            string proCode13 = dt.Rows[0]["pro_code13"].ToString().Trim();
            string proCode14 = dt.Rows[0]["pro_code14"].ToString().Trim();
            string proCode15 = dt.Rows[0]["pro_code15"].ToString().Trim();


            // One BDBaseCodeBll instance serves all fifteen lookups.
            BDBaseCodeBll proCodebll = new BDBaseCodeBll();

            // Each block follows the same pattern. A blank code is skipped and its lookup control
            // left as it was. A code found under its type fills both number and name, the name
            // taken from code_name. A code not found fills only the number, and the name box keeps
            // whatever it already held.
            if (!string.IsNullOrEmpty(proCode1))
            {
                // Codes 1 to 9 use types "S1" to "S9". Codes 10 to 15 use "SM", "SF", "SG", "SH",
                // "SN" and "SJ" in that order, so a new or moved code field must keep its own type
                // string.
                DataTable dtPro1 = proCodebll.SelectByTypeNoAndCodeId("S1", proCode1); //款式类别表编号
                if (dtPro1.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode1))
                    {
                        txtProCode1.objNo.Text = proCode1;
                        txtProCode1.objName.Text = dtPro1.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode1))
                    {
                        txtProCode1.objNo.Text = proCode1;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode2))
            {
                DataTable dtPro2 = proCodebll.SelectByTypeNoAndCodeId("S2", proCode2); //流行标志表编号
                if (dtPro2.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode2))
                    {
                        txtProCode2.objNo.Text = proCode2;
                        txtProCode2.objName.Text = dtPro2.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode2))
                    {
                        txtProCode2.objNo.Text = proCode2;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode3))
            {
                DataTable dtPro3 = proCodebll.SelectByTypeNoAndCodeId("S3", proCode3); //波段类别表编号
                if (dtPro3.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode3))
                    {
                        txtProCode3.objNo.Text = proCode3;
                        txtProCode3.objName.Text = dtPro3.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode3))
                    {
                        txtProCode3.objNo.Text = proCode3;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode4))
            {
                DataTable dtPro4 = proCodebll.SelectByTypeNoAndCodeId("S4", proCode4); //带货类型表编号
                if (dtPro4.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode4))
                    {
                        txtProCode4.objNo.Text = proCode4;
                        txtProCode4.objName.Text = dtPro4.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode4))
                    {
                        txtProCode4.objNo.Text = proCode4;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode5))
            {
                DataTable dtPro5 = proCodebll.SelectByTypeNoAndCodeId("S5", proCode5); //重点推介类型表编号
                if (dtPro5.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode5))
                    {
                        txtProCode5.objNo.Text = proCode5;
                        txtProCode5.objName.Text = dtPro5.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode5))
                    {
                        txtProCode5.objNo.Text = proCode5;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode6))
            {
                DataTable dtPro6 = proCodebll.SelectByTypeNoAndCodeId("S6", proCode6); //款式编号表编号
                if (dtPro6.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode6))
                    {
                        txtProCode6.objNo.Text = proCode6;
                        txtProCode6.objName.Text = dtPro6.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode6))
                    {
                        txtProCode6.objNo.Text = proCode6;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode7))
            {
                DataTable dtPro7 = proCodebll.SelectByTypeNoAndCodeId("S7", proCode7); //面料类别表编号
                if (dtPro7.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode7))
                    {
                        txtProCode7.objNo.Text = proCode7;
                        txtProCode7.objName.Text = dtPro7.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode7))
                    {
                        txtProCode7.objNo.Text = proCode7;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode8))
            {
                DataTable dtPro8 = proCodebll.SelectByTypeNoAndCodeId("S8", proCode8); //适应身高表编号
                if (dtPro8.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode8))
                    {
                        txtProCode8.objNo.Text = proCode8;
                        txtProCode8.objName.Text = dtPro8.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode8))
                    {
                        txtProCode8.objNo.Text = proCode8;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode9))
            {
                DataTable dtPro9 = proCodebll.SelectByTypeNoAndCodeId("S9", proCode9); //吊牌类型表编号
                if (dtPro9.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode9))
                    {
                        txtProCode9.objNo.Text = proCode9;
                        txtProCode9.objName.Text = dtPro9.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode9))
                    {
                        txtProCode9.objNo.Text = proCode9;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode10))
            {
                // Code 10 is the first to use a letter type, "SM"; SF, SG, SH, SN and SJ follow
                // for codes 11 to 15.
                DataTable dtPro10 = proCodebll.SelectByTypeNoAndCodeId("SM", proCode10); //自定义10编号
                if (dtPro10.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode10))
                    {
                        txtProCode10.objNo.Text = proCode10;
                        txtProCode10.objName.Text = dtPro10.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode10))
                    {
                        txtProCode10.objNo.Text = proCode10;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode11))
            {
                DataTable dtPro11 = proCodebll.SelectByTypeNoAndCodeId("SF", proCode11); //自定义11编号
                if (dtPro11.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode11))
                    {
                        txtProCode11.objNo.Text = proCode11;
                        txtProCode11.objName.Text = dtPro11.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode11))
                    {
                        txtProCode11.objNo.Text = proCode11;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode12))
            {
                DataTable dtPro12 = proCodebll.SelectByTypeNoAndCodeId("SG", proCode12); //自定义12编号
                if (dtPro12.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode12))
                    {
                        txtProCode12.objNo.Text = proCode12;
                        txtProCode12.objName.Text = dtPro12.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode12))
                    {
                        txtProCode12.objNo.Text = proCode12;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode13))
            {
                DataTable dtPro13 = proCodebll.SelectByTypeNoAndCodeId("SH", proCode13); //自定义13编号
                if (dtPro13.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode13))
                    {
                        txtProCode13.objNo.Text = proCode13;
                        txtProCode13.objName.Text = dtPro13.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode13))
                    {
                        txtProCode13.objNo.Text = proCode13;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode14))
            {
                DataTable dtPro14 = proCodebll.SelectByTypeNoAndCodeId("SN", proCode14); //自定义14编号
                if (dtPro14.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode14))
                    {
                        txtProCode14.objNo.Text = proCode14;
                        txtProCode14.objName.Text = dtPro14.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode14))
                    {
                        txtProCode14.objNo.Text = proCode14;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proCode15))
            {
                DataTable dtPro15 = proCodebll.SelectByTypeNoAndCodeId("SJ", proCode15); //自定义15编号
                if (dtPro15.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(proCode15))
                    {
                        txtProCode15.objNo.Text = proCode15;
                        txtProCode15.objName.Text = dtPro15.Rows[0]["code_name"].ToString().Trim();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(proCode15))
                    {
                        txtProCode15.objNo.Text = proCode15;
                    }
                }
            }



            // An empty code_order selects rule "0".
            ddlSubCodeRule.SelectedValue = string.IsNullOrEmpty(dt.Rows[0]["code_order"].ToString().Trim()) ? "0" : dt.Rows[0]["code_order"].ToString().Trim();
            // The colour and size button is disabled when the code rule is "3" or the item type is
            // "1", and enabled otherwise. The same test runs again after the lists are bound.
            btnColorSize.Enabled = string.Equals(ddlSubCodeRule.SelectedValue, "3") || string.Equals(ddlItemType.SelectedValue, "1") ? false : true;//款式主码为特殊商品编码规则,并且不是时间单,按钮可用

            // The year box takes the column as is. Season and price property below are set only
            // when the row holds non-blank text; otherwise those drop-downs keep their current
            // selection.
            txtYear.Text = dt.Rows[0]["year_no"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["season_no"].ToString()))
            {
                ddlSeason.SelectedValue = dt.Rows[0]["season_no"].ToString().Trim();
            }

            txtSafeStandard.Text = dt.Rows[0]["safe_standard"].ToString().Trim();

            txtExecStandard.Text = dt.Rows[0]["exec_standard"].ToString().Trim();

            txtItemLevel.Text = dt.Rows[0]["item_level"].ToString().Trim();

            txtItemModel.Text = dt.Rows[0]["model"].ToString().Trim();

            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["price_property"].ToString()))
            {
                ddlPriceProperty.SelectedValue = dt.Rows[0]["price_property"].ToString().Trim();
            }

            // The related lists are loaded by the item number now in txtItemNo, not by the method
            // argument.
            BindSupList(txtItemNo.Text.Trim());

            BindFabricList(txtItemNo.Text.Trim());

            BindLiningList(txtItemNo.Text.Trim());

            // dtSupStar is taken right after BindSupList, so it holds gvSupList's data source as
            // that call leaves it. Moving this line before the call would capture the earlier
            // source.
            dtSupStar = gvSupList.DtSource; //赋值供应商明细内存

            BindBranchList(txtItemNo.Text.Trim());

            BindBarcodeList(txtItemNo.Text.Trim());

            // For a loaded item, cbxAdd is unchecked and locked.
            cbxAdd.Enabled = false;
            btnColorSize.Enabled = string.Equals(ddlSubCodeRule.SelectedValue, "3") || string.Equals(ddlItemType.SelectedValue, "1") ? false : true;//款式主码为特殊商品编码规则,并且不是时间单,按钮可用
            cbxAdd.Checked = false;

            // Only a result of "1" from TryStr, called with "0" as its second argument, checks the
            // VIP points ratio box.
            if (SIString.TryStr(dt.Rows[0]["vip_mark_percentage"], "0") == "1")//VIP积分比例
            {
                ckVipMarkPercentageCompute.Checked = true;
            }
            else
            {
                ckVipMarkPercentageCompute.Checked = false;
            }

            #region 修改页面时商品年龄
            // A blank age_id leaves the age group drop-down as it was; any other value is selected
            // directly.
            string ageId = dt.Rows[0]["age_id"].ToString().Trim();
            if (ageId.Length > 0)
            {
                ddlAgeGroup.SelectedValue = ageId;
            }

            #endregion
        }

    }
}
