/*
 * Keeps the scan-pay merchant number and merchant name in system settings. When a number is saved
 * with nothing stored before, it also adds default scan-pay payment-method rows. On first load,
 * Page_Load fills the two boxes from settings. The Save and Default buttons post back to Save and
 * SetDefault, which write through PubClass and report the result in an alert. CheckShopNo and
 * IsSaveShopNo are exposed to client script through AjaxPro, so the page can check a number with
 * the pay core and learn whether one is already stored. The methods share the keys sisspay_shopno,
 * sisspay_shopname and sisspay_sisspayapi.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.Common;


public partial class ProCode_Adm_EvmetorPaySetting : BasePage
{
    /// <summary>
    /// Payment-method business object, used only in Save to test for and insert the three default
    /// scan-pay rows.
    /// </summary>
    private BDPaymentInfoBll _paybll = new BDPaymentInfoBll();
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.TextBox txtShopno;
    protected System.Web.UI.WebControls.TextBox txtPayName;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnDefault;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.WebControls.TextBox hidDescription;
    protected System.Web.UI.WebControls.TextBox hidModifyValue;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, postbacks included, so the page's script can call the
        // AjaxMethod members below.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_EvmetorPaySetting), this.Page);
        // Settings are read only on the first request; on postback the boxes keep what the user
        // typed, and Save reads those values.
        if (!IsPostBack)
        {
            Show();
        }
        // Queued on every request rather than only the first, so the height script runs again
        // after each postback.
        RegisterJs("SetDivHegith(0, '', 'divQuery',50);", this.Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        Save();
    }

    protected void btnDefault_Click(object sender, EventArgs e)
    {
        SetDefault();
    }

    #region method

    public void Show()
    {
        try
        {
            txtShopno.Text = PubClass.GetSystemValue("sisspay_shopno", "");
            txtPayName.Text = PubClass.GetSystemValue("sisspay_shopname", "");
        }
        catch
        {
            // A read failure stops any remaining assignment and shows one alert; the key SHOWd
            // keeps this script to a single registration per request.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }
    /// <summary>
    /// 校验商户号
    /// </summary>
    /// <param name="shopNo"></param>
    /// <returns>为空则提示校验失败，为ok则校验成功，否则直接显示商户名称</returns>
    [AjaxPro.AjaxMethod]
    public string CheckShopNo(string shopNo)
    {
        // Builds an interface_type 8 request that carries the typed merchant number, the product
        // name and the lock key and serial, then passes it to the pay core in one synchronous
        // call.
        EvmetorPayCore.EvmetorPayInfo pinfo = new EvmetorPayCore.EvmetorPayInfo();
        pinfo.interface_type = 8;//软件初始化
        pinfo.evmetor_pay_id = shopNo;//商户开通扫码付后，申请账号时得到的商户号
        pinfo.app_name = "eShop5服装";//软件名称
        // Null or empty lock values are replaced by a fixed eight-character string, so these two
        // request fields are never empty.
        pinfo.softdog_id = string.IsNullOrEmpty(GlobalContext.Gvar.LockKey) ? "00000000" : GlobalContext.Gvar.LockKey;
        pinfo.lock_serial_no = string.IsNullOrEmpty(GlobalContext.Gvar.LockSerialNo) ? "00000000" : GlobalContext.Gvar.LockSerialNo;

        EvmetorPayCore.PayMain payMain = new EvmetorPayCore.PayMain();
        EvmetorPayCore.PayReturnToProduct result = payMain.Main(pinfo);
        // There are three outcomes: tradeflag 1 with a non-empty name returns that name, and
        // tradeflag 2 returns the empty string. Every other case returns ok, including tradeflag 1
        // with an empty name.
        if (result.tradeflag == 1 && !string.IsNullOrEmpty(result.merchant_name))
        {
            return result.merchant_name;
        }
        else if (result.tradeflag == 2)
        {
            return "";
        }
        else
        {
            return "ok";
        }

    }

    /// <summary>
    /// 判断是否已输入过商户号，如果输入过则不允许修改
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool IsSaveShopNo()
    {
        // Compares with the exact empty string, so any stored value, even one made only of spaces,
        // counts as already saved.
        bool isSave = PubClass.GetSystemValue("sisspay_shopno", "") == "" ? false : true;
        return isSave;
    }

    public void Save()
    {
        string MODULE_NAME = "系统设置";
        string LOG_DESC = "";
        string OPER_TYPE = "U";
        string OPER_DESC = "";
        string OPER_TABLE = "t_sys_system";
        try
        {
            // Runs when a number is already stored and the box is blank. It writes and logs the
            // blank number and the name, sets the route and skips the payment-method inserts
            // below.
            if (PubClass.GetSystemValue("sisspay_shopno", "") != "" && this.txtShopno.Text.Trim() == "")
            {
                PubClass.SetSystemValue("sisspay_shopno", this.txtShopno.Text.Trim());
                LOG_DESC = "扫码付商户号：" + this.txtShopno.Text;
                OPER_DESC = this.txtShopno.Text;
                PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);
                PubClass.SetSystemValue("sisspay_shopname", this.txtPayName.Text.Trim());
                LOG_DESC = "扫码付商户名称：" + this.txtPayName.Text;
                OPER_DESC = this.txtPayName.Text;
                PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

                //添加默认支付途径
                CommonBLL.SetSystemValue("sisspay_sisspayapi", "payapi.norvopay.example");

            }
            else
            {
                // Reaching the else branch with a blank box means nothing is stored yet, so it
                // stops here before any write.
                if (this.txtShopno.Text.Trim() == "")
                {
                    BasePage.Alert("扫码付商户号不能为空，请重新输入！", this.Page);
                    return;
                }
                // Each setting write is followed by its own operation-log entry, so one save adds
                // one row for the number and one for the name.
                PubClass.SetSystemValue("sisspay_shopno", this.txtShopno.Text.Trim());
                LOG_DESC = "扫码付商户号：" + this.txtShopno.Text;
                OPER_DESC = this.txtShopno.Text;
                PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);
                PubClass.SetSystemValue("sisspay_shopname", this.txtPayName.Text.Trim());
                LOG_DESC = "扫码付商户名称：" + this.txtPayName.Text;
                OPER_DESC = this.txtPayName.Text;
                PubClass.GetOperLog(MODULE_NAME, LOG_DESC, OPER_TYPE, OPER_DESC, OPER_TABLE);

                //添加默认支付途径
                CommonBLL.SetSystemValue("sisspay_sisspayapi", "payapi.norvopay.example");
                // One model object serves all three inserts; every field set here is assigned
                // again before each Insert.
                t_bd_payment_info model = new t_bd_payment_info();
                // The insert for a pay_way is skipped when Exists reports a row for that code with
                // pay_flag 0, so repeated saves go through the same check for SWX, SZF and SUP.
                if (!_paybll.Exists("SWX", "0"))
                {
                    model.pay_way = "SWX";
                    model.pay_flag = "0";
                    model.pay_name = "扫码付_微信";
                    model.rate = 1;
                    model.default_amt = 0;
                    model.jf_flag = "1";
                    model.acc_flag = "";
                    model.pay_memo = "系统默认";
                    _paybll.Insert(model);
                }
                if (!_paybll.Exists("SZF", "0"))
                {
                    model.pay_way = "SZF";
                    model.pay_flag = "0";
                    model.pay_name = "扫码付_支付宝";
                    model.rate = 1;
                    model.default_amt = 0;
                    model.jf_flag = "1";
                    model.acc_flag = "";
                    model.pay_memo = "系统默认";
                    _paybll.Insert(model);
                }
                if (!_paybll.Exists("SUP", "0"))
                {
                    model.pay_way = "SUP";
                    model.pay_flag = "0";
                    model.pay_name = "扫码付_云闪付";
                    model.rate = 1;
                    model.default_amt = 0;
                    model.jf_flag = "1";
                    model.acc_flag = "";
                    model.pay_memo = "系统默认";
                    _paybll.Insert(model);
                }

            }
            // Reached from either branch. Any exception from a write, log or insert jumps to the
            // failure alert, and writes made before it stay stored.
            BasePage.Alert("保存成功！", this.Page);
        }
        catch
        {
            BasePage.Alert("保存失败！", this.Page);
        }
    }

    public void SetDefault()
    {
        try
        {
            // Clears the number and name and resets the route; payment rows added by Save are left
            // as they are.
            PubClass.SetSystemValue("sisspay_shopno", "");
            PubClass.SetSystemValue("sisspay_sisspayapi", "payapi.norvopay.example");
            PubClass.SetSystemValue("sisspay_shopname", "");
            BasePage.Alert("还原默认成功！", this.Page);
        }
        catch (Exception exp)
        {
            BasePage.Alert("还原默认失败！\n" + exp.Message, this.Page);
        }
    }
    #endregion
}
