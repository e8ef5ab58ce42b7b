/*
 * Edits the points rules of one member type, chosen in ddlviptype, and stores them as key/value
 * settings through RMVipSetBll. On the first request BindType fills the type list, ShowTable
 * copies the stored rows into the radio buttons and text boxes, and ShowInfo loads the separate
 * first-order gift setting. Every request then re-attaches the client onclick handlers, re-applies
 * the enable states and scrolls divQuery. Saving flattens the controls into a Hashtable of keys to
 * pipe-joined strings (GetHashTable), so that method and ShowTable must agree on key names and
 * field order. hidRDSel carries the chosen consume-type code "1"–"9" between requests; codes 4,
 * 5–8 and 9 also have detail rows kept in gv1, gv2 and gv3 through Add, Del and BindingGv.
 */
using EVMETOR.ISHOP4.BLL;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;

public class ProCode_Vip_ScoreRule : BasePage
{
    /// <summary>
    /// Paired buttons such as Radio1/Radio1_2 are the yes and no choices of one setting.
    /// GetHashTable reads the first button of most pairs, but for the Radio3 and Radio4 pairs it
    /// reads the second one, so with neither checked those two save as on.
    /// </summary>
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// Holds the selected consume-type code. Add, Del, BindingGv and GetHashTable all read it, and
    /// Page_Load replays ChangeUI with it whenever it is not empty.
    /// </summary>
    protected TextBox hidRDSel;
    protected Button btnBind;
    protected DropDownList ddlviptype;
    protected RadioButton Radio1;
    protected RadioButton Radio1_2;
    protected RadioButton Radio2;
    protected RadioButton Radio2_2;
    protected RadioButton Radio3;
    protected RadioButton Radio3_2;
    protected RadioButton Radio4;
    protected RadioButton Radio4_2;
    protected RadioButton Radio5;
    protected RadioButton Radio5_2;
    /// <summary>
    /// Its SelectedValue is saved as-is under pos_vipitem_point and restored directly from that
    /// row.
    /// </summary>
    protected RadioButtonList rdoItem;
    protected RadioButton rbItemY;
    protected RadioButton rbItemN;
    protected DropDownList ddlItemtype;
    protected TextBox txtItemRate;
    protected RadioButton rbGWQScoreY;
    protected RadioButton rbGWQScoreN;
    protected DropDownList ddlGWQScore;
    protected RadioButton Radio6;
    protected RadioButton Radio6_2;
    protected TextBox tb1;
    protected RadioButton Radio7;
    protected RadioButton Radio7_2;
    protected TextBox tb3;
    protected RadioButton Radio8;
    protected RadioButton Radio8_2;
    protected TextBox tbVip;
    protected TextBox tb2;
    protected RadioButton Radio9;
    protected RadioButton Radio9_2;
    /// <summary>
    /// Passed to the client setEnable together with tb4, so the weekday boxes follow Radio9.
    /// </summary>
    protected HtmlGenericControl Week;
    protected HtmlInputCheckBox week1;
    protected HtmlInputCheckBox week2;
    protected HtmlInputCheckBox week3;
    protected HtmlInputCheckBox week4;
    protected HtmlInputCheckBox week5;
    protected HtmlInputCheckBox week6;
    protected HtmlInputCheckBox week7;
    /// <summary>
    /// Comma-separated weekday numbers 1–7, such as "1,3,7". The server saves this value and never
    /// reads the week1..week7 checkboxes; ShowTable splits it to tick them.
    /// </summary>
    protected HtmlInputHidden hidweek;
    protected TextBox tb4;
    protected TextBox tbfk;
    protected HtmlInputRadioButton rd1;
    protected TextBox tb5;
    protected HtmlInputRadioButton rd2;
    protected TextBox tb6;
    protected TextBox tb7;
    protected HtmlInputRadioButton rd3;
    protected HtmlInputRadioButton rd4;
    protected TextBox tb8;
    /// <summary>
    /// hidNO1, hidNO2 and hidNO3 hold the key of the row to delete from gv1, gv2 and gv3; Del picks
    /// one by consume code.
    /// </summary>
    protected TextBox hidNO1;
    protected TextBox hidNO2;
    protected TextBox hidNO3;
    /// <summary>
    /// When the client posts "1" here, Page_Load scrolls divQuery to 632 and resets the value to
    /// "0".
    /// </summary>
    protected HtmlInputHidden scroll;
    protected HtmlGenericControl mydiv1;
    protected Controls_UCBaseCode ProType;
    protected TextBox txtProMoney;
    protected TextBox txtVipNum;
    protected Button btnAdd1;
    protected Button btnDel1;
    protected EVMETOR.WebControl.GridViewEx gv1;
    protected HtmlInputRadioButton rd5;
    protected HtmlInputRadioButton rd6;
    protected HtmlInputRadioButton rd7;
    protected HtmlInputRadioButton rd8;
    protected Button btnAdd2;
    protected Button btnDel2;
    protected HtmlGenericControl mydiv2;
    protected TextBox txtCostUp;
    protected TextBox txtCostDown;
    protected TextBox txtCostMoney;
    protected EVMETOR.WebControl.GridViewEx gv2;
    protected HtmlInputRadioButton rd9;
    protected TextBox tb9;
    protected HtmlGenericControl mydiv3;
    protected Controls_UCBaseCode txtPP;
    protected TextBox txtPPMoney;
    protected TextBox txtPPVipNum;
    protected Button btnAdd3;
    protected Button btnDel3;
    protected EVMETOR.WebControl.GridViewEx gv3;
    protected RadioButton radScoreY;
    protected RadioButton radScoreN;
    protected TextBox txtScoreVal;
    protected Button btnSave;
    protected Button Button2;

