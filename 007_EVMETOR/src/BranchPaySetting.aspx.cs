/*
 * Edits the offline payment settings of the branch the operator is logged into: Alipay (version
 * 1.0 uses a partner ID and an MD5 key; any other version uses an app ID, an authorization flag,
 * keys and a discount mode), WeChat Pay fields, and a scan-to-pay shop number and name. Every read
 * and write goes through three private wrappers that pass GVar.LoginBranchNo to CommonBLL, so the
 * values are kept per branch. Show fills the controls on first load. btnSave_Click calls Save and
 * then picks a client script from the stored Alipay version. Two AjaxPro methods let client script
 * check for a stored shop number and validate one through EvmetorPayCore, and saving a non-empty
 * shop number adds three scan-to-pay payment methods when they are missing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EvmetorPayCore;

public partial class ProCode_Adm_BranchPaySetting : BasePage
{
    /// <summary>
    /// Save uses this to check for and insert the scan-to-pay payment methods.
    /// </summary>
    private BDPaymentInfoBll _paybll = new BDPaymentInfoBll();

    #region Page Event

    protected void Page_Load(object sender, EventArgs e)
    {
        // This registration lets client script call the AjaxPro methods IsSaveShopNo and
        // CheckShopNo on this page.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_BranchPaySetting), Page);

        if (!IsPostBack)
        {
            Show();
        }
        RegisterJs("SetDivHegith(2, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Save has no try/catch of its own, so any exception lands here with its message.
            // Values written before the failure stay stored.
            Save();

            BasePage.Alert("保存成功！", this.Page);
            // The version is read back from storage after Save, so the script chosen matches what
            // was saved; an unset key counts as "1.0".
            if (GetBranchPaySystemValue("alipay_version", "1.0") == "1.0")
            {
                BasePage.RegisterJs("setZfb1();", this.Page);
            }
            else
            {
                BasePage.RegisterJs("setZfb2();", this.Page);
            }
        }
        catch (Exception ex)
        {
            BasePage.Alert("保存失败！\n" + ex.Message, this.Page);
        }
    }

    /// <summary>
    /// 是否保存过门店码
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool IsSaveShopNo()
    {
        // Returns false when the key is unset because the default is the empty string, and true
        // only for a non-empty stored shop number.
        return GetBranchPaySystemValue("sisspay_shopno", "") != "";
    }
    [AjaxPro.AjaxMethod]
    public string CheckShopNo(string shopNo)
    {
        EvmetorPayCore.EvmetorPayInfo _spi = new EvmetorPayCore.EvmetorPayInfo();
        _spi.interface_type = 8;
        _spi.evmetor_pay_id = shopNo;
        _spi.app_name = "eShop5服装";
        // When the global values are empty, both identifiers are sent as "00000000".
        _spi.softdog_id = string.IsNullOrEmpty(EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.LockKey) ? "00000000" : EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.LockKey;
        _spi.lock_serial_no = string.IsNullOrEmpty(EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.LockSerialNo) ? "00000000" : EVMETOR.ESHOP5.PublicComponent.GlobalContext.Gvar.LockSerialNo;

        EvmetorPayCore.PayMain _paymain = new EvmetorPayCore.PayMain();
        EvmetorPayCore.PayReturnToProduct _ret = _paymain.Main(_spi);
        // There are three outcomes. A tradeflag of 1 with a non-empty merchant name returns that
        // name. A tradeflag of 2 returns "". Anything else returns "ok", including a tradeflag of
        // 1 with an empty name.
        if (_ret.tradeflag == 1 && !string.IsNullOrEmpty(_ret.merchant_name))
        {
            return _ret.merchant_name;
        }
        else if (_ret.tradeflag == 2)
        {
            return "";
        }
        return "ok";
    }

    public void Save()
    {
        string moduleName = "门店独立线下支付设置";
        string des = "";
        string oper_flag = "U";
        string message = "";
        string tableName = "t_wx_alipay_set";

        // The version is written first, and then only the selected version's fields are written.
        // The other version's stored fields are left unchanged.
        SetBranchPaySystemValue("alipay_version", this.rdoZfb1.Checked ? "1.0" : "2.0");
        des = "支付宝版本：" + (this.rdoZfb1.Checked ? "1.0" : "2.0");
        message = this.rdoZfb1.Checked ? "1.0" : "2.0";
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        if (this.rdoZfb1.Checked)
        {
            SetBranchPaySystemValue("zfb_partner", this.txtPartnerID.Text.Trim());
            des = "支付宝合作者身份ID：" + this.txtPartnerID.Text;
            message = this.txtPartnerID.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("zfb_md5key", this.txtMD5KEY.Text.Trim());
            // Secret values are stored, but the log records only a masked placeholder.
            des = "商户支付宝账号交易安全校验码：******";
            message = "******";
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);
        }
        else
        {
            SetBranchPaySystemValue("alipay_appid", this.txtAppID.Text.Trim());
            des = "开发者ID：" + this.txtAppID.Text;
            message = this.txtAppID.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("alipay_UseAuthoriza", this.UseAliPayAuthorization.Checked ? "1" : "0");
            // The stored value is "1" or "0", while the log records "True" or "False".
            des = "是否使用支付宝授权：" + this.UseAliPayAuthorization.Checked;
            message = this.UseAliPayAuthorization.Checked.ToString();
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("alipay_key", this.txtPrivateKey.Text.Trim());
            des = "商户私钥：******";
            message = "******";
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("alipay_public_key", this.txtPublicKey.Text.Trim());
            des = "支付宝公钥：" + this.txtPublicKey.Text;
            message = this.txtPublicKey.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("alipay_dis_mode", this.ddlDisMode.SelectedValue);
            des = "优惠模式：" + this.ddlDisMode.SelectedValue;
            message = this.ddlDisMode.SelectedValue;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);
        }

        // The WeChat fields are written no matter which Alipay version is selected.
        SetBranchPaySystemValue("wzf_appid", this.txtWGZH.Text.Trim());
        des = "微信公众号：" + this.txtWGZH.Text;
        message = this.txtWGZH.Text;
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        SetBranchPaySystemValue("wzf_mch_id", this.txtWSHH.Text.Trim());
        des = "商户号：" + this.txtWSHH.Text;
        message = this.txtWSHH.Text;
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        SetBranchPaySystemValue("wzf_sub_mch_id", this.txtWZSHH.Text.Trim());
        des = "子商户号：" + this.txtWZSHH.Text;
        message = this.txtWZSHH.Text;
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        SetBranchPaySystemValue("wzf_paternerkey", this.txtWAPI.Text.Trim());
        des = "支付API密钥：******";
        message = "******";
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        SetBranchPaySystemValue("wzf_wxpay_serverip", this.txtWAddr.Text.Trim());
        des = "服务器地址：" + this.txtWAddr.Text;
        message = this.txtWAddr.Text;
        PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

        // The refresh runs once, after the Alipay and WeChat writes and before any scan-to-pay
        // writes below.
        CommonBLL.RefreshSystemSetting();

        // This branch runs when a shop number is already stored and the box is empty. It writes
        // the empty number and the name, sets the API value, and returns before any payment
        // methods are added. For example, stored "S1" with an empty box becomes "".
        if (GetBranchPaySystemValue("sisspay_shopno", "") != "" && this.txtShopno.Text.Trim() == "")
        {
            SetBranchPaySystemValue("sisspay_shopno", this.txtShopno.Text.Trim());
            des = "扫码付商户号：" + this.txtShopno.Text;
            message = this.txtShopno.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("sisspay_shopname", this.txtPayName.Text.Trim());
            des = "扫码付商户名称：" + this.txtPayName.Text;
            message = this.txtPayName.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            // This value is written through CommonBLL.SetSystemValue without the branch number,
            // unlike the branch wrappers.
            CommonBLL.SetSystemValue("sisspay_sisspayapi", "payapi.example");
            return;
        }

        // A non-empty box stores the number, the name and the API value, and then makes sure the
        // three payment methods exist.
        if (this.txtShopno.Text.Trim() != "")
        {
            SetBranchPaySystemValue("sisspay_shopno", this.txtShopno.Text.Trim());
            des = "扫码付商户号：" + this.txtShopno.Text;
            message = this.txtShopno.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            SetBranchPaySystemValue("sisspay_shopname", this.txtPayName.Text.Trim());
            des = "扫码付商户名称：" + this.txtPayName.Text;
            message = this.txtPayName.Text;
            PubClass.GetOperLog(moduleName, des, oper_flag, message, tableName);

            CommonBLL.SetSystemValue("sisspay_sisspayapi", "payapi.example");

            //增加支付方式
            EVMETOR.ISHOP4.MODEL.t_bd_payment_info pay = new EVMETOR.ISHOP4.MODEL.t_bd_payment_info();
            // One pay object is reused for all three inserts, and each block sets every field
            // before Insert. Because each insert is guarded by Exists, saving repeatedly does not
            // add a duplicate once the method is found.
            if (!_paybll.Exists("SWX", "0"))
            {
                pay.pay_way = "SWX";
                pay.pay_flag = "0";
                pay.pay_name = "扫码付_微信";
                pay.rate = 1;
                pay.default_amt = 0;
                pay.jf_flag = "1";
                pay.acc_flag = "";
                pay.pay_memo = "系统默认";
                _paybll.Insert(pay);
            }
            if (!_paybll.Exists("SZF", "0"))
            {
                pay.pay_way = "SZF";
                pay.pay_flag = "0";
                pay.pay_name = "扫码付_支付宝";
                pay.rate = 1;
                pay.default_amt = 0;
                pay.jf_flag = "1";
                pay.acc_flag = "";
                pay.pay_memo = "系统默认";
                _paybll.Insert(pay);
            }
            if (!_paybll.Exists("SUP", "0"))
            {
                pay.pay_way = "SUP";
                pay.pay_flag = "0";
                pay.pay_name = "扫码付_云闪付";
                pay.rate = 1;
                pay.default_amt = 0;
                pay.jf_flag = "1";
                pay.acc_flag = "";
                pay.pay_memo = "系统默认";
                _paybll.Insert(pay);
            }
        }

    }

    /// <summary>
    /// Fills the controls from the branch's stored values. A missing Alipay version is treated as
    /// "1.0", so exactly one of the two radio buttons is checked.
    /// </summary>
    private void Show()
    {
        try
        {
            this.txtShopno.Text = GetBranchPaySystemValue("sisspay_shopno", "");
            this.txtPayName.Text = GetBranchPaySystemValue("sisspay_shopname", "");

            this.txtPartnerID.Text = GetBranchPaySystemValue("zfb_partner");
            this.txtMD5KEY.Text = GetBranchPaySystemValue("zfb_md5key");

            string aliVersion = GetBranchPaySystemValue("alipay_version");
            aliVersion = string.IsNullOrEmpty(aliVersion) ? "1.0" : aliVersion;

            this.rdoZfb1.Checked = (aliVersion == "1.0") ? true : false;
            this.rdoZfb2.Checked = (aliVersion == "1.0") ? false : true;

            this.UseAliPayAuthorization.Checked = (GetBranchPaySystemValue("alipay_UseAuthoriza", "0") == "1");

            // The key boxes are disabled when Alipay authorization is on, and enabled otherwise.
            this.txtPrivateKey.Enabled = !UseAliPayAuthorization.Checked;
            this.txtPublicKey.Enabled = !UseAliPayAuthorization.Checked;

            // The unset default is "3" and the value is trimmed. Only "3" and "2" are kept as they
            // are; any other value, such as "1" or an unknown one, selects "1".
            string strAlipayDisMode = GetBranchPaySystemValue("alipay_dis_mode", "3").Trim();

            if (strAlipayDisMode == "3")
            {
                this.ddlDisMode.SelectedValue = "3";
            }
            else if (strAlipayDisMode == "2")
            {
                this.ddlDisMode.SelectedValue = "2";
            }
            else
            {
                this.ddlDisMode.SelectedValue = "1";
            }

            this.txtAppID.Text = GetBranchPaySystemValue("alipay_appid");
            this.txtPrivateKey.Text = GetBranchPaySystemValue("alipay_key");
            this.txtPublicKey.Text = GetBranchPaySystemValue("alipay_public_key");

            this.txtWGZH.Text = GetBranchPaySystemValue("wzf_appid");
            this.txtWSHH.Text = GetBranchPaySystemValue("wzf_mch_id");
            this.txtWZSHH.Text = GetBranchPaySystemValue("wzf_sub_mch_id");
            this.txtWAPI.Text = GetBranchPaySystemValue("wzf_paternerkey");
            this.txtWAddr.Text = GetBranchPaySystemValue("wzf_wxpay_serverip");
        }
        catch
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "SHOWd", "<script>alert('数据展示出错!');</script>", false);
        }
    }

    /// <summary>
    /// These three wrappers tie every payment setting to the branch the operator is logged into.
    /// </summary>
    private bool SetBranchPaySystemValue(string sysId, string sysVal)
    {
        return CommonBLL.SetBranchPaySystemValue(BasePage.GVar.LoginBranchNo, sysId, sysVal);

    }
    private string GetBranchPaySystemValue(string sysId)
    {
        return CommonBLL.GetBranchPaySystemValue(BasePage.GVar.LoginBranchNo, sysId);

    }
    private string GetBranchPaySystemValue(string sysId, string def)
    {
        return CommonBLL.GetBranchPaySystemValue(BasePage.GVar.LoginBranchNo, sysId, def);
    }


    #endregion
}
