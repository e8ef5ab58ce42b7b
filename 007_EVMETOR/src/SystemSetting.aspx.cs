/*
 * Lets an administrator view and edit system-wide settings, each kept as a string under a fixed
 * key through PubClass.GetSystemValue and PubClass.SetSystemValue. On the first load the format
 * lists are filled by ShowFormat, and then Show reads every key into the page controls. Save
 * writes the controls back key by key and records most changes through PubClass.GetOperLog, while
 * SetDefault rewrites a subset of keys to fixed values and redisplays them through Show. On/off
 * options are stored as "1" or "0", and day counts and column widths as numeric text. Display
 * masks are .NET format strings that are also copied into BasePage.GVar.
 */
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class ProCode_Adm_SystemSetting : BasePage
{
    /// <summary>
    /// Controls bound from the page markup. Each Y/N radio pair maps to one stored key, and the
    /// paired TextBox/CheckBox fields in the item-picker group combine into one stored value per
    /// column.
    /// </summary>
    protected TextBox txtDay;
    protected RadioButton rdoAdmNoJalvonorY;
    protected RadioButton rdoAdmNoJalvonorN;
    protected RadioButton rdoBrandNoN;
    protected RadioButton rdoBrandNoY;
    protected RadioButton rdoForceLoginN;
    protected RadioButton rdoForceLoginY;
    protected RadioButton rdoYDGJShowPCOrderN;
    protected RadioButton rdoYDGJShowPCOrderY;
    protected RadioButton rdoGrantN;
    protected RadioButton rdoGrantY;
    protected RadioButton rdoItemExactMatchN;
    protected RadioButton rdoItemExactMatchY;
    protected RadioButton rdoMonthSettleN;
    protected RadioButton rdoMonthSettleY;
    protected RadioButton rdoOrderShowImgN;
    protected RadioButton rdoOrderShowImgY;
    protected RadioButton rdoPrintAutoWidthN;
    protected RadioButton rdoPrintAutoWidthY;
    protected RadioButton rdoReportShowImgN;
    protected RadioButton rdoReportShowImgY;
    protected RadioButton rdoEvmetorOnlineN;
    protected RadioButton rdoEvmetorOnlineY;
    /// <summary>
    /// Save writes this flag only when payment version 2.0 is chosen. When Show finds it set, it
    /// disables the private and public key boxes.
    /// </summary>
    protected CheckBox UseAliPayAuthorization;
    protected RadioButton rdoZfb1;
    protected RadioButton rdoZfb2;
    protected HtmlInputButton btnSetBranch;
    protected TextBox txtSubAppId;
    protected TextBox txtWAddr;
    protected TextBox txtWAPI;
    protected TextBox txtWGZH;
    protected TextBox txtWSHH;
    protected TextBox txtWZSHH;
    /// <summary>
    /// Show hides this row when the menu code D503 does not exist, but Save still writes
    /// WeekSettle_Day from whatever ddlWeekType holds.
    /// </summary>
    protected HtmlTableRow trWeekType;
    protected DropDownList ddlWeekType;
    protected DropDownList ddlDisMode;
    protected TextBox txtAppID;
    protected TextBox txtMD5KEY;
    protected TextBox txtOverdueDate;
    protected TextBox txtPageSize;
    protected TextBox txtPartnerID;
    protected TextBox txtPlanOverdueDate;
    protected TextBox txtCstOverdueDate;
    protected TextBox txtSupOverdueDate;
    protected TextBox txtJMOverdueDate;
    protected TextBox txtPrivateKey;
    protected TextBox txtPublicKey;
    protected TextBox txtReportDate;
    protected TextBox txtSheetDate;
    protected TextBox txtSplitCount;
    protected TextBox txtWidthItemName;
    protected TextBox txtWidthItemNo;
    protected TextBox txtWidthItemSize;
    protected TextBox txtWidthItemSubNo;
    protected CheckBox cbxShowItemName;
    protected CheckBox cbxShowItemNo;
    protected CheckBox cbxShowItemSize;
    protected CheckBox cbxShowItemSubNo;
    protected TextBox ToolPasswordCheck;
    protected DropDownList ddlDateFormt;
    protected DropDownList ddlMoneyFormt;
    protected DropDownList ddlNumFormt;
    protected DropDownList ddlPriceFormt;
    protected DropDownList ddlRateFormt;
    protected Button btnSave;
    protected Button btnDefault;
    protected Button Button2;
    /// <summary>
    /// Used only by Save, to check existing brand codes against the brand option before anything is
    /// written.
    /// </summary>
    EVMETOR.ISHOP4.BLL.BDItemBrandBll _brandBLL = new EVMETOR.ISHOP4.BLL.BDItemBrandBll();
    /// <summary>
    /// Used only by Show, to test whether the menu code D503 exists.
    /// </summary>
    EVMETOR.ISHOP4.BLL.SYSMenuBll _sysMenuBll = new EVMETOR.ISHOP4.BLL.SYSMenuBll();

    /// <summary>
    /// Handles the save button. After saving, it re-registers the client script for the payment
    /// section because this postback sends a fresh page.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // When Save returns false it has already shown its own brand-rule alert, so no success
            // message is added.
            if (Save())
            {
                BasePage.Alert("保存成功！", this.Page);
            }
            // Reads the version back from storage after Save rather than from rdoZfb1. If Save
            // stopped at the brand check, the script therefore matches the version stored before
            // this request.
            if (PubClass.GetSystemValue("alipay_version", "1.0") == "1.0")
            {
                BasePage.RegisterJs("setZfb1();", this.Page);
            }
            else
            {
                BasePage.RegisterJs("setZfb2();zfbCheckBox();", this.Page);
            }
        }
        catch (Exception ex)
        {
            // Only exceptions reach here, for example a FormatException from a non-numeric overdue
            // day count. No payment-section script is registered on this path.
            BasePage.Alert("保存失败！\n" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// Resets a subset of settings to fixed defaults and reloads the page controls from storage.
    /// </summary>
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    /// <summary>
    /// Writes each setting straight to storage as it goes, with no rollback. If a later step
    /// throws, for example on a non-numeric day count, every setting written before it stays saved.
    /// The exception then reaches btnSave_Click, which shows the failure message. A brand rule that
    /// refuses the change stops the save before anything is written, and Save returns false.
    /// </summary>
    public bool Save()
    {
        // These four values are shared by every log call in this method: the same caption, the
        // update type "U" and the same table name each time, with only the operation name and
        // value changing.
        string strCaption = "系统设置";
        string strOperTypeName = "";
        string strOperType = "U";
        string strTbName = "t_sys_system";


        //品牌一级6位
        string val = "0";
        // The brand option becomes "1" only when the Y radio is checked, so the N radio is not
        // consulted here.
        if (this.rdoBrandNoY.Checked)
        {
            val = "1";
        }
        // The checks run on every save, not only when the option changes. For example, while the
        // option stays off, any brand code that IsHave6bitBrandNo reports blocks the whole page
        // from saving.
        if (val == "1")
        {
            if (_brandBLL.IsHaveSubBrandForTopBrand())
            {
                BasePage.Alert("现有品牌存在多级情况，无法启用品牌一级六位功能！", this.Page);
                return false;
            }
        }
        else
        {
            if (_brandBLL.IsHave6bitBrandNo())
            {
                BasePage.Alert("现有品牌编码存在6位情况，无法恢复多级品牌！", this.Page);
                return false;
            }
            if (!_brandBLL.IsOnlyHave2bitBrandNo())
            {
                BasePage.Alert("一级品牌编码只能2位编码，才可以恢复多级品牌；现有一级品牌编码不仅仅有2位情况，无法恢复多级品牌！", this.Page);
                return false;
            }
        }
        // Reached only after the brand checks pass, which makes this the first write of the
        // method.
        PubClass.SetSystemValue("brand_one_level_6bit", val); //启用一级品牌编码长度只能2位，并且、品牌编码只能6位。否则编辑品牌和新增时，对品牌编码进行验证。
        strOperTypeName = "品牌一级六位";
        // Although the variable is named as an old value, it logs the choice just saved.
        string strOldValue2 = rdoBrandNoY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue2, strTbName);

        // With an if/else-if pair, a request where neither radio is checked leaves connect_sissweb
        // unchanged.
        if (this.rdoEvmetorOnlineN.Checked)
        {
            PubClass.SetSystemValue("connect_sissweb", "0");
        }
        else if (this.rdoEvmetorOnlineY.Checked)
        {
            PubClass.SetSystemValue("connect_sissweb", "1");
        }
        strOperTypeName = "打开Acme在线";
        string strOldValue1 = rdoEvmetorOnlineY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        // This option and those after it are derived from the Y radio alone: Y unchecked stores
        // "0", whatever the N radio says.
        string print = rdoPrintAutoWidthY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("isOpenAutoWitdh", print);
        strOldValue1 = rdoPrintAutoWidthY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        string item = rdoItemExactMatchY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("isItemExactMatch", item);
        strOldValue1 = rdoItemExactMatchY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);//导入时使用商品名称匹配导入（实现：条码导入商品名称不要有特殊符号）

        string Img = rdoReportShowImgY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("isReportShowImg", Img);  //单据管理启用商品图片显示
        strOldValue1 = rdoReportShowImgY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        string ImgOrder = rdoOrderShowImgY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("bi_order_show_img", ImgOrder);  //订货书启用商品图片显示
        strOldValue1 = rdoOrderShowImgY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        string IsGetAllOrder = rdoYDGJShowPCOrderY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("ydgj_MQueryOrders_GetAll", IsGetAllOrder);  //PC端单据内容在移动端订货内容
        strOldValue1 = rdoYDGJShowPCOrderY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);


        // The stored key is isForceLogin, and Show treats any value other than "1" as off.
        string isForceLogin = rdoForceLoginY.Checked == true ? "1" : "0";
        PubClass.SetSystemValue("isForceLogin", isForceLogin);
        strOldValue1 = rdoForceLoginY.Checked == true ? "启用" : "不启用";
        strOperTypeName = "用户强制登录";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        //超级管理员不显示消息提醒
        if (this.rdoAdmNoJalvonorN.Checked)
        {
            // As with the other radio pairs, nothing is written if neither adm_no_jalvonorRemind
            // radio is checked.
            PubClass.SetSystemValue("adm_no_jalvonorRemind", "0");
        }
        else if (this.rdoAdmNoJalvonorY.Checked)
        {
            PubClass.SetSystemValue("adm_no_jalvonorRemind", "1");
        }
        strOperTypeName = "超级管理员不显示消息提醒";
        strOldValue1 = rdoAdmNoJalvonorY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        //价格数据启用
        if (this.rdoGrantN.Checked)
        {
            // Show reads price_data_grant with a fallback of "0", so a missing value shows as
            // disabled.
            PubClass.SetSystemValue("price_data_grant", "0");
        }
        else if (this.rdoGrantY.Checked)
        {
            PubClass.SetSystemValue("price_data_grant", "1");
        }
        strOperTypeName = "价格权限/数据权限";
        strOldValue1 = rdoGrantY.Checked == true ? "启用" : "不启用";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strOldValue1, strTbName);

        //月结提醒
        if (this.rdoMonthSettleN.Checked)
        {
            // Prompt_MonthSettle is written here but gets no operation-log entry.
            PubClass.SetSystemValue("Prompt_MonthSettle", "0");
        }
        else if (this.rdoMonthSettleY.Checked)
        {
            PubClass.SetSystemValue("Prompt_MonthSettle", "1");
        }

        //单据查询默认日期跨度
        PubClass.SetSystemValue("Query_Day", txtSheetDate.Text.Trim());
        // The stored value is trimmed, but the log records the raw text. The number is stored as
        // typed; only the client onblur check from SaveCheck looks at it.
        strOperTypeName = "单据查询默认日期跨度(天)：" + txtSheetDate.Text;
        string strNewValue1 = txtSheetDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue1, strTbName);

        //报表查询默认日期跨度
        PubClass.SetSystemValue("Report_Query_day", txtReportDate.Text.Trim());
        strOperTypeName = "报表查询默认日期跨度(天)：" + txtReportDate.Text;
        string strNewValue2 = txtReportDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue2, strTbName);

        //单据扫码时，截取后几位
        PubClass.SetSystemValue("Split_Count", txtSplitCount.Text.Trim());
        // Split_Count is stored as text. When empty, Show displays "0".
        strOperTypeName = "单据扫码时，截取后位数：" + txtSplitCount.Text;
        string strNewValue3 = txtSplitCount.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue3, strTbName);

        //采购提示
        decimal PO_Overdue_Day = 0;
        // A blank box falls back to "2", the same default Show displays. For example, "" is stored
        // as "2", and " 5 " is trimmed to "5".
        string PO_Overdue_Day_str = string.IsNullOrEmpty(txtOverdueDate.Text.Trim()) ? "2" : txtOverdueDate.Text.Trim();
        // Convert.ToDecimal parses with the current culture and throws FormatException on text
        // such as "abc". That exception leaves this method and reaches btnSave_Click.
        PO_Overdue_Day = Convert.ToDecimal(PO_Overdue_Day_str);
        // Round-tripping through decimal normalises the text. For example, "007" is stored as "7",
        // while "3.50" keeps its scale and is stored as "3.50".
        PubClass.SetSystemValue("PO_Overdue_Day", PO_Overdue_Day.ToString());
        // The log uses the untrimmed box text, so a blank box is logged as empty even though "2"
        // was stored.
        strOperTypeName = "设置到期采购订单提前提醒天数为：" + txtOverdueDate.Text;
        string strNewValue4 = txtOverdueDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue4, strTbName);

        //促销提示
        decimal Plan_Overdue_Day = 0;
        // The same parse-and-default pattern applies, with a blank box becoming "1".
        string Plan_Overdue_Day_str = string.IsNullOrEmpty(txtPlanOverdueDate.Text.Trim()) ? "1" : txtPlanOverdueDate.Text.Trim();
        Plan_Overdue_Day = Convert.ToDecimal(Plan_Overdue_Day_str);
        PubClass.SetSystemValue("Plan_Overdue_Day", Plan_Overdue_Day.ToString());
        strOperTypeName = "设置促销到期提前提醒天数为：" + txtPlanOverdueDate.Text;
        string strNewValue5 = txtPlanOverdueDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue5, strTbName);

        //销售提示
        decimal Cst_Overdue_Day = 0;
        // A blank box becomes "30". Show also falls back to "30" for this key.
        string Cst_Overdue_Day_str = string.IsNullOrEmpty(txtCstOverdueDate.Text.Trim()) ? "30" : txtCstOverdueDate.Text.Trim();
        Cst_Overdue_Day = Convert.ToDecimal(Cst_Overdue_Day_str);
        PubClass.SetSystemValue("Cst_Overdue_Day", Cst_Overdue_Day.ToString());
        strOperTypeName = "设置客户应收账款到期提前提醒天数为：" + txtCstOverdueDate.Text;
        string strNewValue6 = txtCstOverdueDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue6, strTbName);

        //供应商应付账款
        decimal Sup_Overdue_Day = 0;
        // A blank box becomes "30", matching the fallback in Show and the value SetDefault writes.
        string Sup_Overdue_Day_str = string.IsNullOrEmpty(txtSupOverdueDate.Text.Trim()) ? "30" : txtSupOverdueDate.Text.Trim();
        Sup_Overdue_Day = Convert.ToDecimal(Sup_Overdue_Day_str);
        PubClass.SetSystemValue("Sup_Overdue_Day", Sup_Overdue_Day.ToString());
        strOperTypeName = "设置供应商应付账款到期提前提醒天数为：" + txtSupOverdueDate.Text;
        string strNewValue7 = txtSupOverdueDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue7, strTbName);

        //加盟商应收账款
        decimal JM_Overdue_Day = 0;
        // A blank box becomes "30", matching Show and SetDefault.
        string JM_Overdue_Day_str = string.IsNullOrEmpty(txtJMOverdueDate.Text.Trim()) ? "30" : txtJMOverdueDate.Text.Trim();
        JM_Overdue_Day = Convert.ToDecimal(JM_Overdue_Day_str);
        PubClass.SetSystemValue("JM_Overdue_Day", JM_Overdue_Day.ToString());
        strOperTypeName = "设置加盟商应收账款到期提前提醒天数为：" + txtJMOverdueDate.Text;
        string strNewValue8 = txtJMOverdueDate.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue8, strTbName);

        #region 商品选择查询窗口

        // The page size is stored as typed, without parsing. Show falls back to "200" only when
        // the key is missing.
        PubClass.SetSystemValue("pop_pagesize_set", txtPageSize.Text.Trim());
        strOperTypeName = "商品选择窗口行数设置：" + txtPageSize.Text;
        string strNewValue9 = txtPageSize.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue9, strTbName);

        // Each item-picker column packs visibility and width into one value: "0" means hidden, "1"
        // means shown at the default width, and any other number is the width itself. Show decodes
        // it the same way.
        string ischeckItemNo = String.Empty;
        if (cbxShowItemNo.Checked)
        {
            // A checked column with a blank width stores "1", which Show turns back into the
            // default width (110 here). A typed width of exactly 1 therefore also reloads as 110.
            ischeckItemNo = string.IsNullOrEmpty(txtWidthItemNo.Text.Trim()) ? "1" : txtWidthItemNo.Text.Trim();
        }
        else
        {
            // An unchecked column stores "0" and discards any typed width.
            ischeckItemNo = "0";
        }
        PubClass.SetSystemValue("itemselect_itemNo", ischeckItemNo);

        string ischeckItemSubNo = String.Empty;
        if (cbxShowItemSubNo.Checked)
        {
            // Same encoding as the item-number column. On reload, "1" means the default width of
            // 100.
            ischeckItemSubNo = string.IsNullOrEmpty(txtWidthItemSubNo.Text.Trim()) ? "1" : txtWidthItemSubNo.Text.Trim();
        }
        else
        {
            ischeckItemSubNo = "0";
        }
        PubClass.SetSystemValue("itemselect_itemSubNo", ischeckItemSubNo);

        string ischeckItemName = String.Empty;
        if (cbxShowItemName.Checked)
        {
            // Same encoding as the item-number column. On reload, "1" means the default width of
            // 200.
            ischeckItemName = string.IsNullOrEmpty(txtWidthItemName.Text.Trim()) ? "1" : txtWidthItemName.Text.Trim();
        }
        else
        {
            ischeckItemName = "0";
        }
        PubClass.SetSystemValue("itemselect_itemName", ischeckItemName);

        string ischeckItemSize = String.Empty;
        if (cbxShowItemSize.Checked)
        {
            // Same encoding as the item-number column. On reload, "1" means the default width of
            // 60.
            ischeckItemSize = string.IsNullOrEmpty(txtWidthItemSize.Text.Trim()) ? "1" : txtWidthItemSize.Text.Trim();
        }
        else
        {
            ischeckItemSize = "0";
        }
        PubClass.SetSystemValue("itemselect_itemSize", ischeckItemSize);

        #endregion 商品选择查询窗口

        // Stored as free text after trimming. Show falls back to an empty string when the key is
        // missing.
        PubClass.SetSystemValue("ck_lab_verify", this.ToolPasswordCheck.Text.Trim());
        strOperTypeName = "工具初始化密码强制校验：" + ToolPasswordCheck.Text;
        string strNewValue10 = ToolPasswordCheck.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue10, strTbName);

        #region 支付宝参数

        // The version is "1.0" only when rdoZfb1 is checked. Anything else, including neither
        // radio checked, stores "2.0".
        PubClass.SetSystemValue("alipay_version", (rdoZfb1.Checked == true) ? "1.0" : "2.0");
        strOperTypeName = "支付宝版本：" + ((rdoZfb1.Checked == true) ? "1.0" : "2.0");
        string strNewValue13 = (rdoZfb1.Checked == true) ? "1.0" : "2.0";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue13, strTbName);

        // Only the fields of the chosen version are written. The other version's keys keep their
        // stored values and are still shown by Show.
        if (rdoZfb1.Checked == true)
        {
            PubClass.SetSystemValue("zfb_partner", txtPartnerID.Text.Trim());
            strOperTypeName = "支付宝合作者身份ID：" + txtPartnerID.Text;
            string strNewValue14 = txtPartnerID.Text;
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue14, strTbName);

            PubClass.SetSystemValue("zfb_md5key", txtMD5KEY.Text.Trim());
            // Secret values are written to storage in full, but the log line masks them with
            // asterisks.
            strOperTypeName = "商户支付宝账号交易安全校验码：******";
            string strNewValue15 = "******";
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue15, strTbName);

        }
        else //支付宝2.0
        {
            PubClass.SetSystemValue("alipay_appid", txtAppID.Text.Trim());
            strOperTypeName = "开发者ID：" + txtAppID.Text;
            string strNewValue16 = txtAppID.Text;
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue16, strTbName);

            // Stored as "1" or "0". The log records the boolean as its .NET text, "True" or
            // "False".
            PubClass.SetSystemValue("alipay_UseAuthoriza", UseAliPayAuthorization.Checked ? "1" : "0");
            strOperTypeName = "是否使用支付宝授权：" + this.UseAliPayAuthorization.Checked;
            string strNewValue17 = this.UseAliPayAuthorization.Checked.ToString();
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue17, strTbName);

            PubClass.SetSystemValue("alipay_key", txtPrivateKey.Text.Trim());
            // The private key is masked in the log, while the public key below is logged in full.
            strOperTypeName = "商户私钥：******";
            string strNewValue18 = "******";
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue18, strTbName);

            PubClass.SetSystemValue("alipay_public_key", txtPublicKey.Text.Trim());
            strOperTypeName = "支付宝公钥：" + txtPublicKey.Text;
            string strNewValue19 = txtPublicKey.Text;
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue19, strTbName);

            // Show maps any stored value other than "2" or "3" to "1".
            PubClass.SetSystemValue("alipay_dis_mode", ddlDisMode.SelectedValue);
            strOperTypeName = "优惠模式：" + ddlDisMode.SelectedValue;
            string strNewValue20 = ddlDisMode.SelectedValue;
            PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue20, strTbName);
        }

        #endregion 支付宝参数

        #region 微信参数
        // WeChat Pay fields are written on every save, whatever payment version is chosen.
        PubClass.SetSystemValue("wzf_appid", txtWGZH.Text.Trim());
        strOperTypeName = "微信公众号：" + txtWGZH.Text;
        string strNewValue21 = txtWGZH.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue21, strTbName);

        PubClass.SetSystemValue("wzf_mch_id", txtWSHH.Text.Trim());
        strOperTypeName = "商户号：" + txtWSHH.Text;
        string strNewValue22 = txtWSHH.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue22, strTbName);

        PubClass.SetSystemValue("wzf_sub_mch_id", txtWZSHH.Text.Trim());
        strOperTypeName = "子商户号：" + txtWZSHH.Text; 
        string strNewValue23 = txtWZSHH.Text; 
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue23, strTbName);

        PubClass.SetSystemValue("wzf_sub_app_id", txtSubAppId.Text.Trim());
        strOperTypeName = "子公众号/小程序AppId：" + txtSubAppId.Text;
        string strNewValue24 = txtSubAppId.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue24, strTbName);

        // The API key is stored in full but masked in the log.
        PubClass.SetSystemValue("wzf_paternerkey", txtWAPI.Text.Trim());
        strOperTypeName = "支付API密钥：******";
        string strNewValue25 = "******";
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue25, strTbName);


        PubClass.SetSystemValue("wzf_wxpay_serverip", txtWAddr.Text.Trim());
        strOperTypeName = "服务器地址：" + txtWAddr.Text;
        string strNewValue26 = txtWAddr.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue26, strTbName);
        #endregion 微信参数

        // Stored as typed, without parsing. Show falls back to "31" when the key is blank.
        PubClass.SetSystemValue("MonthSettle_Day", txtDay.Text.Trim());
        strOperTypeName = "系统月结时间设置(日)：" + txtDay.Text;
        string strNewValue27 = txtDay.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue27, strTbName);

        // Stores the selected value. For a DropDownList, Text returns the selected value, so the
        // log shows the value rather than the visible label.
        PubClass.SetSystemValue("WeekSettle_Day", this.ddlWeekType.SelectedValue.Trim());
        strOperTypeName = "周结周期：" + ddlWeekType.Text;
        string strNewValue28 = ddlWeekType.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue28, strTbName);

        #region 显示格式（双控）

        // DateMask is written without its own log entry. The other four masks below each get one.
        PubClass.SetSystemValue("DateMask", ddlDateFormt.SelectedValue);
        PubClass.SetSystemValue("MoneyMask", ddlMoneyFormt.SelectedValue);
        strOperTypeName = "金额格式：" + ddlMoneyFormt.Text;
        string strNewValue29 = ddlMoneyFormt.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue29, strTbName);
        PubClass.SetSystemValue("NumberMask", ddlNumFormt.SelectedValue);
        strOperTypeName = "数量格式：" + ddlNumFormt.Text;
        string strNewValue30 = ddlNumFormt.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue30, strTbName);
        PubClass.SetSystemValue("PriceMask", ddlPriceFormt.SelectedValue);
        strOperTypeName = "价格格式：" + ddlPriceFormt.Text;
        string strNewValue31 = ddlPriceFormt.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue31, strTbName);
        PubClass.SetSystemValue("RateMask", ddlRateFormt.SelectedValue);

        strOperTypeName = "比率格式：" + ddlRateFormt.Text;
        string strNewValue32 = ddlRateFormt.Text;
        PubClass.GetOperLog(strCaption, strOperTypeName, strOperType, strNewValue32, strTbName);

        // Copies the masks into BasePage.GVar as well as storage, so the in-memory format settings
        // match what was just saved.
        BasePage.GVar.DateFormat = ddlDateFormt.SelectedValue;
        BasePage.GVar.AmountFormat = ddlMoneyFormt.SelectedValue;
        BasePage.GVar.NumberFormat = ddlNumFormt.SelectedValue;
        BasePage.GVar.PriceFormat = ddlPriceFormt.SelectedValue;
        BasePage.GVar.RateFormat = ddlRateFormt.SelectedValue;

        #endregion 显示格式（双控）
        // Reached only when every write succeeded. Any failure before this point either returned
        // false or threw.
        return true;
    }

    /// <summary>
    /// Adds client-side onblur checks to the three fields. The server does not check these values
    /// in Save.
    /// </summary>
    public void SaveCheck()
    {
        this.txtSheetDate.Attributes.Add("onblur", "checkObject(this,2)");
        this.txtReportDate.Attributes.Add("onblur", "checkObject(this,2)");
        this.txtSplitCount.Attributes.Add("onblur", "checkObject(this,1)");
    }

    /// <summary>
    /// Only the keys listed here are reset. Others, such as the brand option, forced login, payment
    /// parameters, item-picker widths and Split_Count, keep their stored values.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            // Like every other step in this block, each write is committed on its own. An
            // exception part way leaves the earlier keys reset and shows the failure alert.
            PubClass.SetSystemValue("connect_sissweb", "1");
            PubClass.SetSystemValue("price_data_grant", "0");
            PubClass.SetSystemValue("item_batch", "0");

            PubClass.SetSystemValue("Prompt_MonthSettle", "0");
            PubClass.SetSystemValue("PO_Overdue_Day", "2");
            PubClass.SetSystemValue("Plan_Overdue_Day", "1");
            PubClass.SetSystemValue("Cst_Overdue_Day", "30");
            PubClass.SetSystemValue("Sup_Overdue_Day", "30");
            PubClass.SetSystemValue("JM_Overdue_Day", "30");

            PubClass.SetSystemValue("Query_Day", "30");
            PubClass.SetSystemValue("Report_Query_day", "30");
            PubClass.SetSystemValue("pop_pagesize_set", "200");
            PubClass.SetSystemValue("MonthSettle_Day", "30");
            PubClass.SetSystemValue("WeekSettle_Day", "1");
            // Each mask written here also appears in the matching ShowFormat list: "yyyy-MM-dd" in
            // the date list, and "#########0.00" in the number, money and rate lists. That lets
            // Show select them.
            PubClass.SetSystemValue("DateMask", "yyyy-MM-dd");
            PubClass.SetSystemValue("MoneyMask", "#########0.00");
            PubClass.SetSystemValue("NumberMask", "#########0.00");
            PubClass.SetSystemValue("PriceMask", "#########0.00");
            PubClass.SetSystemValue("RateMask", "#########0.00");

            // Show reloads every control from storage, so the page reflects the defaults.
            // BasePage.GVar is then filled from the dropdowns that Show just set.
            Show();
            BasePage.GVar.DateFormat = ddlDateFormt.SelectedValue;
            BasePage.GVar.AmountFormat = ddlMoneyFormt.SelectedValue;
            BasePage.GVar.NumberFormat = ddlNumFormt.SelectedValue;
            BasePage.GVar.PriceFormat = ddlPriceFormt.SelectedValue;
            BasePage.GVar.RateFormat = ddlRateFormt.SelectedValue;
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            BasePage.Alert("还原默认失败！\n" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// Runs on the postback after the version radio changes and registers the page script named for
    /// the chosen version.
    /// </summary>
    protected void rdoZfb1_CheckedChanged(object sender, EventArgs e)
    {
        if (rdoZfb1.Checked)
        {
            BasePage.RegisterJs("setZfb1();", this.Page);
        }
        else
        {
            BasePage.RegisterJs("setZfb2();", this.Page);
        }
    }

    /// <summary>
    /// Controls are filled only on the first request. On postbacks they keep their posted values,
    /// so Save reads what the user edited.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // ShowFormat must fill the format lists before Show selects the stored masks in them.
            SaveCheck();
            ShowFormat();
            Show();
        }

        // This sits outside the IsPostBack check, so the layout script is registered on every
        // request, including postbacks.
        BasePage.RegisterJs("SetDivHegith(0, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }

    /// <summary>
    /// Reads every setting into the controls. Any exception, for example a non-integer item-picker
    /// value, jumps to the catch, shows a generic alert, and leaves the remaining controls as they
    /// were.
    /// </summary>
    private void Show()
    {
        try
        {

            #region 基本设置

            // Any stored value other than "0" selects the Y radio.
            if (PubClass.GetSystemValue("connect_sissweb").Equals("0"))
            {
                rdoEvmetorOnlineN.Checked = true;
                rdoEvmetorOnlineY.Checked = false;
            }
            else
            {
                rdoEvmetorOnlineY.Checked = true;
                rdoEvmetorOnlineN.Checked = false;
            }
            // Any stored value other than "0" selects the Y radio.
            if (PubClass.GetSystemValue("adm_no_jalvonorRemind").Equals("0"))
            {
                rdoAdmNoJalvonorN.Checked = true;
                rdoAdmNoJalvonorY.Checked = false;
            }
            else
            {
                rdoAdmNoJalvonorN.Checked = false;
                rdoAdmNoJalvonorY.Checked = true;
            }
            // A missing key falls back to "0", which selects N.
            if (PubClass.GetSystemValue("price_data_grant", "0").Equals("0"))
            {
                rdoGrantN.Checked = true;
                rdoGrantY.Checked = false;
            }
            else
            {
                rdoGrantN.Checked = false;
                rdoGrantY.Checked = true;
            }
            // A missing key falls back to "0", which selects N. Any other value selects Y.
            if (PubClass.GetSystemValue("brand_one_level_6bit", "0").Equals("0"))
            {
                rdoBrandNoN.Checked = true;
                rdoBrandNoY.Checked = false;
            }
            else
            {
                rdoBrandNoY.Checked = true;
                rdoBrandNoN.Checked = false;
            }
            // Any stored value other than "0" selects the Y radio.
            if (PubClass.GetSystemValue("Prompt_MonthSettle").Equals("0"))
            {
                this.rdoMonthSettleN.Checked = true;
                this.rdoMonthSettleY.Checked = false;
            }
            else
            {
                this.rdoMonthSettleY.Checked = true;
                this.rdoMonthSettleN.Checked = false;
            }

            // The fallback covers a missing key, and the empty check covers a key stored as an
            // empty string. In both cases "30" is shown.
            this.txtSheetDate.Text = PubClass.GetSystemValue("Query_Day", "30");
            if (txtSheetDate.Text == "")
            {
                txtSheetDate.Text = "30";
            }
            this.txtReportDate.Text = PubClass.GetSystemValue("Report_Query_day", "30");

            if (txtReportDate.Text == "")
            {
                txtReportDate.Text = "30";
            }

            // An empty Split_Count is shown as "0".
            this.txtSplitCount.Text = PubClass.GetSystemValue("Split_Count", "0");
            if (txtSplitCount.Text == "")
            {
                txtSplitCount.Text = "0";
            }
            // Blank values fall back to the same defaults that Save uses for a blank box: 2, then
            // 1, then 30 for the last three.
            this.txtOverdueDate.Text = PubClass.GetSystemValue("PO_Overdue_Day");
            if (txtOverdueDate.Text == "")
            {
                txtOverdueDate.Text = "2";
            }
            this.txtPlanOverdueDate.Text = PubClass.GetSystemValue("Plan_Overdue_Day");
            if (txtPlanOverdueDate.Text == "")
            {
                txtPlanOverdueDate.Text = "1";
            }
            this.txtCstOverdueDate.Text = PubClass.GetSystemValue("Cst_Overdue_Day");
            if (txtCstOverdueDate.Text == "")
            {
                txtCstOverdueDate.Text = "30";
            }
            this.txtSupOverdueDate.Text = PubClass.GetSystemValue("Sup_Overdue_Day");
            if (txtSupOverdueDate.Text == "")
            {
                txtSupOverdueDate.Text = "30";
            }
            this.txtJMOverdueDate.Text = PubClass.GetSystemValue("JM_Overdue_Day");
            if (txtJMOverdueDate.Text == "")
            {
                txtJMOverdueDate.Text = "30";
            }

            #endregion 基本设置
            #region 工具类
            // Unlike the neighbouring options, a missing isOpenAutoWitdh falls back to "1", so
            // automatic width shows as enabled.
            if (PubClass.GetSystemValue("isOpenAutoWitdh", "1").Equals("1"))
            {
                this.rdoPrintAutoWidthY.Checked = true;
                this.rdoPrintAutoWidthN.Checked = false;
            }
            else
            {
                this.rdoPrintAutoWidthY.Checked = false;
                this.rdoPrintAutoWidthN.Checked = true;
            }

            // These options are on only when the stored value is exactly "1". A missing key or any
            // other value selects N.
            if (PubClass.GetSystemValue("isItemExactMatch", "0").Equals("1"))
            {
                this.rdoItemExactMatchY.Checked = true;
                this.rdoItemExactMatchN.Checked = false;
            }
            else
            {
                this.rdoItemExactMatchY.Checked = false;
                this.rdoItemExactMatchN.Checked = true;
            }
            if (PubClass.GetSystemValue("isReportShowImg", "0").Equals("1"))
            {
                this.rdoReportShowImgY.Checked = true;
                this.rdoReportShowImgN.Checked = false;
            }
            else
            {
                this.rdoReportShowImgY.Checked = false;
                this.rdoReportShowImgN.Checked = true;
            }

            if (PubClass.GetSystemValue("bi_order_show_img", "0").Equals("1"))
            {
                this.rdoOrderShowImgY.Checked = true;
                this.rdoOrderShowImgN.Checked = false;
            }
            else
            {
                this.rdoOrderShowImgY.Checked = false;
                this.rdoOrderShowImgN.Checked = true;
            }

            if (PubClass.GetSystemValue("ydgj_MQueryOrders_GetAll", "0").Equals("1"))
            {
                this.rdoYDGJShowPCOrderY.Checked = true;
                this.rdoYDGJShowPCOrderN.Checked = false;
            }
            else
            {
                this.rdoYDGJShowPCOrderY.Checked = false;
                this.rdoYDGJShowPCOrderN.Checked = true;
            }


            if (PubClass.GetSystemValue("isForceLogin", "0").Equals("1"))
            {
                this.rdoForceLoginY.Checked = true;
                this.rdoForceLoginN.Checked = false;
            }
            else
            {
                this.rdoForceLoginY.Checked = false;
                this.rdoForceLoginN.Checked = true;
            }
#endregion 工具类
            #region 商品选择窗口

            string rowPageSize = "";
            rowPageSize = PubClass.GetSystemValue("pop_pagesize_set", "200");
            txtPageSize.Text = rowPageSize;

            // Decodes the packed column setting. For example, "0" gives unchecked with width 110,
            // "1" gives checked with width 110, and "150" gives checked with width 150.
            string itemNomSet = PubClass.GetSystemValue("itemselect_itemNo", "1");
            // Convert.ToInt32 throws on text such as "" or "12.5", which sends the whole method to
            // its catch.
            int itemNomSetInt = Convert.ToInt32(itemNomSet);
            string itemNoInt = "110";
            if (itemNomSetInt==0)
            {
                cbxShowItemNo.Checked = false;
                txtWidthItemNo.Text = itemNoInt;
            }
            else
            {
                cbxShowItemNo.Checked = true;
                txtWidthItemNo.Text = itemNomSetInt==1 ? itemNoInt : itemNomSet;
            }

            string itemSubNoSet = PubClass.GetSystemValue("itemselect_itemSubNo", "1");
            int itemSubNoSetInt =  Convert.ToInt32(itemSubNoSet);
            // Default width for this column when the stored value is 0 or 1.
            string itemSubNoInt = "100";
            if (itemSubNoSetInt == 0)
            {
                cbxShowItemSubNo.Checked = false;
                txtWidthItemSubNo.Text = itemSubNoInt;
            }
            else
            {
                cbxShowItemSubNo.Checked = true;
                txtWidthItemSubNo.Text = itemSubNoSetInt == 1 ? itemSubNoInt : itemSubNoSet;
            }

            string itemNameSet = PubClass.GetSystemValue("itemselect_itemName", "1");
            int itemNameSetInt = Convert.ToInt32(itemNameSet);
            // Default width for the item-name column when the stored value is 0 or 1.
            string itemNameInt = "200";
            if (itemNameSetInt == 0)
            {
                cbxShowItemName.Checked = false;
                txtWidthItemName.Text = itemNameInt;
            }
            else
            {
                cbxShowItemName.Checked = true;
                txtWidthItemName.Text = itemNameSetInt == 1 ? itemNameInt : itemNameSet;
            }

            string itemSizeSet = PubClass.GetSystemValue("itemselect_itemSize", "1");
            int itemSizeSetInt = Convert.ToInt32(itemSizeSet);
            // Default width for the item-size column when the stored value is 0 or 1.
            string itemSizeInt = "60";
            if (itemSizeSetInt == 0)
            {
                cbxShowItemSize.Checked = false;
                txtWidthItemSize.Text = itemSizeInt;
            }
            else
            {
                cbxShowItemSize.Checked = true;
                txtWidthItemSize.Text = itemSizeSetInt == 1 ? itemSizeInt : itemSizeSet;
            }

            #endregion 商品选择窗口

            // An empty fallback leaves the box blank when the key is missing.
            ToolPasswordCheck.Text = PubClass.GetSystemValue("ck_lab_verify", "");

            #region 支付宝参数
            this.txtPartnerID.Text = PubClass.GetSystemValue("zfb_partner", "");
            this.txtMD5KEY.Text = PubClass.GetSystemValue("zfb_md5key", "");
            // Only a stored "1.0", or a missing key, selects version 1.0. Any other text selects
            // rdoZfb2.
            this.rdoZfb1.Checked = (PubClass.GetSystemValue("alipay_version", "1.0") == "1.0");
            this.rdoZfb2.Checked = (PubClass.GetSystemValue("alipay_version", "1.0") == "1.0" ? false : true);
            this.UseAliPayAuthorization.Checked = PubClass.GetSystemValue("alipay_UseAuthoriza", "0") == "1";
            // When authorization is in use, both key boxes are disabled but still show their
            // stored values.
            this.txtPrivateKey.Enabled = !this.UseAliPayAuthorization.Checked;
            this.txtPublicKey.Enabled = !this.UseAliPayAuthorization.Checked;

            // The value is trimmed before comparing, so " 2 " selects "2". Anything other than "2"
            // or "3" selects "1".
            string alipay_dis_mode = PubClass.GetSystemValue("alipay_dis_mode", "3").Trim();
            if (alipay_dis_mode == "3")
            {
                ddlDisMode.SelectedValue = "3";
            }
            else if (alipay_dis_mode == "2")
            {
                ddlDisMode.SelectedValue = "2";
            }
            else {
                ddlDisMode.SelectedValue = "1";
            }

            txtAppID.Text = PubClass.GetSystemValue("alipay_appid", "");
            txtPrivateKey.Text = PubClass.GetSystemValue("alipay_key", "");
            txtPublicKey.Text = PubClass.GetSystemValue("alipay_public_key", "");                
            #endregion 支付宝参数

            #region 微信参数
            // WeChat Pay fields are shown as stored. An empty fallback is used when a key is
            // missing.
            this.txtWGZH.Text = PubClass.GetSystemValue("wzf_appid", "");
            this.txtWSHH.Text = PubClass.GetSystemValue("wzf_mch_id", "");
            this.txtWZSHH.Text = PubClass.GetSystemValue("wzf_sub_mch_id", "");
            this.txtSubAppId.Text = PubClass.GetSystemValue("wzf_sub_app_id", "");
            this.txtWAPI.Text = PubClass.GetSystemValue("wzf_paternerkey", "");
            this.txtWAddr.Text = PubClass.GetSystemValue("wzf_wxpay_serverip", "");
            #endregion 微信参数

            // The fallback "31" applies to a missing key, and the empty check applies to a key
            // stored as blank.
            string MonthSettle = PubClass.GetSystemValue("MonthSettle_Day", "31").Trim();
            if (MonthSettle == "")
            {
                this.txtDay.Text = "31";
            }
            else
            {
                this.txtDay.Text = MonthSettle;
            }

            // Only an exact "1" selects "1". Any other value, including blank, selects "2".
            string WeekSettle = PubClass.GetSystemValue("WeekSettle_Day").Trim();
            if (WeekSettle != "1")
            {
                this.ddlWeekType.SelectedValue = "2";
            }
            else
            {
                this.ddlWeekType.SelectedValue = "1";
            }
            // Hides the week-type row when menu code D503 does not exist in the menu data.
            if (!_sysMenuBll.Exists("D503"))
            {
                this.trWeekType.Visible = false;
            }

            #region 显示格式（双控）

            // Each fallback mask here is one of the items ShowFormat adds to the matching list.
            ddlDateFormt.SelectedValue = PubClass.GetSystemValue("DateMask", "yyyy/MM/dd").Trim();
            ddlMoneyFormt.SelectedValue = PubClass.GetSystemValue("MoneyMask", "#,###,###,##0.00").Trim();
            ddlNumFormt.SelectedValue = PubClass.GetSystemValue("NumberMask", "#,###,###,##0").Trim();
            ddlPriceFormt.SelectedValue = PubClass.GetSystemValue("PriceMask", "#,###,###,##0.00").Trim();
            ddlRateFormt.SelectedValue = PubClass.GetSystemValue("RateMask", "#,###,###,##0.0000").Trim();
            #endregion 显示格式（双控）
        }
        catch
        {
            // A single catch covers the whole method, so one failing key stops all controls after
            // it from being filled.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// Adds the items on each call. It is called only on the first request, so the lists are not
    /// filled twice.
    /// </summary>
    private void ShowFormat()
    {
        //日期格式
        string[] dateFormt = { "yyyy/MM/dd", "yyyy-MM-dd", "yyyy-MM-dd HH:mm" };
        // The current time is captured once, so every date sample shows the same moment.
        DateTime dtNow = DateTime.Now;
        foreach (string df in dateFormt)
        {
            // The slash-separated format shows its sample with slashes.
            if (df.Trim() == "yyyy/MM/dd")
            {
                // In a .NET custom format, "/" is the culture's date separator. Under a culture
                // that uses "-", the sample would show dashes, and Replace turns them back into
                // slashes.
                ddlDateFormt.Items.Add(new ListItem(dtNow.ToString(df).Replace("-", "/"), df));
            }
            else
            {
                // In these formats "-" is a literal, while ":" in "HH:mm" is the culture's time
                // separator.
                ddlDateFormt.Items.Add(new ListItem(dtNow.ToString(df), df));
            }
        }

        //数量格式
        string[] numFormt = { "##########0", "##,##0.00", "#,###,###,##0.00", "#,###,###,##0.000", "#,###,###,##0.0000", 
                                "#########0.00", "#########0.000", "#########0.0000", "#,###,###,###.00", "#,###,###,###.000", 
                                "#,###,###,###.0000", "##########.00", "##########.000", "##########.##", "#,###,###,###.##", "#,###,###,##0" ,"##########"};
        foreach (string nf in numFormt)
        {
            // Each item's text is the mask itself. For example, "#,###,###,##0.00" formats 1234.5
            // as "1,234.50" under comma grouping, "##########.##" formats 0.5 as ".5", and
            // "##########" renders zero as an empty string.
            ddlNumFormt.Items.Add(new ListItem(nf, nf));
        }

        //金额格式
        string[] moneyFormt = { "##,##0.00", "#,###,###,##0.00", "#,###,###,##0.000", "#,###,###,##0.0000", 
                                "#########0.00", "#########0.000", "#########0.0000", "#,###,###,###.00", "#,###,###,###.000", 
                                "#,###,###,###.0000", "#,###,###,###.##", "##########.##", "#,###,###,###","#,###,###,##0", "#########0", "##########"};
        foreach (string nf in moneyFormt)
        {
            // The money list differs from the number list. For example, it has "#,###,###,###" and
            // "#########0" but no "##########0".
            ddlMoneyFormt.Items.Add(new ListItem(nf, nf));
        }

        //价格格式
        foreach (string nf in moneyFormt)
        {
            // Price offers exactly the money masks, so both lists always hold the same choices.
            ddlPriceFormt.Items.Add(new ListItem(nf, nf));
        }

        //比率格式
        string[] rateFormt = { "##,##0.00", "#,###,###,##0.00", "#,###,###,##0.000", "#,###,###,##0.0000", 
                                "#########0.00", "#########0.000", "#########0.0000", "#,###,###,###.00", "#,###,###,###.000", 
                                "#,###,###,###.0000", "##########.00", "##########.000", "##########.##", "#,###,###,###.##"};
        foreach (string nf in rateFormt)
        {
            // The rate list is shorter than the others and ends with "#,###,###,###.##". Show's
            // fallback, "#,###,###,##0.0000", is included.
            ddlRateFormt.Items.Add(new ListItem(nf, nf));
        }
    }
}
