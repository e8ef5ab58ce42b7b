/*
 * Handles a batch edit of item attributes from a web page. Page_Load registers the page with
 * AjaxPro and adds a client-side check to the save button. btnSave_Click reads the chosen options
 * and validates each one, then collects every change into one Itemupdate object. For items being
 * eliminated it checks stock, and for items set back to normal it checks component items. It then
 * makes one UpdItemsOther call, a follow-up sale-flag update when needed, and one operation-log
 * entry for each applied option. FormatRate exposes PubClass.FormatRate to client script through
 * AjaxPro.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using System.Data.SqlClient;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;


public partial class ProCode_Bas_ItemAllUpdateOther : BasePage
{
    PCBranchPriceBll _objPCBranchPriceBll = new PCBranchPriceBll();
    /// <summary>
    /// Runs the batch update, the sale-flag update and the stock check before elimination.
    /// </summary>
    ItemUpDateBll _bdb = new ItemUpDateBll();
    /// <summary>
    /// Used for the head-office area check and to list every branch when the branch entry contains
    /// "ALL".
    /// </summary>
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with AjaxPro so client script can call the AjaxMethod
        // FormatRate.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Bas_ItemAllUpdateOther), this.Page);
        if (!IsPostBack)
        {
            // The client handler cancels the postback whenever checkItemsave returns false, so the
            // server code below runs only after that script check passes.
            btnSave.Attributes.Add("onclick", "if(!checkItemsave()) return false;");
        }
    }
    /// <summary>
    /// 批量修改商品信息
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string tradeVersion = PubClass.GetSystemValue("TradeVersions");//当前系统的系统，计时宝还是版本统销系统
        string strNote = string.Empty;
        EVMETOR.ISHOP4.MODEL.Bas.Itemupdate info = new EVMETOR.ISHOP4.MODEL.Bas.Itemupdate();
        bool hasAction = false;//判断是否有需要修改的数据
        string Item_No = string.Empty;
        // Read once because the price-change choice controls the branch checks, the field mapping,
        // the save flag and the log text.
        bool price = rdChangePrice.Checked;
        #region 验证
             
        // Area operators may run the batch edit only when their area contains the head office;
        // other operators skip this check.
        if (BasePage.GVar.IsAreaOper)
        {
            //是否为总部区域
            if (!this._objBranchBll.ExistBranchArear(GVar.CBranchAearNo))
            {
                Alert("商品属性批量修改必须为总部操作,该区域不包含总部机构，请重新登录总部！", this.Page);
                return;
            }
        }
       
        String log = "";
        // Status, price change and promotion are all scoped to a branch, so a branch code is
        // required when any of them is chosen.
        if (rd1.Checked || price||chkPromoteflag.Checked)
        {
            if (txtBranchNO.objNo.Text.Trim() == "")
            {
                Alert("门店不能为空，请选择门店！", this.Page);
                return;
            }
        }

        // Together with the check above, choosing a price change means the branch must be exactly
        // "0000".
        if (price && txtBranchNO.objNo.Text.Trim() != "0000")
        {
            Alert("商品改价只对总部有效，请重新选择门店或取消勾选商品改价！", this.Page);
            return;
        }

        float tempRate;
        // The entry must parse as a float before it is stored as a decimal. Setting hasAction
        // first does no harm, because a failed parse returns before anything is saved.
        if (rdRateType.Checked)
        {
            hasAction = true;
            if (txtRate.Text.Trim() == "" || !float.TryParse(txtRate.Text.Trim().ToString(), out tempRate))
            {
                Alert("需录入有效的提成数值！", this.Page);
                return;
            }
            info.return_rate = Convert.ToDecimal(txtRate.Text.Trim());//提成数值
            info.dpfm_type = ddlListDpfmType.SelectedValue;//提成类型
        }

        string[] arrItem_No = hidItem_No.Text.Split(',');
        if (arrItem_No == null || arrItem_No.Length <= 0)
        {
            Alert("没有选择需要修改信息的商品！", this.Page);
            return;
        }
        // Builds a quoted, comma-separated list for a SQL IN clause and doubles any single quote.
        // For example, the hidden value "A01,B'2" becomes 'A01','B''2', and the trailing comma is
        // removed next.
        foreach (string str in arrItem_No)
        {
            Item_No = Item_No + "'" + str.Replace("'", "''") + "',";
        }
        Item_No = Item_No.TrimEnd(',');
        info.item_no = Item_No;//保存需要修改的商品
        #endregion
        #region 商品属性修改
        // This block sets the branch, status and promotion values, and it runs the
        // status-dependent checks before any save.
        if (txtBranchNO.objNo.Text.Trim() != "")
        {
            //先判断门店是否存在
            if (rd1.Checked || price||chkPromoteflag.Checked)
            {
                // An empty status selection leaves sale_flag unset, and in that case this block
                // does not set hasAction.
                if (ddlItemStatusFlag.SelectedValue.Trim() != "")
                {
                    hasAction = true;
                    //商品状态赋值
                    info.sale_flag = Convert.ToInt16(ddlItemStatusFlag.SelectedValue);
                }
                if (txtBranchNO.objNo.Text.Trim() != "")
                {
                    info.branch_no = txtBranchNO.objNo.Text.Trim();
                }
                if (chkPromoteflag.Checked)
                {
                    // Stored as the string "1" or "0", unlike the integer flags set further down.
                    info.promote_flag = rdoPromoteflagY.Checked ? "1" : "0";
                }
                // Marks that the branch-scoped block ran. The save then goes ahead even when
                // hasAction stays false, for example when only the promotion flag was chosen.
                log = "rd1";

                #region 增加淘汰验证商品在库状态
                // The log mapping below treats 0 as normal, 1 as stop-sale and any other value as
                // eliminated. Elimination is refused while any selected item still has stock.
                if (!string.IsNullOrEmpty(info.branch_no) && info.sale_flag == 2)//是淘汰的商品   
                {
                    // For an "ALL" entry, info.branch_no is set to each branch in turn so the
                    // stock check runs once per branch, and the first branch with stock stops the
                    // save. If the branch table is empty, the entered text stays unchanged.
                    if (info.branch_no.IndexOf("ALL") > -1)
                    {
                        DataTable dt = _objBranchBll.SelectBranch();
                        if (dt.Rows.Count > 0)
                        {
                            for (int k = 0; k < dt.Rows.Count; k++)
                            {
                                info.branch_no = dt.Rows[k]["branch_no"].ToString();
                                // A true result means some selected item has non-zero stock in
                                // this branch, and the alert names that branch.
                                if (_bdb.CheckItemStockForEliminationOther(info))
                                {
                                    Alert(string.Format("机构{0}下存在库存不为零的商品，不允许淘汰！", info.branch_no), Page);
                                    return;
                                }
                            }
                            // Resets the branch to exactly "ALL" after the loop, so the update and
                            // the sale-flag call see "ALL" rather than the last branch tried.
                            info.branch_no = "ALL";
                        }
                    }
                    else
                    {
                        if (_bdb.CheckItemStockForEliminationOther(info))
                        {
                            Alert(string.Format("机构{0}下存在库存不为零的商品，不允许淘汰！", info.branch_no), Page);
                            return;
                        }
                    }
                }
                #endregion

                #region 成份商品在某个门店无效
                // Setting items back to normal is refused when any of their component items is
                // stop-sale, eliminated or stop-purchase (sale_flag 1, 2 or 3) in the target
                // branch.
                if (!string.IsNullOrEmpty(info.branch_no) && info.sale_flag == 0)//是正常的商品   
                {
                    EVMETOR.ISHOP4.BLL.BDItemCombsplitBll bll = new EVMETOR.ISHOP4.BLL.BDItemCombsplitBll();//成份商品
                    EVMETOR.ISHOP4.BLL.PCBranchPriceBll branchprc = new PCBranchPriceBll();//门店总价格
                    if (info.branch_no.IndexOf("ALL") > -1)
                    {
                        DataTable dt = _objBranchBll.SelectBranch();
                        if (dt.Rows.Count > 0)
                        {
                            for (int k = 0; k < dt.Rows.Count; k++)
                            {
                                info.branch_no = dt.Rows[k]["branch_no"].ToString();
                                if (!string.IsNullOrEmpty(info.item_no))
                                {
                                    // Gets the component item numbers for the quoted item list,
                                    // and each comb_item_no is then looked up in the branch price
                                    // table.
                                    DataTable dt2 = bll.GetCombItemNos(info.item_no);
                                    if (dt2.Rows.Count > 0)
                                    {
                                        for (int h = 0; h < dt2.Rows.Count; h++)
                                        {
                                            DataTable dt3 = branchprc.SelectPCBranchPriceInfo(info.branch_no, dt2.Rows[h]["comb_item_no"].ToString());
                                            if (dt3.Rows.Count > 0)
                                            {
                                                // Only the first branch price row for each component
                                                // is checked, and a component with no row in that
                                                // branch passes.
                                                string s = dt3.Rows[0]["sale_flag"].ToString();
                                                if (s == "1" || s == "2" || s == "3")
                                                {
                                                    Alert(string.Format("机构{0}下存在自动转货商品的商品状态是被淘汰、停购或者停售，不允许修改成分商品！", info.branch_no), Page);
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Resets the branch to "ALL" after the per-branch loop, as in the
                            // elimination check.
                            info.branch_no = "ALL";
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(info.item_no))
                        {
                            DataTable dt2 = bll.GetCombItemNos(info.item_no);
                            if (dt2.Rows.Count > 0)
                            {
                                for (int h = 0; h < dt2.Rows.Count; h++)
                                {
                                    DataTable dt3 = branchprc.SelectPCBranchPriceInfo(info.branch_no, dt2.Rows[h]["comb_item_no"].ToString());
                                    if (dt3.Rows.Count > 0)
                                    {
                                        string s = dt3.Rows[0]["sale_flag"].ToString();
                                        if (s == "1" || s == "2" || s == "3")
                                        {
                                            Alert(string.Format("机构{0}下存在自动转货商品的商品状态是被淘汰、停购或者停售，不允许修改成分商品！", info.branch_no), Page);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
        }
        // Every log entry is prefixed with the branch, for example "门店[0000];".
        if (!String.IsNullOrEmpty(txtBranchNO.objNo.Text))
        {
            strNote = "门店[" + txtBranchNO.objNo.Text.Trim() + "];";
        }
        //品牌修改
        if (rd0.Checked)
        {
            hasAction = true;
            //修改品牌不能为空
            if (String.IsNullOrEmpty(txtNewBrand.objNo.Text.Trim()))
            {
                Alert("修改品牌不能为空，请选择品牌！", this.Page);
                return;
            }
            // Brand and category codes are stored in upper case.
            info.new_item_brand = txtNewBrand.objNo.Text.Trim().ToUpper();
        }
        //类别修改
        if (rd8.Checked)
        {
            hasAction = true;
            //修改类别不能为空
            if (String.IsNullOrEmpty(txtNewCls.objNo.Text.Trim()))
            {
                Alert("修改类别不能为空，请选择类别！", this.Page);
                return;
            }
            info.new_item_clsno = txtNewCls.objNo.Text.Trim().ToUpper();
        }
        if (rd10.Checked)
        {
            hasAction = true;
            //修改供应商不能为空 
            if (String.IsNullOrEmpty(txtNewSup.objNo.Text.Trim()))
            {
                Alert("修改供应商不能为空，请选择供应商！", this.Page);
                return;
            }
            else
            {
                //验证供应商不能为其它公司的供应商
                if (!EVMETOR.ISHOP4.BLL.CommonBLL.ExistMain_Sup(txtNewSup.objNo.Text.Trim()))
                {
                    Alert("修改供应商信息不存在，请重新选择供应商！", this.Page);
                    return;
                }
            }
            info.new_main_supcust = txtNewSup.objNo.Text.Trim().ToUpper();
        }
        //进项税           
        if (rd12.Checked)
        {
            hasAction = true;
            //修改进项税不能为空
            if (String.IsNullOrEmpty(txtPurchaseTax.Text.Trim()))
            {
                Alert("修改进项税不能为空，请填写进项税！", Page);
                return;
            }
            info.new_purchase_tax = txtPurchaseTax.Text.Trim() != "" ? Decimal.Parse(txtPurchaseTax.Text.Trim()) : 0;
        }
        //销项税
        if (rd13.Checked)
        {
            hasAction = true;
            //修改销项税不能为空
            if (String.IsNullOrEmpty(txtSaleTax.Text.Trim()))
            {
                Alert("修改销项税不能为空，请填写销项税！", Page);
                return;
            }
            info.new_sale_tax = txtSaleTax.Text.Trim() != "" ? EVMETOR.Common.SIString.TryDec(txtSaleTax.Text) : 0;
        }
        //分店变价
        if (rd2.Checked)
        {
            // The switch options here and below (branch price, POS price change, discount, gift,
            // points, stock) each store 1 when their "Y" radio is checked and 0 otherwise.
            hasAction = true;
            if (rdoBranchPriceInputY.Checked)
            {
                info.branch_price = 1;
            }
            else
            {
                info.branch_price = 0;
            }
        }
        //前台议价
        if (rd3.Checked)
        {
            hasAction = true;
            if (rdoChangePriceInputY.Checked)
            {
                info.pos_change_price = 1;
            }
            else
            {
                info.pos_change_price = 0;
            }
        }

        //前台打折
        if (rd4.Checked)
        {
            hasAction = true;
            if (rdoCPriceInputY.Checked)
            {
                info.en_dis = 1;
            }
            else
            {
                info.en_dis = 0;
            }
        }
        //前台赠送
        if (rd5.Checked)
        {
            hasAction = true;
            if (rdoPresentItemInputY.Checked)
            {
                info.en_gift = 1;
            }
            else
            {
                info.en_gift = 0;
            }
        }
        //前台积分
        if (rd6.Checked)
        {
            hasAction = true;
            if (rdoPointInputY.Checked)
            {
                info.vip_acc_flag = 1;
            }
            else
            {
                info.vip_acc_flag = 0;
            }
        }
        //管理库存
        if (rd7.Checked)
        {
            hasAction = true;
            if (rdoStockInputY.Checked)
            {
                info.item_stock = 1;
            }
            else
            {
                info.item_stock = 0;
            }
        }
        //商品改价
        if (price)
        {
            hasAction = true;
            decimal disvalue = 0;
            // The discount must parse as a decimal. The log entry describes the new price as the
            // retail price multiplied by this value.
            if (!decimal.TryParse(txtDiscount.Text.Trim(), out disvalue))
            {
                Alert("会员折扣输入错误!", Page);
                return;
            }
            // The dropdowns choose which price field is written and which field it is based on,
            // and both are passed on to the update unchanged.
            info.price_ValName = ddlPrice.SelectedValue.Trim();
            info.price_MulValName = ddlPriceMulVal.SelectedValue.Trim();
            info.price_discount = disvalue;
            info.price_point = (decimal)EVMETOR.Common.SIString.TryInt(ddlPricePoint.SelectedValue);

        }

        //日期控制
        if (rd9.Checked)
        {
            hasAction = true;
            info.first_remind = EVMETOR.Common.SIString.TryInt(txtFirst_remind.Text);
            info.second_remind = EVMETOR.Common.SIString.TryInt(txtSecond_remind.Text);
            info.third_remind =  EVMETOR.Common.SIString.TryInt(txtThird_remind.Text);
            // The reminder days must not increase from first to third level, and equal values
            // pass. For example, 30/15/7 is accepted, while 7/15/30 fails because 7 > 15 is false
            // but 15 > 7 trips the second condition.
            if (info.third_remind > info.second_remind || info.second_remind > info.first_remind)
            {
                Alert("请设置正确的日期数，到期预警提醒：一级>二级>三级！", Page);
                return;
            }
        }
        
        //联营扣率
        if (rd11.Checked)
        {
            hasAction = true;
            decimal vsupcust_rate = 0;
            if (!decimal.TryParse(txtSupcustRate.Text.Trim(), out vsupcust_rate))
            {
                Alert("联营扣率输入错误！", Page);
                return;
            }
            // This is the only place the supplier-rate flag is set; it is not set in the flag
            // block further down.
            info.is_supcust_rate = true;
            info.supcust_rate = vsupcust_rate;
        }

        // log now holds "", "rd1", "ishave" or "rd1ishave". Only the empty value leads to the
        // "select an option" alert.
        if (hasAction)
        {
            log += "ishave";
        }
        #endregion

        #region 修改保存
        if (log.Trim() != "")
        {
            // These flags tell the update which fields to apply. Promotion and supplier rate are
            // carried only by the values set earlier.
            info.is_new_item_brand = rd0.Checked;
            info.is_new_item_clsno = rd8.Checked;
            info.is_new_main_supcust = rd10.Checked;
            info.is_new_purchase_tax = rd12.Checked;
            info.is_new_sale_tax = rd13.Checked;
            info.is_sale_falg = rd1.Checked;
            info.is_branch_price = rd2.Checked;
            info.is_pos_change_price = rd3.Checked;
            info.is_en_dis = rd4.Checked;
            info.is_en_gift = rd5.Checked;
            info.is_vip_acc_flag = rd6.Checked;
            info.is_item_stock = rd7.Checked;
            info.is_change_price = price;
            info.is_return_typerate = rdRateType.Checked;
            info.is_remind_flag = rd9.Checked;
            // A result above zero counts as success. The logs and the sale-flag update run only in
            // that case.
            if (_bdb.UpdItemsOther(info) > 0)
            {
                // A non-zero status, meaning stop-sale or elimination, needs this second call
                // after the main update.
                if (info.sale_flag != 0)
                {
                    _bdb.UpdateItemSaleFlagOther(info);
                }
                // The stock-management message differs by direction and lists the items the update
                // leaves unchanged for the chosen value.
                if (rd7.Checked)
                {
                    if (info.item_stock == 0)
                    {

                        Alert("批量修改完成!库存不为0的商品和联营商品，不修改是否管理库存！", this.Page);
                    }
                    else
                    {
                        Alert("批量修改完成！联营商品不修改是否管理库存!混售商品和自动转货的成分商品不修改是否管理库存!", this.Page);
                    }
                }
                else
                {
                    Alert("批量修改完成!", this.Page);
                }
                if (rd0.Checked)
                {
                    PubClass.GetOperLog("商品批量修改", strNote + "品牌修改为" + txtNewBrand.objNo.Text.Trim(), "U", "商品批量修改", "t_bd_item_info");
                }
                if (rd1.Checked)
                {
                    // Maps status to the log text: 0 is normal, 1 is stop-sale, and any other
                    // value is logged as eliminated.
                    if (info.sale_flag == 0)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "属性修改为正常", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                        if (info.sale_flag == 1)
                        {
                            PubClass.GetOperLog("商品批量修改", strNote + "属性修改为停售", "U", "商品批量修改", "t_bd_item_info");
                        }
                        else
                        {
                            PubClass.GetOperLog("商品批量修改", strNote + "属性修改为淘汰", "U", "商品批量修改", "t_bd_item_info");
                        }
                }
                if (rd2.Checked)
                {
                    if (rdoBranchPriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "分店变价修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "分店变价修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (rd3.Checked)
                {
                    if (rdoChangePriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台议价修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台议价修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (rd4.Checked)
                {

                    if (rdoCPriceInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台打折修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台打折修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (rd5.Checked)
                {
                    if (rdoPresentItemInputY.Checked)
                    {

                        PubClass.GetOperLog("商品批量修改", strNote + "前台赠送修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台赠送修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (rd6.Checked)
                {
                    if (rdoPointInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台积分修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "前台积分修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (rd7.Checked)
                {
                    if (rdoStockInputY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "管理库存修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "管理库存修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
                if (price)
                {
                    // Logs the dropdown's Text and the discount as it was entered, for example
                    // "商品改价[…]修改为零售价乘以 0.9".
                    PubClass.GetOperLog("商品批量修改", strNote + "商品改价[" + ddlPrice.Text + "]修改为零售价乘以 " + txtDiscount.Text.Trim(), "U", "商品批量修改", "t_bd_item_info");
                }
                if (chkPromoteflag.Checked)
                {
                    if (rdoPromoteflagY.Checked)
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "是否促销修改为启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                    else
                    {
                        PubClass.GetOperLog("商品批量修改", strNote + "是否促销修改为不启用", "U", "商品批量修改", "t_bd_item_info");
                    }
                }
            }
            else
            {
                // Reached when the update reports zero rows or fewer, and in that case nothing is
                // logged.
                Alert("批量修改失败,请联系管理员进行相关处理!!", this.Page);
                return;
            }

        }
        else
        {
            Alert("请选择修改选项！", this.Page);
            return;
        }

        #endregion
    }
    /// <summary>
    /// Called from client script through the AjaxPro registration in Page_Load, and it returns
    /// PubClass.FormatRate's result unchanged.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string FormatRate(string rate)
    {
        return PubClass.FormatRate(rate);
    }
}
