/*
 * Saves the item edit form. It first decides whether the save is an insert or an update. It then
 * runs a long chain of checks driven by system settings and existing records, where each failure
 * registers a client alert, moves focus and returns before anything is written. Once the form
 * passes, it builds the model and writes the item, its subcodes, supplier rows and fabric and
 * lining components. On update it compares the stored row with the form and writes one
 * operation-log entry per changed flag or price. Afterwards it rebinds the grids and, depending on
 * hidden button state, chains into the insert, copy or close handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using Newtonsoft.Json;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    /// <summary>
    /// Click handler for the save button. Checks run in a fixed order and each one stops at the
    /// first failure, so a later check can rely on the earlier ones having passed. The start of the
    /// save is logged at once. The end log runs only if the handler gets past its try block, so any
    /// early return skips it.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Read once and reused further down. The value "A" selects the mixed-sale component check
        // and the wording of the custom-code alerts.
        String TradeVersions = PubClass.GetSystemValue("TradeVersions").Trim();
        // isAdd is a field, set here before anything else. An empty item number box means a new
        // item whose number may still be generated.
        isAdd = string.IsNullOrEmpty(txtItemNo.Text) ? true : false;
        // Log label and flag start as the update pair. Only the branch below switches them to the
        // add label and flag "A". An empty number box therefore leaves isAdd true but keeps the
        // update label.
        string Itemt = "修改商品:";
        string str_Itemt = "U";

        // A typed number that ExistsBar cannot find is treated as an insert. For example, a user
        // who types "K100" for an item not yet on file takes the add path.
        if ((!isAdd) && (!_objItemInfoBll.ExistsBar(txtItemNo.Text)))
        {
            isAdd = true;
            Itemt = "新增商品:";
            str_Itemt = "A";
        }
        // Written before any validation, with the raw typed number, which may be empty. Every
        // attempt is therefore logged, including ones rejected later.
        PubClass.GetOperLog(Itemt, Itemt + txtItemNo.Text + "开始", str_Itemt, txtItemNo.Text.Trim(), "t_bd_item_info");
        try
        {
            // Demo installations limit new items by age and by count. This block only alerts and
            // disables controls when the query string type is "1". It does not return, so the
            // handler carries on below.
            if (GVar.IsDemo)
            {
                DateTime t2 = DateTime.Now.Date;
                // A SysNewDate of ten or more characters, such as a yyyy-MM-dd string, replaces
                // today's date as the start point. DateTime.Parse throws on an unparsable value,
                // and the outer catch turns that into a failure alert.
                if (!String.IsNullOrEmpty(GVar.SysNewDate) && GVar.SysNewDate.Length > 9)
                {
                    String sNewdate = GVar.SysNewDate;
                    t2 = DateTime.Parse(sNewdate);
                }
                // Whole days since the start point. With no SysNewDate the start is today at
                // midnight, so days is 0. A start eleven days back gives 11, which exceeds the
                // limit of 10.
                TimeSpan t1 = DateTime.Now - t2;
                int days = t1.Days;
                // Loads the whole item table only to count its rows against the limit of 100.
                DataTable dtItem = _objItemInfoBll.Select();
                if (days > 10 || (dtItem != null && dtItem.Rows.Count >= 100))
                {
                    if (Request.QueryString["type"] == "1")
                    {
                        string existstr;
                        existstr = ((days > 10) ? "演示版：安装超过10天不能新增" : "演示版：记录超过100不能新增");
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "popscript", "<script>alert('" + existstr + "');rebindSubcodeEventsHandle();</script>", false);
                        btnSave.Enabled = false;
                        btnInsert.Enabled = false;
                        btnCopy.Enabled = false;
                        pnlData.Enabled = false;
                    }
                }
            }

            int lastId;
            // A numeric hidden value is emitted as a bare number and anything else as a quoted
            // string. For example, "12" becomes 12 and "ab" becomes 'ab'. JavaScriptStringEncode
            // keeps quotes in the value from ending the literal early.
            string lastIdJs = int.TryParse(HLastID.Value, out lastId) ? lastId.ToString() : "'" + HttpUtility.JavaScriptStringEncode(HLastID.Value) + "'";
            // Registers a ShowIsDiv call with the HLastID and HLastName hidden values, so the
            // client re-runs it after this postback.
            RegisterJs("ShowIsDiv(" + lastIdJs + ",'" + HttpUtility.JavaScriptStringEncode(HLastName.Value) + "');", Page);
            // Set at the start of every save attempt. It goes back to "0" only at the end of the
            // switch on hidBtnState. A failed check, or the continuous-add branch that returns
            // earlier, leaves it at "1".
            HisSave.Value = "1";

            #region 新增时判断自动规则，生成自编码
            // Item-number rule. "0" or an empty value means numbers are typed by hand. A value
            // beginning with "cls/" also makes the subcode step require a class.
            string itemno_rule = PubClass.GetSystemValue("bi_auto_itemno_set").Trim();
            // Becomes true on every path where a typed item number was accepted. In the
            // continuous-add branch it triggers the client script that resets the dialog title and
            // clears subcodes. It is not set when GenItemNo produced the number.
            bool reloadItemNoPattern = false;
            // Subcode rule. "0" or empty means manual entry. "itemno/N" takes the last N
            // characters of the item number, "equalno/" copies the item number, and any other
            // value is passed to AutoItemNo.
            string subno_rule = PubClass.GetSystemValue("bi_auto_subno_set").Trim();
            if (isAdd)
            {
                // Automatic numbering is on, but the user may still have typed a number of their
                // own.
                if (itemno_rule != "0" && itemno_rule != "")
                {
                    // An empty box asks GenItemNo to produce the number. A false result stops the
                    // save, and this handler shows no message of its own for it.
                    if (string.IsNullOrEmpty(txtItemNo.Text.Trim()))
                    {
                        if(!GenItemNo(itemno_rule))
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A typed number under an automatic rule must not match an existing item.
                        // The lookup uses GetItemInfoByItem on the trimmed text.
                        DataTable itemdwithno = this._objItemInfoBll.GetItemInfoByItem(this.txtItemNo.Text.Trim());
                        if ((itemdwithno != null && itemdwithno.Rows.Count > 0))
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品款号已经存在,请重新输入商品款号！');rebindSubcodeEventsHandle();</script>", false);
                            txtItemNo.Focus();
                            return;
                        }

                        // The number must also be absent from the table that CheckItemNOUique
                        // consults. The alert describes that table as the discarded-item table and
                        // offers restoring the item as the alternative.
                        DataTable dtSp = _iso.CheckItemNOUique(this.txtItemNo.Text.Trim());
                        if (dtSp != null && dtSp.Rows.Count > 0)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品款号已存在于商品废弃表中,请重新输入商品款号或做还原处理！');rebindSubcodeEventsHandle();</script>", false);
                            txtItemNo.Focus();
                            return;
                        }
                        reloadItemNoPattern = true;
                    }
                }
                else
                {
                    // With manual numbering the number is required. The check against existing
                    // live items happens only at insert time, through ExistsBar just before
                    // InsertItem.
                    if (string.IsNullOrEmpty(txtItemNo.Text.Trim()))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('款号不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                        txtItemNo.Focus();
                        return;
                    }
                    // Same discarded-table check as in the automatic branch. A number found there
                    // blocks the insert.
                    DataTable dtSp = _iso.CheckItemNOUique(this.txtItemNo.Text.Trim());
                    if (dtSp != null && dtSp.Rows.Count > 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品款号已存在于商品废弃表中,请重新输入商品款号或做还原处理！');rebindSubcodeEventsHandle();</script>", false);
                        txtItemNo.Focus();
                        return;
                    }
                    reloadItemNoPattern = true;
                }
            }
            else
            {
                // Update path. The number is still required and must not be in the discarded
                // table.
                if (string.IsNullOrEmpty(txtItemNo.Text.Trim()))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('款号不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemNo.Focus();
                    return;
                }

                DataTable dtSp = _iso.CheckItemNOUique(this.txtItemNo.Text.Trim());
                if (dtSp != null && dtSp.Rows.Count > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品款号已存在于商品废弃表中,请重新输入商品款号或做还原处理！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemNo.Focus();
                    return;
                }
                reloadItemNoPattern = true;
            }
            #endregion

            // Without a name, the setting bi_auto_name_set decides between generating one and
            // rejecting the save.
            if (string.IsNullOrEmpty(this.txtItemName.Text.Trim()))
            {
                if (PubClass.GetSystemValue("bi_auto_name_set") == "1")
                {
                    // The generated name starts with the brand name, so a brand must be chosen
                    // first.
                    if (string.IsNullOrEmpty(this.txtBranch.objNo.Text.Trim()))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了品名按品牌+款号自动生成,请先选择品牌！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtBranch.objNo.Focus();
                        return;
                    }
                    // Brand name plus item number. For example, brand "ABC" and number "K100" give
                    // "ABCK100". The result is then limited to 80 by SIString.GetString, and the
                    // short name is cut from it with a limit of 20.
                    this.txtItemName.Text = this.txtBranch.objName.Text.Trim() + this.txtItemNo.Text.Trim();
                    this.txtItemName.Text = SIString.GetString(this.txtItemName.Text, 80);
                    this.txtSubName.Text = SIString.GetString(this.txtItemName.Text, 20);
                    // The helper code is generated from the final name and cut to at most 10
                    // characters with Substring.
                    string zjm = PubClass.getZJMCode(this.txtItemName.Text.Trim());
                    if (zjm.Length > 10)
                    {
                        zjm = zjm.Substring(0, 10);
                    }
                    this.txtHelpCode.Text = zjm;
                }
                else
                {
                    // No auto-name rule and no name, so the save is rejected.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品名称不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                    this.txtSubName.Focus();
                    this.txtItemName.Focus();
                    return;
                }
            }
            else
            {
                // A typed name is limited to 80 as well. The short name is filled from it only
                // when left empty, so a typed short name is kept.
                int lenth = 80;
                this.txtItemName.Text = SIString.GetString(this.txtItemName.Text, lenth);
                if (string.IsNullOrEmpty(this.txtSubName.Text.Trim()))
                {
                    this.txtSubName.Text = SIString.GetString(this.txtItemName.Text, 20);
                }
                string zjm;
                // A typed helper code takes priority over a generated one. Either way it is cut to
                // 10 characters below; for example, a 14-character code keeps its first 10.
                if (string.IsNullOrEmpty(txtHelpCode.Text.Trim()))
                {
                    zjm = PubClass.getZJMCode(this.txtItemName.Text.Trim());
                }
                else
                {
                    zjm = this.txtHelpCode.Text.Trim();
                }
                if (zjm.Length > 10)
                {
                    zjm = zjm.Substring(0, 10);
                }
                this.txtHelpCode.Text = zjm;
            }

            // Duplicate names are refused unless bd_repeat_itemname is "1".
            if (PubClass.GetSystemValue("bd_repeat_itemname") != "1")
            {
                bool existss = false;
                // hidItem is empty for an item not yet saved in this form. That case uses mode
                // "1&". An existing item uses "3&" followed by its hidItem value, so ItemExist is
                // told which item is being edited.
                if (hidItem.Value.Trim() == "")
                    existss = this._objItemInfoBll.ItemExist(this.txtItemName.Text.Trim(), "1&");
                else
                    existss = this._objItemInfoBll.ItemExist(this.txtItemName.Text.Trim(), "3&" + hidItem.Value.Trim() + "");
                if (existss)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品名称已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品名称！');rebindSubcodeEventsHandle();</script>", false);
                    this.txtItemName.Focus();
                    return;
                }
            }

            // When item_cls_end is "1", only leaf classes are allowed. GetClslong returns a length
            // for the chosen code, and any code at most two shorter than it is refused. For
            // example, with a length of 6, code "0102" (4) is refused and "010203" (6) passes.
            if (PubClass.GetSystemValue("item_cls_end").Trim().Equals("1"))
            {
                string curLevel = PubClass.GetSystemValue("item_cls_level").Trim();
                int LenTh = 0;
                int i_curLevel = 0;
                int.TryParse(curLevel, out i_curLevel);
                LenTh = _objItemInfoBll.GetClslong(this.txtItemCls.objNo.Text.Trim());
                if (this.txtItemCls.objNo.Text.Trim().Length <= LenTh - 2)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('系统设置了只能选择末级类别编码！');rebindSubcodeEventsHandle();</script>", false);
                    this.txtItemCls.objNo.Focus();
                    return;

                }
            }

            // The subcode is derived or checked before the cross check with the item number below,
            // because that check needs both values.
            if (string.IsNullOrEmpty(this.txtSubNo.Text.Trim()))
            {
                if (subno_rule != "0" && subno_rule != "")
                {
                    // This tests the item-number rule's "cls/" prefix, not the subcode rule's. A
                    // class-prefixed item rule therefore needs a class before any subcode is
                    // derived.
                    if (string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()) && itemno_rule.StartsWith("cls/"))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('设定了款号按类别为前缀自动生成，请先选择类别！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtItemCls.objNo.Focus();
                        return;
                    }
                    if (subno_rule.StartsWith("itemno/"))
                    {
                        // Takes the suffix of the item number. For rule "itemno/4" and number
                        // "AB12345" the subcode is "2345". A number shorter than N, such as "AB",
                        // is used whole. A non-numeric N makes Convert.ToInt32 throw, and the
                        // outer catch reports that as a failed save.
                        string[] subno_ruled = subno_rule.Split('/');
                        int curLength = Convert.ToInt32(subno_ruled[1]);
                        if (this.txtItemNo.Text.Length < curLength)
                        {
                            curLength = this.txtItemNo.Text.Length;
                        }
                        this.txtSubNo.Text = this.txtItemNo.Text.Substring(this.txtItemNo.Text.Length - curLength);
                    }
                    else if (subno_rule.StartsWith("equalno/"))
                    {
                        this.txtSubNo.Text = this.txtItemNo.Text;
                    }
                    else
                    {
                        // Any other rule is handed to AutoItemNo with the class and the supplier
                        // number.
                        this.txtSubNo.Text = _objItemInfoBll.AutoItemNo(subno_rule, txtItemCls.objNo.Text.Trim(), "subno", this.txtSupNo.objNo.Text);
                    }

                    // An empty derived subcode is reported with the "already exists" message.
                    // Every rule above can produce an empty value here.
                    if (string.IsNullOrEmpty(this.txtSubNo.Text.Trim()))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtSubNo.Focus();
                        return;
                    }
                    // A derived subcode is checked for duplicates unless bi_code_repeatabili is
                    // "1". The mode string is "2&" for a new item and "4&" plus hidItem for an
                    // existing one, the same scheme as the name check.
                    if (PubClass.GetSystemValue("bi_code_repeatabili") != "1")
                    {
                        bool exists = false;
                        if (hidItem.Value.Trim() == "")
                            exists = this._objItemInfoBll.ItemExist(this.txtSubNo.Text.Trim(), "2&");
                        else
                            exists = this._objItemInfoBll.ItemExist(this.txtSubNo.Text.Trim(), "4&" + hidItem.Value.Trim() + "");
                        if (exists)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                            this.txtSubNo.Focus();
                            return;
                        }
                    }
                }
                else if (PubClass.GetSystemValue("bi_sub_have_set") != "1")
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('自编码不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                    this.txtSubNo.Focus();
                    return;
                }
            }
            else
            {
                if (PubClass.GetSystemValue("bi_code_repeatabili") != "1")
                {
                    // A subcode of "0" skips the duplicate check when bi_sub_have_set is not "1".
                    // All other typed subcodes go through it.
                    if ((PubClass.GetSystemValue("bi_sub_have_set") != "1") && (this.txtSubNo.Text.Trim() == "0"))
                    {
                    }
                    else
                    {
                        bool exists = false;
                        if (hidItem.Value.Trim() == "")
                            exists = this._objItemInfoBll.ItemExist(this.txtSubNo.Text.Trim(), "2&");
                        else
                            exists = this._objItemInfoBll.ItemExist(this.txtSubNo.Text.Trim(), "4&" + hidItem.Value.Trim() + "");
                        if (exists)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品自编码已经存在,请在[基本档案]->[商品设置]中修改设置或者重新输入商品自编码！');rebindSubcodeEventsHandle();</script>", false);
                            this.txtSubNo.Focus();
                            return;
                        }
                    }
                }
            }


            //款号与自编码不能存在重复(新增时)
            if (!string.IsNullOrEmpty(txtItemNo.Text.Trim()) && !string.IsNullOrEmpty(this.txtSubNo.Text.Trim()))
            {
                // Applies only when both numbers are present. QueryItemInfo looks for another item
                // whose subcode equals this item number, or whose item number equals this subcode.
                // The mode is "new" or "old" depending on hidItem.
                string itemno = this.txtItemNo.Text.Trim();
                string subno = this.txtSubNo.Text.Trim();
                bool refNo = false;
                if (hidItem.Value.Trim() == "")
                    refNo = this._objItemInfoBll.QueryItemInfo(itemno, subno, "new");
                else
                    refNo = this._objItemInfoBll.QueryItemInfo(itemno, subno, "old");

                if (refNo)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的款号与档案中已有商品的自编码相同或者输入的自编码与档案中已有商品的款号相同,请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                    this.txtSubNo.Focus();
                    return;
                }
            }

            // The brand is required and must exist in the brand table.
            if (string.IsNullOrEmpty(txtBranch.objNo.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('品牌不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                txtBranch.objNo.Focus();
                return;
            }
            if (!_dbBrand.Exists(txtBranch.objNo.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的品牌不存在，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                txtBranch.objNo.Focus();
                return;
            }
            // The alert script calls TabShowDiv for divBlock2 and btn1Attribute before alerting,
            // because the spec field sits in that block.
            if (string.IsNullOrEmpty(txtPurchaseSpec.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>TabShowDiv('divBlock2','btn1Attribute');alert('进货规格不能为空，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                txtPurchaseSpec.Focus();
                return;
            }
            // Any value that SIString.TryDec turns into zero or less is refused. For example, "0"
            // and "-2" both fail.
            if (SIString.TryDec(txtPurchaseSpec.Text.Trim()) <= 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>TabShowDiv('divBlock2','btn1Attribute');alert('进货规格不能为0，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                txtPurchaseSpec.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtSupNo.objNo.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('供应商不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                txtSupNo.objNo.Focus();
                return;
            }
            // The supplier permission check runs only when the form's supplier differs from the
            // item's stored main supplier. An unchanged supplier is accepted even if the user's
            // grant no longer covers it.
            string mainsuppno = _objItemInfoBll.GetItemNoMainSup(txtItemNo.Text.Trim());
            string ssuppno = txtSupNo.objNo.Text.Trim();//供应商现值
            if (mainsuppno != ssuppno)//不一致时需要进行权限验证;ssuppno和txtSupNo.objNo.Text.Trim()两个值在不是同一台计算机上时可能不一致
            {
                // The grant conditions come first, then the session values are added.
                // Dictionary.Add throws on a duplicate key, so GetDataGrantConditions must not
                // already supply any of these six keys.
                Dictionary<string, string> parmDc = new Dictionary<string, string>();
                GetDataGrantConditions(ref parmDc);
                parmDc.Add("LoginBranchNo", GVar.LoginBranchNo);
                parmDc.Add("OperId", GVar.OperId);
                parmDc.Add("IsAreaOper", GVar.IsAreaOper.ToString());
                parmDc.Add("IsBranchLeague", GVar.IsBranchLeague.ToString());
                parmDc.Add("BranchHeader", GVar.BranchHeader);
                parmDc.Add("TradeType", GVar.TradeType);
                // ExistsByBranch is given the supplier number, type "S" and the grant dictionary.
                // A false result covers both an unknown supplier and one outside the user's grant.
                if (!_objSupcustBll.ExistsByBranch(ssuppno, "S", parmDc))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的供应商不存在或没有权限，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                    txtSupNo.objNo.Focus();
                    return;
                }
            }
            // Subcode rule "3" is the only one that may save without subcodes. Every other rule
            // needs the raw "subcodes" form field to be non-blank.
            if (!string.Equals(ddlSubCodeRule.SelectedValue, "3") && string.IsNullOrWhiteSpace(Request.Form["subcodes"]))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前子码规则下必需选择商品的花色尺码信息！');rebindSubcodeEventsHandle();</script>", false);
                return;
            }
            if (string.IsNullOrEmpty(txtItemCls.objNo.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品类别不能为空，请输入！');rebindSubcodeEventsHandle();</script>", false);
                txtItemCls.objNo.Focus();
                return;
            }
            // The class must exist. The second argument "0" is passed as it stands.
            if (!_objItemClsBll.Exists(txtItemCls.objNo.Text.Trim(), "0"))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('输入的类别不存在，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                txtItemCls.objNo.Focus();
                return;
            }
            // A grant of "ALL", compared case-insensitively, or an empty grant lets any class
            // through.
            if (GVar.ItemClsDataGrant.Trim().ToUpper() != "ALL" && GVar.ItemClsDataGrant.Trim() != "")//数据权限范围
            {
                bool exists = false;
                // The grant is matched as a substring of the whole grant string. Codes up to two
                // characters are matched whole; longer ones by their first two characters. For
                // example, "0103" is allowed when the grant string contains "01".
                if (txtItemCls.objNo.Text.Trim().Length <= 2)
                {
                    exists = GVar.ItemClsDataGrant.Contains(txtItemCls.objNo.Text.Trim());
                }
                else
                {
                    exists = GVar.ItemClsDataGrant.Contains(txtItemCls.objNo.Text.Trim().Substring(0, 2));
                }
                if (!exists)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('你没有该商品类别的权限，请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                    txtItemCls.objNo.Focus();
                    return;
                }
            }

            // ValidateInput performs further field checks, and a false result stops the save here.
            if (!ValidateInput())
            {
                return;
            }


            // The minimum price may not exceed the retail price. For example, a retail price of 50
            // with a minimum of 60 is refused.
            if (SIString.TryDec(txtSalePrice.Text.Trim()) < SIString.TryDec(txtSaleMinPrice.Text.Trim()))
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('最低售价不能大于零售价！');rebindSubcodeEventsHandle();</script>", false);
                txtSaleMinPrice.Focus();
                return;
            }

            //检查进价<=零售价
            if (PubClass.GetSystemValue("bi_inprc_saleprc") != "0")
            {
                if (SIString.TryDec(txtSalePrice.Text.Trim()) < SIString.TryDec(txtPrice.Text.Trim()))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('零售价必须大于或等于进价！');rebindSubcodeEventsHandle();</script>", false);
                    return;
                }
            }

            //当修改商品时，判断：商品类型是否允许修改（库存存在的不可修改商品类型）
            if (hidItem.Value.Trim() != "")
            {
                // Changing to type "2" or "3" is always allowed. A change to any other type is
                // refused while ExistStockQty reports stock for the item.
                if (ddlItemType.SelectedValue != "2" && ddlItemType.SelectedValue != "3")//单双皮鞋改成其他类型，允许修改
                {
                    string itemtype = _objItemInfoBll.GetItemType(txtItemNo.Text.Trim());
                    if (ddlItemType.SelectedValue.ToString().Trim() != itemtype.Trim() && _objPcPriceFlowMasterBll.ExistStockQty(txtItemNo.Text.Trim()))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前库存不为零，无法修改商品类型。请先将该商品的库存调整为0！');rebindSubcodeEventsHandle();</script>", false);
                        return;
                    }
                }

                // Setting the sale flag to "0" is refused when this item is a component of a
                // combined item. The refusal applies if that combined item's branch price row for
                // the login branch has sale flag "1", "2" or "3". Only the first returned row is
                // read.
                if (ddlSaleFlag.SelectedValue.Trim() == "0")
                {
                    BDItemCombsplitBll imItemDAL = new BDItemCombsplitBll();
                    PCBranchPriceBll pcprcDAL = new PCBranchPriceBll();
                    string CombItemNo = imItemDAL.GetCombItemNo(txtItemNo.Text.Trim());
                    if (!string.IsNullOrEmpty(CombItemNo))
                    {
                        DataTable dtCombSaleFlag = pcprcDAL.SelectPCBranchPriceInfo(GVar.LoginBranchNo, CombItemNo);
                        if (dtCombSaleFlag.Rows.Count > 0)
                        {
                            string sale_flag = dtCombSaleFlag.Rows[0]["sale_flag"].ToString();
                            if (sale_flag == "1" || sale_flag == "2" || sale_flag == "3")
                            {
                                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('存在自动转货商品的商品状态是被淘汰、停购或者停售，不允许修改成分商品！');rebindSubcodeEventsHandle();</script>", false);
                                return;
                            }
                        }
                    }

                }

                //当修改商品中存在混售商品时，判断是否包含该商品，并且包含该商品的商品状态为“淘汰”、“停购”、“停售”，则不允许修改；
                if (TradeVersions == "A")
                {
                    // A component of a mixed-sale item, found by itemCombExists returning a
                    // non-empty number, must keep type "0".
                    BDItemElementBll itemElementDAL = new BDItemElementBll();
                    string CombNo = itemElementDAL.itemCombExists(txtItemNo.Text.Trim());
                    if (CombNo.Length > 0)
                    {
                        if (ddlItemType.SelectedValue.Trim() != "0")
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('混售商品的成分商品的商品类型必须为普通商品！');rebindSubcodeEventsHandle();</script>", false);
                            return;
                        }
                    }

                }
            }
            // Type "4" items must have stock management turned on.
            if (ddlItemType.SelectedValue == "4")
            {
                if (!this.ckStock.Checked)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('自动转货的商品必须管理库存！');rebindSubcodeEventsHandle();</script>", false);
                    return;
                }
            }

            #region 自定义分类(多样性字符)
            // A custom code is checked only when its label is visible and the code is missing from
            // base codes S5. A hidden label lets any value through. The alert inserts the label
            // text with its full-width colon removed.
            if (!string.IsNullOrEmpty(this.txtProCode5.objNo.Text.Trim()))
            {
                bool inDB = this._objBaseCodeBll.Exists("S5", this.txtProCode5.objNo.Text.Trim());
                if (TradeVersions == "A")
                {
                    if (this.lbZdy5.Visible == true && inDB == false)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前" + this.lbZdy5.Text.Trim().Replace("：", "") + "的不存在，请去【基础代码】菜单中设置！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtProCode5.Focus();
                        return;
                    }
                }
                else
                {
                    if (this.lbZdy5.Visible == true && inDB == false)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前" + this.lbZdy5.Text.Trim().Replace("：", "") + "不存在，请修改！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtProCode5.Focus();
                        return;
                    }
                }

            }
            // Same rule as the previous block, for code group S6 and its own label.
            if (!string.IsNullOrEmpty(this.txtProCode6.objNo.Text.Trim()))
            {
                bool inDB = this._objBaseCodeBll.Exists("S6", this.txtProCode6.objNo.Text.Trim());
                if (TradeVersions == "A")
                {
                    if (this.lbZdy6.Visible == true && inDB == false)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前" + this.lbZdy6.Text.Trim().Replace("：", "") + "不存在，请去【基础代码】菜单中设置！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtProCode6.Focus();
                        return;
                    }
                }
                else
                {
                    if (this.lbZdy6.Visible == true && inDB == false)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('当前" + this.lbZdy6.Text.Trim().Replace("：", "") + "不存在，请修改！');rebindSubcodeEventsHandle();</script>", false);
                        this.txtProCode6.Focus();
                        return;
                    }
                }
            }
            #endregion
            // Sums the grid's content percentages. Empty cells, including DBNull, which prints as
            // "", are skipped. The (decimal) unboxing cast throws unless the column holds decimal
            // values.
            DataTable dt_Fabric = this.gvFabricList.DtSource;
            decimal sum_Fabric = 0;
            foreach (DataRow dr in dt_Fabric.Rows)
            {
                if (!string.IsNullOrEmpty(dr["content_percent"].ToString()))
                {
                    sum_Fabric += (decimal)dr["content_percent"];
                }
            }
            SysSettingService syssetting = new SysSettingService();
            // When setting content_percent is "1", isNotF24 is true and the 100 limit is not
            // enforced. For example, 60 + 50 = 110 is refused only when the setting is not "1".
            var isNotF24 = syssetting.GetSystemValByVarId("content_percent", "0")=="1";
            if (sum_Fabric > 100&&isNotF24==false)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('面料总含量不能大于100！');rebindSubcodeEventsHandle();</script>", false);
                return;
            }
            // The same running total is reset and reused for the lining grid, under the same limit
            // and setting.
            DataTable dt_Lining = this.gvLiningList.DtSource;
            sum_Fabric = 0;
            foreach (DataRow dr in dt_Lining.Rows)
            {
                if (!string.IsNullOrEmpty(dr["content_percent"].ToString()))
                {
                    sum_Fabric += (decimal)dr["content_percent"];
                }
            }
            if (sum_Fabric > 100 && isNotF24 == false)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('里料总含量不能大于100！');rebindSubcodeEventsHandle();</script>", false);
                return;
            }
            // The unit dropdown must have at least one item and a selected item.
            if (ddlUnitNo.SelectedItem == null || ddlUnitNo.Items == null || ddlUnitNo.Items.Count < 1)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('请先在[基础代码]中维护单位信息！');rebindSubcodeEventsHandle();</script>", false);
                return;
            }
            //保存
            string priceRuleIdNew = string.Empty;
            #region  
            // Failures from here on are rethrown to the outer catch. That way, save errors are
            // logged and alerted in one place.
            try
            {
                // Everything below reads the model field after ControlToModel has run, so model
                // checks must come after this call.
                ControlToModel();
                if (model.subcodes != null && model.subcodes.Count > 0)
                {
                    // Every subcode needs both a colour code and a size code.
                    if (model.subcodes.Any(p => string.IsNullOrWhiteSpace(p.color_code) || string.IsNullOrWhiteSpace(p.size_code)))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('请检查子码是否存在花色或尺码为空的异常数据！');</script>", false);
                        return;
                    }
                    // When hidItemNoValid is "0", barcodes may contain only ASCII letters, digits
                    // and hyphens. For example, "AB-12" passes and "AB_12" or "AB 12" fail.
                    if (this.hidItemNoValid.Value == "0")
                    {
                        Regex reg = new Regex(@"[^a-zA-Z0-9\-]");
                        if (model.subcodes.Any(p => reg.IsMatch(p.item_barcode.Trim())))
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('请检查子码是否存在非法字符！');</script>", false);
                            return;
                        }
                    }
                    // For rule "5", barcodes must be unique within the posted list. They are then
                    // checked by CheckBarcode, which fills result with the message shown on
                    // failure.
                    if (ddlSubCodeRule.SelectedValue == "5")//属全层，店铺自编；即子码的款号必末与商品款号相同，编码不能重复
                    {
                        string result = "";
                        // Groups the trimmed barcodes and looks for any group larger than one. For
                        // example, ["A1", "B2", "A1"] has a group "A1" of size 2 and is refused.
                        if (model.subcodes.Select(t => t.item_barcode.Trim()).ToList().Select(i => i).GroupBy(g => g).Where(g => g.Count() > 1).Count() >= 1)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('子码中存在重复编码');</script>", false);
                            return;
                        }
                        if (!(_objItemInfoBll.CheckBarcode(model.subcodes.Select(t => t.item_barcode.Trim()).ToList(), this.txtItemNo.Text.Trim(), ref result)))
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('" + HttpUtility.JavaScriptStringEncode(result) + "');</script>", false);
                            return;
                        }
                    }
                }

                #region 判断会员提成

                // With dpfm_type "1", the commission amount may not exceed the retail price. A
                // null return_rate never triggers this, because a lifted comparison with null is
                // false.
                if (model.dpfm_type == "1")
                {
                    if (model.return_rate > model.sale_price && model.return_rate != null)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('商品提成金额大于售价！');rebindSubcodeEventsHandle();</script>", false);
                        return;
                    }
                }
                #endregion

                // Update or insert is chosen by hidItem, not by isAdd. An item saved earlier in
                // this form session therefore takes the update path.
                if (hidItem.Value.Trim() != "")
                {
                    model.modify_date = DateTime.Now;
                    model.modify_oper_id = GVar.OperId;
                    // The stored row is read before UpdateAndSup. All the change-log comparisons
                    // below depend on this pre-save snapshot.
                    DataTable oldD = _objItemInfoBll.GetItemInfoByItem(txtItemNo.Text.Trim());

                    // Collects supplier price changes, one sentence per change ending in "。". The
                    // split further down relies on that separator.
                    string jgstring;
                    jgstring = "";

                    DataTable dt = this.gvSupList.DtSource;
                    // dtSupStar holds the supplier grid as of its last bind. Rows are matched by
                    // position only: a change is recorded when the supplier number at index i is
                    // the same and the appointed price differs. Reordered, added or removed rows
                    // produce no entry.
                    if (dtSupStar != null)
                    {
                        for (int i = 0; i < dtSupStar.Rows.Count; i++)
                        {
                            if ((this.gvSupList.DtSource.Rows.Count > i) && (dtSupStar.Rows[i]["supcust_no"].ToString().Trim() == SIString.TryStr(this.gvSupList.DtSource.Rows[i]["supcust_no"]).Trim()))
                            {
                                if (dtSupStar.Rows[i]["appointed_price"].ToString().Trim() != gvSupList.DtSource.Rows[i]["appointed_price"].ToString().Trim())
                                {
                                    jgstring += "[" + gvSupList.DtSource.Rows[i]["appointed_price"].ToString().Trim() + "]约定价格旧值为:" + dtSupStar.Rows[i]["appointed_price"].ToString().Trim() + "新值为:" + gvSupList.DtSource.Rows[i]["appointed_price"].ToString().Trim() + "。";

                                }
                            }
                        }
                    }

                    // Writes the item and the supplier grid together.
                    _objItemInfoBll.UpdateAndSup(model, txtItemNo.Text.Trim(), dt);


                    #region 只有二种条码的保存 子码
                    // Existing barcodes that CheckBusinessForBarCode flags are kept in lst. These
                    // are left out of the new list and passed to HandleSubCode separately.
                    List<string> lst = new List<string>();
                    DataTable dtBarcodeExisted = _objItemInfoBll.GetOnlyItemBarcodeData(model.item_no);
                    if (dtBarcodeExisted != null && dtBarcodeExisted.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtBarcodeExisted.Rows)
                        {
                            string barcodeKey = dr[0].ToString().Trim();
                            if (_objItemInfoBll.CheckBusinessForBarCode(barcodeKey))
                            {
                                lst.Add(barcodeKey);
                            }
                        }
                    }
                    #endregion
                    #region 保存或更新子码
                    List<t_bd_item_barcode> addBarcodeList = new List<t_bd_item_barcode>();
                    String strInSql = "";
                    if (lst != null && lst.Count > 0)
                    {
                        // Builds a quoted, comma-separated list. For example, ["B1", "B2"] becomes
                        // "'B1','B2'". An empty lst leaves the string empty.
                        strInSql = string.Join(",", lst.Select(s => string.Format("'{0}'", s)).ToList());
                    }
                    if (model.subcodes != null && model.subcodes.Count > 0)
                    {
                        List<t_bd_item_barcode> subcodemodels = model.subcodes.ToList();

                        // Posted subcodes whose trimmed barcode is in lst are not added again.
                        subcodemodels.ForEach(p =>
                        {
                            if (!lst.Contains(p.item_barcode.Trim()))
                                addBarcodeList.Add
                                (p);
                        });
                    }

                    _objItemInfoBll.HandleSubCode(txtItemNo.Text.Trim(), strInSql, addBarcodeList);
                    #endregion

                    // ClearStock runs whenever hidDelStock is "1". The flag is reset further down
                    // only when the stock box is unchecked.
                    if (hidDelStock.Text.Trim() == "1")
                        _objItemInfoBll.ClearStock(txtItemNo.Text.Trim(), "");

                    //成分更新
                    _objFabricComponentBll.Save(txtItemNo.Text.Trim(), this.gvFabricList.DtSource, GVar.OperId);
                    _objLiningComponentBll.Save(txtItemNo.Text.Trim(), this.gvLiningList.DtSource, GVar.OperId);

                    // Rebinding after the write makes dtSupStar match the saved supplier rows. The
                    // next save then compares against them.
                    BindSupList(txtItemNo.Text.Trim());
                    BindFabricList(txtItemNo.Text.Trim());
                    BindLiningList(txtItemNo.Text.Trim());
                    dtSupStar = this.gvSupList.DtSource;
                    txtModiOper.Text = GVar.OperName;
                    txtModiDate.Text = PubClass.FormatDate(DateTime.Now);
                    //记录商品价格参数修改录日志
                    string alterPrice = string.Empty;
                    // Requires exactly one stored row. The prices are compared through
                    // SIString.TryDec, so "10" and "10.00" count as equal and are not logged.
                    if (oldD.Rows.Count > 0 && oldD.Rows.Count == 1)
                    {
                        if (SIString.TryDec(txtSaleMinPrice.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["sale_min_price"].ToString().Trim()))
                        {
                            alterPrice += "最低限价原值为：" + oldD.Rows[0]["sale_min_price"].ToString().Trim() + "，新值为：" + txtSaleMinPrice.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice1.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price1"].ToString().Trim()))
                        {
                            alterPrice += "批发价1原值为：" + oldD.Rows[0]["base_price1"].ToString().Trim() + "，新值为：" + txtBasePrice1.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice2.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price2"].ToString().Trim()))
                        {
                            alterPrice += "批发价2原值为：" + oldD.Rows[0]["base_price2"].ToString().Trim() + "，新值为：" + txtBasePrice2.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice3.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price3"].ToString().Trim()))
                        {
                            alterPrice += "批发价3原值为：" + oldD.Rows[0]["base_price3"].ToString().Trim() + "，新值为：" + txtBasePrice3.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice4.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price4"].ToString().Trim()))
                        {
                            alterPrice += "批发价4原值为：" + oldD.Rows[0]["base_price4"].ToString().Trim() + "，新值为：" + txtBasePrice4.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice5.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price5"].ToString().Trim()))
                        {
                            alterPrice += "批发价5原值为：" + oldD.Rows[0]["base_price5"].ToString().Trim() + "，新值为：" + txtBasePrice5.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice6.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price6"].ToString().Trim()))
                        {
                            alterPrice += "批发价6原值为：" + oldD.Rows[0]["base_price6"].ToString().Trim() + "，新值为：" + txtBasePrice6.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice7.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price7"].ToString().Trim()))
                        {
                            alterPrice += "批发价7原值为：" + oldD.Rows[0]["base_price7"].ToString().Trim() + "，新值为：" + txtBasePrice7.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtBasePrice8.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["base_price8"].ToString().Trim()))
                        {
                            alterPrice += "批发价8原值为：" + oldD.Rows[0]["base_price8"].ToString().Trim() + "，新值为：" + txtBasePrice8.Text.Trim() + "；";
                        }
                        if (SIString.TryDec(txtTags_Price.Text.Trim()) != SIString.TryDec(oldD.Rows[0]["tags_price"].ToString().Trim()))
                        {
                            alterPrice += "吊牌价原值为：" + oldD.Rows[0]["tags_price"].ToString().Trim() + "，新值为：" + txtTags_Price.Text.Trim() + "；";
                        }
                    }
                    // All changed prices go into a single log entry for the item.
                    if (alterPrice.Trim() != "")
                    {
                        string handleTypePrice = "商品档案";
                        string operDescripPrice = "商品[" + txtItemNo.Text.Trim() + "]";
                        string strFlagPrice = "U";
                        string itemNoPrice = txtItemNo.Text.Trim();
                        string tableName = "t_bd_item_info";
                        operDescripPrice += alterPrice.Trim();
                        PubClass.GetOperLog(handleTypePrice, operDescripPrice, strFlagPrice, itemNoPrice, tableName);
                    }
                    // Each flag is logged only when the stored value is the opposite literal of
                    // the checkbox. A stored value other than "0" or "1" produces no entry.
                    if (oldD.Rows.Count > 0 && oldD.Rows.Count == 1)
                    {
                        string strSupNoold = oldD.Rows[0]["main_supcust"].ToString().Trim();
                        string strClsNoold = oldD.Rows[0]["item_clsno"].ToString().Trim();
                        string strBrandNoold = oldD.Rows[0]["item_brand"].ToString().Trim();
                        string strSaleflag = oldD.Rows[0]["sale_flag"].ToString().Trim();
                        string strChange_priceflag = oldD.Rows[0]["change_price"].ToString().Trim();
                        string strStatusflag = oldD.Rows[0]["status"].ToString().Trim();
                        string stri_statusflag = oldD.Rows[0]["item_stock"].ToString().Trim();//stock_flag
                        string strDisflag = oldD.Rows[0]["en_dis"].ToString().Trim();
                        string strVip_acc_flag = oldD.Rows[0]["vip_acc_flag"].ToString().Trim();//vipcard_flag
                        string str_promote_flag = oldD.Rows[0]["promote_flag"].ToString().Trim();//promote_flag
                        string str_gift_flag = oldD.Rows[0]["en_gift"].ToString().Trim();//gift_flag
                        string stri_pricesystem_flag = oldD.Rows[0]["branch_price"].ToString().Trim();
                        string str_genobarcode_flag = oldD.Rows[0]["Base_Sn_Flag"].ToString().Trim();//base_sn_flag
                        string str_vip_mark = oldD.Rows[0]["vip_mark_percentage"].ToString().Trim();//vip_flag
                        string str_try_flag = oldD.Rows[0]["try_flag"].ToString().Trim();//try_flag
                        string strManaType = oldD.Rows[0]["stock_type"].ToString().Trim();// stock_type
                        // Keeps the old stock_type for the batch-to-base conversion that runs
                        // after the inner try.
                        priceRuleIdNew = strManaType;
                        if (txtSupNo.objNo.Text.Trim() != strSupNoold)
                        {
                            string saleName = "主供应商修改";
                            PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]主供应商" + strSupNoold + "，修改为" + txtSupNo.objNo.Text.Trim(), "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                        }
                        if (txtItemCls.objNo.Text.Trim() != strClsNoold)
                        {
                            string saleName = "商品类别修改";
                            PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品类别" + strClsNoold + "，修改为" + txtItemCls.objNo.Text.Trim(), "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                        }
                        if (txtBranch.objNo.Text.Trim() != strBrandNoold)
                        {
                            string saleName = "商品品牌修改";
                            PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品品牌" + strBrandNoold + "，修改为" + txtBranch.objNo.Text.Trim(), "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                        }
                        if (ckChangePrice.Checked)
                        {
                            if (strChange_priceflag == "0")
                            {
                                string saleName = "商品允许前台议价";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品允许前台议价，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (strChange_priceflag == "1")
                            {
                                string saleName = "商品允许前台议价";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品允许前台议价，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckStock.Checked)
                        {
                            if (stri_statusflag == "0")
                            {
                                string saleName = "商品管理库存";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品管理库存参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");
                            }
                        }
                        else
                        {
                            if (stri_statusflag == "1")
                            {
                                string saleName1 = "商品管理库存";
                                PubClass.GetOperLog(saleName1, "商品[" + txtItemNo.Text.Trim() + "]商品管理库存参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");
                            }
                            // The stock deletion requested through hidDelStock is logged here, and
                            // the flag is cleared so it is not acted on again.
                            if (hidDelStock.Text.Trim() == "1")
                            {
                                string saleName = "商品管理库存";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品管理库存参数，修改为不启用且删除此商品的库存记录", "U", txtItemNo.Text.Trim(), "t_im_branch_stock");
                                hidDelStock.Text = "";
                            }
                        }
                        if (ckDiscount.Checked)
                        {
                            if (strDisflag == "0")
                            {
                                string saleName = "商品前台折扣";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品前台折扣参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (strDisflag == "1")
                            {
                                string saleName = "商品前台折扣";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品前台折扣参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckPoint.Checked)
                        {
                            if (strVip_acc_flag == "0")
                            {
                                string saleName = "商品管理积分";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品管理积分参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (strVip_acc_flag == "1")
                            {
                                string saleName = "商品管理积分";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品管理积分参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckPromoteflag.Checked)
                        {
                            if (str_promote_flag == "0")
                            {
                                string saleName = "商品是否促销";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品是否促销参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            // For the promotion flag, an empty stored value is treated like "1".
                            // Unchecking the box then writes the disable entry.
                            if ((string.IsNullOrEmpty(str_promote_flag)) || (str_promote_flag == "1"))
                            {
                                string saleName = "商品是否促销";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品是否促销参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckPresentPrice.Checked)
                        {
                            if (str_gift_flag == "0")
                            {
                                string saleName = "商品前台赠送";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品前台赠送参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (str_gift_flag == "1")
                            {
                                string saleName = "商品前台赠送";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品前台赠送参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckBranchPrice.Checked)
                        {
                            if (stri_pricesystem_flag == "0")
                            {
                                string saleName = "商品分店变价";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品分店变价参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (stri_pricesystem_flag == "1")
                            {
                                string saleName = "商品分店变价";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品分店变价参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        if (ckTryflag.Checked)
                        {
                            if (str_try_flag == "0")
                            {
                                string saleName = "商品试用品";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品试用品参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        else
                        {
                            if (str_try_flag == "1")
                            {
                                string saleName = "商品试用品";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品试用品参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                            }
                        }
                        // The log text names only the values "0", "1" and "2". Any other new value
                        // is logged with an empty description.
                        if (ddlSaleFlag.SelectedValue.Trim() != strSaleflag)
                        {
                            string operResult = string.Empty;
                            if (ddlSaleFlag.SelectedValue.Trim() == "0")
                            {
                                operResult = "正常";
                            }
                            else if (ddlSaleFlag.SelectedValue.Trim() == "1")
                            {
                                operResult = "停售";
                            }
                            else if (ddlSaleFlag.SelectedValue.Trim() == "2")
                            {
                                operResult = "淘汰";
                            }
                            string saleName = "商品状态修改";
                            PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]状态" + strSaleflag + "，修改为" + operResult, "U", txtItemNo.Text.Trim(), "t_bd_item_info");

                        }
                        if (ckVipMarkPercentageCompute.Checked)
                        {
                            if (str_vip_mark == "0")
                            {
                                string saleName = "商品会员营销提成计算";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品会员营销提成计算参数，修改为启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");
                            }
                        }
                        else
                        {
                            if (str_vip_mark == "1")
                            {
                                string saleName = "商品会员营销提成计算";
                                PubClass.GetOperLog(saleName, "商品[" + txtItemNo.Text.Trim() + "]商品会员营销提成计算参数，修改为不启用", "U", txtItemNo.Text.Trim(), "t_bd_item_info");
                            }
                        }
                    }

                    // Splitting on "。" leaves an empty tail after the last sentence. The blank
                    // check skips it.
                    string[] arrSupOperDesc = jgstring.Split('。');
                    for (int i = 0; i < arrSupOperDesc.Length; i++)
                    {
                        if (arrSupOperDesc[i].Trim() != "")
                        {
                            PubClass.GetOperLog("供应商价格修改", "商品[" + txtItemNo.Text.Trim() + "]修改供应商" + arrSupOperDesc[i], "U", txtItemNo.Text.Trim(), "t_bd_supcust_item");
                        }
                    }
                    #region MyRegion

                    // With item_price_Info "1", the edited prices are copied to the branch price
                    // table and each changed price gets its own log entry. The same setting
                    // decides, further down, whether the price fields stay editable.
                    if (PubClass.GetSystemValue("item_price_Info").Equals("1"))
                    {
                        PCBranchPriceBll branchPriceBll = new PCBranchPriceBll();
                        t_pc_branch_price modelprice = new t_pc_branch_price();
                        modelprice.item_no = model.item_no;
                        modelprice.price = model.price;
                        modelprice.base_price = model.base_price;
                        modelprice.sale_price = model.sale_price;
                        modelprice.scheme_price = model.scheme_price;
                        modelprice.vip_price = model.vip_price;
                        modelprice.vip_price2 = model.vip_price2;
                        modelprice.vip_price3 = model.vip_price3;
                        modelprice.vip_price4 = model.vip_price4;
                        modelprice.vip_price5 = model.vip_price5;
                        modelprice.base_price1 = model.base_price1;
                        modelprice.base_price2 = model.base_price2;
                        modelprice.base_price3 = model.base_price3;
                        modelprice.base_price4 = model.base_price4;
                        modelprice.base_price5 = model.base_price5;
                        modelprice.base_price6 = model.base_price6;
                        modelprice.base_price7 = model.base_price7;
                        modelprice.base_price8 = model.base_price8;
                        branchPriceBll.UpdateAllPrice(modelprice);
                        //记录商品价格参数修改录日志
                        if (oldD.Rows.Count > 0 && oldD.Rows.Count == 1)
                        {
                            // Each stored price is parsed with SIString.TryDec and compared with
                            // the new model price through Equals.
                            decimal a = SIString.TryDec(oldD.Rows[0]["price"]);
                            if (!(a.Equals(modelprice.price)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将进价从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["price"]), modelprice.price), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["sale_price"]);
                            if (!(a.Equals(modelprice.sale_price)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将零售价从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["sale_price"]), modelprice.sale_price), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }

                            a = SIString.TryDec(oldD.Rows[0]["base_price"]);
                            if (!(a.Equals(modelprice.base_price)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price"]), modelprice.base_price), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["scheme_price"]);
                            if (!(a.Equals(modelprice.scheme_price)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将配送价从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["scheme_price"]), modelprice.scheme_price), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["vip_price"]);
                            if (!(a.Equals(modelprice.vip_price)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将会员价从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["vip_price"]), modelprice.vip_price), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["vip_price2"]);
                            if (!(a.Equals(modelprice.vip_price2)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将会员价2从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["vip_price2"]), modelprice.vip_price2), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["vip_price3"]);
                            if (!(a.Equals(modelprice.vip_price3)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将会员价3从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["vip_price3"]), modelprice.vip_price3), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["vip_price4"]);
                            if (!(a.Equals(modelprice.vip_price4)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将会员价4从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["vip_price4"]), modelprice.vip_price4), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["vip_price5"]);
                            if (!(a.Equals(modelprice.vip_price5)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将会员价5从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["vip_price5"]), modelprice.vip_price5), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price1"]);
                            if (!(a.Equals(modelprice.base_price1)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价1从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price1"]), modelprice.base_price1), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price2"]);
                            if (!(a.Equals(modelprice.base_price2)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价2从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price2"]), modelprice.base_price2), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price3"]);
                            if (!(a.Equals(modelprice.base_price3)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价3从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price3"]), modelprice.base_price3), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price4"]);
                            if (!(a.Equals(modelprice.base_price4)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价4从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price4"]), modelprice.base_price4), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price5"]);
                            if (!(a.Equals(modelprice.base_price5)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价5从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price5"]), modelprice.base_price5), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price6"]);
                            if (!(a.Equals(modelprice.base_price6)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价6从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price6"]), modelprice.base_price6), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price7"]);
                            if (!(a.Equals(modelprice.base_price7)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价7从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price7"]), modelprice.base_price7), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }
                            a = SIString.TryDec(oldD.Rows[0]["base_price8"]);
                            if (!(a.Equals(modelprice.base_price8)))
                            {
                                PubClass.GetOperLog("商品价格修改", string.Format("将批发价8从 {0} 调整为 {1} ", SIString.TryStr(oldD.Rows[0]["base_price8"]), modelprice.base_price8), "U", modelprice.price.ToString(), "t_bd_item_info");
                            }

                        }
                    }
                    #endregion
                    // Refreshes the branch list from the saved data.
                    BindBranchList(this.txtItemNo.Text.ToString());
                }
                else
                {
                    // For code order "2", all subcodes must share one colour, unless the first
                    // distinct colour is blank. For example, colours [R, R, B] give two distinct
                    // values and are refused.
                    if ("2".Equals(model.code_order))
                    {
                        //全店自定义规则，花色保存时不允许超过1个
                        if (!string.IsNullOrWhiteSpace(model.subcodes.Select(c => c.color_code).Distinct().FirstOrDefault()))
                        {
                            if (model.subcodes.Select(c => c.color_code).Distinct().Count() != 1)
                            {
                                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('子码规则设置为：款号+尺码时必需且只能选择一种花色！');rebindSubcodeEventsHandle();</script>", false);
                                return;
                            }
                        }
                    }
                    // The number is upper-cased before the final existence check. This check
                    // catches a live duplicate on every insert path, including manual numbering.
                    model.item_no = model.item_no.ToUpper();
                    if (_objItemInfoBll.ExistsBar(model.item_no))
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>alert('该款号已经存在,请重新输入！');rebindSubcodeEventsHandle();</script>", false);
                        return;
                    }

                    // Components are saved after the item row is inserted.
                    _objItemInfoBll.InsertItem(model, this.txtItemNo.Text.Trim());
                    _objFabricComponentBll.Save(this.txtItemNo.Text.Trim(), this.gvFabricList.DtSource, GVar.OperId);
                    _objLiningComponentBll.Save(this.txtItemNo.Text.Trim(), this.gvLiningList.DtSource, GVar.OperId);
                }
                #region 组合商品方式为固定集合，且组货用转货时，允许修改商品状态
                string item = this.txtItemNo.Text.Trim();
                // For combine status "4", a sale flag other than "0" is pushed to the combined
                // item for the login branch. The stock type is then set to "B" whatever the sale
                // flag is.
                if (!string.IsNullOrEmpty(model.combine_sta) && model.combine_sta == "4")
                {
                    string saleFlag = this.ddlSaleFlag.SelectedValue.Trim();
                    string branchNo = GVar.LoginBranchNo.Trim();
                    if (saleFlag != "0")
                    {
                        ItemOutBll itemOutDAL = new ItemOutBll();
                        itemOutDAL.UpdateCombineItemSaleFlag(branchNo, item, saleFlag, "1");
                    }
                    _objItemInfoBll.UpdateStockTypForComb4(item, "B");
                }
                #endregion
                // Unless item_price_Info is "1", the price fields are locked after a save.
                if (!PubClass.GetSystemValue("item_price_Info").Equals("1"))
                {
                    this.txtPrice.Enabled = false;
                    this.txtSalePrice.Enabled = false;
                    this.txtSaleMinPrice.Enabled = false;
                    this.txtBasePrice.Enabled = false;
                    this.txtBasePrice1.Enabled = false;
                    this.txtBasePrice2.Enabled = false;
                    this.txtBasePrice3.Enabled = false;
                    this.txtBasePrice4.Enabled = false;
                    this.txtBasePrice5.Enabled = false;
                    this.txtBasePrice6.Enabled = false;
                    this.txtBasePrice7.Enabled = false;
                    this.txtBasePrice8.Enabled = false;
                    this.txtVipPrice.Enabled = false;
                    this.txtVipPrice2.Enabled = false;
                    this.txtVipPrice3.Enabled = false;
                    this.txtVipPrice4.Enabled = false;
                    this.txtVipPrice5.Enabled = false;
                    this.txtSchemePrice.Enabled = false;
                    this.txtMlRate.Enabled = false;
                }
                // The saved number is locked, the supplier button is enabled, and the grids are
                // rebound, for both insert and update.
                this.txtItemNo.Enabled = false;
                this.btn1Supcust.Enabled = true;
                BindSupList(this.txtItemNo.Text.Trim());
                BindFabricList(this.txtItemNo.Text.Trim());
                BindLiningList(this.txtItemNo.Text.Trim());
                dtSupStar = this.gvSupList.DtSource;
                // Add-and-continue mode applies only when no button state is pending, the title is
                // the add title and cbxAdd is checked. With subcode rule "3", the script also
                // disables btnColorSize on the client.
                if (hidBtnState.Value == "" && strTitle == "新增商品" && this.cbxAdd.Checked == true)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('保存成功!');clearCurrentSubcodes();rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('" + HttpUtility.JavaScriptStringEncode(model.item_no) + "');" + (string.Equals(ddlSubCodeRule.SelectedValue, "3") ? string.Format("$('#{0}').attr('disabled', true);", btnColorSize.ClientID) : string.Empty) + "</script>", false);
                    // Continuous creation keeps the current values through CopyAdd(true), clears
                    // and unlocks the number, and restores cbxAdd from the "cbxAdd" cookie when
                    // present ("1" means checked).
                    if (this.cbxAdd2.Checked&&txtItemNo.Text.Trim()!="")//如果选择连续新建
                    {
                        setOrderMessage(txtItemNo.Text.Trim());
                        CopyAdd(true);
                        txtItemNo.Enabled = true;
                        txtItemNo.Text = "";
                        txtItemNo.Focus();

                        this.cbxAdd.Enabled = true;
                        if (HttpContext.Current.Request.Cookies["cbxAdd"] != null)
                        {
                            this.cbxAdd.Checked = HttpContext.Current.Request.Cookies["cbxAdd"].Value == "1";
                        }
                        strTitle = "新增商品";
                    }
                    else
                    {
                        AddNewToControl();
                    }
                    // Unless copysize_set is "1", the client is told to clear the size group id as
                    // well.
                    bool isClearSizeGroupID = false;
                    if(!string.Equals(PubClass.GetSystemValue("copysize_set"),"1")) {
                        isClearSizeGroupID = true;
                    }
                    // The script walks dialog indices 5 down to 1 and renames the first dialog
                    // title it finds. It then calls clearCurrentSubcodes, first with the
                    // size-group option and then without.
                    if (reloadItemNoPattern)
                        RegisterJs2("aa", "for(var i = 5;i >= 1;i--) {if (parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i)) {parent.document.getElementById('ui-dialog-title-MasterModalDiv'+i).innerText = '新增商品';break;}}  clearCurrentSubcodes({clearSizeGroupId: " + isClearSizeGroupID.ToString().ToLowerInvariant() + "});clearCurrentSubcodes();", Page);
                    // Returning here skips the HisSave reset, the batch-to-base conversion and the
                    // closing log entry.
                    return;
                }
                // hidBtnState chooses what follows the save. "add" runs the insert handler before
                // alerting, "copy" alerts before the copy handler, and "close" closes.
                switch (hidBtnState.Value)
                {
                    case "add":
                        #region 新增保存
                        btnInsert_Click(sender, e);
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('保存成功!');clearCurrentSubcodes();rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('" + HttpUtility.JavaScriptStringEncode(model.item_no) + "');</script>", false);
                        txtItemNo.Focus();
                        #endregion
                        break;
                    case "copy":
                        #region 复制新增
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('保存成功!');clearCurrentSubcodes();rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('" + HttpUtility.JavaScriptStringEncode(model.item_no) + "');</script>", false);
                        btnCopy_Click(sender, e);
                        txtItemNo.Focus();
                        #endregion
                        break;
                    case "close":
                        #region 保存关闭
                        btnClose_Click(sender, e);
                        #endregion
                        break;

                    // Setting hidItem here makes the next save of this form take the update path.
                    default: { hidItem.Value = this.txtItemNo.Text.Trim(); ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>clearCurrentSubcodes();rebindSubcodeEventsHandle();reloadSubcodeEventsHandle('" + HttpUtility.JavaScriptStringEncode(model.item_no) + "');" + (string.Equals(ddlSubCodeRule.SelectedValue, "3") ? string.Format("$('#{0}').attr('disabled', true);", btnColorSize.ClientID) : string.Empty) + ";alert('保存成功!');</script>", false); }
                        break;
                }
                // Marks the save as finished. Only paths that reach this point reset the flag.
                HisSave.Value = "0";
            }
            catch (Exception ex)
            {
                // Rethrows to the outer catch, which logs and alerts the message.
                throw ex;
            }
            // The conversion runs when the stored stock type was "P", the new one is "B" and
            // item_batch2base is "1". Because priceRuleIdNew is set only on update, an insert
            // never reaches it.
            if (!string.IsNullOrEmpty(priceRuleIdNew) && priceRuleIdNew.Equals("P") && model.stock_type.Equals("B") && PubClass.GetSystemValue("item_batch2base").Equals("1"))
            {
                convertStockTypeFromBatchToBase(model);
                priceRuleIdNew = string.Empty;
            }
            #endregion
        }
        catch (Exception ex)
        {
            // Logs the exception message under the add or update label and shows it, JS-encoded,
            // in the failure alert.
            PubClass.GetOperLog(Itemt + "异常", ex.Message, str_Itemt, model.item_no, "t_bd_item_info");
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript0", "<script>alert('保存失败!" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');rebindSubcodeEventsHandle();</script>", false);
        }
        // Reached after a successful save or after a caught exception, but not after any early
        // return.
        PubClass.GetOperLog(Itemt, Itemt + model.item_no + "结束", str_Itemt, model.item_no, "t_bd_item_info");
    }
}
