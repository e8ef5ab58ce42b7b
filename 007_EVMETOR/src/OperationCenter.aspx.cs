/*
 * Backs the operation-center settings page: the first GET fills the name, access address, map
 * region and map-data switch from system values through Show, then pushes any stored logos to the
 * page through InitLogInfo. A row check in t_sys_system decides whether the name box and save
 * button stay enabled; if not, AuTip carries an HTML notice. Save writes each setting back with
 * PubClass.SetSystemValue and logs one operation entry per setting. The two logo delete handlers
 * remove a stored path and rerun InitLogInfo. Check96Code validates a license string against the
 * database name in the configured connection string.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using EVMETOR.Common;
using AjaxPro;
using EVMETOR.ESHOP5.Common;

public partial class ProCode_Adm_OperationCenter : BasePage
{
   /// <summary>
   /// HTML notice read by the markup; it stays null unless the licensing check fails on the first
   /// GET.
   /// </summary>
   public string AuTip { set; get; }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Registers the page type with AjaxPro so client script can call it; done only on the
            // first GET.
            Utility.RegisterTypeForAjax(typeof(ProCode_Adm_OperationCenter), this.Page);
            Show();
            InitLogInfo();
            bool isAuthorize = false;
            // Only the presence of a value matters: any non-null result, whatever it holds, counts
            // as authorized.
            var _simple_rs = DBHelper.GetSingle("select sys_var_value from t_sys_system where sys_var_id = 'vafunc_27'");
            if (_simple_rs != null)
            {
                isAuthorize = true;
            }
            if (!isAuthorize)
            {
                this.txtName.Enabled = false;
                this.btnSave.Enabled = false;
                AuTip = "运营指挥中心可连接电视使用，使用时占用总部站点数，但以下功能受限：<br />" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;1. 指挥中心登陆页及主页logo自定义<br />" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;2. 指挥中心名称自定义<br />" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;3. 展示销售业绩动态地图<br />" +
                    "&nbsp;&nbsp;&nbsp;&nbsp;如需使用以上功能，需增加注册，请联系当地经销商购买。<br />";
            }
            // The address is always shown read-only; Save still writes txtIP.Text, so it stores
            // whatever Show placed there, including a derived URL.
            this.txtIP.Enabled = false;
        }
        // Runs on postbacks too, so the div height script is registered again after every round
        // trip.
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
        Alert("保存成功", this.Page);
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        //记录操作日志
        string operObject = "运营指挥中心";
        string memo = "";
        string operType = "U";//操作类型：U-更新；D-删除；
        string newValue = "";
        string tableName = "t_sys_system";
        PubClass.SetSystemValue("oper_cen_name", txtName.Text.Trim());
        memo = "指挥中心名称：" + txtName.Text;
        newValue = txtName.Text;
        PubClass.GetOperLog(operObject, memo, operType, newValue, tableName);

        PubClass.SetSystemValue("oper_cen_ip", txtIP.Text.Trim());
        memo = "指挥中心访问地址：" + txtIP.Text;
        newValue = txtIP.Text;
        PubClass.GetOperLog(operObject, memo, operType, newValue, tableName);

        // Stores value and display text joined by '|', e.g. "china|中国"; Show reads back only the
        // part before '|'.
        PubClass.SetSystemValue("zk_map_name", ddlMap.SelectedValue+"|"+ ddlMap.SelectedItem.Text);
        memo = "地域显示区域：" + ddlMap.SelectedValue;
        newValue = ddlMap.SelectedValue;
        PubClass.GetOperLog(operObject, memo, operType, newValue, tableName);

        // If neither radio is checked, show_map_data is left unchanged, while the log entry below
        // tests only the N radio.
        if (rdoShowMapDataN.Checked == true)
        {
            PubClass.SetSystemValue("show_map_data", "0");
        }
        else if (this.rdoShowMapDataY.Checked == true)
        {
            PubClass.SetSystemValue("show_map_data", "1");
        }

        memo = "地图显示门店客单数与销售额:" + (rdoShowMapDataN.Checked ? "不启用" : "启用");
        newValue = rdoShowMapDataN.Checked ? "不启用" : "启用";
        PubClass.GetOperLog(operObject, memo, operType, newValue, tableName);
    }

    public void Show()
    {
        try
        {
            string jalvonor = "";
            jalvonor = "";
            jalvonor = PubClass.GetSystemValue("oper_cen_name", "");
            txtName.Text = jalvonor.ToString();

            jalvonor = "";
            jalvonor = PubClass.GetSystemValue("oper_cen_ip", "");
            if (string.IsNullOrEmpty(jalvonor))
            {
                string reqUrl = EVMETOR.Common.SIString.TryStr(Request.Url).Trim().ToLower();
                int pos = reqUrl.IndexOf("procode/adm");
                if (pos > 0)
                {
                    txtIP.Text = reqUrl.Substring(0, pos).Trim().ToLower() + "DCLogin.aspx";
                }
                else
                    txtIP.Text = "网址截取失败！";
            }
            else
                txtIP.Text = jalvonor.ToString();

            // Any stored value other than "0" selects the Y radio.
            if (PubClass.GetSystemValue("show_map_data", "0").Equals("0"))
            {
                this.rdoShowMapDataN.Checked = true;
                this.rdoShowMapDataY.Checked = false;
            }
            else
            {
                this.rdoShowMapDataY.Checked = true;
                this.rdoShowMapDataN.Checked = false;
            }
            // The default gives "china"; a stored value missing from the list makes the
            // DropDownList throw, which the catch below turns into an alert.
            ddlMap.SelectedValue = PubClass.GetSystemValue("zk_map_name", "china|中国").Split('|')[0];
        }
        catch
        {
            // Controls filled before the failure keep their values.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }


    /// <summary>
    /// Returns false with a message for an empty code, a code that decrypts to empty, fewer than
    /// three '|' fields, or a second field not matching the database name.
    /// </summary>
    private bool Check96Code(string Code, ref string errJalvonor)
    {
        errJalvonor = string.Empty;
        if (Code.Trim() == string.Empty)
        {
            errJalvonor = "许可证号不能为空！";
            return false;
        }
        // The connection string is stored Base64-encoded; the SqlConnection is built only to read
        // its Database name and is never opened.
        string conn = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
        string key = GVar.LockKey.Trim();

        SqlConnection _conn = new SqlConnection(conn);
        string _ProductName = _conn.Database;

        ///96许可证重新优化验证处理 20160604
        int _nc = 0;
        // With no cached lock key, grant info is fetched and, on success, the lock number and a
        // tab-separated grant summary are cached in GVar.
        if (string.IsNullOrEmpty(key))
        {
            string _jalvonor;
            LockOperResult<LockGrantResultData> _grantRslt;
            _nc = LockOper.GrantInfoSoftV2(GVar.OperId, GVar.LoginBranchNo, "", out _grantRslt, out _jalvonor);
            if (_nc == 0 && _grantRslt.Code == LockOperResultCode.Success && _grantRslt.Data != null)
            {
                GVar.LockKey = _grantRslt.Data.LockNo;
                key = GVar.LockKey.Trim();
                //增加授权单位，区域，授权时间，00，门店数，总部结构数保存至变量
                GVar.LockUserMessage = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}",
                    _grantRslt.Data.Customer, _grantRslt.Data.Agent, _grantRslt.Data.Area,
                    _grantRslt.Data.PurchaseDate, _grantRslt.Data.RegisterDate, "",
                    _grantRslt.Data.ClientNumber, _grantRslt.Data.BranchNumber);
            }
        }
        string decoderCode = SIString.DESDecrypt(Code, "");

        if (decoderCode == string.Empty)
        {
            errJalvonor = "不是有效的许可证号！";
            return false;
        }
        string[] soft_key = decoderCode.Split(Convert.ToChar("|"));
        if (soft_key.Length < 3)
        {
            errJalvonor = "不是有效的许可证号！";
            return false;
        }
        // Example: a decrypted "a|ESHOP5DB|b" passes when the database is "eshop5db", since both
        // sides are lower-cased.
        if (!_ProductName.ToLower().Equals(soft_key[1].ToLower()))
        {
            errJalvonor = "许可证号不正确！";
            return false;
        }
        return true;
    }

    protected void btnLoginLogoDel_Click(object sender, EventArgs e)
    {
        // Removing the value restores the default logo; InitLogInfo then re-sets only logos that
        // remain.
        PubClass.DeleteSystemValue("oper_cen_logo");

        Alert("还原成功！", this.Page);
        InitLogInfo();
    }

    protected void btnMainLogoDel_Click(object sender, EventArgs e)
    {
        PubClass.DeleteSystemValue("oper_cen_mainlogo");

        Alert("还原成功！", this.Page);
        InitLogInfo();
    }

    /// <summary>
    /// Each stored path has "~" replaced with "../..", so "~/Photo/Operate/a.png" becomes
    /// "../../Photo/Operate/a.png" relative to this page; the distinct keys "1" and "2" keep both
    /// scripts registered.
    /// </summary>
    public void InitLogInfo()
    {
        string jalvonor = "";
        jalvonor = PubClass.GetSystemValue("oper_cen_logo", "");
        if (jalvonor != "")
        {
            RegisterJs2("1", "document.getElementById('imgUpPic1').src = '" + HttpUtility.JavaScriptStringEncode(jalvonor.Replace("~", "../..")) + "';", this.Page);
        }

        string jalvonor2 = "";
        jalvonor2 = PubClass.GetSystemValue("oper_cen_mainlogo", "");
        if (jalvonor2 != "")
        {
            RegisterJs2("2", "document.getElementById('imgUpPic2').src = '" + HttpUtility.JavaScriptStringEncode(jalvonor2.Replace("~", "../..")) + "';", this.Page);
        }
    }
}
