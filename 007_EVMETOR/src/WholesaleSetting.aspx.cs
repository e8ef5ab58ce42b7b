/*
 * Loads wholesale system settings into a web form, lets the user edit them, and writes them back.
 * Show reads each stored key through PubClass.GetSystemValue and checks the matching radio button:
 * one of a Y/N pair, or one of three for the customer type. Save does the reverse through
 * PubClass.SetSystemValue and writes an operation-log entry after each setting. SetDefault
 * overwrites a subset of keys and then calls Show to refresh the form. The automatic customer-code
 * setting is kept as one slash-separated string: Save builds it after validating its text boxes,
 * and Show splits it back into them. ShowEnable1 and ShowUnEnable1 keep the code-generation inputs
 * enabled and visible in step with the radio choice and the prefix-type list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;

/// <summary>
/// The page relies on BasePage's static Alert and RegisterJs helpers for every message and script
/// it sends back to the browser.
/// </summary>
public class ProCode_Wsm_WholesaleSetting : BasePage
{
    /// <summary>
    /// Most settings use a pair of radio buttons named with a trailing Y or N. Show always sets
    /// both buttons of a pair explicitly, and Save writes "1" for Y and "0" for N.
    /// </summary>
    protected RadioButton rdoSupNoY;
    protected RadioButton rdoSupNoN;
    protected TextBox txtSubNo;
    protected TextBox txtSubNum;
    protected DropDownList ddlPris;
    /// <summary>
    /// divSub1 and divSub2 are toggled as a pair. divSub1 goes with txtPreNum1, which holds the
    /// region-prefix digit count for the "cls" style, and divSub2 goes with txtPreNum2, which holds
    /// the fixed prefix text for the "gd" style.
    /// </summary>
    protected HtmlGenericControl divSub1;
    protected TextBox txtPreNum1;
    protected HtmlGenericControl divSub2;
    protected TextBox txtPreNum2;
    protected RadioButton rdoCustNameY;
    protected RadioButton rdoCustNameN;
    protected TextBox txtSheetDate;
    protected RadioButton rdoSheetExitY;
    protected RadioButton rdoSheetExitN;
    protected RadioButton rdoSheetPurY;
    protected RadioButton rdoSheetPurN;
    protected RadioButton rdoPrice2Y;
    protected RadioButton rdoPrice2N;
    protected RadioButton rdoShopCard2Y;
    protected RadioButton rdoShopCard2N;
    protected RadioButton rdoNum1Y;
    protected RadioButton rdoNum1N;
    protected RadioButton rdoStockNumY;
    protected RadioButton rdoStockNumN;
    protected RadioButton rdopresellqtyY;
    protected RadioButton rdopresellqtyN;
    /// <summary>
    /// These three buttons map to stored adm_customer_type values "1", "2" and "3". Any other
    /// stored value falls through to the third button.
    /// </summary>
    protected RadioButton rdoAdmCustomer1;
    protected RadioButton rdoAdmCustomer2;
    protected RadioButton rdoAdmCustomer3;
    protected RadioButton rdoHeadquartersY;
    protected RadioButton rdoHeadquartersN;
    protected RadioButton rdoWMusevipY;
    protected RadioButton rdoWMusevipN;
    protected Button btnSave;
    protected Button btnDefault;
    protected Button Button2;

    #region//初始化
    protected void Page_Load(object sender, EventArgs e)
    {
        // Controls are filled from storage only on the first request. On postbacks they keep their
        // posted values, so Save reads what the user edited rather than freshly loaded values.
        if (!IsPostBack)
        {
            Show();

            // The client-side blur handlers are attached once, on the same first request that
            // fills the form.
            SaveCheck();
        }
        // This sizing script is registered on every request, postbacks included, so the layout is
        // reapplied after each round trip.
        BasePage.RegisterJs("SetDivHegith(2, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }
    #endregion

    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }
    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    //按客户编码自动生成
    protected void rdoSupNoY_CheckedChanged(object sender, EventArgs e)
    {
        // Choosing automatic code generation re-enables its inputs and shows the prefix box that
        // matches the current list selection.
        ShowEnable1();
    }
    protected void rdoSupNoN_CheckedChanged(object sender, EventArgs e)
    {
        ShowUnEnable1();
    }
    protected void ddlPris_SelectedIndexChanged(object sender, EventArgs e)
    {
        // This handler checks SelectedValue, while Show and Save check SelectedIndex (index 1 =
        // "cls", index 0 = "gd"). The list items' values and order must agree, or the visible box
        // will not match the style that gets saved.
        if (ddlPris.SelectedValue == "1")
        {
            divSub1.Visible = true;
            divSub2.Visible = false;
            txtPreNum1.Enabled = true;
        }
        else
        {
            divSub2.Visible = true;
            divSub1.Visible = false;
            txtPreNum2.Enabled = true;
        }
    }

    /// <summary>
    /// Any exception inside, including a malformed code-generation string, is caught here. It only
    /// produces a browser alert, so the caller (Page_Load or SetDefault) carries on normally.
    /// </summary>
    public void Show()
    {
        try
        {
            #region//早期控制
            // This is the customer-name setting. "0" maps to the N button, and any other stored
            // value selects Y.
            if (PubClass.GetSystemValue("bi_cust_repeat_set", "0").Equals("0"))
            {
                rdoCustNameN.Checked = true;
                rdoCustNameY.Checked = false;
            }
            else
            {
                rdoCustNameN.Checked = false;
                rdoCustNameY.Checked = true;
            }

            // The text is copied as stored, with no check or fallback. The "30" fallback only
            // exists in Save and SetDefault.
            txtSheetDate.Text = PubClass.GetSystemValue("ws_order_validity");

            if (PubClass.GetSystemValue("ws_back_by_order", "0").Equals("0"))
            {
                rdoSheetExitN.Checked = true;
                rdoSheetExitY.Checked = false;
            }
            else
            {
                rdoSheetExitY.Checked = true;
                rdoSheetExitN.Checked = false;
            }

            if (PubClass.GetSystemValue("ws_by_order", "0").Equals("0"))
            {
                rdoSheetPurN.Checked = true;
                rdoSheetPurY.Checked = false;
            }
            else
            {
                rdoSheetPurY.Checked = true;
                rdoSheetPurN.Checked = false;
            }

            if (PubClass.GetSystemValue("wm_lowsale_tip", "0").Equals("0"))
            {
                rdoPrice2N.Checked = true;
                rdoPrice2Y.Checked = false;
            }
            else
            {
                rdoPrice2Y.Checked = true;
                rdoPrice2N.Checked = false;
            }

            // 销售允许营业执照号重复
            if (PubClass.GetSystemValue("wm_shop_card", "1").Equals("1"))
            {
                rdoShopCard2Y.Checked = true;
                rdoShopCard2N.Checked = false;
            }
            else
            {
                rdoShopCard2N.Checked = true;
                rdoShopCard2Y.Checked = false;
            }

            if (PubClass.GetSystemValue("sh_sellprc_with_amt", "0").Equals("0"))
            {
                rdoNum1N.Checked = true;
                rdoNum1Y.Checked = false;
            }
            else
            {
                rdoNum1Y.Checked = true;
                rdoNum1N.Checked = false;
            }

            // Only an exact "1" turns this option on. An empty or missing value leaves N checked.
            if (PubClass.GetSystemValue("wm_stock_num").Equals("1"))
            {
                rdoStockNumY.Checked = true;
                rdoStockNumN.Checked = false;
            }
            else
            {
                rdoStockNumY.Checked = false;
                rdoStockNumN.Checked = true;
            }

            //批发销售是否显示[预售数量]
            if (PubClass.GetSystemValue("col_presell_qty").Equals("0") || string.IsNullOrEmpty(PubClass.GetSystemValue("col_presell_qty")))
            {
                rdopresellqtyN.Checked = true;
                rdopresellqtyY.Checked = false;
            }
            else
            {
                rdopresellqtyN.Checked = false;
                rdopresellqtyY.Checked = true;
            }

            string psCusType = PubClass.GetSystemValue("adm_customer_type", "3");
            if (psCusType.Equals("1"))
            {
                rdoAdmCustomer1.Checked = true;
                rdoAdmCustomer2.Checked = false;
                rdoAdmCustomer3.Checked = false;
            }
            else if (psCusType.Equals("2"))
            {
                rdoAdmCustomer2.Checked = true;
                rdoAdmCustomer1.Checked = false;
                rdoAdmCustomer3.Checked = false;
            }
            else
            {
                rdoAdmCustomer3.Checked = true;
                rdoAdmCustomer1.Checked = false;
                rdoAdmCustomer2.Checked = false;
            }

            string sWMusevip = PubClass.GetSystemValue("wmusevip", "0");
            if (sWMusevip.Equals("0"))
            {
                rdoWMusevipN.Checked = true;
                rdoWMusevipY.Checked = false;
            }
            else
            {
                rdoWMusevipN.Checked = false;
                rdoWMusevipY.Checked = true;
            }

            //总部可直接为门店批发出库或退货
            if (PubClass.GetSystemValue("hq_wholesale").Equals("0") || string.IsNullOrEmpty(PubClass.GetSystemValue("hq_wholesale")))
            {
                rdoHeadquartersN.Checked = true;
                rdoHeadquartersY.Checked = false;
            }
            else
            {
                rdoHeadquartersN.Checked = false;
                rdoHeadquartersY.Checked = true;
            }

            //自动生成客户编码
            var auto_cust_set = PubClass.GetSystemValue("bi_auto_cust_set");//cls/2/4/8  or  gd/12/4/8
            // The stored format is style/prefix/step/length. For example, "cls/2/4/8" sets the
            // list to index 1, txtPreNum1 to "2", txtSubNum to "4" and txtSubNo to "8". Fewer than
            // four parts makes the index read throw, which the catch below turns into an alert.
            if (!auto_cust_set.Equals("0") && !string.IsNullOrEmpty(auto_cust_set))
            {
                this.rdoSupNoY.Checked = true;

                string[] auto_cust_set_array = auto_cust_set.Split('/');
                // Only "gd" or "cls" moves the list. Another first part leaves the list and both
                // prefix boxes unchanged, but the step and length boxes are still filled.
                if (auto_cust_set_array[0].Trim().Equals("gd"))
                {
                    ddlPris.SelectedIndex = 0;
                    txtPreNum2.Text = auto_cust_set_array[1];
                }
                else if (auto_cust_set_array[0].Trim().Equals("cls"))
                {
                    ddlPris.SelectedIndex = 1;
                    txtPreNum1.Text = auto_cust_set_array[1];
                }

                // Index 3 is the total code length and index 2 is the sequence step, matching the
                // order in which Save appends them.
                txtSubNo.Text = auto_cust_set_array[3];
                txtSubNum.Text = auto_cust_set_array[2];

                ShowEnable1();
            }
            else
            {
                // Both buttons are set here, whereas the enabled branch only checks Y. That branch
                // relies on the radio group to clear N.
                this.rdoSupNoY.Checked = false;
                this.rdoSupNoN.Checked = true;

                ShowUnEnable1();
            }
            #endregion
        }
        catch
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// Settings are written and logged one by one in page order, and the code-generation block is
    /// validated last. If that validation fails, the method returns after every earlier setting has
    /// already been saved and logged, and the success alert is not shown. An exception jumps to the
    /// failure alert but leaves earlier writes in place.
    /// </summary>
    public void Save()
    {
        try
        {
            // The five log fields are reused for each entry. Only strOperObj and strOperState
            // change between calls to PubClass.GetOperLog.
            string strOper = "批发设置";
            string strOperObj = "";
            string strOperDate = "U";
            string strOperState = "";
            string strOperObjType = "t_sys_system";


            //客户名称是否允许重复
            if (rdoCustNameN.Checked)
            {
                //允许重复
                PubClass.SetSystemValue("bi_cust_repeat_set", "0");
            }
            else if (rdoCustNameY.Checked)
            {
                //不允许重复
                PubClass.SetSystemValue("bi_cust_repeat_set", "1");
            }
            strOperObj = "设置 -- 客户名称不能重复";
            strOperState = rdoCustNameN.Checked ? "不启用" : "启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            // An empty box is replaced by "30" in both storage and the form, so the log entry
            // below records the value that was actually saved.
            if (txtSheetDate.Text != "")
            {
                PubClass.SetSystemValue("ws_order_validity", txtSheetDate.Text.Trim());
            }
            else
            {
                txtSheetDate.Text = "30";
                PubClass.SetSystemValue("ws_order_validity", txtSheetDate.Text.Trim());
            }
            strOperObj = "批发订单有效天数：" + txtSheetDate.Text.Trim();
            strOperState = txtSheetDate.Text.Trim();
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //批发销售单退货方式
            if (rdoSheetExitN.Checked)
            {
                //无单退货
                PubClass.SetSystemValue("ws_back_by_order", "0");
            }
            else if (rdoSheetExitY.Checked)
            {
                //按批发销售单退货
                PubClass.SetSystemValue("ws_back_by_order", "1");
            }
            // Each log line repeats the on/off text in both the description and the state field.
            strOperObj = "按批发销售单退货：" + (rdoSheetExitY.Checked ? "启用" : "不启用");
            strOperState = rdoSheetExitY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //批发销售方式
            if (rdoSheetPurN.Checked)
            {
                //直接批发销售
                PubClass.SetSystemValue("ws_by_order", "0");
            }
            else if (rdoSheetPurY.Checked)
            {
                //按批发订单销售
                PubClass.SetSystemValue("ws_by_order", "1");
            }
            strOperObj = "按批发订单销售：" + (rdoSheetPurY.Checked ? "启用" : "不启用");
            strOperState = rdoSheetPurY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //销售价低于成本价时提示
            if (rdoPrice2N.Checked)
            {
                //销售价低于成本价时不提示
                PubClass.SetSystemValue("wm_lowsale_tip", "0");
            }
            else if (rdoPrice2Y.Checked)
            {
                //销售价低于成本价时提示               
                PubClass.SetSystemValue("wm_lowsale_tip", "1");
            }
            strOperObj = "销售价低于成本价时提示：" + (rdoPrice2Y.Checked ? "启用" : "不启用");
            strOperState = rdoPrice2Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //允许营业执照重复
            if (rdoShopCard2N.Checked)
            {
                //不允许重复
                PubClass.SetSystemValue("wm_shop_card", "0");
            }
            else if (rdoShopCard2Y.Checked)
            {
                //允许重复
                PubClass.SetSystemValue("wm_shop_card", "1");
            }
            strOperObj = "允许营业执号重复：" + (rdoShopCard2Y.Checked ? "启用" : "不启用");
            strOperState = rdoShopCard2Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //批发销售按金额计算售价
            if (rdoNum1N.Checked)
            {
                PubClass.SetSystemValue("sh_sellprc_with_amt", "0");
            }
            else if (rdoNum1Y.Checked)
            {
                PubClass.SetSystemValue("sh_sellprc_with_amt", "1");
            }
            strOperObj = "批发销售按金额计算售价：" + (rdoNum1Y.Checked ? "启用" : "不启用");
            strOperState = rdoNum1Y.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //销售库存不足时不允许审核
            if (rdoStockNumN.Checked)
            {
                //销售库存不足时允许审核
                PubClass.SetSystemValue("wm_stock_num", "0");
            }
            else if (rdoStockNumY.Checked)
            {
                //销售库存不足时不允许审核               
                PubClass.SetSystemValue("wm_stock_num", "1");
            }
            strOperObj = "批发销售库存不足时不允许审核：" + (rdoStockNumY.Checked ? "启用" : "不启用");
            strOperState = rdoStockNumY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //批发销售是否显示[预售数量]
            if(rdopresellqtyN.Checked)
            {
                PubClass.SetSystemValue("col_presell_qty", "0");
            }
            else if (rdopresellqtyY.Checked)
            {
                PubClass.SetSystemValue("col_presell_qty", "1");
            }
            strOperObj = "批发销售是否显示[预售数量]：" + (rdopresellqtyY.Checked ? "启用" : "不启用");
            strOperState = rdopresellqtyY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //连锁客户管理方式
            if (rdoAdmCustomer1.Checked)
            {
                PubClass.SetSystemValue("adm_customer_type", "1");
                strOperObj = "连锁客户管理方式：共享所有客户信息";
                strOperState = "共享所有客户信息";
            }
            else if (rdoAdmCustomer2.Checked)
            {
                PubClass.SetSystemValue("adm_customer_type", "2");
                strOperObj = "连锁客户管理方式：独立管理客户信息";
                strOperState = "独立管理客户信息";
            }
            else
            {
                PubClass.SetSystemValue("adm_customer_type", "3");
                strOperObj = "连锁客户管理方式：共享总部客户信息";
                strOperState = "共享总部客户信息";
            }
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //销售时允许总部操作门店的库存
            if (rdoHeadquartersN.Checked)
            {
                PubClass.SetSystemValue("hq_wholesale", "0");
            }
            else if (rdoHeadquartersY.Checked)
            {
                PubClass.SetSystemValue("hq_wholesale", "1");
            }
            strOperObj = "总部可直接为门店批发出库或退货：" + (rdoHeadquartersY.Checked ? "启用" : "不启用");
            strOperState = rdoHeadquartersY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);

            //销售允许使用会员卡积分
            if (rdoWMusevipN.Checked)
            {
                PubClass.SetSystemValue("wmusevip", "0");
            }
            else if (rdoWMusevipY.Checked)
            {
                PubClass.SetSystemValue("wmusevip", "1");
            }
            strOperObj = "批发业务可使用会员卡积分：" + (rdoWMusevipY.Checked ? "启用" : "不启用");
            strOperState = rdoWMusevipY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);


            //自动生成客户编码
            string strStyle = "0";
            // strStyle stays "0" unless one of the two branches below rebuilds it. When automatic
            // generation is on, both inputs are re-enabled first so that focus can be moved to a
            // failing box.
            if (rdoSupNoY.Checked)
            {
                ShowEnable1();

                #region//录入检查

                //编码位数
                if (string.IsNullOrEmpty(txtSubNo.Text.Trim()))
                {
                    BasePage.Alert("请输入编码位数！", this.Page);
                    txtSubNo.Focus();
                    return;
                }
                int length1 = 0;
                // A value that does not parse as an integer stops the save at this point, and
                // focus moves back to the length box.
                if (!int.TryParse(txtSubNo.Text.Trim(), out length1))
                {
                    BasePage.Alert("编码位数请输入1-8之间的正整数！", this.Page);
                    txtSubNo.Focus();
                    return;
                }
                // Any value from 0 to 8 passes here. The prefix checks below then require it to be
                // larger than the prefix.
                if (length1 < 0 || length1 > 8)
                {
                    BasePage.Alert("编码位数不能大于8位！", this.Page);
                    txtSubNo.Focus();
                    return;
                }

                //顺序号位数
                if (string.IsNullOrEmpty(txtSubNum.Text.Trim()))
                {
                    BasePage.Alert("请输入顺序号步长！", this.Page);
                    txtSubNum.Focus();
                    return;
                }
                int length2 = 0;
                // The step only has to parse as an integer. No range is enforced on it here.
                if (!int.TryParse(txtSubNum.Text.Trim(), out length2))
                {
                    BasePage.Alert("顺序号步长必须为1-100之间的正整数！", this.Page);
                    txtSubNum.Focus();
                    return;
                }

                //区域位数或固定编码值
                if (ddlPris.SelectedIndex == 1)
                {
                    strStyle = "cls/";
                    if (string.IsNullOrEmpty(txtPreNum1.Text.Trim()))
                    {
                        BasePage.Alert("请输入区域编码前缀位数！", this.Page);
                        txtPreNum1.Focus();
                        return;
                    }
                    int length3 = 0;
                    if (!int.TryParse(txtPreNum1.Text.Trim(), out length3))
                    {
                        BasePage.Alert("区域编码前缀位数必须为1-2之间的正整数！", this.Page);
                        txtPreNum1.Focus();
                        return;
                    }
                    // The region prefix must be 1 or 2 digits.
                    if (length3 <= 0 || length3 > 2)
                    {
                        BasePage.Alert("区域编码前缀位数必须为1-2之间的正整数！", this.Page);
                        txtPreNum1.Focus();
                        return;
                    }

                    // The prefix must be strictly shorter than the whole code. For example, a
                    // length of 2 with a prefix of 2 is rejected, while a length of 8 with a
                    // prefix of 2 gives "cls/2/4/8" when the step is 4.
                    if (length1 <= length3)
                    {
                        BasePage.Alert("前缀使用区域编码位数必须小于编码位数！", this.Page);
                        txtPreNum1.Focus();
                        return;
                    }

                    strStyle += length3 + "/" + length2 + "/" + length1;
                }
                else if (ddlPris.SelectedIndex == 0)
                {
                    if (string.IsNullOrEmpty(txtPreNum2.Text) || txtPreNum2.Text.Trim() == "")
                    {
                        BasePage.Alert("请输入固定编码值！", this.Page);
                        txtPreNum2.Focus();
                        return;
                    }

                    // The fixed prefix text must be shorter than the code length. For example,
                    // prefix "12" with length 8 and step 4 is stored as "gd/12/4/8", but prefix
                    // "12345678" with length 8 is rejected.
                    if (txtPreNum2.Text.Trim().Length >= length1)
                    {
                        BasePage.Alert("固定编码位数不能大于或等于编码位数！", this.Page);
                        txtPreNum2.Focus();
                        return;
                    }

                    strStyle = "gd/";
                    strStyle += txtPreNum2.Text.Trim() + "/" + length2 + "/" + length1;

                }
                #endregion

                // The string is written only after every check for the chosen style has passed, so
                // a rejected entry leaves the previous stored value untouched.
                PubClass.SetSystemValue("bi_auto_cust_set", strStyle);
                strOperObj = string.Format("自动生成客户编码:启用,编码位数:{0},顺序号位数:{1}", txtSubNo.Text, txtSubNum.Text);
                strOperState = txtSheetDate.Text.Trim();
                PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);
            }
            else
            {
                // "0" is the disabled marker. Show treats both "0" and an empty value as off.
                PubClass.SetSystemValue("bi_auto_cust_set", "0");
                strOperObj = "自动生成客户编码：不启用";
                strOperState = "不启用";
                PubClass.GetOperLog(strOper, strOperObj, strOperDate, strOperState, strOperObjType);
            }


            BasePage.Alert("保存成功！", this.Page);
        }
        catch
        {
            BasePage.Alert("保存失败！", this.Page);
        }

    }
    /// <summary>
    /// Only the keys listed here are reset. Keys such as bi_cust_repeat_set, wm_shop_card,
    /// col_presell_qty, hq_wholesale and wmusevip keep their stored values. so_negative and
    /// pay_atonce are written but have no controls on this page.
    /// </summary>
    public void SetDefault()
    {
        try
        {
            PubClass.SetSystemValue("ws_order_validity", "30");
            PubClass.SetSystemValue("ws_back_by_order", "1");
            PubClass.SetSystemValue("ws_by_order", "1");
            PubClass.SetSystemValue("so_negative", "0");
            PubClass.SetSystemValue("wm_lowsale_tip", "1");
            PubClass.SetSystemValue("pay_atonce", "0");
            PubClass.SetSystemValue("wm_stock_num", "0");
            PubClass.SetSystemValue("adm_customer_type", "3");
            PubClass.SetSystemValue("bi_auto_cust_set", "0");

            // Show reloads every control from storage. Because Show catches its own errors, a
            // display failure here still ends in the success alert.
            Show();

            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception ex)
        {
            // The exception message is appended after a newline so it appears on its own line in
            // the alert.
            BasePage.Alert("还原默认失败！" + "\n" + ex.Message, this.Page);
        }
    }

    //保存前的检查
    public void SaveCheck()
    {
        // Each box gets a client-side onblur call to checkObject, passing the element itself and
        // 2.
        txtSheetDate.Attributes.Add("onblur", "checkObject(this,2)");

        txtPreNum1.Attributes.Add("onblur", "checkObject(this,2)");
    }

    //控制是否启用1
    public void ShowEnable1()
    {
        txtSubNo.Enabled = true;
        txtSubNum.Enabled = true;
        ddlPris.Enabled = true;
        if (ddlPris.SelectedValue == "0")
        {
            txtPreNum2.Enabled = true;
            txtPreNum1.Enabled = false;
            divSub1.Visible = false;
            divSub2.Visible = true;
        }
        else
        {
            txtPreNum1.Enabled = true;
            txtPreNum2.Enabled = false;
            divSub1.Visible = true;
            divSub2.Visible = false;
        }
    }
    /// <summary>
    /// Both branches disable both prefix boxes, so the list selection makes no difference here. Div
    /// visibility is left as it was.
    /// </summary>
    public void ShowUnEnable1()
    {
        txtSubNo.Enabled = false;
        txtSubNum.Enabled = false;
        ddlPris.Enabled = false;
        if (ddlPris.SelectedValue == "0")
        {
            txtPreNum2.Enabled = false;
            txtPreNum1.Enabled = false;
        }
        else
        {
            txtPreNum1.Enabled = false;
            txtPreNum2.Enabled = false;
        }
    }
}
