/*
 * Drives a Web Forms page for item-related system settings: Show reads each key through
 * PubClass.GetSystemValue into radios, checkboxes, dropdowns and text boxes, and Save reads the
 * controls back, validates them and writes each key through PubClass.SetSystemValue, logging some
 * changes with PubClass.GetOperLog. Several settings are packed into strings: slash-separated
 * item-number and own-code rules, "0" or "1/name" custom attribute slots, and a 17-character
 * price-type flag string. Show splits these by the same field positions Save writes, so the two
 * must change together. The postback handlers only enable, disable, show or hide controls.
 * SetDefault writes fixed values and then calls Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.WebControl;

public partial class ProCode_Bas_ItemSetting : BasePage
{
    /// <summary>
    /// Stored settings are loaded and the onblur checks attached only on a request that is not a
    /// postback. On postbacks the controls keep their posted values, so an event handler such as
    /// Save sees what the user edited rather than what is stored.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {   
        if (!IsPostBack)
        {
            // SaveCheck and Show touch different things, the onblur attributes and the control
            // values, so their order here does not matter.
            SaveCheck();
            Show();
        }
        // Runs on every request, postbacks included, because a script registered for one response
        // is not carried into the next. The arguments are passed to the client function exactly as
        // written.
        RegisterJs("SetDivHegith(2, '', 'divQuery',51);", this.Page);
    }
    //自动生成商品条码
    protected void rdoAutoItemNOY_CheckedChanged(object sender, EventArgs e)
    {
        // Turning automatic item numbers on re-enables the whole item-number block. ShowEnable
        // then picks which prefix box is usable from the current prefix-type value.
        ShowEnable();
    }
    protected void rdoAutoItemNON_CheckedChanged(object sender, EventArgs e)
    {
        // Turning it off disables every item-number input but keeps their text. Save writes "0"
        // for the rule whenever rdoAutoItemNOY is unchecked, so that text is ignored.
        ShowUnEnable();
    }
    protected void rdoSubNoY_CheckedChanged(object sender, EventArgs e)
    {
        // Defers to ShowEnable1, which respects the current generation mode; for example, it
        // leaves the length and step boxes untouched at mode index 3.
        ShowEnable1();
    }
    protected void rdoSubNoN_CheckedChanged(object sender, EventArgs e)
    {
        // Also unchecks ckGetItemNo through ShowUnEnable1, so switching own codes back on starts
        // with the copy-item-number option cleared.
        ShowUnEnable1();
    }
    protected void ddlItemNoPreType_SelectedIndexChanged(object sender, EventArgs e)
    {
        //商品前缀
        if (ddlItemNoPreType.SelectedValue == "1")
        {
            // Value "1" is the computed prefix: only divbm1 and txtPreNums1 are active. Save's
            // index-1 branch reads txtPreNums1 as a number and adds it to the combined prefix
            // length.
            divbm1.Visible = true;
            divbm2.Visible = false;
            txtPreNums1.Enabled = true;
            txtPreNums2.Enabled = false;
        }
        else
        {
            // Any other value shows the fixed-prefix box. Save's index-0 branch uses the text of
            // txtPreNums2 itself, counting its length and storing it in the "gd/" rule.
            divbm2.Visible = true;
            divbm1.Visible = false;
            txtPreNums2.Enabled = true;
            txtPreNums1.Enabled = false;
        }

    }
    protected void ddlPris_SelectedIndexChanged(object sender, EventArgs e)
    {
        //自编码生成方式
        if (ddlPris.SelectedValue == "1")
        {
            // Value "1" uses the numeric prefix box txtPreNum1 and keeps the length and step boxes
            // active, because Save validates both of them for this mode and stores them in the
            // "cls/" rule.
            divSub1.Visible = true;
            divSub2.Visible = false;
            txtPreNum1.Enabled = true;
            txtPreNum2.Enabled = false;
            divSub3.Visible = false;
            txtPreNum3.Enabled = false;

            divSub4.Visible = false;
            txtPreNum4.Enabled = false;
            txtSubNo.Enabled = true;
            txtSubNum.Enabled = true;
        }
        else if (ddlPris.SelectedValue == "2")
        {
            // Value "2" uses only txtPreNum3, which Save reads as a prefix length for the "sup/"
            // rule; the length and step boxes stay active and are validated as in mode "1".
            divSub1.Visible = false;
            divSub2.Visible = false;
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
            divSub3.Visible = true;
            txtPreNum3.Enabled = true;

            divSub4.Visible = false;
            txtPreNum4.Enabled = false;
            txtSubNo.Enabled = true;
            txtSubNum.Enabled = true;
        }
        else if (ddlPris.SelectedValue == "3") //入库单定制自编码
        {
            // In this mode Save builds the own code only from txtPreNum4, as "itemno/" plus that
            // number. The length and step boxes are therefore disabled, and Save skips their empty
            // check and upper bound for this mode.
            txtSubNo.Enabled = false;
            txtSubNum.Enabled = false;
            divSub1.Visible = false;
            divSub2.Visible = false;
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
            divSub3.Visible = false;
            txtPreNum3.Enabled = false;

            divSub4.Visible = true;
            txtPreNum4.Enabled = true;
        }
        else
        {
            // Any other value, "0" included, uses the fixed text prefix txtPreNum2, which Save
            // stores as literal text in the "gd/" rule and counts by its trimmed length.
            divSub2.Visible = true;
            divSub1.Visible = false;
            txtPreNum2.Enabled = true;
            txtPreNum1.Enabled = false;
            divSub3.Visible = false;
            txtPreNum3.Enabled = false;

            divSub4.Visible = false;
            txtPreNum4.Enabled = false;
            txtSubNo.Enabled = true;
            txtSubNum.Enabled = true;
        }
    }
    //商品自定义属性
    protected void rdoItemTypeZDY1Y_CheckedChanged(object sender, EventArgs e)
    {
        // Turning a custom attribute slot on only unlocks its name box. The name itself is checked
        // in Save, which stops with an alert when an enabled slot has an empty name or one that
        // appears in another box.
        txtTypeName1.Enabled = true;
    }

    protected void rdoItemTypeZDY1N_CheckedChanged(object sender, EventArgs e)
    {
        // Clearing the name matters because Save collects all fifteen name boxes for its duplicate
        // check, whether or not the slot is enabled, and builds each slot's log remark from the
        // box text. The same holds for the other fourteen off handlers below.
        txtTypeName1.Enabled = false;
        txtTypeName1.Text = "";
    }

    protected void rdoItemTypeZDY2Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName2.Enabled = true;
    }

    protected void rdoItemTypeZDY2N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName2.Enabled = false;
        txtTypeName2.Text = "";
    }

    protected void rdoItemTypeZDY3Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName3.Enabled = true;
    }

    protected void rdoItemTypeZDY3N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName3.Enabled = false;
        txtTypeName3.Text = "";
    }

    protected void rdoItemTypeZDY4Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName4.Enabled = true;
    }

    protected void rdoItemTypeZDY4N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName4.Enabled = false;
        txtTypeName4.Text = "";
    }

    protected void rdoItemTypeZDY5Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName5.Enabled = true;
    }

    protected void rdoItemTypeZDY5N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName5.Enabled = false;
        txtTypeName5.Text = "";
    }

    protected void rdoItemTypeZDY6Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName6.Enabled = true;
    }

    protected void rdoItemTypeZDY6N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName6.Enabled = false;
        txtTypeName6.Text = "";
    }

    protected void rdoItemTypeZDY7Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName7.Enabled = true;
    }

    protected void rdoItemTypeZDY7N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName7.Enabled = false;
        txtTypeName7.Text = "";
    }

    protected void rdoItemTypeZDY8Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName8.Enabled = true;
    }

    protected void rdoItemTypeZDY8N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName8.Enabled = false;
        txtTypeName8.Text = "";
    }

    protected void rdoItemTypeZDY9Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName9.Enabled = true;
    }

    protected void rdoItemTypeZDY9N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName9.Enabled = false;
        txtTypeName9.Text = "";
    }
    protected void rdoItemTypeZDY10Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName10.Enabled = true;
    }

    protected void rdoItemTypeZDY10N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName10.Enabled = false;
        txtTypeName10.Text = "";
    }
    protected void rdoItemTypeZDY11Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName11.Enabled = true;
    }

    protected void rdoItemTypeZDY11N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName11.Enabled = false;
        txtTypeName11.Text = "";
    }
    protected void rdoItemTypeZDY12Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName12.Enabled = true;
    }

    protected void rdoItemTypeZDY12N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName12.Enabled = false;
        txtTypeName12.Text = "";
    }
    protected void rdoItemTypeZDY13Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName13.Enabled = true;
    }

    protected void rdoItemTypeZDY13N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName13.Enabled = false;
        txtTypeName13.Text = "";
    }
    protected void rdoItemTypeZDY14Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName14.Enabled = true;
    }

    protected void rdoItemTypeZDY14N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName14.Enabled = false;
        txtTypeName14.Text = "";
    }
    protected void rdoItemTypeZDY15Y_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName15.Enabled = true;
    }

    protected void rdoItemTypeZDY15N_CheckedChanged(object sender, EventArgs e)
    {
        txtTypeName15.Enabled = false;
        txtTypeName15.Text = "";
    }

    //储存
    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }
    //默认
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    //会员价
    protected void ddlVipPriceNumSelected_Changed(object sender, EventArgs e)
    {
        // An empty value leaves the VIP price checkboxes as they are. Otherwise SetVipPriceNum
        // enables the first N boxes and clears and disables the rest, so boxes cleared this way
        // are written as '0' by the next Save.
        var selectedVal = ddlVipPriceNum.SelectedValue.Trim();
        if (selectedVal != "")
        {
            SetVipPriceNum(selectedVal);
        }
    }

    //批发价
    protected void ddlWsPriceNumSelected_Changed(object sender, EventArgs e)
    {
        // Same as the VIP list, but for the eight numbered wholesale price checkboxes through
        // SetWsPriceNum.
        var selectedVal = ddlWsPriceNum.SelectedValue.Trim();
        if (selectedVal != "")
        {
            SetWsPriceNum(selectedVal);
        }
    }

    /// <summary>
    /// 显示自动生成生成配置项
    /// </summary>
    public void ShowEnable()
    {
        // Called from the on-radio handler, from Show after a stored rule is loaded, and from Save
        // before validation. All three therefore end with the same enabled state for the
        // item-number block.
        txtItemNoNum.Enabled = true;//款号位数
        txtNoNum.Enabled = true;//顺序号步长
        ddlItemNoPreType.Enabled = true;
        txtPreNums1.Enabled = true;//编码前缀
        txtVenderNo.Enabled = true;//供应商编码
        // 如果是固定值
        if (ddlItemNoPreType.SelectedValue == "0")
        {
            // Value "0" is the fixed prefix, so only txtPreNums2 stays editable. Any other value
            // leaves txtPreNums1 editable instead, matching ddlItemNoPreType_SelectedIndexChanged.
            txtPreNums1.Enabled = false;
            txtPreNums2.Enabled = true;
        }
        else
        {
            txtPreNums2.Enabled = false;
            txtPreNums1.Enabled = true;
        }
        //顺序号
        txtOrder1.Enabled = true;//年份编码生成顺序
        txtOrder2.Enabled = true;//季节编码生成顺序
        txtOrder3.Enabled = true;//年龄组编码生成顺序
        txtOrder4.Enabled = true;//价格特征编码生成顺序
        txtOrder5.Enabled = true;//品牌编码生成顺序
        txtOrder6.Enabled = true;//生产日期编码生成顺序
        txtOrder7.Enabled = true;//分类规则组合
        txtOrder8.Enabled = true;//供应商编码生成顺序

        //追加编码
        txtYearNo.Enabled = true;//年份
        txtSeasonNo.Enabled = true;//季节
        txtAgeGroup.Enabled = true;//年龄组
        txtPriceFeature.Enabled = true;//价格特征
        txtItemBrand.Enabled = true;//品牌
        chkItemBulidDate.Enabled = true;//追加生产日期
    }

    /// <summary>
    /// 显示自编码配置项
    /// </summary>
    public void ShowEnable1()
    {
        // Index 3 keeps txtSubNo and txtSubNum as they are, the same rule that
        // ddlPris_SelectedIndexChanged and ckGetItemNo_CheckedChanged apply for that mode.
        if (ddlPris.SelectedIndex != 3)//入库单定制自编码
        {
            txtSubNo.Enabled = true;//自编码位数
            txtSubNum.Enabled = true;//顺序号
        }
        ddlPris.Enabled = true;//自编码生成方式
        txtPreNum1.Enabled = true;//自编码前缀
        ckGetItemNo.Enabled = true;
        // Value "0" enables the fixed text box, while "2" and "3" enable their own box and disable
        // the first two. Any other value, "1" included, leaves txtPreNum1 editable. Boxes a branch
        // does not mention keep their current state.
        if (ddlPris.SelectedValue == "0")
        {
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = true;
        }
        else if (ddlPris.SelectedValue == "2")
        {
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
            txtPreNum3.Enabled = true;
            txtPreNum4.Enabled = false;
        }
        else if (ddlPris.SelectedValue == "3")
        {
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
            txtPreNum3.Enabled = false;
            txtPreNum4.Enabled = true;
        }
        else
        {
            txtPreNum2.Enabled = false;
            txtPreNum1.Enabled = true;
        }
    }
    /// <summary>
    /// 隐藏自动生成生成配置项
    /// </summary>
    public void ShowUnEnable()
    {
        // Disables every item-number input without clearing its text. SetDefault calls this before
        // Show, which re-enables the block only if the stored rule is on.
        txtItemNoNum.Enabled = false;//款号位数
        txtNoNum.Enabled = false;//顺序号步长
        ddlItemNoPreType.Enabled = false;//商手动标记样规则
        txtPreNums1.Enabled = false;//编码前缀
        txtPreNums2.Enabled = false;//固定值
        txtVenderNo.Enabled = false;//供应商编码
        txtOrder1.Enabled = false;//年份编码生成顺序
        txtOrder2.Enabled = false;//季节编码生成顺序
        txtOrder3.Enabled = false;//年龄组编码生成顺序
        txtOrder4.Enabled = false;//价格特征编码生成顺序
        txtOrder5.Enabled = false;//品牌编码生成顺序
        txtOrder6.Enabled = false;//生产日期编码生成顺序
        txtOrder7.Enabled = false;//分类规则组合
        txtOrder8.Enabled = false;//供应商编码生成顺序

        txtYearNo.Enabled = false;//年份
        txtSeasonNo.Enabled = false;//季节
        txtAgeGroup.Enabled = false;//年龄组
        txtPriceFeature.Enabled = false;//价格特征
        txtItemBrand.Enabled = false;//品牌
        chkItemBulidDate.Enabled = false;//追加生产日期
    }
    /// <summary>
    /// 隐藏自编码配置项
    /// </summary>
    public void ShowUnEnable1()
    {
        // Also unchecks ckGetItemNo, so it cannot stay checked while the own-code block is off.
        // SetDefault calls this before Show reloads the stored rule.
        txtSubNo.Enabled = false;//自编码位数
        txtSubNum.Enabled = false;//顺序号
        ddlPris.Enabled = false;//自编码生成方式
        txtPreNum1.Enabled = false;//自编码前缀
        txtPreNum2.Enabled = false;//自编码固定编码
        txtPreNum3.Enabled = false;//供应商编码前缀
        txtPreNum4.Enabled = false;//入库单生成前缀
        ckGetItemNo.Enabled = false;
        ckGetItemNo.Checked = false;
    }
    /// <summary>
    /// 保存屏蔽js
    /// </summary>
    public void SaveCheck()
    {
        // Attaches onblur handlers that call the client function checkObject with the argument
        // shown. This runs only from the first-request branch of Page_Load.
        txtItemNoNum.Attributes.Add("onblur", "checkObject(this,2)");
        // The step box also rejects zero or negative input in the browser. Typing 0 or -3 alerts,
        // resets the box to 1 and refocuses it, because the step must be greater than zero.
        txtNoNum.Attributes.Add("onblur", "checkObject(this,2);if(this.value*1<=0){alert('顺序号步长必须大于零');this.value='1';this.focus();}");
        txtPreNums1.Attributes.Add("onblur", "checkObject(this,2)");
        txtSubNo.Attributes.Add("onblur", "checkObject(this,2)");
        // txtSubNum gets the same greater-than-zero guard as txtNoNum, since it is the own-code
        // step.
        txtSubNum.Attributes.Add("onblur", "checkObject(this,2);if(this.value*1<=0){alert('顺序号步长必须大于零');this.value='1';this.focus();}");
        txtPreNum1.Attributes.Add("onblur", "checkObject(this,2)");
        // txtPreNum4 passes 14 to checkObject rather than 2; the argument is kept exactly as
        // written.
        txtPreNum4.Attributes.Add("onblur", "checkObject(this,14)");
    }


    //储存操作
    public void Save()
    {
        // The whole save runs in one try block. An exception shows the failure message with the
        // exception text, and keys written before the throw are not undone here.
        try
        {
            #region 设置启用记录日志

            // These five values are shared by every GetOperLog call below; only remark and
            // description change for each logged setting.
            string type = "商品设置";
            string remark = "";
            string operCode = "U";
            string description = "";
            string tableName = "t_rm_vip_reference";

            // Each yes/no setting follows one pattern: the N radio writes "0", the Y radio writes
            // "1", and if neither is checked nothing is written. The log description depends only
            // on the N radio, so with neither radio checked the log still records the enabled
            // wording.
            if (rdoItemNameN.Checked)
            {
                PubClass.SetSystemValue("bd_repeat_itemname", "0");
            }
            else if (rdoItemNameY.Checked)
            {
                PubClass.SetSystemValue("bd_repeat_itemname", "1");
            }
            remark = "设置 -- 商品名称不能重复";
            description = rdoItemNameN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            // This key and bi_auto_name_set, newprod_tiem and item_name_valid below are written
            // without a log entry.
            if (rdoShowYearSeasonN.Checked)
            {
                PubClass.SetSystemValue("bi_year_seaon_jalvonor", "0");
            }
            else if (rdoShowYearSeasonY.Checked)
            {
                PubClass.SetSystemValue("bi_year_seaon_jalvonor", "1");
            }
            if (rdoStockSupplierN.Checked)
            {
                PubClass.SetSystemValue("bi_stock_sup_set", "0");
            }
            else if (rdoStockSupplierY.Checked)
            {
                PubClass.SetSystemValue("bi_stock_sup_set", "1");
            }
            remark = "设置 -- 不允许转换不同经营方式的供应商";
            description = rdoStockSupplierN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            if (rdoOneOwnCodingN.Checked)
            {
                PubClass.SetSystemValue("bi_code_repeatabili", "0");
            }
            else if (rdoOneOwnCodingY.Checked)
            {
                PubClass.SetSystemValue("bi_code_repeatabili", "1");
            }
            remark = "设置 -- 商品自编码允许重复";
            description = rdoOneOwnCodingN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            if (rdoItemsubNoN.Checked)
            {
                PubClass.SetSystemValue("bi_sub_have_set", "0");
            }
            else if (rdoItemsubNoY.Checked)
            {
                PubClass.SetSystemValue("bi_sub_have_set", "1");
            }
            remark = "设置 -- 自编码允许为空";
            description = rdoItemsubNoN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            if (rdoSalePriceN.Checked)
            {
                PubClass.SetSystemValue("bi_inprc_saleprc", "0");
            }
            else if (rdoSalePriceY.Checked)
            {
                PubClass.SetSystemValue("bi_inprc_saleprc", "1");
            }
            remark = "设置 -- 当前零售价必须大于或等于进价";
            description = rdoSalePriceN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            if (rdoItmePluN.Checked)
            {
                PubClass.SetSystemValue("verify_plu", "0");
            }
            else if (rdoItmePluY.Checked)
            {
                PubClass.SetSystemValue("verify_plu", "1");
            }
            remark = "设置 -- 校验商品的PLU编码";
            description = rdoItmePluN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            if (rdoStoeDisN.Checked)
            {
                PubClass.SetSystemValue("place_maintenance", "0");
            }
            else if (rdoStoeDisY.Checked)
            {
                PubClass.SetSystemValue("place_maintenance", "1");
            }
            remark = "设置 -- 商品存量指标管理方式";
            description = rdoStoeDisN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);


            if (rdoNamesN.Checked)
            {
                PubClass.SetSystemValue("bi_auto_name_set", "0");
            }
            else if (rdoNamesY.Checked)
            {
                PubClass.SetSystemValue("bi_auto_name_set", "1");
            }
          
            
            if (rdoNewProdTiemN.Checked)
            {
                PubClass.SetSystemValue("newprod_tiem", "0");
            }
            else if (rdoNewProdTiemY.Checked)
            {
                PubClass.SetSystemValue("newprod_tiem", "1");
            }

            if (rdoItemNameValidN.Checked)
            {
                PubClass.SetSystemValue("item_name_valid", "0");
            }
            else if (rdoItemNameValidY.Checked)
            {
                PubClass.SetSystemValue("item_name_valid", "1");
            }

            List<string> requiredOption = new List<string>();
            // Collects the checked required fields as a slash-joined list, for example
            // "year_no/age_id". With nothing checked an empty string is stored, and Show then
            // leaves the checkboxes as they are.
            if (chkReqYearNo.Checked)
            {
                requiredOption.Add("year_no");
            }
            if (chkReqSeasonNo.Checked)
            {
                requiredOption.Add("season_no");
            }
            if (chkReqFabricNo.Checked)
            {
                requiredOption.Add("fabric_no");
            }
            if (chkReqLiningNo.Checked)
            {
                requiredOption.Add("lining_no");
            }
            if (chkReqPriceProperty.Checked)
            {
                requiredOption.Add("price_property");
            }
            if (chkReqAgeId.Checked)
            {
                requiredOption.Add("age_id");
            }
            PubClass.SetSystemValue("item_required_option", string.Join("/", requiredOption));

            // This key is written as "1" on every save, whatever the controls show.
            PubClass.SetSystemValue("bi_change_price", "1");

            if (rdoAllPrcChangeN.Checked)
            {
                PubClass.SetSystemValue("chang_price_hq", "0");
            }
            else if (rdoAllPrcChangeY.Checked)
            {
                PubClass.SetSystemValue("chang_price_hq", "1");
            }
            remark = "设置 -- 总部集中调价";
            description = rdoAllPrcChangeN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            if (rdoPrcChangeItemN.Checked)
            {
                PubClass.SetSystemValue("item_price_Info", "0");
            }
            else if (rdoPrcChangeItemY.Checked)
            {
                PubClass.SetSystemValue("item_price_Info", "1");
            }
            remark = "设置 -- 商品档案调价";
            description = rdoPrcChangeItemN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            // The trimmed dropdown value is stored unchanged. Show sets it back as SelectedValue
            // and passes it to SetVipPriceNum, which decides how many VIP boxes stay usable.
            var vipPriceNum = ddlVipPriceNum.SelectedValue.Trim();
            PubClass.SetSystemValue("vip_price_num", vipPriceNum);
            remark = "设置 -- 系统启用会员价数量";
            description = vipPriceNum;

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            // Stored the same way as the VIP count; Show feeds it to SetWsPriceNum for the eight
            // wholesale boxes.
            var wsPriceNum = ddlWsPriceNum.SelectedValue.Trim();
            PubClass.SetSystemValue("ws_price_num", wsPriceNum);
            remark = "设置 -- 系统启用批发价数量";
            description = wsPriceNum;

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            // Builds a 17-character flag string with one '0' or '1' per checkbox in a fixed order:
            // ckInprice, ckWhPrice, ckOutPrice, ckExchagePrice and ckVipPrice, then ckWhPrice1 to
            // ckWhPrice8, then ckVipPrice2 to ckVipPrice5. Show reads positions 0 to 16 back in
            // the same order, so adding or moving a box means changing both places.
            StringBuilder pxStrings = new StringBuilder();
            pxStrings.Append(ckInprice.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice.Checked ? "1" : "0");
            pxStrings.Append(ckOutPrice.Checked ? "1" : "0");
            pxStrings.Append(ckExchagePrice.Checked ? "1" : "0");
            pxStrings.Append(ckVipPrice.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice1.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice2.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice3.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice4.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice5.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice6.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice7.Checked ? "1" : "0");
            pxStrings.Append(ckWhPrice8.Checked ? "1" : "0");
            pxStrings.Append(ckVipPrice2.Checked ? "1" : "0");
            pxStrings.Append(ckVipPrice3.Checked ? "1" : "0");
            pxStrings.Append(ckVipPrice4.Checked ? "1" : "0");
            pxStrings.Append(ckVipPrice5.Checked ? "1" : "0");
            PubClass.SetSystemValue("bd_px_usestring", pxStrings.ToString());

            if (rdoItemTypeEndN.Checked)
            {
                PubClass.SetSystemValue("item_cls_end", "0");
            }
            else if (rdoItemTypeEndY.Checked)
            {
                PubClass.SetSystemValue("item_cls_end", "1");
            }
            remark = "设置 -- 商品类别必须选择末级类别";
            description = rdoItemTypeEndN.Checked ? "不启用" : "启用";

            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            // Stored as the dropdown value. Show turns it back into a SelectedIndex with int.Parse
            // minus one, so a stored "3" selects index 2.
            var clsLevel = ddlItemType.SelectedValue.Trim();
            PubClass.SetSystemValue("item_cls_level", clsLevel);
            remark = "设置 -- 商品分类";
            description = "设置商品分类为" + clsLevel + "级类别";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            #region 属性自定义配置

            // Each slot becomes "0" when off, or "1/" followed by the trimmed name when on, for
            // example "1/A". The first failing slot alerts and returns, so no attribute key is
            // written and nothing after this section runs, while the settings above are already
            // written.
            string p1 = string.Empty, p2 = string.Empty, p3 = string.Empty,
                   p4 = string.Empty, p5 = string.Empty, p6 = string.Empty;

            // Snapshot of all fifteen trimmed names, disabled slots included, taken before any
            // slot is checked; index k holds the name from box k + 1.
            var txtPros = new[]
            {
                txtTypeName1.Text.Trim(), txtTypeName2.Text.Trim(), txtTypeName3.Text.Trim(),
                txtTypeName4.Text.Trim(), txtTypeName5.Text.Trim(), txtTypeName6.Text.Trim(),
                txtTypeName7.Text.Trim(), txtTypeName8.Text.Trim(), txtTypeName9.Text.Trim(),
                txtTypeName10.Text.Trim(), txtTypeName11.Text.Trim(), txtTypeName12.Text.Trim(),
                txtTypeName13.Text.Trim(), txtTypeName14.Text.Trim(), txtTypeName15.Text.Trim()
            };

            string txtPro;
            if (rdoItemTypeZDY1Y.Checked)
            {
                if (txtTypeName1.Text.Trim() != "")
                {
                    txtPro = txtTypeName1.Text.Trim();
                    p1 += "1";
                    p1 += "/";
                    p1 += txtPro;
                    // Setting this slot's own index to null before Contains keeps the search from
                    // matching itself. Cleared entries stay null, so each slot is compared with
                    // the later slots and with any earlier slot that is off. Example: with "A" in
                    // enabled slots 2 and 5, slot 2 clears index 1, finds "A" at index 4 and stops
                    // the save.
                    Array.Clear(txtPros, 0, 1);
                    if (txtPros.Contains(txtPro))
                    {
                        Alert("自定义属性名称【" + txtPro + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName1.Focus();
                    return;
                }
            }
            else p1 = "0";
            string txtPro2;
            if (rdoItemTypeZDY2Y.Checked)
            {
                if (txtTypeName2.Text.Trim() != "")
                {
                    txtPro2 = txtTypeName2.Text.Trim();
                    p2 += "1";
                    p2 += "/";
                    p2 += txtPro2;
                    Array.Clear(txtPros, 1, 1);
                    if (txtPros.Contains(txtPro2))
                    {
                        Alert("自定义属性名称【" + txtPro2 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName2.Focus();
                    return;
                }
            }
            else p2 = "0";
            string txtPro3;
            if (rdoItemTypeZDY3Y.Checked)
            {
                if (txtTypeName3.Text.Trim() != "")
                {
                    txtPro3 = txtTypeName3.Text.Trim();
                    p3 += "1";
                    p3 += "/";
                    p3 += txtPro3;
                    Array.Clear(txtPros, 2, 1);
                    if (txtPros.Contains(txtPro3))
                    {
                        Alert("自定义属性名称【" + txtPro3 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName3.Focus();
                    return;
                }
            }
            else p3 = "0";
            string txtPro4;
            if (rdoItemTypeZDY4Y.Checked)
            {
                if (txtTypeName4.Text.Trim() != "")
                {
                    txtPro4 = txtTypeName4.Text.Trim();
                    p4 += "1";
                    p4 += "/";
                    p4 += txtPro4;
                    Array.Clear(txtPros, 3, 1);
                    if (txtPros.Contains(txtPro4))
                    {
                        Alert("自定义属性名称【" + txtPro4 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName4.Focus();
                    return;
                }
            }
            else p4 = "0";
            string txtPro5;
            if (rdoItemTypeZDY5Y.Checked)
            {
                if (txtTypeName5.Text.Trim() != "")
                {
                    txtPro5 = txtTypeName5.Text.Trim();
                    p5 += "1";
                    p5 += "/";
                    p5 += txtPro5;
                    Array.Clear(txtPros, 4, 1);
                    if (txtPros.Contains(txtPro5))
                    {
                        Alert("自定义属性名称【" + txtPro5 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName5.Focus();
                    return;
                }
            }
            else p5 = "0";
            string txtPro6;
            if (rdoItemTypeZDY6Y.Checked)
            {
                if (txtTypeName6.Text.Trim() != "")
                {
                    txtPro6 = txtTypeName6.Text.Trim();
                    p6 += "1";
                    p6 += "/";
                    p6 += txtPro6;
                    Array.Clear(txtPros, 5, 1);
                    if (txtPros.Contains(txtPro6))
                    {
                        Alert("自定义属性名称【" + txtPro6 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName6.Focus();
                    return;
                }
            }
            else p6 = "0";

            #region 自定义属性
            string p7 = string.Empty, p8 = string.Empty, p9 = string.Empty;
            string p10 = string.Empty, p11 = string.Empty, p12 = string.Empty;
            string p13 = string.Empty, p14 = string.Empty, p15 = string.Empty;
            string txtPro7;
            // Slots 7 to 15 repeat the empty-name and duplicate checks and the "0" or "1/name"
            // encoding of slots 1 to 6, clearing indices 6 to 14 of txtPros.
            if (rdoItemTypeZDY7Y.Checked)
            {
                if (txtTypeName7.Text.Trim() != "")
                {
                    txtPro7 = txtTypeName7.Text.Trim();
                    p7 += "1";
                    p7 += "/";
                    p7 += txtPro7;
                    Array.Clear(txtPros, 6, 1);
                    if (txtPros.Contains(txtPro7))
                    {
                        Alert("自定义属性名称【" + txtPro7 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName7.Focus();
                    return;
                }
            }
            else p7 = "0";
            string txtPro8;
            if (rdoItemTypeZDY8Y.Checked)
            {
                if (txtTypeName8.Text.Trim() != "")
                {
                    txtPro8 = txtTypeName8.Text.Trim();
                    p8 += "1";
                    p8 += "/";
                    p8 += txtPro8;
                    Array.Clear(txtPros, 7, 1);
                    if (txtPros.Contains(txtPro8))
                    {
                        Alert("自定义属性名称【" + txtPro8 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }

                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName8.Focus();
                    return;
                }
            }
            else p8 = "0";
            string txtPro9;
            if (rdoItemTypeZDY9Y.Checked)
            {
                if (txtTypeName9.Text.Trim() != "")
                {
                    txtPro9 = txtTypeName9.Text.Trim();
                    p9 += "1";
                    p9 += "/";
                    p9 += txtPro9;
                    Array.Clear(txtPros, 8, 1);
                    if (txtPros.Contains(txtPro9))
                    {
                        Alert("自定义属性名称【" + txtPro9 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName9.Focus();
                    return;
                }
            }
            else p9 = "0";
            string txtPro10;
            if (rdoItemTypeZDY10Y.Checked)
            {
                if (txtTypeName10.Text.Trim() != "")
                {
                    txtPro10 = txtTypeName10.Text.Trim();
                    p10 += "1";
                    p10 += "/";
                    p10 += txtPro10;
                    Array.Clear(txtPros, 9, 1);
                    if (txtPros.Contains(txtPro10))
                    {
                        Alert("自定义属性名称【" + txtPro10 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName10.Focus();
                    return;
                }
            }
            else p10 = "0";
            string txtPro11;
            if (rdoItemTypeZDY11Y.Checked)
            {
                if (txtTypeName11.Text.Trim() != "")
                {
                    txtPro11 = txtTypeName11.Text.Trim();
                    p11 += "1";
                    p11 += "/";
                    p11 += txtPro11;
                    Array.Clear(txtPros, 10, 1);
                    if (txtPros.Contains(txtPro11))
                    {
                        Alert("自定义属性名称【" + txtPro11 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName11.Focus();
                    return;
                }
            }
            else p11 = "0";
            string txtPro12;
            if (rdoItemTypeZDY12Y.Checked)
            {
                if (txtTypeName12.Text.Trim() != "")
                {
                    txtPro12 = txtTypeName12.Text.Trim();
                    p12 += "1";
                    p12 += "/";
                    p12 += txtPro12;
                    Array.Clear(txtPros, 11, 1);
                    if (txtPros.Contains(txtPro12))
                    {
                        Alert("自定义属性名称【" + txtPro12 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName12.Focus();
                    return;
                }
            }
            else p12 = "0";
            string txtPro13;
            if (rdoItemTypeZDY13Y.Checked)
            {
                if (txtTypeName13.Text.Trim() != "")
                {
                    txtPro13 = txtTypeName13.Text.Trim();
                    p13 += "1";
                    p13 += "/";
                    p13 += txtPro13;
                    Array.Clear(txtPros, 12, 1);
                    if (txtPros.Contains(txtPro13))
                    {
                        Alert("自定义属性名称【" + txtPro13 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName13.Focus();
                    return;
                }
            }
            else p13 = "0";
            string txtPro14;
            if (rdoItemTypeZDY14Y.Checked)
            {
                if (txtTypeName14.Text.Trim() != "")
                {
                    txtPro14 = txtTypeName14.Text.Trim();
                    p14 += "1";
                    p14 += "/";
                    p14 += txtPro14;
                    Array.Clear(txtPros, 13, 1);
                    if (txtPros.Contains(txtPro14))
                    {
                        Alert("自定义属性名称【" + txtPro14 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName14.Focus();
                    return;
                }
            }
            else p14 = "0";
            string txtPro15;
            if (rdoItemTypeZDY15Y.Checked)
            {
                if (txtTypeName15.Text.Trim() != "")
                {
                    txtPro15 = txtTypeName15.Text.Trim();
                    p15 += "1";
                    p15 += "/";
                    p15 += txtPro15;
                    Array.Clear(txtPros, 14, 1);
                    if (txtPros.Contains(txtPro15))
                    {
                        Alert("自定义属性名称【" + txtPro15 + "】已重用，请更换其它属性名称！", this.Page);
                        txtTypeName1.Focus();
                        return;
                    }
                }
                else
                {
                    Alert("自定义属性启用后，名称不可为空！", this.Page);
                    txtTypeName15.Focus();
                    return;
                }
            }
            else p15 = "0";
            #endregion


            // Slots 10 to 15 are stored under keys ending in M, F, G, H, N and J, in that order.
            // Show reads the same keys back into slots 10 to 15, so the letter for each slot must
            // stay the same on both sides.
            PubClass.SetSystemValue("item_pro_code1", p1);
            PubClass.SetSystemValue("item_pro_code2", p2);
            PubClass.SetSystemValue("item_pro_code3", p3);
            PubClass.SetSystemValue("item_pro_code4", p4);
            PubClass.SetSystemValue("item_pro_code5", p5);
            PubClass.SetSystemValue("item_pro_code6", p6);
            PubClass.SetSystemValue("item_pro_code7", p7);
            PubClass.SetSystemValue("item_pro_code8", p8);
            PubClass.SetSystemValue("item_pro_code9", p9);
            PubClass.SetSystemValue("item_pro_codeM", p10);
            PubClass.SetSystemValue("item_pro_codeF", p11);
            PubClass.SetSystemValue("item_pro_codeG", p12);
            PubClass.SetSystemValue("item_pro_codeH", p13);
            PubClass.SetSystemValue("item_pro_codeN", p14);
            PubClass.SetSystemValue("item_pro_codeJ", p15);
            // A log entry is written for every slot, enabled or not. The remark uses the raw,
            // untrimmed box text, and the description depends on the N radio. Slots 7 to 15 are
            // logged before slots 1 to 6.
            remark = "设置 -- 属性7" + (string.IsNullOrEmpty(txtTypeName7.Text) ? "" : ",值为：" + txtTypeName7.Text);
            description = rdoItemTypeZDY7N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性8" + (string.IsNullOrEmpty(txtTypeName8.Text) ? "" : ",值为：" + txtTypeName8.Text);
            description = rdoItemTypeZDY8N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性9" + (string.IsNullOrEmpty(txtTypeName9.Text) ? "" : ",值为：" + txtTypeName9.Text);
            description = rdoItemTypeZDY9N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性10" + (string.IsNullOrEmpty(txtTypeName10.Text) ? "" : ",值为：" + txtTypeName10.Text);
            description = rdoItemTypeZDY10N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性11" + (string.IsNullOrEmpty(txtTypeName11.Text) ? "" : ",值为：" + txtTypeName11.Text);
            description = rdoItemTypeZDY11N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性12" + (string.IsNullOrEmpty(txtTypeName12.Text) ? "" : ",值为：" + txtTypeName12.Text);
            description = rdoItemTypeZDY12N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性13" + (string.IsNullOrEmpty(txtTypeName13.Text) ? "" : ",值为：" + txtTypeName13.Text);
            description = rdoItemTypeZDY13N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性14" + (string.IsNullOrEmpty(txtTypeName14.Text) ? "" : ",值为：" + txtTypeName14.Text);
            description = rdoItemTypeZDY14N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性15" + (string.IsNullOrEmpty(txtTypeName15.Text) ? "" : ",值为：" + txtTypeName15.Text);
            description = rdoItemTypeZDY15N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            remark = "设置 -- 属性1" + (string.IsNullOrEmpty(txtTypeName1.Text) ? "" : ",值为：" + txtTypeName1.Text);
            description = rdoItemTypeZDY1N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性2" + (string.IsNullOrEmpty(txtTypeName2.Text) ? "" : ",值为：" + txtTypeName2.Text);
            description = rdoItemTypeZDY2N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性3" + (string.IsNullOrEmpty(txtTypeName3.Text) ? "" : ",值为：" + txtTypeName3.Text);
            description = rdoItemTypeZDY3N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性4" + (string.IsNullOrEmpty(txtTypeName4.Text) ? "" : ",值为：" + txtTypeName4.Text);
            description = rdoItemTypeZDY4N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性5" + (string.IsNullOrEmpty(txtTypeName5.Text) ? "" : ",值为：" + txtTypeName5.Text);
            description = rdoItemTypeZDY5N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);
            remark = "设置 -- 属性6" + (string.IsNullOrEmpty(txtTypeName6.Text) ? "" : ",值为：" + txtTypeName6.Text);
            description = rdoItemTypeZDY6N.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(type, remark, operCode, description, tableName);

            #endregion

            #endregion

            // PubClass.UpdateSql runs once, at this point. The item-number, own-code, copy-size
            // and default size and colour keys are written after it.
            PubClass.UpdateSql();

            // Starts as "0", the value Show treats as off for bi_auto_itemno_set.
            string ItemNoType = "0";

            //商品编码
            if (rdoAutoItemNOY.Checked)
            {
                // Re-enables the item-number inputs before validating, so they are editable again
                // when a check below returns early.
                ShowEnable();
                if (txtItemNoNum.Text.Trim() == "")
                {
                    Alert("款号位数不能为空！", this.Page);
                    txtItemNoNum.Focus();
                    return;
                }
                if (txtNoNum.Text.Trim() == "")
                {
                    Alert("顺序号步长不能为空！", this.Page);
                    txtNoNum.Focus();
                    return;
                }
                // Step and total length are parsed with SIString.TryInt, with 0 as the second
                // argument. The total must lie between 0 and 40, and later it must also exceed the
                // combined prefix length.
                int ItemOrder = SIString.TryInt(txtNoNum.Text.Trim(), 0);
                int ItemNoLength = SIString.TryInt(txtItemNoNum.Text.Trim(), 0);
                if (ItemNoLength < 0 || ItemNoLength > 40)
                {
                    Alert("款号位数不能大于40！", this.Page);
                    txtItemNoNum.Focus();
                    return;
                }
                // Index 1 is the computed-prefix rule, in which txtPreNums1 and the segment boxes
                // are lengths that get summed. Example: prefix 3 and vendor 2 give bytePrexLength
                // 5; year 2 and season 1 raise it to 8, and the date box adds 8 for 16. That
                // passes the 20 limit, and with total 20 and step 1 the rule becomes
                // "cls/3/15/1/20" before the vendor field is appended.
                if (ddlItemNoPreType.SelectedIndex == 1)//编码必须
                {
                    divbm1.Visible = true;
                    divbm2.Visible = false;
                    var vcVenLength = SIString.TryInt(txtVenderNo.Text.Trim(), 0);
                    var bytePrexLength = SIString.TryInt(txtPreNums1.Text.Trim(), 0) + vcVenLength;
                    var byteDefLength = bytePrexLength + SIString.TryInt(txtYearNo.Text) + SIString.TryInt(txtSeasonNo.Text) + SIString.TryInt(txtAgeGroup.Text) + SIString.TryInt(txtPriceFeature.Text) + SIString.TryInt(txtItemBrand.Text);
                    if (chkItemBulidDate.Checked)
                    {
                        byteDefLength = byteDefLength + 8;
                    }

                    // The 20 limit covers the prefix, the vendor length, every appended segment
                    // and the fixed 8 for the date flag.
                    if (byteDefLength > 20)
                    {
                        Alert("编码前缀长度不能超过20位！", this.Page);
                        return;
                    }
                    // The total must be strictly greater than the combined length, so a combined
                    // 16 needs a total of at least 17.
                    if (ItemNoLength <= byteDefLength)
                    {
                        Alert(string.Format("编码组合长度{0}不能大于等于总长度{1}！", byteDefLength, ItemNoLength), this.Page);
                        txtPreNums1.Focus();
                        return;
                    }
                    ItemNoType = "cls/";
                    ItemNoType = ItemNoType + txtPreNums1.Text.Trim() + "/";
                    // ItemPreLength becomes field 2 of the stored rule. Show does not read that
                    // field; it restores txtNoNum from field 3 and txtItemNoNum from field 4.
                    int ItemPreLength = ItemNoLength - bytePrexLength;

                    ItemNoType = ItemNoType + ItemPreLength + "/" + ItemOrder + "/" + ItemNoLength;
                }
                else if (ddlItemNoPreType.SelectedIndex == 0)
                {
                    // Index 0 is the fixed-prefix rule. The prefix counts by its trimmed text
                    // length, so "AB" plus vendor 2 gives 4. The stored prefix has all spaces
                    // removed, and a slash inside it would shift every later field when Show
                    // splits the rule.
                    divbm2.Visible = true;
                    divbm1.Visible = false;
                    var vcVenLength = SIString.TryInt(txtVenderNo.Text.Trim(), 0);
                    var bytePrexLength = txtPreNums2.Text.Trim().Length + vcVenLength;
                    var byteDefLength = bytePrexLength + SIString.TryInt(txtYearNo.Text) + SIString.TryInt(txtSeasonNo.Text) + SIString.TryInt(txtAgeGroup.Text) + SIString.TryInt(txtPriceFeature.Text) + SIString.TryInt(txtItemBrand.Text);
                    if (chkItemBulidDate.Checked)
                    {
                        byteDefLength = byteDefLength + 8;
                    }
                    if (byteDefLength > 20)
                    {
                        Alert("编码前缀长度不能超过20位！", this.Page);
                        return;
                    }
                    if (ItemNoLength <= byteDefLength)
                    {
                        Alert(string.Format("编码组合长度{0}不能大于等于总长度{1}！", byteDefLength, ItemNoLength), this.Page);
                        txtPreNums2.Focus();
                        return;
                    }
                    ItemNoType = "gd/";
                    ItemNoType = ItemNoType + txtPreNums2.Text.Replace(" ", string.Empty) + "/";
                    // This layout has one field fewer than cls, gd/prefix/step/total, so Show
                    // reads the step from index 2 and the total from index 3.
                    ItemNoType = ItemNoType + ItemOrder + "/" + ItemNoLength;


                }
                // The vendor text is appended as the last field, at index 4 for gd and 5 for cls,
                // for example "gd/AB/1/10/2". If the dropdown index is neither 0 nor 1, the value
                // stays "0" with only this suffix added.
                ItemNoType += string.Format("/{0}", txtVenderNo.Text);
                
                PubClass.SetSystemValue("bi_auto_itemno_set", ItemNoType);

                //生成年份季节
                var ItemNoType_ex = string.Format(@"{0}/{1}/{2}/{3}/{4}/{5}", txtYearNo.Text, txtSeasonNo.Text, txtAgeGroup.Text, txtPriceFeature.Text, txtItemBrand.Text, chkItemBulidDate.Checked ? "1" : "0");
                var ItemNoOrder_ex = string.Format(@"{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}", txtOrder1.Text, txtOrder2.Text, txtOrder3.Text, txtOrder4.Text, txtOrder5.Text, txtOrder6.Text, txtOrder7.Text, txtOrder8.Text);
                PubClass.SetSystemValue("bi_auto_itemno_set_ex", ItemNoType_ex + "#" + ItemNoOrder_ex);
            }
            else
            {
                // Only the rule key is reset. bi_auto_itemno_set_ex keeps its last value, and Show
                // ignores it while the rule is "0".
                PubClass.SetSystemValue("bi_auto_itemno_set", "0");
            }

            //自编码
            var subNoType = "0";
            if (rdoSubNoY.Checked)
            {
                ShowEnable();
                // Copying the item number stores "equalno/". Show recognises it by falling past
                // its known prefixes and checking ckGetItemNo again. No length or step is
                // validated in this case.
                if (ckGetItemNo.Checked)
                {
                    subNoType = "equalno/";
                }
                else
                {
                    // Index 3 builds the code only from txtPreNum4, so the empty checks and the 30
                    // limit are skipped for it. A negative length is still rejected in every mode.
                    if (txtSubNo.Text.Trim() == "" && ddlPris.SelectedIndex != 3)//入库单定制自编码
                    {
                        Alert("自编码位数不能为空！", this.Page);
                        txtSubNo.Focus();
                        return;
                    }
                    if (txtSubNum.Text.Trim() == "" && ddlPris.SelectedIndex != 3)//入库单定制自编码
                    {
                        Alert("顺序号步长不能为空！", this.Page);
                        txtSubNum.Focus();
                        return;
                    }
                    // A length of 0 passes this check here, but each prefix-based branch below
                    // then requires the length to exceed the prefix length.
                    int subNoLength = SIString.TryInt(txtSubNo.Text.Trim(), 0);

                    if (subNoLength < 0 || (subNoLength > 30 && ddlPris.SelectedIndex != 3))//入库单定制自编码
                    {
                        Alert("自编码位数不能大于30！", this.Page);
                        txtSubNo.Focus();
                        return;
                    }
                    int subNoOrder = SIString.TryInt(txtSubNum.Text.Trim(), 0);

                    // cls and sup store the same five-field layout: prefix length, step twice,
                    // then total. For example, prefix 2, step 1 and total 8 give "cls/2/1/1/8".
                    // Show restores txtSubNum from field 3 and txtSubNo from field 4.
                    if (ddlPris.SelectedIndex == 1)
                    {
                        subNoType = "cls/";
                        var subPreLength = SIString.TryInt(txtPreNum1.Text.Trim(), 0);
                        if (subNoLength <= subPreLength)
                        {
                            Alert("自编码编码位数不能小于或等于前缀位数！", this.Page);
                            txtPreNum1.Focus();
                            return;
                        }
                        subNoType = subNoType + subPreLength + "/" + subNoOrder + "/" + subNoOrder + "/" + subNoLength;
                    }
                    else if (ddlPris.SelectedIndex == 0)
                    {
                        // The fixed prefix counts by its trimmed length and must be shorter than
                        // the total. For example, "AB" with step 1 and total 8 gives "gd/AB/1/8",
                        // and Show reads the step from index 2 and the total from index 3.
                        subNoType = "gd/";
                        var subPreLength = SIString.TryInt(txtPreNum2.Text.Trim().Length, 0);
                        if (subNoLength <= subPreLength)
                        {
                            Alert("自编码固定编码位数长度不能大于或等于编码位数！", this.Page);
                            txtPreNum2.Focus();
                            return;
                        }
                        subNoType = subNoType + txtPreNum2.Text.Trim() + "/" + subNoOrder + "/" + subNoLength;
                    }
                    else if (ddlPris.SelectedIndex == 2)
                    {
                        subNoType = "sup/";
                        var subPreLength = SIString.TryInt(txtPreNum3.Text.Trim(), 0);
                        if (subNoLength <= subPreLength)
                        {
                            Alert("自编码编码位数不能小于或等于前缀位数！", this.Page);
                            txtPreNum3.Focus();
                            return;
                        }
                        subNoType = subNoType + subPreLength + "/" + subNoOrder + "/" + subNoOrder + "/" + subNoLength;
                    }
                    else if (ddlPris.SelectedIndex == 3)
                    {
                        // Only the txtPreNum4 number is stored, for example "itemno/6"; the length
                        // and step boxes play no part in this rule.
                        subNoType = "itemno/";
                        var subPreLength = SIString.TryInt(txtPreNum4.Text.Trim(), 0);
                        subNoType = subNoType + subPreLength;
                    }
                }
                // If ckGetItemNo is unchecked and the index is none of 0 to 3, subNoType stays "0"
                // and is stored like the off state.
                PubClass.SetSystemValue("bi_auto_subno_set", subNoType);
            }
            else
            {
                PubClass.SetSystemValue("bi_auto_subno_set", "0");
            }
            // The copy-size and default size and colour keys are written after this success
            // message, so they are saved only when every check above passed.
            Alert("保存成功！", this.Page);

            if (rdoCopySizeY.Checked)
            {
                PubClass.SetSystemValue("copysize_set", "1");
            }
            else if (rdoCopySizeN.Checked)
            {
                PubClass.SetSystemValue("copysize_set", "0");
            }

            if (rdoSetDefaultSizeAndColorY.Checked)
            {
                PubClass.SetSystemValue("set_default_size_and_color", "1");
            }
            else if (rdoSetDefaultSizeAndColorN.Checked)
            {
                PubClass.SetSystemValue("set_default_size_and_color", "0");
            }

        }
        catch (Exception err)
        {
            Alert("保存失败！" + "\n" + err.Message, this.Page);
        }
    }
    //默认操作
    public void SetDefault()
    {
        // Writes a fixed set of defaults, disables both code blocks and calls Show, so the
        // controls show the store rather than what was posted. Keys not written here keep their
        // stored values and reappear through Show, for example vip_price_num, ws_price_num,
        // item_required_option, copysize_set, newprod_tiem, item_name_valid and
        // bi_auto_itemno_set_ex.
        try
        {
            //1.1商品
            PubClass.SetSystemValue("bd_repeat_itemname", "0");
            //1.2供应商
            PubClass.SetSystemValue("bd_need_supplier", "1");
            // bd_need_supplier, bi_sup_repeat_set and bi_cust_repeat_set are written here, but
            // this page's Show and Save neither read nor write them.
            PubClass.SetSystemValue("bi_sup_repeat_set", "1");
            PubClass.SetSystemValue("bi_stock_sup_set", "0");
            //1.3客户
            PubClass.SetSystemValue("bi_cust_repeat_set", "1");
            //1.4商品系统设置
            PubClass.SetSystemValue("bi_code_repeatabili", "0");
            PubClass.SetSystemValue("bi_inprc_saleprc", "1");
            PubClass.SetSystemValue("bi_sub_have_set", "0");
            PubClass.SetSystemValue("verify_plu", "0");
            PubClass.SetSystemValue("bi_auto_name_set", "0");
            // These radios are set directly, and Show sets them again from the key just written,
            // with the same result.
            rdoNamesN.Checked = true;
            rdoNamesY.Checked = false;
            PubClass.SetSystemValue("place_maintenance", "0");
            PubClass.SetSystemValue("bi_change_price", "1");
            PubClass.SetSystemValue("chang_price_hq", "1");
            PubClass.SetSystemValue("item_price_Info", "0");
            //调价管理
            var pxStrings = "11101000000000000";
            PubClass.SetSystemValue("bd_px_usestring", pxStrings);
            PubClass.SetSystemValue("item_cls_end", "0");
            PubClass.SetSystemValue("item_cls_level", "3");
            //1.6商品自定义属性
            PubClass.SetSystemValue("item_pro_code1", "0");
            PubClass.SetSystemValue("item_pro_code2", "0");
            PubClass.SetSystemValue("item_pro_code3", "0");
            PubClass.SetSystemValue("item_pro_code4", "0");
            PubClass.SetSystemValue("item_pro_code5", "0");
            PubClass.SetSystemValue("item_pro_code6", "0");
            PubClass.SetSystemValue("item_pro_code7", "0");
            PubClass.SetSystemValue("item_pro_code8", "0");
            PubClass.SetSystemValue("item_pro_code9", "0");
            PubClass.SetSystemValue("item_pro_codeM", "0");
            PubClass.SetSystemValue("item_pro_codeF", "0");
            PubClass.SetSystemValue("item_pro_codeG", "0");
            PubClass.SetSystemValue("item_pro_codeH", "0");
            PubClass.SetSystemValue("item_pro_codeN", "0");
            PubClass.SetSystemValue("item_pro_codeJ", "0");
            //1.8自动生成商品条码
            ShowUnEnable();
            PubClass.SetSystemValue("bi_auto_itemno_set", "0");
            ShowUnEnable1();
            PubClass.SetSystemValue("bi_auto_subno_set", "0");
            Show();
            Alert("还原默认成功！", this.Page);
        }
        catch (Exception err)
        {
            Alert("还原默认失败！" + "\n" + err.Message, this.Page);
        }
    }
    //加载操作
    public void Show()
    {
        // Any exception ends Show at that point with an alert and leaves the later controls as
        // they were. Examples are a non-numeric item_cls_level, or a stored dropdown value missing
        // from its list, which makes the SelectedValue setter throw.
        try
        {
            #region 1.0基本资料录入
            #region 职员
            // Each yes/no key is read with a fallback argument that differs per key, for example
            // "1" for bi_inprc_saleprc and item_name_valid. Both radios are set, so exactly one of
            // each pair ends up checked.
            if (PubClass.GetSystemValue("bd_repeat_itemname", "0").Equals("0"))
            {
                rdoItemNameN.Checked = true;
                rdoItemNameY.Checked = false;
            }
            else
            {
                rdoItemNameY.Checked = true;
                rdoItemNameN.Checked = false;
            }

            // Here only "1" maps to the Y radio. Most other keys below test for "0" instead, so
            // for them any value other than "0" counts as yes.
            var dashboradShowYearSeason = PubClass.GetSystemValue("bi_year_seaon_jalvonor", "1") == "1";
            rdoShowYearSeasonY.Checked = dashboradShowYearSeason;
            rdoShowYearSeasonN.Checked = !dashboradShowYearSeason;

            if (PubClass.GetSystemValue("bi_stock_sup_set", "0").Equals("0"))
            {
                rdoStockSupplierN.Checked = true;
                rdoStockSupplierY.Checked = false;
            }
            else
            {
                rdoStockSupplierN.Checked = false;
                rdoStockSupplierY.Checked = true;
            }
            #endregion
            #region 商品系统设置

            if (PubClass.GetSystemValue("bi_code_repeatabili", "0").Equals("0"))
            {
                rdoOneOwnCodingN.Checked = true;
                rdoOneOwnCodingY.Checked = false;
            }
            else
            {
                rdoOneOwnCodingY.Checked = true;
                rdoOneOwnCodingN.Checked = false;
            }
            if (PubClass.GetSystemValue("bi_sub_have_set", "0").Equals("0"))
            {
                rdoItemsubNoN.Checked = true;
                rdoItemsubNoY.Checked = false;
            }
            else
            {
                rdoItemsubNoY.Checked = true;
                rdoItemsubNoN.Checked = false;
            }
            if (PubClass.GetSystemValue("bi_inprc_saleprc", "1").Equals("0"))
            {
                rdoSalePriceN.Checked = true;
                rdoSalePriceY.Checked = false;
            }
            else
            {
                rdoSalePriceN.Checked = false;
                rdoSalePriceY.Checked = true;
            }
            if (PubClass.GetSystemValue("verify_plu", "0").Equals("0"))
            {
                rdoItmePluN.Checked = true;
                rdoItmePluY.Checked = false;
            }
            else
            {
                rdoItmePluY.Checked = true;
                rdoItmePluN.Checked = false;
            }

            if (PubClass.GetSystemValue("bi_auto_name_set", "0").Equals("0"))
            {
                rdoNamesN.Checked = true;
                rdoNamesY.Checked = false;
            }
            else
            {
                rdoNamesY.Checked = true;
                rdoNamesN.Checked = false;
            }

            // copysize_set and set_default_size_and_color test for "1", so any other stored value
            // shows the N radio.
            if (PubClass.GetSystemValue("copysize_set", "0").Equals("1"))
            {
                rdoCopySizeY.Checked = true;
                rdoCopySizeN.Checked = false;
            }
            else
            {
                rdoCopySizeN.Checked = true;
                rdoCopySizeY.Checked = false;
            }

            if (PubClass.GetSystemValue("set_default_size_and_color", "0").Equals("1"))
            {
                rdoSetDefaultSizeAndColorY.Checked = true;
                rdoSetDefaultSizeAndColorN.Checked = false;
            }
            else
            {
                rdoSetDefaultSizeAndColorN.Checked = true;
                rdoSetDefaultSizeAndColorY.Checked = false;
            }

            if (PubClass.GetSystemValue("place_maintenance", "0").Equals("0"))
            {
                rdoStoeDisN.Checked = true;
                rdoStoeDisY.Checked = false;
            }
            else
            {
                rdoStoeDisY.Checked = true;
                rdoStoeDisN.Checked = false;
            }
            if (PubClass.GetSystemValue("newprod_tiem", "0").Equals("0"))
            {
                rdoNewProdTiemN.Checked = true;
                rdoNewProdTiemY.Checked = false;
            }
            else
            {
                rdoNewProdTiemY.Checked = true;
                rdoNewProdTiemN.Checked = false;
            }

            if (PubClass.GetSystemValue("item_name_valid", "1").Equals("0"))
            {
                rdoItemNameValidN.Checked = true;
                rdoItemNameValidY.Checked = false;
            }
            else
            {
                rdoItemNameValidY.Checked = true;
                rdoItemNameValidN.Checked = false;
            }
            // When the key is empty, the required-field checkboxes keep their posted or markup
            // state. Otherwise each box is checked exactly when its name is one of the
            // slash-separated entries.
            string ReqOption = PubClass.GetSystemValue("item_required_option", string.Empty);
            if (ReqOption.Length > 0)
            {
                string[] requiredOptions = ReqOption.Split("/".ToCharArray());
                chkReqYearNo.Checked = requiredOptions.Contains("year_no");
                chkReqSeasonNo.Checked = requiredOptions.Contains("season_no");
                chkReqFabricNo.Checked = requiredOptions.Contains("fabric_no");
                chkReqLiningNo.Checked = requiredOptions.Contains("lining_no");
                chkReqPriceProperty.Checked = requiredOptions.Contains("price_property");
                chkReqAgeId.Checked = requiredOptions.Contains("age_id");
            }

            // Only the matching radio of each pair is set in these two blocks. Both keys fall back
            // to "1", while SetDefault writes "0" for item_price_Info.
            if (PubClass.GetSystemValue("chang_price_hq", "1").Equals("1"))
            {
                rdoAllPrcChangeY.Checked = true;
            }
            else
            {
                rdoAllPrcChangeN.Checked = true;
            }
            if (PubClass.GetSystemValue("item_price_Info", "1").Equals("1"))
            {
                rdoPrcChangeItemY.Checked = true;
            }
            else
            {
                rdoPrcChangeItemN.Checked = true;
            }


            #endregion
            #region 调价管理
            var itempriceusestring = PubClass.GetSystemValue("bd_px_usestring");
            var itempriceusestring_d = "000000000000";
            // An empty flag string becomes "111", then "01", then twelve zeros, the same 17
            // characters SetDefault writes. A shorter stored string is padded with '0' to 17, so
            // "1010" gets thirteen zeros appended. Characters past position 16 are not read.
            if (itempriceusestring.Length == 0)
            {
                itempriceusestring = itempriceusestring.PadRight(3, '1') + "01" + itempriceusestring_d;
            }
            else
            {
                itempriceusestring = itempriceusestring.PadRight(17, '0');
            }
            var itempriceusestringarray = itempriceusestring.ToCharArray();
            // Positions 0 to 16 map to the checkboxes in the same order Save appends them.
            ckInprice.Checked = itempriceusestringarray[0].Equals('1');
            ckWhPrice.Checked = itempriceusestringarray[1].Equals('1');
            ckOutPrice.Checked = itempriceusestringarray[2].Equals('1');
            ckExchagePrice.Checked = itempriceusestringarray[3].Equals('1');
            ckVipPrice.Checked = itempriceusestringarray[4].Equals('1');
            ckWhPrice1.Checked = itempriceusestringarray[5].Equals('1');
            ckWhPrice2.Checked = itempriceusestringarray[6].Equals('1');
            ckWhPrice3.Checked = itempriceusestringarray[7].Equals('1');
            ckWhPrice4.Checked = itempriceusestringarray[8].Equals('1');
            ckWhPrice5.Checked = itempriceusestringarray[9].Equals('1');
            ckWhPrice6.Checked = itempriceusestringarray[10].Equals('1');
            ckWhPrice7.Checked = itempriceusestringarray[11].Equals('1');
            ckWhPrice8.Checked = itempriceusestringarray[12].Equals('1');
            ckVipPrice2.Checked = itempriceusestringarray[13].Equals('1');
            ckVipPrice3.Checked = itempriceusestringarray[14].Equals('1');
            ckVipPrice4.Checked = itempriceusestringarray[15].Equals('1');
            ckVipPrice5.Checked = itempriceusestringarray[16].Equals('1');

            // The fallbacks "5" and "8" equal the number of boxes SetVipPriceNum and SetWsPriceNum
            // handle: five VIP boxes and eight numbered wholesale boxes.
            string vip_price_num = PubClass.GetSystemValue("vip_price_num", "5");
            string ws_price_num = PubClass.GetSystemValue("ws_price_num", "8");

            // An empty stored value leaves the dropdown selection as it is, but it is still passed
            // to SetVipPriceNum below, which then uses its own fallback argument.
            if (!string.IsNullOrEmpty(vip_price_num))
            {
                ddlVipPriceNum.SelectedValue = vip_price_num;
            }

            if (!string.IsNullOrEmpty(ws_price_num))
            {
                ddlWsPriceNum.SelectedValue = ws_price_num;
            }

            // Must run after the flags are applied. These calls clear and disable boxes beyond the
            // configured count, overriding stored '1' characters, and the next Save then writes
            // '0' for those positions.
            SetVipPriceNum(vip_price_num);
            SetWsPriceNum(ws_price_num);

            var itempricelevel = PubClass.GetSystemValue("item_cls_level");
            if (!itempricelevel.Equals("0") && !string.IsNullOrEmpty(itempricelevel))
            {
                // A stored level n selects index n - 1; "0" or an empty value leaves the dropdown
                // as it is.
                ddlItemType.SelectedIndex = int.Parse(itempricelevel) - 1;
            }


            string typeflg = "1";
            if (typeflg == "0")
            {
                ddlItemType.Enabled = false;
                tr7.Style.Add("display", "none");
                tr8.Style.Add("display", "none");
                tr9.Style.Add("display", "none");
                tr10.Style.Add("display", "none");
                tr11.Style.Add("display", "none");
                tr12.Style.Add("display", "none");
                tr13.Style.Add("display", "none");
                tr14.Style.Add("display", "none");
                tr15.Style.Add("display", "none");
            }
            else
            {
                ddlItemType.Enabled = true;
                tr7.Style.Add("display", "table-row");
                tr8.Style.Add("display", "table-row");
                tr9.Style.Add("display", "table-row");
                tr10.Style.Add("display", "table-row");
                tr11.Style.Add("display", "table-row");
                tr12.Style.Add("display", "table-row");
                tr13.Style.Add("display", "table-row");
                tr14.Style.Add("display", "table-row");
                tr15.Style.Add("display", "table-row");
            }
            if (PubClass.GetSystemValue("item_cls_end", "0").Equals("0"))
            {
                rdoItemTypeEndN.Checked = true;
                rdoItemTypeEndY.Checked = false;
            }
            else
            {
                rdoItemTypeEndN.Checked = false;
                rdoItemTypeEndY.Checked = true;
            }
            #endregion
            #endregion

            #region 2.0单据编号设置
            #region 商品编码
            // Any non-empty value other than "0" turns the rule on, and the first slash field
            // picks the layout. "gd" holds prefix, step, total and vendor at indices 1 to 4; "cls"
            // holds prefix length, remaining length, step, total and vendor at indices 1 to 5. A
            // rule with fewer fields throws and ends Show through the catch.
            var itemnotype = PubClass.GetSystemValue("bi_auto_itemno_set");
            if (!itemnotype.Equals("0") && !string.IsNullOrEmpty(itemnotype))
            {
                rdoAutoItemNOY.Checked = true;
                string[] _SubNoType = itemnotype.Split("/".ToCharArray());
                if (_SubNoType[0].Trim().Equals("gd"))
                {
                    ddlItemNoPreType.SelectedIndex = 0;
                    divbm1.Visible = false;
                    divbm2.Visible = true;
                    txtPreNums2.Text = _SubNoType[1];//编码前缀
                    txtItemNoNum.Text = _SubNoType[3];//流水号位数
                    txtNoNum.Text = _SubNoType[2];//流水号
                    txtVenderNo.Text = _SubNoType[4];//供应商编码
                }
                else if (_SubNoType[0].Trim().Equals("cls"))
                {
                    ddlItemNoPreType.SelectedIndex = 1;
                    divbm2.Visible = false;
                    divbm1.Visible = true;
                    txtPreNums1.Text = _SubNoType[1];
                    txtItemNoNum.Text = _SubNoType[4];//流水号位数
                    txtNoNum.Text = _SubNoType[3];//流水号
                    txtVenderNo.Text = _SubNoType[5];//供应商编码
                }
                //生成年份季节顺序
                var itemnotype_ex = PubClass.GetSystemValue("bi_auto_itemno_set_ex");
                // The first part needs at least four lengths, and the brand and date flag at
                // positions 4 and 5 are optional. The second part needs at least six order values,
                // and the last two are optional. Each value passes through SIString.TryInt before
                // it is shown.
                if (itemnotype_ex.IndexOf("#") > -1)
                {
                    var itemnotypes_new = itemnotype_ex.Split("#".ToCharArray());
                    var itemnoty_s01 = itemnotypes_new[0].Split("/".ToCharArray());
                    if (itemnoty_s01.Length >= 4)
                    {
                        txtYearNo.Text = SIString.TryInt(itemnoty_s01[0]).ToString();//年份
                        txtSeasonNo.Text = SIString.TryInt(itemnoty_s01[1]).ToString();//季节
                        txtAgeGroup.Text = SIString.TryInt(itemnoty_s01[2]).ToString();//年龄组
                        txtPriceFeature.Text = SIString.TryInt(itemnoty_s01[3]).ToString();//价格特征

                        if (itemnoty_s01.Length >= 5)
                        {
                            txtItemBrand.Text = SIString.TryInt(itemnoty_s01[4]).ToString();//品牌
                        }
                        if (itemnoty_s01.Length >= 6)
                        {
                            chkItemBulidDate.Checked = SIString.TryInt(itemnoty_s01[5]).ToString() == "1";//生产日期  
                        }
                    }
                    var itemnoty_s02 = itemnotypes_new[1].Split("/".ToCharArray());

                    if (itemnoty_s02.Length >= 6)
                    {
                        txtOrder1.Text = SIString.TryInt(itemnoty_s02[0]).ToString();//年份编码生成顺序
                        txtOrder2.Text = SIString.TryInt(itemnoty_s02[1]).ToString();//季节编码生成顺序
                        txtOrder3.Text = SIString.TryInt(itemnoty_s02[2]).ToString();//年龄组编码生成顺序
                        txtOrder4.Text = SIString.TryInt(itemnoty_s02[3]).ToString();//价格特征编码生成顺序
                        txtOrder5.Text = SIString.TryInt(itemnoty_s02[4]).ToString();//品牌编码生成顺序
                        txtOrder6.Text = SIString.TryInt(itemnoty_s02[5]).ToString();//生产日期编码生成顺序

                        if (itemnoty_s02.Length >= 7)
                        {
                            txtOrder7.Text = SIString.TryInt(itemnoty_s02[6]).ToString();//分类规则组合
                        } 
                        if (itemnoty_s02.Length >= 8)
                        {
                            txtOrder8.Text = SIString.TryInt(itemnoty_s02[7]).ToString();//供应商编码生成顺序
                        }
                    }
                }
                // Runs after the fields and ddlItemNoPreType are filled, so ShowEnable picks the
                // prefix box that matches the loaded layout.
                ShowEnable();
            }
            else
            {
                rdoAutoItemNON.Checked = true;
                rdoAutoItemNOY.Checked = false;
            }
            #endregion
            #region 自编码
            // Own-code rules are recognised by their first field. "gd" restores the prefix text,
            // the total from index 3 and the step from index 2. "cls" and "sup" restore from
            // indices 1, 4 and 3. "itemno" restores only the prefix number. Any other value, such
            // as "equalno/", checks ckGetItemNo.
            var subnotype = PubClass.GetSystemValue("bi_auto_subno_set");
            if (!subnotype.Equals("0") && !string.IsNullOrEmpty(subnotype))
            {
                rdoSubNoY.Checked = true;
                string[] _SubNoType = subnotype.Split("/".ToCharArray());
                if (_SubNoType[0].Trim().Equals("gd"))
                {
                    ddlPris.SelectedIndex = 0;
                    divSub1.Visible = false;
                    divSub2.Visible = true;
                    txtPreNum2.Text = _SubNoType[1];
                    txtSubNo.Text = _SubNoType[3];
                    txtSubNum.Text = _SubNoType[2];
                }
                else if (_SubNoType[0].Trim().Equals("cls"))
                {
                    ddlPris.SelectedIndex = 1;
                    divSub2.Visible = false;
                    divSub1.Visible = true;
                    txtPreNum1.Text = _SubNoType[1];
                    txtSubNo.Text = _SubNoType[4];
                    txtSubNum.Text = _SubNoType[3];
                }
                else if (_SubNoType[0].Trim().Equals("sup"))
                {
                    ddlPris.SelectedIndex = 2;
                    divSub1.Visible = false;
                    divSub2.Visible = false;
                    divSub3.Visible = true;
                    divSub4.Visible = false;
                    txtPreNum3.Enabled = true;
                    txtPreNum3.Text = _SubNoType[1];
                    txtSubNo.Text = _SubNoType[4];
                    txtSubNum.Text = _SubNoType[3];
                }
                else if (_SubNoType[0].Trim().Equals("itemno"))
                {
                    ddlPris.SelectedIndex = 3;
                    divSub1.Visible = false;
                    divSub2.Visible = false;
                    divSub3.Visible = false;
                    divSub4.Visible = true;
                    txtPreNum4.Enabled = true;
                    txtPreNum4.Text = _SubNoType[1];
                    txtSubNo.Enabled = false;
                    txtSubNum.Enabled = false;
                }
                else
                {
                    ckGetItemNo.Checked = true;
                }
                // ShowEnable1 runs first and may enable inputs. Calling ckGetItemNo_CheckedChanged
                // afterwards disables them again when the copy option is on, so this order decides
                // the final state.
                ShowEnable1();
                ckGetItemNo_CheckedChanged(null, null);
            }
            else
            {
                rdoSubNoN.Checked = true;
                rdoSubNoY.Checked = false;
                // With own codes off, the copy option is both cleared and locked, matching
                // ShowUnEnable1.
                ckGetItemNo.Enabled = false;
                ckGetItemNo.Checked = false;
            }
            #endregion
            #endregion

            // When TradeVersions is "2", any slot whose stored name equals one of the two names
            // tested below is locked: both radios and the name box are disabled, so that slot
            // cannot be renamed or turned off on this page.
            var CUST = PubClass.GetSystemValue("TradeVersions").Trim();
            var itempcode1 = PubClass.GetSystemValue("item_pro_code1", "0");
            var itempcode2 = PubClass.GetSystemValue("item_pro_code2", "0");
            var itempcode3 = PubClass.GetSystemValue("item_pro_code3", "0");
            var itempcode4 = PubClass.GetSystemValue("item_pro_code4", "0");
            var itempcode5 = PubClass.GetSystemValue("item_pro_code5", "0");
            var itempcode6 = PubClass.GetSystemValue("item_pro_code6", "0");
            var itempcode7 = PubClass.GetSystemValue("item_pro_code7", "0");
            var itempcode8 = PubClass.GetSystemValue("item_pro_code8", "0");
            var itempcode9 = PubClass.GetSystemValue("item_pro_code9", "0");

            var itempcodeM = PubClass.GetSystemValue("item_pro_codeM", "0");
            var itempcodeF = PubClass.GetSystemValue("item_pro_codeF", "0");
            var itempcodeG = PubClass.GetSystemValue("item_pro_codeG", "0");
            var itempcodeH = PubClass.GetSystemValue("item_pro_codeH", "0");
            var itempcodeN = PubClass.GetSystemValue("item_pro_codeN", "0");
            var itempcodeJ = PubClass.GetSystemValue("item_pro_codeJ", "0");
            #region 属性7
            // An enabled slot is stored as "1/name", and index 1 of the split is the name. A name
            // containing '/' therefore shows only the part before its first slash, and a value
            // with no slash throws into the catch.
            if (!itempcode7.Equals("0") && !string.IsNullOrEmpty(itempcode7))
            {
                rdoItemTypeZDY7Y.Checked = true;
                rdoItemTypeZDY7N.Checked = false;
                string[] _ItemTypes = itempcode7.Split("/".ToCharArray());
                txtTypeName7.Text = _ItemTypes[1];
                txtTypeName7.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY7Y.Enabled = false;
                    rdoItemTypeZDY7N.Enabled = false;
                    txtTypeName7.Enabled = false;
                }
            }
            else
            {
                // An off slot unchecks its Y radio and clears its name; the N radio is not set
                // here.
                rdoItemTypeZDY7Y.Checked = false;
                txtTypeName7.Text = "";
            }
            #endregion
            #region 属性8
            if (!itempcode8.Equals("0") && !string.IsNullOrEmpty(itempcode8))
            {
                rdoItemTypeZDY8Y.Checked = true;
                rdoItemTypeZDY8N.Checked = false;
                string[] _ItemTypes = itempcode8.Split("/".ToCharArray());
                txtTypeName8.Text = _ItemTypes[1];
                txtTypeName8.Enabled = true;

                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY8Y.Enabled = false;
                    rdoItemTypeZDY8N.Enabled = false;
                    txtTypeName8.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY8Y.Checked = false;
                txtTypeName8.Text = "";
            }
            #endregion
            #region 属性9
            if (!itempcode9.Equals("0") && !string.IsNullOrEmpty(itempcode9))
            {
                rdoItemTypeZDY9Y.Checked = true;
                rdoItemTypeZDY9N.Checked = false;
                string[] _ItemTypes = itempcode9.Split("/".ToCharArray());
                txtTypeName9.Text = _ItemTypes[1];
                txtTypeName9.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY9Y.Enabled = false;
                    rdoItemTypeZDY9N.Enabled = false;
                    txtTypeName9.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY9Y.Checked = false;
                txtTypeName9.Text = "";
            }
            #endregion
            #region 属性10
            if (!itempcodeM.Equals("0") && !string.IsNullOrEmpty(itempcodeM))
            {
                rdoItemTypeZDY10Y.Checked = true;
                rdoItemTypeZDY10N.Checked = false;
                string[] _ItemTypes = itempcodeM.Split("/".ToCharArray());
                txtTypeName10.Text = _ItemTypes[1];
                txtTypeName10.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY10Y.Enabled = false;
                    rdoItemTypeZDY10N.Enabled = false;
                    txtTypeName10.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY10Y.Checked = false;
                txtTypeName10.Text = "";
            }
            #endregion
            #region 属性11
            if (!itempcodeF.Equals("0") && !string.IsNullOrEmpty(itempcodeF))
            {
                rdoItemTypeZDY11Y.Checked = true;
                rdoItemTypeZDY11N.Checked = false;
                string[] _ItemTypes = itempcodeF.Split("/".ToCharArray());
                txtTypeName11.Text = _ItemTypes[1];
                txtTypeName11.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY11Y.Enabled = false;
                    rdoItemTypeZDY11N.Enabled = false;
                    txtTypeName11.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY11Y.Checked = false;
                txtTypeName11.Text = "";
            }
            #endregion
            #region 属性12
            if (!itempcodeG.Equals("0") && !string.IsNullOrEmpty(itempcodeG))
            {
                rdoItemTypeZDY12Y.Checked = true;
                rdoItemTypeZDY12N.Checked = false;
                string[] _ItemTypes = itempcodeG.Split("/".ToCharArray());
                txtTypeName12.Text = _ItemTypes[1];
                txtTypeName12.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY12Y.Enabled = false;
                    rdoItemTypeZDY12N.Enabled = false;
                    txtTypeName12.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY12Y.Checked = false;
                txtTypeName12.Text = "";
            }
            #endregion
            #region 属性13
            if (!itempcodeH.Equals("0") && !string.IsNullOrEmpty(itempcodeH))
            {
                rdoItemTypeZDY13Y.Checked = true;
                rdoItemTypeZDY13N.Checked = false;
                string[] _ItemTypes = itempcodeH.Split("/".ToCharArray());
                txtTypeName13.Text = _ItemTypes[1];
                txtTypeName13.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY13Y.Enabled = false;
                    rdoItemTypeZDY13N.Enabled = false;
                    txtTypeName13.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY13Y.Checked = false;
                txtTypeName13.Text = "";
            }
            #endregion
            #region 属性14
            if (!itempcodeN.Equals("0") && !string.IsNullOrEmpty(itempcodeN))
            {
                rdoItemTypeZDY14Y.Checked = true;
                rdoItemTypeZDY14N.Checked = false;
                string[] _ItemTypes = itempcodeN.Split("/".ToCharArray());
                txtTypeName14.Text = _ItemTypes[1];
                txtTypeName14.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY14Y.Enabled = false;
                    rdoItemTypeZDY14N.Enabled = false;
                    txtTypeName14.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY14Y.Checked = false;
                txtTypeName14.Text = "";
            }
            #endregion
            #region 属性15
            if (!itempcodeJ.Equals("0") && !string.IsNullOrEmpty(itempcodeJ))
            {
                rdoItemTypeZDY15Y.Checked = true;
                rdoItemTypeZDY15N.Checked = false;
                string[] _ItemTypes = itempcodeJ.Split("/".ToCharArray());
                txtTypeName15.Text = _ItemTypes[1];
                txtTypeName15.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY15Y.Enabled = false;
                    rdoItemTypeZDY15N.Enabled = false;
                    txtTypeName15.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY15Y.Checked = false;
                txtTypeName15.Text = "";
            }
            #endregion
            #region 属性1
            // Slots 1 to 6 are handled the same way as slots 7 to 15, after them; no slot's result
            // depends on another's.
            if (!itempcode1.Equals("0") && !string.IsNullOrEmpty(itempcode1))
            {
                rdoItemTypeZDY1Y.Checked = true;
                rdoItemTypeZDY1N.Checked = false;
                string[] _ItemTypes = itempcode1.Split("/".ToCharArray());
                txtTypeName1.Text = _ItemTypes[1];
                txtTypeName1.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY1Y.Enabled = false;
                    rdoItemTypeZDY1N.Enabled = false;
                    txtTypeName1.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY1Y.Checked = false;
                txtTypeName1.Text = "";
            }
            #endregion
            #region 属性2
            if (!itempcode2.Equals("0") && !string.IsNullOrEmpty(itempcode2))
            {
                rdoItemTypeZDY2Y.Checked = true;
                rdoItemTypeZDY2N.Checked = false;
                string[] _ItemTypes = itempcode2.Split("/".ToCharArray());
                txtTypeName2.Text = _ItemTypes[1];
                txtTypeName2.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY2Y.Enabled = false;
                    rdoItemTypeZDY2N.Enabled = false;
                    txtTypeName2.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY2Y.Checked = false;
                txtTypeName2.Text = "";
            }
            #endregion
            #region 属性3
            if (!itempcode3.Equals("0") && !string.IsNullOrEmpty(itempcode3))
            {
                rdoItemTypeZDY3Y.Checked = true;
                rdoItemTypeZDY3N.Checked = false;
                string[] _ItemTypes = itempcode3.Split("/".ToCharArray());
                txtTypeName3.Text = _ItemTypes[1];
                txtTypeName3.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY3Y.Enabled = false;
                    rdoItemTypeZDY3N.Enabled = false;
                    txtTypeName3.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY3Y.Checked = false;
                txtTypeName3.Text = "";
            }
            #endregion
            #region 属性4
            if (!itempcode4.Equals("0") && !string.IsNullOrEmpty(itempcode4))
            {
                rdoItemTypeZDY4Y.Checked = true;
                rdoItemTypeZDY4N.Checked = false;
                string[] _ItemTypes = itempcode4.Split("/".ToCharArray());
                txtTypeName4.Text = _ItemTypes[1];
                txtTypeName4.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY4Y.Enabled = false;
                    rdoItemTypeZDY4N.Enabled = false;
                    txtTypeName4.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY4Y.Checked = false;
                txtTypeName4.Text = "";
            }
            #endregion
            #region 属性5
            if (!itempcode5.Equals("0") && !string.IsNullOrEmpty(itempcode5))
            {
                rdoItemTypeZDY5Y.Checked = true;
                rdoItemTypeZDY5N.Checked = false;
                string[] _ItemTypes = itempcode5.Split("/".ToCharArray());
                txtTypeName5.Text = _ItemTypes[1];
                txtTypeName5.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY5Y.Enabled = false;
                    rdoItemTypeZDY5N.Enabled = false;
                    txtTypeName5.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY5Y.Checked = false;
                txtTypeName5.Text = "";
            }
            #endregion
            #region 属性6
            if (!itempcode6.Equals("0") && !string.IsNullOrEmpty(itempcode6))
            {
                rdoItemTypeZDY6Y.Checked = true;
                rdoItemTypeZDY6N.Checked = false;
                string[] _ItemTypes = itempcode6.Split("/".ToCharArray());
                txtTypeName6.Text = _ItemTypes[1];
                txtTypeName6.Enabled = true;
                if (CUST == "2" && (_ItemTypes[1] == "花色" || _ItemTypes[1] == "尺码"))
                {
                    rdoItemTypeZDY6Y.Enabled = false;
                    rdoItemTypeZDY6N.Enabled = false;
                    txtTypeName6.Enabled = false;
                }
            }
            else
            {
                rdoItemTypeZDY6Y.Checked = false;
                txtTypeName6.Text = "";
            }
            #endregion
        }
        catch (Exception err)
        {
            Alert("数据展示失败！" + "\n" + err.Message, this.Page);
        }
    }

    public void SetVipPriceNum(string selectedVal)
    {
        // Parses the count with SIString.TryDec, passing 5 as the fallback argument. At each
        // threshold n, box n is enabled when the count reaches n; otherwise box n and all boxes
        // above it are disabled and unchecked. A count of 3 enables boxes 1 to 3 and keeps their
        // checks, and leaves boxes 4 and 5 disabled and unchecked. A count of 2.5 enables only
        // boxes 1 and 2.
        decimal ipnum = SIString.TryDec(selectedVal, 5);


        //最低定义为1个会员价
        if (ipnum >= 1)
        {
            // Enabling never changes Checked, so a box inside the count keeps whatever state the
            // flag string or the user gave it.
            ckVipPrice.Enabled = true;
        }
        else
        {
            ckVipPrice.Enabled = false;
            ckVipPrice2.Enabled = false;
            ckVipPrice3.Enabled = false;
            ckVipPrice4.Enabled = false;
            ckVipPrice5.Enabled = false;

            ckVipPrice.Checked = false;
            ckVipPrice2.Checked = false;
            ckVipPrice3.Checked = false;
            ckVipPrice4.Checked = false;
            ckVipPrice5.Checked = false;
        }

        if (ipnum >= 2)
        {
            ckVipPrice2.Enabled = true;
        }
        else
        {
            ckVipPrice2.Enabled = false;
            ckVipPrice3.Enabled = false;
            ckVipPrice4.Enabled = false;
            ckVipPrice5.Enabled = false;

            ckVipPrice2.Checked = false;
            ckVipPrice3.Checked = false;
            ckVipPrice4.Checked = false;
            ckVipPrice5.Checked = false;
        }

        if (ipnum >= 3)
        {
            ckVipPrice3.Enabled = true;
        }
        else
        {
            ckVipPrice3.Enabled = false;
            ckVipPrice4.Enabled = false;
            ckVipPrice5.Enabled = false;

            ckVipPrice3.Checked = false;
            ckVipPrice4.Checked = false;
            ckVipPrice5.Checked = false;
        }
        if (ipnum >= 4)
        {
            ckVipPrice4.Enabled = true;
        }
        else
        {
            ckVipPrice4.Enabled = false;
            ckVipPrice5.Enabled = false;

            ckVipPrice4.Checked = false;
            ckVipPrice5.Checked = false;
        }
        if (ipnum >= 5)
        {
            ckVipPrice5.Enabled = true;
        }
        else
        {
            ckVipPrice5.Enabled = false;

            ckVipPrice5.Checked = false;
        }
    }

    public void SetWsPriceNum(string selectedVal)
    {
        // Applies the same cascade to the eight numbered wholesale boxes, with 8 as the fallback
        // argument. For example, 6 leaves ckWhPrice1 to ckWhPrice6 enabled and clears and disables
        // ckWhPrice7 and ckWhPrice8. A count of 0 or less disables all eight. The unnumbered
        // ckWhPrice is not touched.
        decimal wsnum = SIString.TryDec(selectedVal, 8);
        //最低定义为1个批发价
        if (wsnum >= 1)
        {
            ckWhPrice1.Enabled = true;
        }
        else
        {
            ckWhPrice1.Enabled = false;
            ckWhPrice2.Enabled = false;
            ckWhPrice3.Enabled = false;
            ckWhPrice4.Enabled = false;
            ckWhPrice5.Enabled = false;
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice1.Checked = false;
            ckWhPrice2.Checked = false;
            ckWhPrice3.Checked = false;
            ckWhPrice4.Checked = false;
            ckWhPrice5.Checked = false;
            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }

        if (wsnum >= 2)
        {
            ckWhPrice2.Enabled = true;
        }
        else
        {
            ckWhPrice2.Enabled = false;
            ckWhPrice3.Enabled = false;
            ckWhPrice4.Enabled = false;
            ckWhPrice5.Enabled = false;
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice2.Checked = false;
            ckWhPrice3.Checked = false;
            ckWhPrice4.Checked = false;
            ckWhPrice5.Checked = false;
            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }

        if (wsnum >= 3)
        {
            ckWhPrice3.Enabled = true;
        }
        else
        {
            ckWhPrice3.Enabled = false;
            ckWhPrice4.Enabled = false;
            ckWhPrice5.Enabled = false;
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice3.Checked = false;
            ckWhPrice4.Checked = false;
            ckWhPrice5.Checked = false;
            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }
        if (wsnum >= 4)
        {
            ckWhPrice4.Enabled = true;
        }
        else
        {
            ckWhPrice4.Enabled = false;
            ckWhPrice5.Enabled = false;
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice4.Checked = false;
            ckWhPrice5.Checked = false;
            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }
        if (wsnum >= 5)
        {
            ckWhPrice5.Enabled = true;
        }
        else
        {
            ckWhPrice5.Enabled = false;
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice5.Checked = false;
            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }
        if (wsnum >= 6)
        {
            ckWhPrice6.Enabled = true;
        }
        else
        {
            ckWhPrice6.Enabled = false;
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice6.Checked = false;
            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }
        if (wsnum >= 7)
        {
            ckWhPrice7.Enabled = true;
        }
        else
        {
            ckWhPrice7.Enabled = false;
            ckWhPrice8.Enabled = false;

            ckWhPrice7.Checked = false;
            ckWhPrice8.Checked = false;
        }
        if (wsnum >= 8)
        {
            ckWhPrice8.Enabled = true;
        }
        else
        {
            ckWhPrice8.Enabled = false;

            ckWhPrice8.Checked = false;
        }
    }
    protected void ckGetItemNo_CheckedChanged(object sender, EventArgs e)
    {
        // Checked means Save stores "equalno/" and ignores every other own-code input, so the mode
        // dropdown, length, step and all four prefix boxes are disabled.
        if (ckGetItemNo.Checked)
        {
            txtSubNo.Enabled = false;
            txtSubNum.Enabled = false;
            ddlPris.Enabled = false;
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
            txtPreNum3.Enabled = false;
            txtPreNum4.Enabled = false;
        }
        else
        {
            // Unchecking enables the mode dropdown and all four prefix boxes whatever the selected
            // mode. The length and step boxes stay as they are at index 3, where Save does not use
            // them.
            if (ddlPris.SelectedIndex != 3)//入库单定制自编码
            {
                txtSubNo.Enabled = true;
                txtSubNum.Enabled = true;
            }
            ddlPris.Enabled = true;
            txtPreNum1.Enabled = true;
            txtPreNum2.Enabled = true;
            txtPreNum3.Enabled = true;
            txtPreNum4.Enabled = true;
        }

    }
}