    /// <summary>
    /// One BLL instance of each kind per page instance; every data call on this page goes through
    /// these two fields or static helpers.
    /// </summary>
    RMVipTypeBll _rmVipTypeBll = new RMVipTypeBll();
    RMVipSetBll _rmVipSetBll = new RMVipSetBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request so that client script can call the AjaxPro method IsExistCode.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Vip_ScoreRule), this.Page);
        if (!IsPostBack)
        {
            AddAttribute();
            // BindType has to come first: ShowTable, ShowInfo and the later handlers all read
            // ddlviptype.SelectedValue, and with no types ShowTable returns without touching the
            // controls.
            BindType();
            ShowTable();
            // Puts defaults back into boxes that ShowTable left empty. A stored "1|" splits into
            // two fields, so tb1 becomes "" and is then reset to "1".
            tb1.Text = tb1.Text.Trim() == "" ? "1" : tb1.Text;
            tb2.Text = tb2.Text.Trim() == "" ? "1" : tb2.Text;
            tbVip.Text = tbVip.Text.Trim() == "" ? "2" : tbVip.Text;
            tb3.Text = tb3.Text.Trim() == "" ? "1" : tb3.Text;
            tb4.Text = tb4.Text.Trim() == "" ? "1" : tb4.Text;

            // Both options show as on unless ShowTable loaded them as off.
            Radio3.Checked = !Radio3_2.Checked;
            Radio4.Checked = !Radio4_2.Checked;

            ViewState["scroll"] = false;
            ShowInfo();
            RegisterJs("SetDivHegith(1, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", Page);
        }
        // These run after ShowTable on the first request and after posted values are restored on
        // later ones, so client handlers and server enable states follow the current radio
        // buttons.
        SetClickAttribute();
        ShowEnable();

        if (hidRDSel.Text != "")
        {
            // JavaScriptStringEncode keeps the posted code from ending the quoted ChangeUI
            // argument.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOW", "<script>ChangeUI('" + HttpUtility.JavaScriptStringEncode(hidRDSel.Text) + "');</script>", false);
        }
        // A scroll value of "1" returns the view to the detail-grid area at 632. Any other request
        // scrolls to the top.
        if (IsPostBack && scroll.Value == "1")
        {
            scroll.Value = "0";
            RegisterJs("SetDivHegith(1, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);" +
                "document.getElementById('divQuery').scrollTop=632;", Page);
        }
        else
        {
            RegisterJs("SetDivHegith(1, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);" +
                "document.getElementById('divQuery').scrollTop=0;", Page);
        }
    }

    public void ShowInfo()
    {
        // Reads the first-order gift row for the selected type, with "1" as the second argument.
        // Only give_flag "1" counts as on; any other flag, or no row, shows the off state with the
        // box disabled.
        DataTable dt = _rmVipSetBll.GetVipGiveSetInfo(ddlviptype.SelectedValue, "1");
        if (dt.Rows.Count > 0)
        {
            string give_flag = dt.Rows[0]["give_flag"].ToString().Trim();
            if (give_flag == "1")
            {
                radScoreY.Checked = true;
                radScoreN.Checked = false;
                txtScoreVal.Enabled = true;
            }
            else
            {
                radScoreY.Checked = false;
                radScoreN.Checked = true;
                txtScoreVal.Enabled = false;
            }
            // The stored give_val is shown even when the flag is off, in the disabled box. For
            // example, a row with flag "1" and value "50" shows Yes with 50 editable.
            string give_val = dt.Rows[0]["give_val"].ToString().Trim();
            txtScoreVal.Text = give_val;
        }
        else
        {
            radScoreN.Checked = true;
            radScoreY.Checked = false;
            txtScoreVal.Text = "";
            txtScoreVal.Enabled = false;
        }

    }
    public void btnSave_Click(object sender, EventArgs e)
    {
        #region 首单赠送积分设置
        // The gift setting is saved in its own try before the type check and rule validation
        // below. It is therefore stored even when those checks stop the rest of the save, and a
        // failure here only alerts.
        try
        {
            if (!radScoreY.Checked)
            {
                // Clearing the box when No is chosen makes the saved value empty.
                txtScoreVal.Text = "";
            }
            _rmVipSetBll.SaveVipGiveSet(ddlviptype.SelectedValue, "1", radScoreY.Checked ? "1" : "0", txtScoreVal.Text.ToString().Trim(), GVar.OperId);
        }
        catch (Exception ex)
        {
            BasePage.Alert("保存异常，异常原因：" + ex.Message.ToString(), Page);
        }
        #endregion

        if (!CheckType())
        {
            return;
        }
        if (!CheckScoreRule())
        {
            return;
        }
        // All rule keys are written in one call. The change log is written only when that call
        // reports success.
        if (_rmVipSetBll.UpdateScoreRule(ddlviptype.SelectedValue.Trim(), GetHashTable()))
        {
            InsertOperRecord();
            // A random key is used so this script does not replace another script registered under
            // a fixed name.
            ScriptManager.RegisterStartupScript(Page, GetType(), new Random().Next(1000).ToString(), "<script>document.getElementById('divQuery').scrollTop=0;alert('保存成功!');</script>", false);
        }
        else
        {
            ScriptManager.RegisterStartupScript(Page, GetType(), new Random().Next(1000).ToString(), "<script>document.getElementById('divQuery').scrollTop=0;alert('保存失败!');</script>", false);
            RegisterJs("document.getElementById('divQuery').scrollTop=0;", Page);
        }
        //精简版，刷新页面该会员类型得所有积分规则
        if (PubClass.GetSystemValue("TradeVersions") == "A")
        {
            // Only when TradeVersions is "A", the rules are reloaded from storage and the
            // empty-box defaults are applied again. BindType and ShowInfo are not rerun.
            AddAttribute();
            ShowTable();
            tb1.Text = tb1.Text.Trim() == "" ? "1" : tb1.Text;
            tb2.Text = tb2.Text.Trim() == "" ? "1" : tb2.Text;
            tbVip.Text = tbVip.Text.Trim() == "" ? "2" : tbVip.Text;
            tb3.Text = tb3.Text.Trim() == "" ? "1" : tb3.Text;
            tb4.Text = tb4.Text.Trim() == "" ? "1" : tb4.Text;
        }
    }
    /// <summary>
    /// 判断输入合法性
    /// </summary>
    /// <returns></returns>
    public bool CheckScoreRule()
    {
        // flag is never changed, so the method returns true unless one of the checks below returns
        // false first.
        bool flag = true;
        string weekDayRate = tb2.Text.Trim();
        if (!string.IsNullOrEmpty(weekDayRate))
        {
            // tb2 holds comma-separated days of the month. An empty piece means a leading,
            // trailing or doubled comma: "1,,15" fails and "1,15" passes. The pieces are not
            // checked to be numbers.
            string[] strDay = weekDayRate.Split(',');
            if (strDay.Length > 0)
            {
                for (int i = 0; i < strDay.Length; i++)
                {
                    if (string.IsNullOrEmpty(strDay[i]))
                    {
                        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "s", "<script>alert('每月第几天倍数积分：逗号前后没有设置天数，请重新设置！');</script>", false);
                        return false;
                    }
                }
            }
        }
        //判断商品积分内容
        if (rbItemY.Checked)
        {
            // Used only when item points are on. ddlItemtype "0" words the alert as a discount
            // rate, and any other value as a margin rate.
            string rateVal = txtItemRate.Text.Trim();
            string rateType = ddlItemtype.SelectedValue;
            if (string.IsNullOrEmpty(rateVal))
            {
                if (rateType == "0")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "myshow", "<script>alert('启用设置商品积分，折扣率不能为空，请重新设置！');</script>", false);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "myshow", "<script>alert('启用设置商品积分，毛利率不能为空，请重新设置！');</script>", false);
                }
                return false;
            }
            // The rate must lie between 1 and 100 inclusive after SIString.TryDec. "0.5" fails and
            // "100" passes.
            decimal parseResult = SIString.TryDec(rateVal);
            if (parseResult < 1 || parseResult > 100)
            {
                if (rateType == "0")
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "myshow", "<script>alert('启用设置商品积分，折扣率必须是1-100中间数值，请重新设置！');</script>", false);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "myshow", "<script>alert('启用设置商品积分，毛利率必须是1-100中间数值，请重新设置！');</script>", false);
                }
                return false;
            }
        }
        return flag;
    }
    #region 保存按钮的权限
    /// <summary>
    /// 保存按钮的权限
    /// </summary>
    /// <param name="menu_id"></param>
    private void Buttonbtn(string menu_id)
    {
        // For each rights row with GRANT_ID "1", btnSave is enabled only when the user's grant1
        // column is "1". Operator "1001" skips the switch, so btnSave keeps its current state, and
        // other grant ids change nothing.
        string oper_id = GVar.OperId.Trim();
        DataRow dr = BasePage.GetUserGrant(menu_id);
        //增删改查打印审核按钮
        DataTable buttonstable = CommonBLL.GetRightButtons(menu_id);
        if (buttonstable == null) return;
        if (buttonstable.Rows.Count < 1) return;
        foreach (DataRow drname in buttonstable.Rows)
        {
            string grant = drname["GRANT_ID"].ToString();
            string buttonname = drname["BUTTONS"].ToString();
            char[] sp = new char[] { ',' };
            string[] spbuttobname = buttonname.Split(sp);
            if (!oper_id.Trim().Equals("1001"))
            {
                switch (grant)
                {
                    case "1":
                        if (dr["grant1"].ToString() == "1")
                        {
                            btnSave.Enabled = true;
                        }
                        else
                        {
                            btnSave.Enabled = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // The add, delete and rebind buttons all act on the consume-type code held in hidRDSel, so
        // one handler serves every detail grid.
        Add(hidRDSel.Text);
    }
    protected void btnDel_Click(object sender, EventArgs e)
    {
        Del(hidRDSel.Text);
    }
    protected void btnBind_Click(object sender, EventArgs e)
    {
        BindingGv(hidRDSel.Text);
    }

    protected void ddlviptype_SelectedIndexChanged(object sender, EventArgs e)
    {
        // ShowTable only ever ticks weekday boxes and never clears them. Without this reset, days
        // of the previous type would stay ticked.
        week1.Checked = false;
        week2.Checked = false;
        week3.Checked = false;
        week4.Checked = false;
        week5.Checked = false;
        week6.Checked = false;
        week7.Checked = false;
        ShowTable();
        // Page_Load's ShowEnable ran before this event loaded the new type's states, so it is
        // applied again here.
        ShowEnable();
        RegisterJs("document.getElementById('divQuery').scrollTop=0;", Page);
        ViewState["scroll"] = false;
        ShowInfo();
    }
    /// <summary>
    /// 获取所有积分规则值
    /// </summary>
    private Hashtable GetHashTable()
    {
        // Keys mirror those read by ShowTable. Single flags are "1" or "0", and compound values
        // are pipe-joined in the field order ShowTable splits.
        Hashtable ht = new Hashtable();
        ht.Add("pos_record_vip", Radio1.Checked ? "1" : "0");
        ht.Add("pos_vip_acc_int", Radio2.Checked ? "1" : "0");
        ht.Add("pos_vip_policy", Radio3_2.Checked ? "0" : "1");
        ht.Add("pos_vip_policy_pc", Radio4_2.Checked ? "0" : "1");
        ht.Add("pos_buysend_noacc", Radio5.Checked ? "1" : "0");
        ht.Add("pos_vipitem_point", rdoItem.SelectedValue.ToString());
        // Format is flag|multiplier. With Radio6 checked and tb1 "2" the value is "1|2". The next
        // key does the same with Radio7 and tb3.
        ht.Add("pos_vip_birthday", (Radio6.Checked ? "1" : "0") + "|" + SIString.TryDec(tb1.Text.Trim()).ToString());
        ht.Add("pos_vip_birthday_num", (Radio7.Checked ? "1" : "0") + "|" + SIString.TryDec(tb3.Text.Trim()).ToString());
        // Format is flag|days|multiplier. Days stay raw text, with empty replaced by "1"; an empty
        // multiplier becomes "2". With Radio8 on, tb2 "1,15" and tbVip "3", the value is
        // "1|1,15|3". The days use commas, so splitting on pipes still gives three fields.
        ht.Add("pos_vip_multiple", (Radio8.Checked ? "1" : "0") + "|" + (tb2.Text.Trim() == "" ? "1" : tb2.Text.Trim()) + "|" + (tbVip.Text.Trim() == "" ? "2" : SIString.TryDec(tbVip.Text.Trim()).ToString()));
        // Format is flag|weekdays|multiplier, taken from hidweek and raw tb4. For example
        // "1|1,7|2".
        ht.Add("pos_vip_week", (Radio9.Checked ? "1" : "0") + "|" + hidweek.Value + "|" + tb4.Text.Trim());
        // Only codes "1" to "9" are recognised; any other hidRDSel value saves an empty
        // pos_consume_type. Only codes 1, 2, 4 and 9 add their own extra keys, and those keys are
        // left out of the table for every other code.
        string jfType = "";
        if (hidRDSel.Text == "1")
        {
            jfType = "1";
            // The amount for the fixed "spend X per point" rule is saved as raw text.
            ht.Add("pos_byonly_limit", tb5.Text.Trim());
            //不限制每月每单可积分次数
            ht.Add("pos_byonly_limitnum", "1");
        }
        else if (hidRDSel.Text == "2")
        {
            jfType = "2";
            ht.Add("pos_bytiem_limit", tb6.Text.Trim());
            ht.Add("pos_bytiem_score", tb7.Text.Trim());
        }
        else if (hidRDSel.Text == "3")
        {
            jfType = "3";
        }
        else if (hidRDSel.Text == "4")
        {
            jfType = "4";
            // A non-empty tb8 is normalised through SIString.TryDec. An empty box is saved as an
            // empty string.
            string score = tb8.Text.Trim();
            if (!string.IsNullOrEmpty(score))
            {
                decimal reulst = SIString.TryDec(score);
                score = reulst.ToString();
            }
            ht.Add("pos_consume_score", score);
            //不限制每月每单参与积分的类别数
            ht.Add("pos_consume_scorenu", "1");
        }
        else if (hidRDSel.Text == "5")
        {
            jfType = "5";
        }
        else if (hidRDSel.Text == "6")
        {
            jfType = "6";
        }
        else if (hidRDSel.Text == "7")
        {
            jfType = "7";
        }
        else if (hidRDSel.Text == "8")
        {
            jfType = "8";
        }
        else if (hidRDSel.Text == "9")
        {
            jfType = "9";
            string score = tb9.Text.Trim();
            if (!string.IsNullOrEmpty(score))
            {
                decimal result = SIString.TryDec(score);
                score = result.ToString();
            }
            ht.Add("pos_ppconsume_score", score);
            //不限制每月每单参与积分的品牌数
            ht.Add("pos_ppconsume_jfnum", "1");
        }
        ht.Add("pos_consume_type", jfType);
        #region 父卡积分比率设置
        if (!string.IsNullOrEmpty(tbfk.Text))
        {
            // Only written when the box has text. Text that is no number is saved as
            // SIString.TryDec's 0, as the page's other rates are.
            ht.Add("pos_father_jf", SIString.TryDec(tbfk.Text.Trim()));
        }
        #endregion
        #region 启用商品积分【0:折扣--范围】【1:毛利--数值】
        // Format is flag|type|rate, and the rate goes through TryDec even when the feature is off.
        // With No, type "0" and rate "0", the value is "0|0|0".
        ht.Add("pos_item_jf", (rbItemY.Checked ? "1" : "0") + "|" + ddlItemtype.SelectedValue.Trim().ToString()
                + "|" + SIString.TryDec(txtItemRate.Text.Trim()).ToString());
        #endregion
        #region 启用购物券不积分
        // On gives "1|" plus the dropdown value; off is always the fixed "0|0", whatever the
        // dropdown shows.
        ht.Add("pos_vip_use_shp", rbGWQScoreY.Checked ? "1|" + ddlGWQScore.SelectedValue.Trim() : "0|0");
        #endregion
        return ht;
    }
    private string GetValueByPramId(string pramId)
    {
        // Reads one system setting through CommonBLL, trimmed.
        return CommonBLL.GetSystemValue(pramId).Trim();
    }
    private bool SetValueByPramId(string key, string value)
    {
        // Writes one system setting through CommonBLL and returns its success flag.
        return CommonBLL.SetSystemValue(key, value);
    }
    /// <summary>
    /// 设置控制TEXTBOX可输入的属性
    /// </summary>
    private void SetClickAttribute()
    {
        // Called from Page_Load on every request. Each pair calls setEnable with true or false and
        // the ClientIDs of the boxes it controls, so enabling happens in the browser without a
        // postback.
        Radio6.Attributes.Add("onclick", "setEnable(this,true,'" + tb1.ClientID + "')");
        Radio6_2.Attributes.Add("onclick", "setEnable(this,false,'" + tb1.ClientID + "')");

        Radio7.Attributes.Add("onclick", "setEnable(this,true,'" + tb3.ClientID + "')");
        Radio7_2.Attributes.Add("onclick", "setEnable(this,false,'" + tb3.ClientID + "')");

        Radio8.Attributes.Add("onclick", "setEnable(this,true,'" + tb2.ClientID + "','" + tbVip.ClientID + "')");
        Radio8_2.Attributes.Add("onclick", "setEnable(this,false,'" + tb2.ClientID + "','" + tbVip.ClientID + "')");

        Radio9.Attributes.Add("onclick", "setEnable(this,true,'" + tb4.ClientID + "','" + Week.ClientID + "')");
        Radio9_2.Attributes.Add("onclick", "setEnable(this,false,'" + tb4.ClientID + "','" + Week.ClientID + "')");

        // setEnable2 receives the consume-type code with its boxes. rd3 and rd5–rd8 get no handler
        // here.
        rd1.Attributes.Add("onclick", "setEnable2(this,'1','" + tb5.ClientID + "')");
        rd2.Attributes.Add("onclick", "setEnable2(this,'2','" + tb6.ClientID + "','" + tb7.ClientID + "')");
        rd4.Attributes.Add("onclick", "setEnable2(this,'4','" + tb8.ClientID + "');");
        rd9.Attributes.Add("onclick", "setEnable2(this,'9','" + tb9.ClientID + "');");

        // setEnable is called once per control, so the dropdown and the rate box switch together.
        rbItemY.Attributes.Add("onclick", "setEnable(this,true,'" + ddlItemtype.ClientID + "');setEnable(this,true,'" + txtItemRate.ClientID + "');");
        rbItemN.Attributes.Add("onclick", "setEnable(this,false,'" + ddlItemtype.ClientID + "');setEnable(this,false,'" + txtItemRate.ClientID + "');");

        rbGWQScoreY.Attributes.Add("onclick", "setEnable(this,true,'" + ddlGWQScore.ClientID + "');");
        rbGWQScoreN.Attributes.Add("onclick", "setEnable(this,false,'" + ddlGWQScore.ClientID + "');");
    }
    /// <summary>
    /// 删除前进行提示
    /// </summary>
    private void AddAttribute()
    {
        // Client-side guards that cancel the postback. Delete needs a row key in hidNO1; add for
        // the amount grid needs an amount; add for brands needs a brand and an amount. btnAdd1,
        // btnDel2 and btnDel3 get no guard here.
        btnDel1.Attributes.Add("onclick", "if(document.getElementById('" + hidNO1.ClientID + "').value == ''){alert('请选择要删除的数据！');return false;}else {return true;}");
        string addStr2 = "if(document.getElementById('" + txtCostMoney.ClientID + "').value == ''){" +
                        " alert('请输入金额！'); return false;}";
        addStr2 += " else {return true;} ";
        btnAdd2.Attributes.Add("onclick", addStr2);
        string addStr3 = "if(document.getElementById('" + txtPP.objNo.ClientID + "').value == ''){" +
                        " alert('请选择品牌！'); return false;}";
        addStr3 += "else if(document.getElementById('" + txtPPMoney.ClientID + "').value == ''){" +
                        " alert('请输入金额！'); return false;}";
        // This script returns false only on a failed check and otherwise lets the click post back.
        btnAdd3.Attributes.Add("onclick", addStr3);
    }
    /// <summary>
    /// 绑定会员类型
    /// </summary>
    private void BindType()
    {
        // After DataBind the list's first type is the selected value, and the first load reads
        // that type's rules.
        DataTable dt = _rmVipTypeBll.Select();
        ddlviptype.DataSource = dt;
        ddlviptype.DataTextField = "TYPE_NAME";
        ddlviptype.DataValueField = "TYPE_ID";
        ddlviptype.DataBind();
    }
    /// <summary>
    /// 检查ddlViptypeId是否为空
    /// </summary>
    private bool CheckType()
    {
        // SelectedValue is empty only when no member types were bound.
        string typeid = ddlviptype.SelectedValue;
        if (string.IsNullOrEmpty(typeid))
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "s", "<script>alert('请选择会员卡等级!');</script>", false);
            return false;
        }
        return true;
    }
    /// <summary>
    /// 控制TEXTBOX是否可以输入
    /// </summary>
    private void ShowEnable()
    {
        // Server-side mirror of the client setEnable rules, so posted pages keep boxes enabled to
        // match their radio buttons. The weekday boxes are handled by the client SetWeekDisabled
        // instead.
        tb1.Enabled = Radio6.Checked;
        tb3.Enabled = Radio7.Checked;
        tb2.Enabled = tbVip.Enabled = Radio8.Checked;
        ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "week", "<script>SetWeekDisabled();</script>", false);

        tb5.Enabled = rd1.Checked;
        // tb6 and tb7 are the amount and points of the per-visit rule, and both follow rd2.
        tb6.Enabled = tb7.Enabled = rd2.Checked;
        tb8.Enabled = rd4.Checked;
        tb9.Enabled = rd9.Checked;
    }
    /// <summary>
    /// 填充积分规则值
    /// </summary>
    private void ShowTable()
    {
        // Collects the ChangeUI call from the pos_consume_type row. If no such row exists, an
        // empty script is registered at the end.
        string strUIShow = "";
        string type_id = ddlviptype.SelectedValue;
        if (string.IsNullOrEmpty(type_id))
        {
            return;
        }
        // Each returned row is one setting, with SYS_VAR_ID as the key and SYS_VAR_VALUE as the
        // stored string.
        DataTable dt = _rmVipSetBll.GetScoreRule(ddlviptype.SelectedValue, "");

        // With no stored rules the defaults are applied: record and accumulate off, special-price
        // and manual-discount points on, all multipliers off, consume type 1 with tb5 "0", and
        // item and coupon exclusions off.
        if (dt == null || dt.Rows.Count < 1)
        {
            Radio1.Checked = false;
            Radio1_2.Checked = true;
            Radio2.Checked = false;
            Radio2_2.Checked = true;
            Radio3.Checked = true;
            Radio3_2.Checked = false;
            Radio4.Checked = true;
            Radio4_2.Checked = false;
            Radio5.Checked = false;
            Radio5_2.Checked = true;
            Radio6.Checked = false;
            Radio6_2.Checked = true;
            tb1.Text = "1";
            Radio7.Checked = false;
            Radio7_2.Checked = true;
            tb2.Text = "1";
            tbVip.Text = "2";
            Radio8.Checked = false;
            Radio8_2.Checked = true;
            tb3.Text = "1";
            Radio9.Checked = false;
            Radio9_2.Checked = true;
            tb4.Text = "1";
            rd1.Checked = true;
            rd2.Checked = false;
            rd3.Checked = false;
            rd4.Checked = false;
            rd5.Checked = false;
            rd6.Checked = false;
            rd7.Checked = false;
            rd8.Checked = false;
            rd9.Checked = false;
            tb5.Text = "0";
            tb6.Text = "";
            tb7.Text = "";
            tb8.Text = "";
            tb9.Text = "";
            // Code "1" matches no grid in BindingGv, so this call queries without binding
            // anything.
            BindingGv("1");
            // Radio3 was just set on, so this takes the second branch and enables the Radio5 pair.
            if (Radio3_2.Checked)
            {
                Radio5.Enabled = false;
                Radio5_2.Enabled = false;
            }
            else if (Radio3.Checked)
            {
                Radio5.Enabled = true;
                Radio5_2.Enabled = true;
            }
            rbItemY.Checked = false;
            rbItemN.Checked = true;
            ddlItemtype.SelectedValue = "0";
            txtItemRate.Text = "0";
            rbGWQScoreY.Checked = false;
            rbGWQScoreN.Checked = true;
            ddlGWQScore.SelectedValue = "0";

            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "showmyjs", "<script>ChangeUI('1')</script>", false);
            return;
        }
        #region 初始化页面显示内容
        // The item and coupon sections are reset before the loop because their rows may be
        // missing. Their CheckedChanged handlers are called directly to apply the disabled state.
        // Other settings with no row keep whatever the controls already hold.
        rbItemY.Checked = false;
        rbItemN.Checked = true;
        ddlItemtype.SelectedValue = "0";
        txtItemRate.Text = "0";
        rbItemN_CheckedChanged(null, null);
        rbGWQScoreY.Checked = false;
        rbGWQScoreN.Checked = true;
        ddlGWQScore.SelectedValue = "0";
        rbGWQScoreN_CheckedChanged(null, null);
        #endregion

        // Rows are matched by key; unknown keys are ignored.
        foreach (DataRow dr in dt.Rows)
        {
            string _numID = dr["SYS_VAR_ID"].ToString();
            string _valueID = dr["SYS_VAR_VALUE"].ToString();
            if (_numID.Equals("pos_record_vip"))
            {
                Radio1.Checked = _valueID.Equals("1") ? true : false;
                Radio1_2.Checked = !Radio1.Checked;
            }
            else if (_numID.Equals("pos_vip_acc_int"))
            {
                Radio2.Checked = _valueID.Equals("1") ? true : false;
                Radio2_2.Checked = !Radio2.Checked;
            }
            else if (_numID.Equals("pos_vip_policy"))
            {
                // Any value other than "0", including an empty one, counts as on. The Radio5 pair
                // is enabled only while Radio3 is on, as in the Radio3 handlers.
                Radio3.Checked = _valueID.Equals("0") ? false : true;
                Radio3_2.Checked = !Radio3.Checked;
                if (Radio3_2.Checked)
                {
                    Radio5.Enabled = false;
                    Radio5_2.Enabled = false;
                }
                else
                {
                    Radio5.Enabled = true;
                    Radio5_2.Enabled = true;
                }
            }
            else if (_numID.Equals("pos_vip_policy_pc"))
            {
                Radio4.Checked = _valueID.Equals("0") ? false : true;
                Radio4_2.Checked = !Radio4.Checked;
            }
            else if (_numID.Equals("pos_buysend_noacc"))
            {
                // As with the policy keys, any value other than "0" reads as on.
                Radio5.Checked = _valueID.Equals("0") ? false : true;
                Radio5_2.Checked = !Radio5.Checked;
            }
            else if (_numID.Equals("pos_vipitem_point"))
            {
                rdoItem.SelectedValue = _valueID;
            }
            else if (_numID.Equals("pos_vip_birthday"))
            {
                // Only exactly two fields are applied; any other shape leaves the controls
                // unchanged. "1|2" turns Radio6 on and sets tb1 to "2".
                string[] str = _valueID.Trim().Split('|');
                if (str.Length == 2)
                {
                    Radio6.Checked = str[0].Equals("1") ? true : false;
                    Radio6_2.Checked = !Radio6.Checked;
                    tb1.Text = str[1];
                }
            }
            else if (_numID.Equals("pos_vip_birthday_num"))
            {
                string[] str = _valueID.Trim().Split('|');
                if (str.Length == 2)
                {
                    Radio7.Checked = str[0].Equals("1") ? true : false;
                    Radio7_2.Checked = !Radio7.Checked;
                    tb3.Text = str[1];
                }
            }
            else if (_numID.Equals("pos_vip_multiple"))
            {
                // "1|1,15|3" turns Radio8 on, sets tb2 to "1,15" and sets tbVip to "3". Values
                // that do not have exactly three fields are skipped.
                string[] str = _valueID.Trim().Split('|');
                if (str.Length == 3)
                {
                    Radio8.Checked = str[0].Equals("1") ? true : false;
                    Radio8_2.Checked = !Radio8.Checked;
                    tb2.Text = str[1];
                    tbVip.Text = str[2];
                }
            }
            else if (_numID.Equals("pos_vip_week"))
            {
                // "1|1,3,7|2" turns Radio9 on, ticks week1, week3 and week7 and sets tb4 to "2".
                // Pieces outside 1–7 are ignored.
                string[] str = _valueID.Trim().Split('|');
                if (str.Length == 3)
                {
                    Radio9.Checked = str[0].Equals("1") ? true : false;
                    Radio9_2.Checked = !Radio9.Checked;
                    hidweek.Value = str[1];
                    tb4.Text = str[2];
                    if (!string.IsNullOrEmpty(hidweek.Value))
                    {
                        string[] strhidweek = hidweek.Value.Split(',');
                        foreach (string strWeek in strhidweek)
                        {
                            if (!string.IsNullOrEmpty(strWeek.Trim()))
                            {
                                string ss = strWeek.Trim();
                                switch (ss)
                                {
                                    case "1":
                                        week1.Checked = true;
                                        break;
                                    case "2":
                                        week2.Checked = true;
                                        break;
                                    case "3":
                                        week3.Checked = true;
                                        break;
                                    case "4":
                                        week4.Checked = true;
                                        break;
                                    case "5":
                                        week5.Checked = true;
                                        break;
                                    case "6":
                                        week6.Checked = true;
                                        break;
                                    case "7":
                                        week7.Checked = true;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            else if (_numID.Equals("pos_consume_type"))
            {
                // Binds the detail grid for this code and queues ChangeUI for it. Only the
                // matching rd button is set checked; a value outside 1–9 checks none.
                BindingGv(_valueID);
                strUIShow = "ChangeUI('" + HttpUtility.JavaScriptStringEncode(_valueID) + "');";
                switch (_valueID)
                {
                    case "1":
                        rd1.Checked = true;
                        break;
                    case "2":
                        rd2.Checked = true;
                        break;
                    case "3":
                        rd3.Checked = true;
                        break;
                    case "4":
                        rd4.Checked = true;
                        break;
                    case "5":
                        rd5.Checked = true;
                        break;
                    case "6":
                        rd6.Checked = true;
                        break;
                    case "7":
                        rd7.Checked = true;
                        break;
                    case "8":
                        rd8.Checked = true;
                        break;
                    case "9":
                        rd9.Checked = true;
                        break;
                    default:
                        break;
                }
            }
            else if (_numID.Equals("pos_byonly_limit"))
            {
                tb5.Text = _valueID;
            }
            else if (_numID.Equals("pos_byonly_limitnum"))
            {
            }
            else if (_numID.Equals("pos_bytiem_limit"))
            {
                tb6.Text = _valueID;
            }
            else if (_numID.Equals("pos_bytiem_score"))
            {
                tb7.Text = _valueID;
            }
            else if (_numID.Equals("pos_consume_score"))
            {
                tb8.Text = _valueID;
            }
            else if (_numID.Equals("pos_consume_scorenu"))
            {
            }
            else if (_numID.Equals("pos_ppconsume_score"))
            {
                // The stored value shows only if rd9 is already checked when this row is reached,
                // which depends on the row order from GetScoreRule; otherwise "0" is shown.
                tb9.Text = rd9.Checked ? _valueID : "0";
            }
            else if (_numID.Equals("pos_father_jf"))
            {
                tbfk.Text = _valueID;
            }
            else if (_numID.Equals("pos_item_jf"))
            {
                // "1|1|30" turns item points on, selects type "1", sets the rate to 30 and enables
                // both controls. The controls stay disabled when the flag is "0".
                string[] str = _valueID.Trim().Split('|');
                if (str.Length == 3)
                {
                    rbItemY.Checked = str[0].Equals("1") ? true : false;
                    rbItemN.Checked = !rbItemY.Checked;
                    ddlItemtype.SelectedValue = str[1];
                    txtItemRate.Text = str[2];
                    if (rbItemY.Checked)
                    {
                        rbItemY_CheckedChanged(null, null);
                    }
                }
            }
            else if (_numID.Equals("pos_vip_use_shp"))
            {
                // "1|2" turns coupon exclusion on with dropdown value "2" and enables the
                // dropdown. Values that do not have exactly two fields are skipped.
                string[] arrValue = _valueID.Trim().Split('|');
                if (arrValue.Length == 2)
                {
                    rbGWQScoreY.Checked = arrValue[0].Equals("1") ? true : false;
                    rbGWQScoreN.Checked = !rbGWQScoreY.Checked;
                    ddlGWQScore.SelectedValue = arrValue[1];
                    if (rbGWQScoreY.Checked)
                    {
                        rbGWQScoreY_CheckedChanged(null, null);
                    }
                }
            }
        }
        ScriptManager.RegisterStartupScript(Page, GetType(), "showmyjs", "<script>" + strUIShow + "</script>", false);
    }
    /// <summary>
    /// 根据积分规则ID获取Model
    /// </summary>
    private t_rm_vip_set GetModel(string flag, string typeid)
    {
        // Builds one detail row for the consume-type code. Fields start at empty or zero with
        // vip_num 1, and a code outside 4–9 returns null.
        t_rm_vip_set model = new t_rm_vip_set();
        model.vip_type = typeid;
        model.memo = "";
        model.jf_type = "";
        model.vip_item_cls = "";
        model.vip_amt = 0M;
        model.low_amt = 0M;
        model.high_amt = 0M;
        model.vip_num = 1;
        if (flag == "4")
        {
            model.jf_type = "4";
            model.vip_item_cls = ProType.objNo.Text.Trim();
            // An empty or non-numeric amount counts as 0, which Add refuses. The earned points fall
            // back to 1 when the box does not parse.
            model.vip_amt = SIString.TryDec(txtProMoney.Text.Trim());
            model.vip_num = SIString.TryInt(txtVipNum.Text.Trim(), 1);
        }
        else if (flag == "5" || flag == "6" || flag == "7" || flag == "8")
        {
            model.jf_type = flag;
            // Each of the three range boxes must hold text that decimal.Parse accepts, or it
            // throws FormatException.
            model.low_amt = (decimal.Parse(txtCostDown.Text.Trim()));//设置范围 起始值
            model.high_amt = (decimal.Parse(txtCostUp.Text.Trim()));
            model.vip_amt = (decimal.Parse(txtCostMoney.Text.Trim()));//单笔消费满M金额
        }
        else if (flag == "9")
        {
            model.jf_type = "9";
            // The brand form fills the same fields as the category form, from txtPP and its own
            // amount and points boxes.
            model.vip_item_cls = txtPP.objNo.Text.Trim();
            model.vip_amt = SIString.TryDec(txtPPMoney.Text.Trim());
            model.vip_num = SIString.TryInt(txtPPVipNum.Text.Trim(), 1);
        }
        else
        {
            return null;
        }
        return model;
    }
    /// <summary>
    /// 添加到GRIDVIEW中
    /// </summary>
    /// <param name="flag"></param>
    private void Add(string flag)
    {
        // Codes 4 and 9 insert with is_update 0 and must pass three checks: the amount must be
        // non-zero and at most 10,000,000, and the points must not be negative. Codes 5–8 insert
        // with is_update 1 and are not checked here. For example, amount "50" with an empty points
        // box gives vip_amt 50 and vip_num 1 and passes.
        if (!CheckType())
        {
            return;
        }
        string typeid = ddlviptype.SelectedValue.Trim();
        t_rm_vip_set model = GetModel(flag, typeid);
        int is_update = 1;
        if (flag == "4" || flag == "9")
        {
            is_update = 0;
            if (model.vip_amt == 0 && model.vip_amt != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！金额不能为零！');document.getElementById('divQuery').scrollTop=652;</script>", false);
                return;
            }
            if (model.vip_amt > 10000000 && model.vip_amt != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！金额不能大于10000000！');document.getElementById('divQuery').scrollTop=652;</script>", false);
                return;
            }
            if (model.vip_num < 0 && model.vip_num != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！对应积分必须大于等于零！');document.getElementById('divQuery').scrollTop=652;</script>", false);
                return;
            }
        }
        int i = 0;
        string message = "";
        try
        {
            // A return of 1 counts as success. If an exception is thrown, its message is alerted
            // and i stays 0.
            i = _rmVipSetBll.InsertVipSet(model, is_update);
        }
        catch (Exception ex)
        {
            // Single quotes are removed so the message fits inside the alert('...') literal.
            message = ex.Message.Replace("'", "");
            ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！" + message + "');document.getElementById('divQuery').scrollTop=652;</script>", false);
        }
        if (i == 1)
        {
            // On success the grid for the code is rebound, and both the category and brand input
            // forms are cleared.
            BindingGv(flag);
            ProType.objNo.Text = ProType.objName.Text = txtProMoney.Text = ProType.objTextShow.Text = "";
            txtVipNum.Text = "";
            txtPP.objNo.Text = txtPP.objName.Text = txtPPMoney.Text = txtPP.objTextShow.Text = "";
            ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>document.getElementById('divQuery').scrollTop=652;</script>", false);
        }
        else
        {
            // For codes 4 and 9 any other result is reported as a duplicate entry; the inputs are
            // cleared and the code box gets focus.
            if (flag == "4")
            {
                ProType.objNo.Text = ProType.objName.Text = txtProMoney.Text = "";
                txtVipNum.Text = "";
                ProType.objNo.Focus();
                ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！该商品类别已存在列表中！');document.getElementById('divQuery').scrollTop=652;</script>", false);
            }
            else if (flag == "9")
            {
                txtPP.objNo.Text = txtPP.objName.Text = txtPPMoney.Text = "";
                txtPP.objNo.Focus();
                ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>alert('添加失败！该商品品牌已存在列表中！');document.getElementById('divQuery').scrollTop=652;</script>", false);
            }
        }
    }
    /// <summary>
    /// 刪除GV中的数据
    /// </summary>
    /// <param name="gv"></param>
    private void Del(string gv)
    {
        // Maps the consume-type code to the hidden box holding the selected row key. Any other
        // code sends empty strings to DelVipSet.
        string typeid = ddlviptype.SelectedValue.Trim();
        string jfflag = "";
        string itemcls = "";
        if (gv.Equals("4"))
        {
            jfflag = "4";
            itemcls = hidNO1.Text;
        }
        else if (gv.Equals("5") || gv.Equals("6") || gv.Equals("7") || gv.Equals("8"))
        {
            jfflag = gv;
            itemcls = hidNO2.Text;
        }
        else if (gv.Equals("9"))
        {
            jfflag = "9";
            itemcls = hidNO3.Text;
        }

        // The grid is rebound only on success.
        if (_rmVipSetBll.DelVipSet(typeid, jfflag, itemcls))
        {
            BindingGv(jfflag);
            ScriptManager.RegisterStartupScript(this, GetType(), "myshow", "<script>document.getElementById('divQuery').scrollTop=652;</script>", false);
        }
        else
        {
            ScriptManager.RegisterStartupScript(Page, this.GetType(), "del", "<script>Alert('删除失败！');document.getElementById('divQuery').scrollTop=652;</script>", false);
        }
    }
    /// <summary>
    /// 绑定GridView
    /// </summary>
    /// <param name="jf"></param>
    private void BindingGv(string jf)
    {
        // Codes 1–3 query but bind no grid. Only 4, 5–8 and 9 map to gv1, gv2 and gv3.
        string typeid = ddlviptype.SelectedValue.Trim();
        DataTable dt = _rmVipSetBll.GetVipSetList(typeid, jf);
        // An empty result gets one blank row so the grid still renders a row. A null table is
        // bound as it is.
        if (dt != null && dt.Rows.Count < 1)
        {
            dt.Rows.Add(dt.NewRow());
        }
        if (jf.Equals("4"))
        {
            gv1.DataSource = dt;
            gv1.DataBind();
        }
        else if (jf.Equals("9"))
        {
            gv3.DataSource = dt;
            gv3.DataBind();
        }
        else if (jf.Equals("5") || jf.Equals("6") || jf.Equals("7") || jf.Equals("8"))
        {
            gv2.DataSource = dt;
            gv2.DataBind();
        }
    }


    /// <summary>
    /// 添加操作日志
    /// </summary>
    private void InsertOperRecord()
    {
        // Writes one operation-log entry per setting, all with mode "U" under the same module and
        // table names. acctime carries the readable value, such as "启用" or "不启用".
        string modeName = "积分规则";
        string typeNameCode = "[" + ddlviptype.SelectedValue.Trim() + "--" + ddlviptype.SelectedItem.Text.Trim() + "]";
        string messageStr = "";
        string operMode = "U";
        string acctime = "";
        string tableMess = "t_rm_vip_reference";

        messageStr = typeNameCode + "记录会员消费额与积分";
        acctime = Radio1.Checked ? "启用" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "每单按整数累加积分";
        acctime = Radio2.Checked ? "启用" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "消费特价商品记积分";
        acctime = Radio3.Checked ? "启用" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "手工折扣特价商品记积分";
        acctime = Radio4.Checked ? "启用" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "设置商品是否积分";
        acctime = rbItemY.Checked ? "启用[" + ddlItemtype.SelectedItem.Text.Trim() + "][" + txtItemRate.Text.Trim() + "]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "设置会员使用购物券时不积分";
        acctime = rbGWQScoreY.Checked ? "启用[" + ddlGWQScore.SelectedItem.Text.Trim() + "]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "会员生日倍数积分";
        // Multipliers are logged through SIString.TryDec, so "2.0" and "2" log the same value.
        acctime = Radio6.Checked ? "启用[倍数：" + (SIString.TryDec(tb1.Text.Trim())).ToString() + "]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "会员生日所在月倍数积分";
        acctime = Radio7.Checked ? "启用[倍数：" + (SIString.TryDec(tb3.Text.Trim())).ToString() + "]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "每月第几天倍数积分";
        acctime = Radio8.Checked ? "启用[天数：" + tb2.Text.Trim() + "，" + (SIString.TryDec(tbVip.Text.Trim())).ToString() + "倍]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        string week = hidweek.Value;
        messageStr = typeNameCode + "每星期几倍数积分";
        // Leading and trailing commas are trimmed from the weekday list, so ",1,3," logs as "1,3".
        acctime = Radio9.Checked ? "启用[星期{" + week.Trim(',') + "}，" + tb4.Text.Trim() + "倍]" : "不启用";
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        messageStr = typeNameCode + "父卡积分比率设置，子卡积1分，对应父卡积分";
        acctime = "子卡积1分，对应父卡积分:" + (!string.IsNullOrEmpty(tbfk.Text.Trim()) ? SIString.TryDec(tbfk.Text.Trim()).ToString() : "");
        PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);

        // Only the checked consume type is logged. rd3 logs an empty detail, and rd5–rd8 log
        // nothing.
        if (rd1.Checked)
        {
            messageStr = typeNameCode + "固定积分，按消费X元积1分";
            acctime = "消费金额：" + tb5.Text.Trim();
            PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
        }
        else if (rd2.Checked)
        {
            messageStr = typeNameCode + "消费次数积分，每次消费满X元积N分";
            acctime = "消费满" + tb6.Text.Trim() + "元，积" + tb7.Text.Trim() + "分";
            PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
        }
        else if (rd3.Checked)
        {
            messageStr = typeNameCode + "按商品档案中的单品积分值积分";
            acctime = "";
            PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
        }
        else if (rd4.Checked)
        {
            // The saved category rows are read again and one entry is logged per row. VIP_AMT is
            // formatted "#0.00", so 5 logs as "5.00" and unparseable text as "0.00". A final entry
            // logs the amount for all other categories.
            DataTable typeOperate = _rmVipSetBll.GetVipSetList(ddlviptype.SelectedValue.Trim(), "4");//按类别消费
            messageStr = typeNameCode + "按各类别消费金额积分";
            if (typeOperate != null && typeOperate.Rows.Count > 0)
            {
                foreach (DataRow dr in typeOperate.Rows)
                {
                    decimal res = new decimal(0);
                    Decimal.TryParse(dr["VIP_AMT"].ToString().Trim(), out res);
                    acctime = "类别：" + dr["VIP_ITEM_CLS"].ToString().Trim() + "，消费" + res.ToString("#0.00") + "元积1分";
                    PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
                }
            }
            string result = tb8.Text.Trim();
            if (!string.IsNullOrEmpty(result))
            {
                decimal res = SIString.TryDec(result);
                result = res.ToString();
            }
            acctime = "其余类别消费" + result + "元积1分";
            PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
        }
        else if (rd9.Checked)
        {
            // Same pattern as the category branch, using the brand rows (code 9) and tb9.
            DataTable typeOperate = _rmVipSetBll.GetVipSetList(ddlviptype.SelectedValue.Trim(), "9");//按品牌消费
            messageStr = typeNameCode + "按品牌消费金额积分";
            if (typeOperate != null && typeOperate.Rows.Count > 0)
            {
                foreach (DataRow dr in typeOperate.Rows)
                {
                    decimal res = new decimal(0);
                    Decimal.TryParse(dr["VIP_AMT"].ToString().Trim(), out res);
                    acctime = "品牌：" + dr["VIP_ITEM_CLS"].ToString().Trim() + "，消费" + res.ToString("#0.00") + "元积1分";
                    PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
                }
            }
            string result = tb9.Text.Trim();
            if (!string.IsNullOrEmpty(result))
            {
                decimal res = SIString.TryDec(result);
                result = res.ToString();
            }
            acctime = "其余品牌消费" + result + "元积1分";
            PubClass.GetOperLog(modeName, messageStr, operMode, acctime, tableMess);
        }
    }
    /// <summary>
    /// 返回页面指定位置F5刷新页面
    /// </summary>
    public void rdr_Change(object sender, System.EventArgs args)
    {
        // Scrolls back to the detail area and clears the scroll request; this handler uses offset
        // 632 and rdr5_Change uses 652.
        RegisterJs("document.getElementById('divQuery').scrollTop=632;", Page);
        scroll.Value = "0";
    }
    /// <summary>
    /// 返回页面指定位置F5刷新页面
    /// </summary>
    public void rdr5_Change(object sender, System.EventArgs args)
    {
        RegisterJs("document.getElementById('divQuery').scrollTop=652;", Page);
        scroll.Value = "0";
    }

    /// <summary>
    /// Client-callable check of a code. Flag 1 looks in t_bd_item_cls, flag 3 looks in
    /// t_bd_item_brand, and any other flag returns true without a query. Single quotes are doubled
    /// so the code stays inside the SQL string literal; "A'B" becomes "A''B", and null is treated
    /// as empty.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public bool IsExistCode(int flag, string code_id)
    {
        string message = "";
        bool res = true;
        string safeCode = (code_id ?? "").Replace("'", "''");
        if (flag == 1)//是否存在这个类别
        {
            string tableName = "t_bd_item_cls";
            string strWhere = string.Format(" and item_clsno='{0}' ", safeCode);
            string tableField = "item_clsno";
            res = PubClass.GetListCode(null, tableName, strWhere, tableField, ref message);
        }
        else if (flag == 3)//是否存在这个品牌
        {
            string tableName = "t_bd_item_brand";
            string strWhere = string.Format(" and item_brand='{0}' ", safeCode);
            string tableField = "item_brand";
            res = PubClass.GetListCode(null, tableName, strWhere, tableField, ref message);
        }
        return res;
    }
    protected void radScore_OnCheckedChaged(object sender, EventArgs e)
    {
        // Each button is tested separately, so the box changes only when one of them is checked.
        if (radScoreY.Checked)
        {
            txtScoreVal.Enabled = true;
        }
        if (radScoreN.Checked)
        {
            txtScoreVal.Enabled = false;
        }
    }
    #region rbFlag
    /// <summary>
    /// Each handler acts only when its own button becomes checked. The Radio5 pair is enabled while
    /// special-price points are on and disabled when they are off, matching ShowTable.
    /// </summary>
    protected void Radio3_CheckedChanged(object sender, EventArgs e)
    {
        if (Radio3.Checked)
        {
            Radio5.Enabled = true;
            Radio5_2.Enabled = true;
        }
    }
    protected void Radio3_2_CheckedChanged(object sender, EventArgs e)
    {
        if (Radio3_2.Checked)
        {
            Radio5.Enabled = false;
            Radio5_2.Enabled = false;
        }
    }
    #endregion
    #region 启用商品不积分 （折扣 毛利）
    /// <summary>
    /// ShowTable also calls these handlers directly with null arguments, which works because sender
    /// and e are never used. Each handler enables or disables both item controls only when its own
    /// button is checked.
    /// </summary>
    protected void rbItemY_CheckedChanged(object sender, EventArgs e)
    {
        if (rbItemY.Checked)
        {
            ddlItemtype.Enabled = true;
            txtItemRate.Enabled = true;
        }
    }
    protected void rbItemN_CheckedChanged(object sender, EventArgs e)
    {
        if (rbItemN.Checked)
        {
            ddlItemtype.Enabled = false;
            txtItemRate.Enabled = false;
        }
    }
    #endregion
    #region 启用购物券不积分
    /// <summary>
    /// Same pattern for the coupon dropdown, which ShowTable also calls directly.
    /// </summary>
    protected void rbGWQScoreY_CheckedChanged(object sender, EventArgs e)
    {
        if (rbGWQScoreY.Checked)
        {
            ddlGWQScore.Enabled = true;
        }
    }
    protected void rbGWQScoreN_CheckedChanged(object sender, EventArgs e)
    {
        if (rbGWQScoreN.Checked)
        {
            ddlGWQScore.Enabled = false;
        }
    }
    #endregion

}
