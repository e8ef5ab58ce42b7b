/*
 * Part of the item-entry page's code-behind. It builds item numbers, recomputes barcode check
 * digits and handles the page's toolbar, navigation and supplier-grid edits. GenItemNo turns a
 * slash-separated rule, plus an optional extended system setting, into a FuncArgCollection and
 * asks _objItemInfoBll.GetItemNo for the number. The copy and insert handlers switch the form into
 * new-item mode, with demo-mode limits, and send the parent dialog title and subcode reset to the
 * browser as registered script. btnUpDown_Click moves through the item list cached in Session
 * using the hidden field hidItem. gvSupList_CellEdit checks and fills a supplier row as it is
 * edited.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using System.Runtime.Serialization.Json;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
using EVMETOR.ISHOP4.MODEL.Common;
using Microsoft.Reporting.WebForms;
using EVMETOR.ISHOP4.DAL;
using System.Linq;

public partial class ProCode_Bas_BasItemImput : BasePage
    {

        /// <summary>
        /// Returns false only when an input the rule needs is empty or GetItemNo fails, after
        /// alerting and focusing the field. It returns true when the rule has fewer than five parts
        /// or a non-positive total length, leaving txtItemNo untouched, and also when a number was
        /// written.
        /// </summary>
        private bool GenItemNo(string rule)
        {
            // The rule's first part picks the layout ("cls" or "gd"). The other parts are lengths
            // or a fixed prefix, read by position in the branches below.
            string[] vals = rule.Split(new char[] { '/' });
            if(vals.Length<5)
            {
                return true;
            }

            FuncArgCollection args = new FuncArgCollection();
            // The extended setting is used only if it contains '#'. The part before '#' gives
            // segment lengths and the part after gives segment Ids. Without '#', args hold only
            // what the rule branch adds.
            string val = PubClass.GetSystemValue("bi_auto_itemno_set_ex");
            if (val.IndexOf("#") > -1)
            {
                string[] newcode = val.Split(new char[] { '#' });
                string[] back = newcode[0].Split(new char[] { '/' });
                string[] sub = newcode[1].Split(new char[] { '/' });
                // Back lengths are read by position: year, season, age group, price property, then
                // an optional brand length and an optional build-date flag. A length that TryInt
                // turns into 0 or less skips that segment and does not require its input.
                if (back.Length >= 4)
                {
                    int bit = SIString.TryInt(back[0]);
                    if (bit > 0)
                    {
                        // val is reused here, so the system setting read above is no longer needed
                        // once its parts are split.
                        val = txtYear.Text.Trim();
                        if (val.Length == 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按年份自动生成，请输入年份！');rebindSubcodeEventsHandle();</script>", false);
                            txtYear.Focus();
                            return false;
                        }
                        // Only the year (and later the supplier) goes through SubRight; the other
                        // segments use SubLeft with their length.
                        args["year_no"].SubRight(val, bit);
                    }
                    bit = SIString.TryInt(back[1]);
                    if (bit > 0)
                    {
                        val = ddlSeason.SelectedValue.Trim();
                        if (val.Length == 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按季节自动生成，请选择季节！');rebindSubcodeEventsHandle();</script>", false);
                            ddlSeason.Focus();
                            return false;
                        }
                        args["season_no"].SubLeft(val, bit);
                    }
                    bit = SIString.TryInt(back[2]);
                    if (bit > 0)
                    {
                        val = ddlAgeGroup.SelectedValue.Trim();
                        if (val.Length == 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按年龄段自动生成，请选择年龄段！');rebindSubcodeEventsHandle();</script>", false);
                            ddlAgeGroup.Focus();
                            return false;
                        }
                        args["age_group"].SubLeft(val, bit);
                    }
                    bit = SIString.TryInt(back[3]);
                    if (bit > 0)
                    {
                        val = ddlPriceProperty.SelectedValue.Trim();
                        if (val.Length == 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按价格特性自动生成，请选择价格特性！');rebindSubcodeEventsHandle();</script>", false);
                            ddlPriceProperty.Focus();
                            return false;
                        }
                        args["price_fea"].SubLeft(val, bit);
                    }
                    // Reset to 0 because the brand length is optional, so a four-value back part
                    // must not reuse the price-property length.
                    bit = 0;
                    if (back.Length >= 5)
                    {
                        bit = SIString.TryInt(back[4]);
                    }
                    if (bit > 0)
                    {
                        val = txtBranch.objNo.Text.Trim();
                        if (val.Length == 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按品牌自动生成，请选择品牌！');rebindSubcodeEventsHandle();</script>", false);
                            txtBranch.objNo.Focus();
                            return false;
                        }
                        args["brand_no"].SubLeft(val, bit);
                    }
                    bit = 0;
                    // The build date is added only when the sixth back value is exactly "1", as
                    // today's date in eight-digit yyyyMMdd form.
                    if (back.Length >= 6 && back[5] == "1")
                    {
                        args["build_date"].Value = DateTime.Today.ToString("yyyyMMdd");
                    }
                }

                // At least six Ids are needed. fixed_no and cls_no both take sub[0]; the "cls"
                // branch fills cls_no and the "gd" branch fills fixed_no, so whichever one is used
                // gets that Id.
                if(sub.Length >= 6)
                {
                    args["fixed_no"].Id = SIString.TryInt(sub[0]);
                    args["cls_no"].Id = SIString.TryInt(sub[0]);
                    args["sup_no"].Id = SIString.TryInt(sub[1]);
                    args["year_no"].Id = SIString.TryInt(sub[2]);
                    args["season_no"].Id = SIString.TryInt(sub[3]);
                    args["age_group"].Id = SIString.TryInt(sub[4]);
                    args["price_fea"].Id = SIString.TryInt(sub[5]);
                    if (sub.Length >= 7)
                    {
                        args["brand_no"].Id = SIString.TryInt(sub[6]);
                    }
                    // The list is sorted only after every Id is assigned, so the optional brand
                    // and build-date Ids take part in the sort.
                    if (sub.Length >= 8)
                    {
                        args["build_date"].Id = SIString.TryInt(sub[7]);
                    }
                    ((List<FuncArg>)args).Sort();
                }
            }

            // "cls" layout: vals[1] is the class-prefix length, vals[3] the step, vals[4] the
            // total length and vals[5] an optional supplier length; vals[2] is not read here.
            // Example: "cls/2/0/1/8/3" gives class length 2, step 1, total 8 and supplier length
            // 3.
            if (vals[0] == "cls")
            {
                int bit = SIString.TryInt(vals[4]);
                // A total length of 0 or less turns generation off, and the method still reports
                // success.
                if (bit <= 0) return true;
                args["total_len"].Value = bit.ToString();

                bit = SIString.TryInt(vals[3]);
                // A missing or non-positive step falls back to 1.
                if (bit <= 0)
                {
                    bit = 1;
                }
                args["step"].Value = bit.ToString();

                bit = SIString.TryInt(vals[1]);
                if (bit > 0)
                {
                    val = txtItemCls.objNo.Text.Trim();
                    if (val.Length == 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按类别自动生成，请选择类别！');rebindSubcodeEventsHandle();</script>", false);
                        txtItemCls.objNo.Focus();
                        return false;
                    }
                    args["cls_no"].SubLeft(val, bit);
                }

                // The supplier part is optional, so a five-part "cls" rule never asks for a
                // supplier.
                bit = vals.Length > 5 ? SIString.TryInt(vals[5]) : 0;
                if (bit > 0)
                {
                    val = txtSupNo.objNo.Text.Trim();
                    if (val.Length == 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按供应商自动生成，请选择供应商！');rebindSubcodeEventsHandle();</script>", false);
                        txtSupNo.objNo.Focus();
                        return false;
                    }
                    args["sup_no"].SubRight(val, bit);
                }
            }
            else if (vals[0] == "gd")
            {
                // "gd" layout: vals[1] is a fixed prefix, vals[2] the step, vals[3] the total
                // length and vals[4] the supplier length. vals[4] always exists because shorter
                // rules returned earlier. Example: "gd/AB C/1/6/2" gives prefix "ABC", step 1,
                // total 6, and a supplier segment of length 2 through SubRight.
                int bit = SIString.TryInt(vals[3]);
                if (bit <= 0) return true;
                args["total_len"].Value = bit.ToString();
                bit = SIString.TryInt(vals[2]);
                if (bit <= 0)
                {
                    bit = 1;
                }
                args["step"].Value = bit.ToString();
                // Spaces are removed anywhere in the prefix, not only trimmed at the ends.
                args["fixed_no"].Value = vals[1].Replace(" ", string.Empty);
                bit = SIString.TryInt(vals[4]);
                if (bit > 0)
                {
                    val = txtSupNo.objNo.Text.Trim();
                    if (val.Length == 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按供应商为前缀后几位自动生成，请选择供应商！');rebindSubcodeEventsHandle();</script>", false);
                        txtSupNo.objNo.Focus();
                        return false;
                    }
                    args["sup_no"].SubRight(val, bit);
                }
            }

            // Also reached when the rule's first part is neither "cls" nor "gd"; GetItemNo then
            // gets only the arguments from the extended setting.
            FuncResult fr = _objItemInfoBll.GetItemNo(args);
            if (!fr.Success)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", string.Format("<script>alert('{0}');rebindSubcodeEventsHandle();</script>", fr.Message), false);
                txtItemNo.Focus();
                return false;
            }
            // The generated number replaces whatever was typed in txtItemNo.
            this.txtItemNo.Text = fr.Value.ToString();
           
            return true;
        }

        /// <summary>
        /// 获取PLU,为13位或者8位商品编码重新计算校验位
        /// </summary>
        /// <returns></returns>
        public string GetPLU(string itemno)
        {
            // Only 8- and 13-character inputs are recalculated; any other length is returned as
            // given.
            int len = itemno.Length;
            string str = itemno;
            switch (len)
            {
                case 8:
                case 13:

                    try
                    {
                        // Used only as a numeric check. If it throws, the catch block returns the
                        // input unchanged.
                        Convert.ToInt64(itemno);

                        //先判断是8位还是13位
                        if (len > 8)
                        {
                            // The existing last character is dropped; the check digit is rebuilt
                            // from the first 12 or 7 digits.
                            len = 12;
                        }
                        else
                        {
                            len = 7;
                        }

                        //利用前12位或7位，通过计算，得到校验位
                        itemno = itemno.Substring(0, len);

                        //乘3的位数和
                        int sum1 = 0;
                        //其余位数和
                        int sum2 = 0;
                        //最终的校验位
                        int LastNum = 0;

                        //为7位数的时候，计算
                        if (len == 7)
                        {
                            // For seven digits, positions 0, 2, 4 and 6 are weighted by 3 and
                            // positions 1, 3 and 5 by 1. Example: 9638507 gives 3*(9+3+5+7)=72
                            // plus 6+8+0=14, total 86, so the check digit is 4 and the result is
                            // 96385074.
                            sum1 = sum1 + (3 * int.Parse(itemno.Substring(0, 1)));
                            for (int i = 1; i <= 3; i++)
                            {
                                sum1 = sum1 + (3 * int.Parse(itemno.Substring((2 * i), 1)));
                                sum2 = sum2 + (int.Parse(itemno.Substring(2 * i - 1, 1)));
                            }
                        }
                        else
                        {
                            // For twelve digits, odd positions 1 to 11 are weighted by 3 and even
                            // positions 0 to 10 by 1. Example: 123456789012 gives 3*22=66 plus 26,
                            // total 92, so the check digit is 8 and the result is 1234567890128.
                            for (int i = 1; i <= 6; i++)
                            {
                                sum1 = sum1 + (3 * int.Parse(itemno.Substring(2 * i - 1, 1)));
                                sum2 = sum2 + (int.Parse(itemno.Substring(2 * i - 2, 1)));
                            }
                        }

                        LastNum = sum1 + sum2;

                        // Takes the last decimal digit of the weighted sum and subtracts it from
                        // 10. A sum ending in 0 gives 10, which the next branch writes as "0".
                        LastNum = 10 - int.Parse(LastNum.ToString().Substring(LastNum.ToString().Length - 1, 1));

                        //得到的校驗位::用10結尾的數字減已知數
                        if (LastNum == 10)
                        {
                            itemno = itemno + "0";
                        }
                        else
                        {
                            itemno = itemno + LastNum.ToString();
                        }
                        str = itemno;
                        break;
                    }
                    catch
                    {
                        str = itemno;
                        break;
                    }
               
            }

            return str;
        }

        /// <summary>
        /// Turns the current item into the template for a new one. The item number is cleared, and
        /// the size group is kept or dropped according to the copysize_set setting.
        /// </summary>
        protected void btnCopy_Click(object sender, EventArgs e)
        {
            ddlSubCodeRule.Enabled = true;

            // In demo mode the install date comes from GVar.SysNewDate only when it is longer than
            // 9 characters; otherwise today is used. The copy still goes ahead in this request
            // even when the buttons are disabled.
            if (GVar.IsDemo)
            {
                #region 该功能只用于SISS演示版
                DateTime tInstallDateTime = DateTime.Now.Date;
                if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
                {
                    string tDate = GVar.SysNewDate;
                    tInstallDateTime = DateTime.Parse(tDate);
                }
                // TimeSpan.Days counts whole days only, so 10 days and 23 hours still counts as 10
                // and passes the "> 10" test.
                int iInstallDays = (System.DateTime.Now - tInstallDateTime).Days;
                if (iInstallDays > 10)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "popscript", "<script>alert('演示版状态下：安装超过10天不能新增商品！');</script>", false);
                    btnSave.Enabled = false;
                    btnInsert.Enabled = false;
                    btnCopy.Enabled = false;
                }
                else
                {
                    System.Data.DataTable dtPack;
                    dtPack = _objItemInfoBll.Select();

                    if (dtPack != null)
                    {
                        // Besides the day limit, 100 or more rows from _objItemInfoBll.Select()
                        // also block further adding.
                        if (dtPack.Rows.Count >= 100)
                        {
                            btnSave.Enabled = false;
                            btnInsert.Enabled = false;
                            btnCopy.Enabled = false;
                        }
                    }
                }
                #endregion
            }

            bool clearSizeGroup = false;
            // Unless copysize_set is "1", the size group is cleared on the server here and also on
            // the client through the flag passed below.
            if (!string.Equals(PubClass.GetSystemValue("copysize_set"), "1"))
            {
                clearSizeGroup = true;

                hidSizeGroupId.Value = string.Empty;
            }

            RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
            // txtItemNo is cleared after CopyAdd, so the form always ends with an empty, editable
            // item number whatever CopyAdd put there.
            CopyAdd(false);
            txtItemNo.Enabled = true;
            txtItemNo.Text = "";
            txtItemNo.Focus();
            // hidBtnState is emptied together with the item-number reset.
            hidBtnState.Value = "";

            txtItemNo.Focus();

            // Searches the parent document from MasterModalDiv5 down to 1 and retitles only the
            // first dialog title found to "新增商品". clearCurrentSubcodes gets the flag as a
            // JavaScript literal, because ToLowerInvariant turns "True" into "true".
            RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新增商品';break;}} clearCurrentSubcodes({clearSizeGroupId: " + clearSizeGroup.ToString().ToLowerInvariant() + "});", this.Page);
        }

        /// <summary>
        /// Starts a new item. With cbxAdd2 checked and an item number present, the form is filled
        /// from that item and copied; otherwise NewToControl is used.
        /// </summary>
        protected void btnInsert_Click(object sender, EventArgs e)
        {
            ddlSubCodeRule.Enabled = true;

            RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);

            hidBtnState.Value = "";
            // Clearing hidItem leaves btnUpDown_Click with no current item, so it returns early
            // until an item is selected again.
            hidItem.Value = "";
            if (cbxAdd2.Checked == true && txtItemNo.Text.Trim() != "")
            {
                setOrderMessage(txtItemNo.Text.Trim());
                CopyAdd(true);
            }
            else
            {
                NewToControl();
            }


            // The same demo limits as btnCopy_Click apply, but here pnlData is also disabled and
            // no alert is shown.
            if (GVar.IsDemo)
            {
                #region 该功能只用于SISS演示版
                DateTime tInstallDateTime = DateTime.Now.Date;
                if (!string.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
                {
                    string tDate = GVar.SysNewDate;
                    tInstallDateTime = DateTime.Parse(tDate);
                }
                int iInstallDays = (System.DateTime.Now - tInstallDateTime).Days;
                if (iInstallDays > 10)
                {
                    btnSave.Enabled = false;
                    btnInsert.Enabled = false;
                    btnCopy.Enabled = false;
                    pnlData.Enabled = false;
                }
                else
                {
                    System.Data.DataTable dtPack;
                    dtPack = _objItemInfoBll.Select();
                    if (dtPack != null)
                    {
                        if (dtPack.Rows.Count >= 100)
                        {
                            btnSave.Enabled = false;
                            btnInsert.Enabled = false;
                            btnCopy.Enabled = false;
                            pnlData.Enabled = false;
                        }
                    }
                }
                #endregion
            }

            txtItemNo.Enabled = true;
            txtItemNo.Text = "";
            txtItemNo.Focus();

            bool clearSizeGroup = false;
            // Unlike btnCopy_Click, this handler does not clear hidSizeGroupId itself; the setting
            // only controls the flag sent to clearCurrentSubcodes.
            if (!string.Equals(PubClass.GetSystemValue("copysize_set"), "1"))
            {
                clearSizeGroup = true;
            }

            RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新增商品';break;}} clearCurrentSubcodes({clearSizeGroupId: " + clearSizeGroup.ToString().ToLowerInvariant() + "});", this.Page);

        }

        /// <summary>
        /// Resets every field on the item tab to new-item defaults and sets which price boxes can
        /// be edited from GVar.PriceRight.
        /// </summary>
        protected void AddNewToControl()
        {
            RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
            hidBtnState.Value = "";
            hidItem.Value = "";
            strTitle = "新增商品";
            upLoadImg.SetImage("");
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
            if (ddlItemType.Items.Count > 0)
            {
                ddlItemType.SelectedIndex = 0;
            }
            txtPoCycle.Text = "0";
            txtVipAccNum.Text = "0.00";
            ckBranchPrice.Checked = true;
            ckPresentPrice.Checked = true;
            ckChangePrice.Checked = true;
            txtItemSupcust.Text = "";
            txtItemRemark.Text = "";
            ckDiscount.Checked = true;
            ckPoint.Checked = true;
            ckPromoteflag.Checked = true;
            ckTryflag.Checked = false;

            // An operator name already present is kept; GVar.OperName fills the field only when it
            // is blank.
            if (txtBuildMan.Text.Trim() == "")
            {
                txtBuildMan.Text = GVar.OperName;
            }
            txtBuildDate.Text = DateTime.Now.ToString();
            // With newprod_tiem set to "1", the new-product time starts as the same text as the
            // build date.
            if (PubClass.GetSystemValue("newprod_tiem").Trim() == "1")
            {
                txtNewProd.Text = txtBuildDate.Text;
            }

            txtModiOper.Text = "";
            txtModiDate.Text = "";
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
            // Purchase and sale tax default to 0.13, while every price defaults to 0.00.
            txtPurchaseTax.Text = "0.13";
            txtSaleTax.Text = "0.13";
            txtRate.Text = "0.00";
            if (ddlListDpfmType.Items.Count > 0)
            {
                ddlListDpfmType.SelectedValue = "0";
            }
            txtItemSize.Text = "";
            txtPurchaseSpec.Text = "1.00";
            txtProductArea.Text = "";
            ddlUnitNo.ClearSelection();
            ddlUnitNo.SelectedIndex = 0;
            btnUp.Enabled = false;
            btnDown.Enabled = false;
            // Every price box is set back to SingleLine, so a field left in another text mode
            // starts as a plain text box again.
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
            // PriceRight is read one character per position: 0 for txtPrice and txtMlRate, 2 for
            // sale and minimum sale price, 3 for all base prices, 4 for the VIP prices and 5 for
            // the scheme price. Position 1 is not read here. The string must be at least six
            // characters long, or Substring throws.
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
            txtMlRate.TextMode = TextBoxMode.SingleLine;
            // The rate is passed through PubClass.FormatRate rather than written as a literal,
            // unlike the prices above.
            txtMlRate.Text = PubClass.FormatRate("0.00");

            ckVipMarkPercentageCompute.Checked = true;
           
        }

        /// <summary>
        /// CommPage "1" closes the browser window. Any other CommPage value does nothing, and when
        /// CommPage is absent the first tab is shown again.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["CommPage"] != null)
            {
                if (Request.QueryString["CommPage"].ToString() == "1")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script> window.close();</script>", false);
                    return;
                }
            }
            else
            {
                RegisterJs("TabShowDiv('divBlock1','btn1ItemInfo');", this.Page);
            }
        }

        /// <summary>
        /// Moves the form to the previous or next item in the list table cached in Session
        /// "CataGlory". At a page edge it asks the client to load the neighbouring page instead.
        /// </summary>
        protected void btnUpDown_Click(object sender, EventArgs e)
        {
            var dt = Session["CataGlory"] as DataTable;
            if (dt == null) return;

            var cols = new DataColumn[]
            {
                dt.Columns["item_no"],
            };
            // Rows.Find needs a primary key. Setting it on the cached table means the key stays on
            // that session object for later requests.
            dt.PrimaryKey = cols;

            // Without a current item, for example right after btnInsert_Click clears hidItem,
            // there is nothing to move from.
            if (string.IsNullOrWhiteSpace(hidItem.Value.Trim())) return;
            DataRow dr = dt.Rows.Find(hidItem.Value.Trim());

            int recIdx = 0;
            int index = 0;

            // The current item is not in the cached page, for example after the list changed
            // pages. Up pretends to be one past the last row, so next becomes the last row; with
            // 20 rows, index 20 gives next 19. Down uses IndexOf(null), which is -1, so next
            // becomes row 0.
            if (dr == null && dt.Rows.Count > 0)
            {
                if (sender.Equals(btnUp))
                {
                    // 当前页开始，因为可能已经换页了
                    recIdx = Convert.ToInt32(dt.Rows[dt.Rows.Count - 1][0].ToString());
                    index = dt.Rows.Count;
                }
                else
                {
                    // 当前页结束，因为可能已经换页了
                    recIdx = Convert.ToInt32(dt.Rows[0][0].ToString());
                    index = dt.Rows.IndexOf(dr);
                }
            }
            else
            {
                // The first column is treated as a running record number across pages: 1 means the
                // first record overall, and the gvCount query value means the last.
                recIdx = Convert.ToInt32(dr[0].ToString());
                index = dt.Rows.IndexOf(dr);
            }

            var next = 0;
            var code = "";
            var direction = "";
            int edgeIndex = 0;
            // The doubled backslashes leave "\r\n" escapes inside the JavaScript string, so the
            // confirm text breaks into lines in the browser.
            if (sender.Equals(btnUp))
            {
                code = "该商品已是当前页第一条商品,是否加载上一页商品？\\r\\n加载后请重新点击上一条进行操作";
                edgeIndex = 0;
                direction = "btnUp";
                next = index - 1;
            }
            else
            {
                code = "该商品已是当前页最后一条商品,是否加载下一页商品？\\r\\n加载后请重新点击下一条进行操作";
                edgeIndex = dt.Rows.Count - 1;
                direction = "btnDown";
                next = index + 1;
            }

            if (recIdx == 1 && sender.Equals(btnUp))
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('当前商品已经是第一页的第一条!');rebindSubcodeEventsHandle();</script>", false);
                return;
            }

            if (recIdx == Convert.ToInt32(Request.QueryString["gvCount"]) && sender.Equals(btnDown))
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('当前商品已经是最后一页的最后一条!');rebindSubcodeEventsHandle();</script>", false);
                return;
            }

            // At the edge of the cached page the move is handed to the client's gvNext with the
            // prompt and direction. With 20 rows, Down from index 19 or Up from index 0 ends here.
            if (index == edgeIndex)
            {
                RegisterJs("gvNext('" + code + "','" + direction + "');", this.Page);
            }
            else
            {
                // setOrderMessage reloads the form from the new item. The "[no]name" display texts
                // of the selector controls are then rebuilt from their number and name fields.
                var newRow = dt.Rows[next];
                hidItem.Value = newRow["item_no"].ToString();
                setOrderMessage(hidItem.Value.Trim());

                if (!string.IsNullOrEmpty(txtBranch.objNo.Text))
                {
                    txtBranch.objTextShow.Text = "[" + txtBranch.objNo.Text.Trim() + "]" + txtBranch.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtItemCls.objNo.Text))
                {
                    txtItemCls.objTextShow.Text = "[" + txtItemCls.objNo.Text.Trim() + "]" + txtItemCls.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtSupNo.objNo.Text))
                {
                    txtSupNo.objTextShow.Text = "[" + txtSupNo.objNo.Text.Trim() + "]" + txtSupNo.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode1.objNo.Text))
                {
                    txtProCode1.objTextShow.Text = "[" + txtProCode1.objNo.Text.Trim() + "]" + txtProCode1.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode2.objNo.Text))
                {
                    txtProCode2.objTextShow.Text = "[" + txtProCode2.objNo.Text.Trim() + "]" + txtProCode2.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode3.objNo.Text))
                {
                    txtProCode3.objTextShow.Text = "[" + txtProCode3.objNo.Text.Trim() + "]" + txtProCode3.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode4.objNo.Text))
                {
                    txtProCode4.objTextShow.Text = "[" + txtProCode4.objNo.Text.Trim() + "]" + txtProCode4.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode5.objNo.Text))
                {
                    txtProCode5.objTextShow.Text = "[" + txtProCode5.objNo.Text.Trim() + "]" + txtProCode5.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode6.objNo.Text))
                {
                    txtProCode6.objTextShow.Text = "[" + txtProCode6.objNo.Text.Trim() + "]" + txtProCode6.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode7.objNo.Text))
                {
                    txtProCode7.objTextShow.Text = "[" + txtProCode7.objNo.Text.Trim() + "]" + txtProCode7.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode8.objNo.Text))
                {
                    txtProCode8.objTextShow.Text = "[" + txtProCode8.objNo.Text.Trim() + "]" + txtProCode8.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode9.objNo.Text))
                {
                    txtProCode9.objTextShow.Text = "[" + txtProCode9.objNo.Text.Trim() + "]" + txtProCode9.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode10.objNo.Text))
                {
                    txtProCode10.objTextShow.Text = "[" + txtProCode10.objNo.Text.Trim() + "]" + txtProCode10.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode11.objNo.Text))
                {
                    txtProCode11.objTextShow.Text = "[" + txtProCode11.objNo.Text.Trim() + "]" + txtProCode11.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode12.objNo.Text))
                {
                    txtProCode12.objTextShow.Text = "[" + txtProCode12.objNo.Text.Trim() + "]" + txtProCode12.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode13.objNo.Text))
                {
                    txtProCode13.objTextShow.Text = "[" + txtProCode13.objNo.Text.Trim() + "]" + txtProCode13.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode14.objNo.Text))
                {
                    txtProCode14.objTextShow.Text = "[" + txtProCode14.objNo.Text.Trim() + "]" + txtProCode14.objName.Text.Trim();
                }

                if (!string.IsNullOrEmpty(txtProCode15.objNo.Text))
                {
                    txtProCode15.objTextShow.Text = "[" + txtProCode15.objNo.Text.Trim() + "]" + txtProCode15.objName.Text.Trim();
                }
                // Lining and fabric are blanked when they have no number, while the selectors
                // above keep their earlier display text in that case.
                ucLining.objTextShow.Text = string.IsNullOrEmpty(ucLining.objNo.Text) ? string.Empty : string.Format("[{0}]{1}", ucLining.objNo.Text.Trim(), ucLining.objName.Text.Trim());
                ucFabric.objTextShow.Text = string.IsNullOrEmpty(ucFabric.objNo.Text) ? string.Empty : string.Format("[{0}]{1}", ucFabric.objNo.Text.Trim(), ucFabric.objName.Text.Trim());

                // Item type "1" locks the subcode rule. The colour/size button is off for item
                // type "1" or subcode rule "3".
                ddlSubCodeRule.Enabled = !string.Equals(ddlItemType.SelectedValue, "1");
                btnColorSize.Enabled = !string.Equals(ddlSubCodeRule.SelectedValue, "3") && !string.Equals(ddlItemType.SelectedValue, "1"); 

                // The item and group ids are JavaScript-encoded before they go into the
                // loadsubcodes call.
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", string.Format("<script>loadsubcodes('{0}', false, '{1}', '{2}');rebindSubcodeEventsHandle();</script>", HttpUtility.JavaScriptStringEncode(hidItem.Value.Trim()), HttpUtility.JavaScriptStringEncode(hidSizeGroupId.Value), HttpUtility.JavaScriptStringEncode(hidColorGroupId.Value)), false);
            }
        }

    /// <summary>
    /// Checks and fills a supplier-price row when its supplier number is edited; setting e.Cancel
    /// rejects the edit.
    /// </summary>
    protected void gvSupList_CellEdit(object sender, EVMETOR.WebControl.GridViewCellEventArgs e)
    {

        // Registered first so the supplier tab stays visible even when an early return follows
        // e.Cancel.
        BasePage.RegisterJs("TabShowDiv('divBlock7','btn1Supcust');", this.Page);

        DataRow dr = e.CurrentRow;
        // The value is read from the row, which already holds the edited number, so the duplicate
        // query below counts this row too. A count above 1 means another row uses the same
        // supplier.
        object val = dr[e.ColumnName];

        string colName = e.ColumnName.ToLower();
        switch (colName)
        {
            //新增供应商时,如果第一次新增的供应商未保存,
            //则再此新增时,选择的供应商编码和名称会同时验证第一次新增的供应商,并会提示重复
            case "supcust_no":
                if (val.ToString().Trim() != "")
                {
                    // Single quotes are doubled so the supplier number is used as a literal in the
                    // DataTable.Select expression.
                    DataRow[] checkExist = gvSupList.DtSource.Select(" supcust_no = '" + val.ToString().Trim().Replace("'", "''") + "'");
                    if (checkExist.Length > 1)
                    {
                        BasePage.Alert("同一个商品供应商价格不能重复，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    // GetDataGrantConditions fills the data-access conditions first, and the login
                    // context is added after. ExistsByBranch then checks the number as type "S"
                    // within what this operator may see.
                    GetDataGrantConditions(ref param);

                    param.Add("LoginBranchNo", GVar.LoginBranchNo);
                    param.Add("OperId", GVar.OperId);
                    param.Add("IsAreaOper", GVar.IsAreaOper.ToString());
                    param.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
                    param.Add("BranchHeader", GVar.BranchHeader);
                    param.Add("TradeType", GVar.TradeType);
                    if (_objSupcustBll.ExistsByBranch(val.ToString().Trim(), "S", param) == false)
                    {
                        BasePage.Alert("输入的供应商不存在或没有权限，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }

                    // On success the name and sale_way come from the supplier tables, and all four
                    // prices are reset to zero for the new supplier.
                    string supName = _objSupcustBll.GetSupName(val.ToString().Trim());
                    dr["sup_name"] = supName.ToString();

                    string flag = _objSupBll.selSupFlag(val.ToString().Trim());
                    dr["sale_way"] = flag.ToString();

                    dr["appointed_price"] = 0.0000m;
                    dr["top_price"] = 0.0000m;
                    dr["bottom_price"] = 0.0000m;
                    dr["last_price"] = 0.0000m;

                }
                break;
            default:
                BasePage.RegisterJs("TabShowDiv('divBlock7','btn1Supcust');", this.Page);
                break;
        }
        // Registered again at the end, so every path that does not return early asks for the
        // supplier tab once more.
        BasePage.RegisterJs("TabShowDiv('divBlock7','btn1Supcust');", this.Page);
    }

   
}
