/*
 * Lets a head-office user change one or more attributes on many items at once, selected by filters
 * such as branch, category, supplier, brand, year, season, price property, a maximum sale price
 * and optional property codes. Page_Load binds the season and price-property lists on first load,
 * and on every request rebuilds a table of extra code pickers for the property codes that the
 * system parameters turn on. btnSave_Click checks the chosen options in order and stops at the
 * first failure. It fills one Itemupdate object with the new values, the filters and the picker
 * values, calls UpdItems, then writes one operation-log entry per logged option. FormatRate lets
 * client script format a rate through AjaxPro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL.Bas;

public partial class ProCode_Bas_ItemAllUpdate : BasePage
{

     /// <summary>
     /// Business-logic helpers, created anew for each page instance; _bdb does the batch update and
     /// its pre-checks, and _objBranchBll supplies the area check and the full branch list.
     /// </summary>
     PCBranchPriceBll _objPCBranchPriceBll = new PCBranchPriceBll();
    ItemUpDateBll _bdb = new ItemUpDateBll();
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    private CommonBLL _commBll = new CommonBLL();
    BDItemClsBll _objItemClsBll = new BDItemClsBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with AjaxPro so client script can call the AjaxMethod
        // FormatRate.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Bas_ItemAllUpdate),
                                             this.Page);
        if (!IsPostBack)
        {
            // Runs the client-side check before the postback; when it returns false the submit is
            // cancelled and btnSave_Click never runs.
            btnSave.Attributes.Add("onclick","if(!checkItemsave()) return false;");
            ddlSeason.DataSource = _objItemClsBll.GetSeasonData(true, "");
            ddlSeason.DataBind();
            // Adds a row with an empty id at index 0, labelled "全部" (all), so the default choice
            // posts an empty SelectedValue and btnSave_Click applies no price-property filter.
            DataTable dt = _objItemClsBll.GetPriceFeatureData();
            DataRow dr = dt.NewRow();
            dr["id"] = "";
            dr["name"] = "全部";
            dt.Rows.InsertAt(dr,0);
            ddlPriceProperty.DataSource =dt;
            ddlPriceProperty.DataBind();
        }
        // Runs outside the IsPostBack check because the pickers are added dynamically and must be
        // rebuilt on every request, or their posted values are not restored before btnSave_Click
        // reads them. Each key must match a sys_var_id in GetItemProCodes, or that code is never
        // shown.
        Hashtable SYSParms = new Hashtable();
        SYSParms.Add("item_pro_code1", string.Empty);
        SYSParms.Add("item_pro_code2", string.Empty);
        SYSParms.Add("item_pro_code3", string.Empty);
        SYSParms.Add("item_pro_code4", string.Empty);
        SYSParms.Add("item_pro_code5", string.Empty);
        SYSParms.Add("item_pro_code6", string.Empty);
        SYSParms.Add("item_pro_code7", string.Empty);
        SYSParms.Add("item_pro_code8", string.Empty);
        SYSParms.Add("item_pro_code9", string.Empty);
        SYSParms.Add("item_pro_codeM", string.Empty);
        SYSParms.Add("item_pro_codeF", string.Empty);
        SYSParms.Add("item_pro_codeG", string.Empty);
        SYSParms.Add("item_pro_codeH", string.Empty);
        SYSParms.Add("item_pro_codeN", string.Empty);
        SYSParms.Add("item_pro_codeJ", string.Empty);

        // Each value starts empty and is handed to PubClass.GetSysParms; GetItemProCodes then
        // reads whatever each key holds.
        PubClass.GetSysParms(SYSParms);
        List<t_sys_system> list = GetItemProCodes(SYSParms);
        TableRow row = null;
        // Places two pickers per row, and an even index starts a new row. With 5 codes the rows
        // hold 2, 2 and 1 pickers, and the last row is padded below.
        for (int i = 0; i < list.Count; i++)
        {
            if (i % 2 == 0)
            {
                row = new TableRow();
                phMoreCondition.Controls.Add(row);
            }
            TableCell cell1 = new TableCell();
            cell1.CssClass = "TdName";
            cell1.Style["white-space"] = "nowrap";
            cell1.Text = list[i].sys_var_desc;
            row.Cells.Add(cell1);
            TableCell cell2 = new TableCell();
            cell2.CssClass = "TdValue";
            cell2.Style["white-space"] = "nowrap";
            // The "code" attribute holds the column name (pro_code1 to pro_code15). btnSave_Click
            // reads it back to pass each picker value to AddProCode.
            cell2.Attributes["code"] = list[i].sys_var_name;
            Controls_UCBaseCode ctlCode = this.LoadControl("~/Controls/UCBaseCode.ascx") as Controls_UCBaseCode;
            if (ctlCode != null)
            {
                ctlCode.TradeType = "ItemUpdate";
                // memo holds the picker type as a number string, which SIString.TryInt converts
                // before the cast to UCType.
                ctlCode.UCBaseType =(EVMETOR.Common.UCType) SIString.TryInt(list[i].memo);
                cell2.Controls.Add(ctlCode);
            }
            row.Cells.Add(cell2);
            // When the count is odd, adds an empty name cell and an empty value cell to the last
            // row so it has four cells like the others. For example, with 3 codes i = 2 is last
            // and 3 % 2 = 1.
            if (i == list.Count - 1 && list.Count % 2 > 0)
            {
                TableCell cell3 = new TableCell();
                cell3.CssClass = "TdName";
                cell3.Style["white-space"] = "nowrap";
                row.Cells.Add(cell3);
                TableCell cell4 = new TableCell();
                cell4.CssClass = "TdValue";
                cell4.Style["white-space"] = "nowrap";
                row.Cells.Add(cell4);
            }
        }
    }
    /// <summary>
    /// Maps each parameter key to a column name and a picker type, and keeps only the codes whose
    /// parameter turns them on. The result keeps the order of the fixed list, whatever order the
    /// Hashtable keys come in.
    /// </summary>
    private List<t_sys_system> GetItemProCodes(Hashtable htParam)
    {
        List<t_sys_system> list = new List<t_sys_system>()
        {
            new t_sys_system(){sys_var_id="item_pro_code1",sys_var_name="pro_code1",memo ="45"},
            new t_sys_system(){sys_var_id="item_pro_code2",sys_var_name="pro_code2",memo ="46"},
            new t_sys_system(){sys_var_id="item_pro_code3",sys_var_name="pro_code3",memo ="47"},
            new t_sys_system(){sys_var_id="item_pro_code4",sys_var_name="pro_code4",memo ="48"},
            new t_sys_system(){sys_var_id="item_pro_code5",sys_var_name="pro_code5",memo ="49"},
            new t_sys_system(){sys_var_id="item_pro_code6",sys_var_name="pro_code6",memo ="50"},
            new t_sys_system(){sys_var_id="item_pro_code7",sys_var_name="pro_code7",memo ="70"},
            new t_sys_system(){sys_var_id="item_pro_code8",sys_var_name="pro_code8",memo ="71"},
            new t_sys_system(){sys_var_id="item_pro_code9",sys_var_name="pro_code9",memo ="72"},
            new t_sys_system(){sys_var_id="item_pro_codeM",sys_var_name="pro_code10",memo ="73"},
            new t_sys_system(){sys_var_id="item_pro_codeF",sys_var_name="pro_code11",memo ="74"},
            new t_sys_system(){sys_var_id="item_pro_codeG",sys_var_name="pro_code12",memo ="75"},
            new t_sys_system(){sys_var_id="item_pro_codeH",sys_var_name="pro_code13",memo ="76"},
            new t_sys_system(){sys_var_id="item_pro_codeN",sys_var_name="pro_code14",memo ="77"},
            new t_sys_system(){sys_var_id="item_pro_codeJ",sys_var_name="pro_code15",memo ="78"},
        };
        foreach (string key in htParam.Keys)
        {
            string str = SIString.TryStr(htParam[key]).Trim();
            // A value is on only if its trimmed form is longer than 2 characters and starts with
            // "1"; the text from the third character becomes the label with a full-width colon
            // added. For example, "1|Colour" gives "Colour：", while "1", "0|Size" or an empty
            // value leave the label unset.
            if (str.Length > 2 && str.StartsWith("1"))
            {
                // Find returns null for any key that is not in the fixed list, so such keys are
                // ignored.
                t_sys_system sys = list.Find(p => p.sys_var_id == key);
                if (sys != null)
                    sys.sys_var_desc = string.Format("{0}：", str.Substring(2));
            }
        }
        // Drops every code whose label was never set, so only codes that are on get a picker.
        list.RemoveAll(p => string.IsNullOrEmpty(p.sys_var_desc));
        return list;
    }

    /// <summary>
    /// Checks the checked options one at a time and returns after the first failed check, with an
    /// alert and no update. It then builds one Itemupdate from the new values and filters. flag
    /// records that at least one value option was chosen. batchrecord must be non-empty for
    /// UpdItems to run.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string batchrecord = string.Empty;
        Itemupdate equaprice = new Itemupdate();
        bool flag = false;
        bool ischangePrice = rdChangePrice.Checked;
        // An area operator may save only if the current area contains the head-office branch.
        if (GVar.IsAreaOper && !_objBranchBll.ExistBranchArear(GVar.CBranchAearNo))
        {
            Alert("商品属性批量修改必须为总部操作,该区域不包含总部机构，请重新登录总部！".Trim(), this.Page);
            return;
        }
        string a = "";
        // Status (rd1), price change and promotion (rd16) act per branch, so each of them needs a
        // branch number.
        if (rd1.Checked || ischangePrice || rd16.Checked)
        {
            if (this.txtBranchNO.objNo.Text.Trim() == "")
            {
                Alert("门店为空，请输入！".Trim(), this.Page);
                return;
            }
        }
        if (ischangePrice)
        {
            // A price change is accepted only for branch "0000"; any other branch number stops the
            // save.
            if (txtBranchNO.objNo.Text.Trim() != "0000")
            {
                Alert("商品改价只对总部有效，请重新选择门店或取消勾选商品改价！", this.Page); return;
            }
        }
        // The rate is parsed as float only for these checks and then stored through
        // Convert.ToDecimal. With type "0" (proportional) the rate must be below 1, so 0.05 passes
        // and 1 is rejected; other types accept any number.
        if (rdRateType.Checked)
        {
            flag = true;
            float rate;
            if (txtRate.Text.Trim() == "" || !float.TryParse(txtRate.Text.Trim().ToString(), out rate))
            {
                Alert("需录入有效的提成数值！", this.Page);
                return;
            }
            if (rate >= 1 && ddlListDpfmType.SelectedValue == "0")
            {
                Alert("按比例的提成数值不能大于1！", this.Page);
                return;
            }
            equaprice.return_rate = Convert.ToDecimal(txtRate.Text.Trim());
            equaprice.dpfm_type = ddlListDpfmType.SelectedValue;
        }
        if (rd15.Checked)
        {
            flag = true;
            equaprice.measure_flag = ddlMeasureFlag.SelectedValue;
        }
        if (this.txtBranchNO.objNo.Text.Trim() != "")
        {
            if (rd1.Checked || ischangePrice || rd16.Checked)
            {
                if (ddlItemStatusFlag.SelectedValue.Trim() != "" && rd1.Checked)
                {
                    flag = true;
                    equaprice.sale_flag = Convert.ToInt16(ddlItemStatusFlag.SelectedValue);
                }
                if (txtBranchNO.objNo.Text.Trim() != "")
                {
                    equaprice.branch_no = txtBranchNO.objNo.Text.Trim();
                }

                // Setting batchrecord here lets the update run even when flag stays false, for
                // example rd1 checked with no status chosen.
                batchrecord = "rd1";
                var dt = new DataTable();
                // Any branch number containing "ALL" becomes exactly "ALL", and the full branch
                // list is loaded so the checks below can run branch by branch.
                if (equaprice.branch_no.Contains("ALL"))
                {
                    equaprice.branch_no = "ALL"; dt = this._objBranchBll.SelectBranch();
                }
                if (!string.IsNullOrEmpty(equaprice.branch_no) 
                    && equaprice.sale_flag == 2&&rd1.Checked)//设为淘汰要检查有无分店库存，该方式和菜单单个设置淘汰一致
                {
                    // The filters are copied onto equaprice here because
                    // CheckItemStockForElimination needs them now; for other options they are
                    // copied later, in the flag block.
                    string item_clsno = txtItemCls.objNo.Text;
                    string main_supcust = txtSupNo.objNo.Text;
                    string item_brand = txtBrand.objNo.Text;
                    equaprice.item_clsno = !string.IsNullOrEmpty(item_clsno) ?
                        item_clsno.Trim().ToUpper() : "";
                    equaprice.main_supcust = main_supcust.Trim();
                    equaprice.item_brand = !string.IsNullOrEmpty(item_brand.Trim()) ?
                        item_brand.Trim().ToUpper() : "";
                    equaprice.year_no = this.txtYear.Text == "" ? "" : this.txtYear.Text.Trim();
                    equaprice.season_no = this.ddlSeason.SelectedValue == "" ? "" : this.ddlSeason.SelectedValue.Trim();
                    equaprice.price_property = this.ddlPriceProperty.SelectedValue == "" ? "" : this.ddlPriceProperty.SelectedValue.Trim();
                    equaprice.sale_price = this.txtSalePrice.Text.Trim();

                    if (equaprice.branch_no.IndexOf("ALL") > -1)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // The loop overwrites branch_no with each branch in turn, and the
                                // first branch that reports stock stops the save. After the loop,
                                // branch_no is set back to "ALL" so UpdItems gets "ALL".
                                equaprice.branch_no = dt.Rows[i]["branch_no"].ToString();
                                if (_bdb.CheckItemStockForElimination(equaprice))
                                {
                                    Alert(string.Format("机构{0}下存在库存商品，不允许淘汰！",
                                        equaprice.branch_no), this.Page);
                                    return;
                                }
                            }
                            equaprice.branch_no = "ALL";
                        }

                    }
                    else
                    {
                        if (_bdb.CheckItemStockForElimination(equaprice))
                        {
                            Alert(string.Format("机构{0}下存在库存不为零的商品，不允许淘汰！",
                                       equaprice.branch_no), this.Page);
                            return;
                        }
                    }

                }


                // Setting status 0 is refused if, in any checked branch, the combined item of any
                // row from GetCombineByItemNos has sale_flag 1, 2 or 3 in its branch price row.
                // Only the first price row found is read.
                if (!string.IsNullOrEmpty(equaprice.branch_no) && equaprice.sale_flag == 0 && rd1.Checked)
                {
                    var conBll = new EVMETOR.ISHOP4.BLL.BDItemCombsplitBll();

                    PCBranchPriceBll pcBll = new PCBranchPriceBll();
                    if (equaprice.branch_no.IndexOf("ALL") > -1)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                equaprice.branch_no = dt.Rows[i]["branch_no"].ToString();
                                DataTable dtCombItemNo = _bdb.GetCombineByItemNos(equaprice);
                                if (dtCombItemNo.Rows.Count > 0)
                                {
                                    for (int n = 0; n < dtCombItemNo.Rows.Count; n++)
                                    {
                                        DataTable dtItemCombSaleFlagCheck =
                                            pcBll.SelectPCBranchPriceInfo(equaprice.branch_no,
                                            dtCombItemNo.Rows[n]["comb_item_no"].ToString());
                                        if (dtItemCombSaleFlagCheck.Rows.Count > 0)
                                        {
                                            string combSaleflag = dtItemCombSaleFlagCheck.Rows[0]["sale_flag"].ToString();
                                            if (combSaleflag == "1" || combSaleflag == "2" || combSaleflag == "3")
                                            {
                                                Alert(string.Format("机构{0}下存在自动转货商品的商品状态是被淘汰、停购或者停售，不允许修改成分商品！",
                                         equaprice.branch_no), this.Page);
                                                return;
                                            }
                                        }
                                    }
                                }

                            }
                            // Sets branch_no back to "ALL" after the per-branch loop, as in the
                            // stock check.
                            equaprice.branch_no = "ALL";
                        }
                    }
                    else
                    {
                        DataTable dt1 = _bdb.GetCombineByItemNos(equaprice);
                        if (dt1.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt1.Rows.Count; i++)
                            {
                                DataTable dt2 =
                                    pcBll.SelectPCBranchPriceInfo(equaprice.branch_no,
                                    dt1.Rows[i]["comb_item_no"].ToString());
                                if (dt2.Rows.Count > 0)
                                {
                                    string combSaleflag = dt2.Rows[0]["sale_flag"].ToString();
                                    if (combSaleflag == "1" || combSaleflag == "2" || combSaleflag == "3")
                                    {
                                        Alert(string.Format("机构{0}下存在自动转货商品的商品状态是被淘汰、停购或者停售，不允许修改成分商品！",
                                 equaprice.branch_no), this.Page);
                                        return;
                                    }
                                }

                            }
                        }
                    }

                }
            }
        }
        // a collects the text for the operation log, starting with the branch; for example
        // "门店[0000];", to which the filter block may later add "品牌[AB];".
        if (this.txtBranchNO.objNo.Text != "")
        {
            a = "门店[" + this.txtBranchNO.objNo.Text.Trim() + "];";
        }
        // rd0, rd8 and rd10 follow the same pattern: the new value must be given and must exist
        // through CommonBLL, and it is then stored in upper case.
        if (rd0.Checked)
        {
            flag = true;
            if (string.IsNullOrEmpty(this.txtNewBrand.objNo.Text.Trim()))
            {
                Alert("修改品牌不能为空，请选择品牌！".Trim(), this.Page);
                return;
            }
            if (!CommonBLL.ExistBrand(this.txtNewBrand.objNo.Text.Trim()))
            {
                Alert("修改品牌信息不存在，请重新选择品牌！".Trim(), this.Page);
                return;
            }
                equaprice.new_item_brand = this.txtNewBrand.objNo.Text.Trim().ToUpper();
        }
        if (rd8.Checked)
        {
            flag = true;
            if (string.IsNullOrEmpty(this.txtNewCls.objNo.Text.Trim()))
            {
                Alert("修改类别不能为空，请选择类别！".Trim(), this.Page);
                return;
            }
            if (!CommonBLL.ExistCLS(this.txtNewCls.objNo.Text.Trim()))
            {
                Alert("修改类别信息不存在，请重新选择类别！".Trim(), this.Page);
                return;
            }
                equaprice.new_item_clsno = this.txtNewCls.objNo.Text.Trim().ToUpper();
        }
        if (rd10.Checked)
        {
            flag = true;
            if (string.IsNullOrEmpty(this.txtNewSup.objNo.Text.Trim()))
            {
                Alert("修改供应商不能为空，请选择供应商！".Trim(), this.Page);
                return;
            }
            if (!CommonBLL.ExistMain_Sup(this.txtNewSup.objNo.Text.Trim()))
            {
                Alert("修改供应商信息不存在，请重新选择供应商！".Trim(), this.Page);
                return;
            }
                equaprice.new_main_supcust = this.txtNewSup.objNo.Text.Trim().ToUpper();
        }
        if (rd12.Checked)
        {
            flag = true;                                      //进项税
            if (string.IsNullOrEmpty(this.txtPurchaseTax.Text.Trim()))//不能为空
            {
                Alert("修改进项税不能为空，请填写进项税！".Trim(), this.Page);
                return;
            }

            // The purchase tax goes through decimal.Parse, while the sale tax below goes through
            // SIString.TryDec.
            equaprice.new_purchase_tax = this.txtPurchaseTax.Text.Trim() != "" ? decimal.Parse(this.txtPurchaseTax.Text.Trim()) : 0;
        }
        if (rd13.Checked)
        {
            flag = true;           //销项税
            if (string.IsNullOrEmpty(this.txtSaleTax.Text.Trim()))
            {
                Alert("修改销项税不能为空，请填写销项税！".Trim(), this.Page);
                return;
            }

            equaprice.new_sale_tax = this.txtSaleTax.Text.Trim() != "" ? SIString.TryDec(this.txtSaleTax.Text) : 0;

        }
        // rd2 to rd7, rd14 and rd16 each store 1 (or "1") when their Y radio is checked and 0
        // otherwise; the matching is_* flag is set later, before UpdItems.
        if (rd2.Checked)
        {
            flag = true;

            if (rdoBranchPriceInputY.Checked)
            {
                equaprice.branch_price = 1;
            }
            else
            {
                equaprice.branch_price = 0;
            }
        }
        if (rd3.Checked)
        {
            flag = true;
            if (rdoChangePriceInputY.Checked)
            {
                equaprice.pos_change_price = 1;
            }
            else
            {
                equaprice.pos_change_price = 0;
            }
        }
        if (rd4.Checked)
        {
            flag = true;
            if (rdoCPriceInputY.Checked)
            {
                equaprice.en_dis = 1;
            }
            else
            {
                equaprice.en_dis = 0;
            }
        }
        if (rd5.Checked)
        {
            flag = true;
            if (rdoPresentItemInputY.Checked)
            {
                equaprice.en_gift = 1;
            }
            else
            {
                equaprice.en_gift = 0;
            }
        }
        if (rd6.Checked)
        {
            flag = true;
            if (rdoPointInputY.Checked)
            {
                equaprice.vip_acc_flag = 1;
            }
            else
            {
                equaprice.vip_acc_flag = 0;
            }

        }
        if (rd7.Checked)
        {
            flag = true;
            if (rdoStockInputY.Checked)
            {
                equaprice.item_stock = 1;
            }
            else
            {
                equaprice.item_stock = 0;
            }
        }
        if (rd9.Checked)
        {
            flag = true;
            // The three reminder day counts must not rise from first to third. For example, 30,
            // 15, 7 passes and equal values pass, but 30, 40, 7 fails because second > first.
            equaprice.first_remind = SIString.TryInt(this.txtFirst_remind.Text);
            equaprice.second_remind = SIString.TryInt(this.txtSecond_remind.Text);
            equaprice.third_remind = SIString.TryInt(this.txtThird_remind.Text);
            if ((equaprice.third_remind > equaprice.second_remind && equaprice.third_remind != null && equaprice.second_remind != null) 
                || (equaprice.second_remind > equaprice.first_remind &&
                 equaprice.second_remind != null && equaprice.first_remind != null))
            {
                Alert("请设置正确的日期数，到期预警提醒：一级>二级>三级！".Trim(),this.Page);
                return;
            }
        }
        if (ischangePrice)
        {
            flag = true;
            decimal discount = 0;

            // The discount must parse as a decimal. ddlPrice and ddlPriceMulVal pick the price
            // names that UpdItems works with, and the log records the change as price times
            // discount.
            if (!decimal.TryParse(txtDiscount.Text.Trim(), out discount))
            {
                Alert("会员折扣输入错误!", this.Page);
                return;
            }
            
            equaprice.price_ValName = ddlPrice.SelectedValue.Trim();
            equaprice.price_MulValName = ddlPriceMulVal.SelectedValue.Trim();
            equaprice.price_discount = discount;
        }

        if (rd11.Checked)
        {
            flag = true;
            decimal rate = 0;
            if (!decimal.TryParse(txtSupcustRate.Text.Trim(), out rate))
            {
                Alert("联营扣率输入错误！", this.Page);
                return;
            }

            // Unlike the other options, is_supcust_rate is set here directly, not in the block of
            // is_* flags before UpdItems.
            equaprice.is_supcust_rate = true;
            equaprice.supcust_rate = rate;
        }
        if (rd14.Checked)
        {
            flag = true;
            if (rdoDayClearY.Checked)
            {
                equaprice.item_day_clear = 1;
            }
            else
            {
                equaprice.item_day_clear = 0;
            }
        }
        if (rd16.Checked)
        {
            flag = true;
            // Both choices store the minimum sale price from txtSalePriceMin; only promote_flag
            // differs.
            if (rdoPromoteflagY.Checked)
            {
                equaprice.promote_flag = "1";
                equaprice.sale_price_min = SIString.TryDec(txtSalePriceMin.Text);
            }
            else
            {
                equaprice.promote_flag = "0";
                equaprice.sale_price_min =SIString.TryDec(txtSalePriceMin.Text);
            }
        }        

        // Filters are applied only when a value option was chosen. Each non-empty filter is set on
        // equaprice and appended to a for the log, and any filter copied earlier for the stock
        // check is overwritten with the same trimmed value.
        if (flag)
        {
            if (this.txtItemCls.objNo.Text.Trim() != "")
            {
                equaprice.item_clsno = this.txtItemCls.objNo.Text.Trim().ToUpper();
                a = a + "商品类别[" + this.txtItemCls.objNo.Text.Trim() + "];";
            }
            if (this.txtSupNo.objNo.Text.Trim() != "")
            {
                equaprice.main_supcust = this.txtSupNo.objNo.Text.Trim();
                a = a + "供应商[" + this.txtSupNo.objNo.Text.Trim() + "];";
            }
            if (this.txtBrand.objNo.Text.Trim() != "")
            {
                equaprice.item_brand = this.txtBrand.objNo.Text.Trim().ToUpper();
                a = a + "品牌[" + this.txtBrand.objNo.Text.Trim() + "];";
            }
            if (txtYear.Text.Trim() != "")
            {
                equaprice.year_no = this.txtYear.Text.Trim();
                a = a + "年份[" + this.txtYear.Text.Trim() + "];";
            }
            if (ddlSeason.SelectedValue.Trim() != "")
            {
                equaprice.season_no = this.ddlSeason.SelectedValue.Trim();
                a = a + "季节[" + this.ddlSeason.SelectedValue.Trim() + "];";
            }
            if (ddlPriceProperty.SelectedValue.Trim() != "")
            {
                equaprice.price_property = this.ddlPriceProperty.SelectedValue.Trim();
                a = a + "价格特性[" + this.ddlPriceProperty.SelectedValue.Trim() + "];";
            }
            if (txtSalePrice.Text.Trim() != "")
            {
                equaprice.sale_price = this.txtSalePrice.Text.Trim();
                a = a + "零售价小于或等于[" + this.txtSalePrice.Text.Trim() + "];";
            }
            // Reads back the pickers built in Page_Load, finding each column by the cell's "code"
            // attribute. Empty pickers are skipped, so only filled codes reach AddProCode.
            foreach (Control c in this.phMoreCondition.Controls)
            {
                TableRow row = c as TableRow;
                if (row != null)
                {
                    foreach (TableCell cell in row.Cells)
                    {
                        // Name cells and padding cells hold no controls, and a value cell holds
                        // the picker as its first control.
                        if (cell.Controls.Count == 0)
                            continue;
                        Controls_UCBaseCode ctlCode = cell.Controls[0] as Controls_UCBaseCode;
                        if (ctlCode != null)
                        {
                            string objNo = ctlCode.objNo.Text.Trim();
                            if (objNo.Length > 0)
                            {
                                equaprice.AddProCode(cell.Attributes["code"], objNo);
                            }
                        }
                    }
                }
            }
            // Appending makes batchrecord non-empty, so the update below runs whenever flag is
            // set.
            batchrecord = batchrecord + "ishave";
        }
        if (batchrecord.Trim() != "")
        {
            // The is_* flags tell UpdItems which attributes to change. They come straight from the
            // checkboxes, whatever values were set above.
            equaprice.is_new_item_brand   = rd0.Checked;
            equaprice.is_new_item_clsno  = rd8.Checked;
            equaprice.is_new_main_supcust    = rd10.Checked;              
            equaprice.is_new_purchase_tax    = rd12.Checked;              
            equaprice.is_new_sale_tax        = rd13.Checked;
            equaprice.is_sale_falg           = rd1.Checked;               
            equaprice.is_branch_price        = rd2.Checked;               
            equaprice.is_pos_change_price    = rd3.Checked;               
            equaprice.is_en_dis              = rd4.Checked;               
            equaprice.is_en_gift             = rd5.Checked;                
            equaprice.is_vip_acc_flag        = rd6.Checked;               
            equaprice.is_item_stock          = rd7.Checked;
            equaprice.is_change_price = ischangePrice;
            equaprice.is_return_typerate = rdRateType.Checked;
            equaprice.priceupdate_round = ddlSSWR.SelectedValue.ToString().Trim();
            equaprice.is_remind_flag = rd9.Checked;
            equaprice.is_day_clear = rd14.Checked;
            equaprice.is_measure_flag = rd15.Checked;

            // The returned count picks the message: above 0 means success, 0 means no item matched
            // the filters, and a negative value means failure.
            var retCount = _bdb.UpdItems(equaprice);
            if (retCount > 0)
            {
                PubClass.GetSystemValue("TradeVersions", string.Empty);
                // After the batch update, a status other than normal is also applied through
                // UpdateItemSaleFlag.
                if (equaprice.is_sale_falg && equaprice.sale_flag != 0)
                {
                    _bdb.UpdateItemSaleFlag(equaprice);
                }

                // With rd7, the message lists the kinds of items whose stock setting stays
                // unchanged, and clearing the setting also excludes items with stock.
                if (rd7.Checked)
                {
                    if (equaprice.item_stock == 0)
                    {
                        Alert("批量修改完成!库存不为0的商品、联营商品、自动转货成分商品，不修改是否管理库存！", this.Page);
                    }
                    else
                    {
                        Alert("批量修改完成！联营商品、自动转货成分商品不修改是否管理库存!", this.Page);
                    }
                }
                else
                    Alert("批量修改完成!", this.Page);
                note.Text = "此为商品修改后的内容";
                // Only the options below write a log entry, each starting with the filter text in
                // a; rd8, rd10, rd12 to rd15, rd9, rd11 and rdRateType write none here.
                if (rd0.Checked)       //进行操作日志记录
                {
                    PubClass.GetOperLog("商品批量修改", a + "品牌修改为" + this.txtNewBrand.objNo.Text.Trim(), "U", "商品批量修改", "t_bd_item_info");         //品牌
                }

                if (rd1.Checked)
                {
                    // Chooses the log text by status: 0 logs as normal, 1 as stop-sale, and any
                    // other value as eliminated.
                    if (equaprice.sale_flag == 0)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "属性修改为正常", "U", "商品批量修改", "t_bd_item_info");         // 属性
                    }
                    else if (equaprice.sale_flag == 1)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "属性修改为停售", "U", "商品批量修改", "t_bd_item_info");         // 属性
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "属性修改为淘汰", "U", "商品批量修改", "t_bd_item_info");         // 属性
                    }
                }
                if (rd2.Checked)
                {
                    if (rdoBranchPriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "分店变价修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 分店变价
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "分店变价修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 分店变价
                    }
                }
                if (rd3.Checked)
                {
                    if (rdoChangePriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台议价修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 前台议价
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台议价修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 前台议价
                    }
                }
                if (rd4.Checked)
                {
                    if (rdoCPriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台打折修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 前台打折
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台打折修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 前台打折
                    }
                }
                if (rd5.Checked)
                {
                    if (rdoPresentItemInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台赠送修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 前台赠送
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台赠送修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 前台赠送
                    }
                }
                if (rd6.Checked)
                {
                    if (rdoPointInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台积分修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 前台积分
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台积分修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 前台积分
                    }
                }
                if (rd7.Checked)
                {
                    {
                        if (rdoStockInputY.Checked)
                        {
                            PubClass.GetOperLog("商品批量修改", a + "管理库存修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 库存
                        }
                        else
                        {
                            PubClass.GetOperLog("商品批量修改", a + "管理库存修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 库存
                        }
                    }
                }
                if (ischangePrice)
                {
                    // Logs the displayed text of ddlPrice together with the discount exactly as
                    // typed.
                    PubClass.GetOperLog("商品批量修改", a + "商品改价[" + ddlPrice.Text + "]修改为零售价乘以 " + txtDiscount.Text.Trim(), "U", "商品批量修改", "t_bd_item_info");
                }

                if (rd16.Checked)
                {
                    if (rdoPromoteflagY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台促销修改为启用", "U", "商品批量修改", "t_bd_item_info");         // 前台促销
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", a + "前台促销修改为不启用", "U", "商品批量修改", "t_bd_item_info");         // 前台促销
                    }
                }
            }
            else
            {
                // Reaching this branch means retCount is not above 0, so anything other than 0 is
                // negative and counts as a failure.
                if (retCount == 0)
                {
                    Alert("没有商品可以修改，请重新选择!!", this.Page);
                }
                else
                {
                    Alert("批量修改失败,请联系管理员进行相关处理!!", this.Page);
                }
            }
        }
        else
        {
            // Reached when no value option was chosen and no branch option set batchrecord, so
            // nothing is sent to UpdItems.
            Alert("请选择修改选项！".Trim(), this.Page);
        }
    }

    /// <summary>
    /// Callable from client script through the AjaxPro registration in Page_Load; it hands the rate
    /// text to PubClass.FormatRate and returns that result.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string FormatRate(string rate)
    {
        return PubClass.FormatRate(rate);
    }
}
