/*
 * Keeps the company record of the logged-in branch and the two logo images shown on the login and
 * main screens. On the first request the page registers itself with AjaxPro, adds client-side
 * length checks, fills the form from the customer record and writes the logo preview script.
 * Saving copies the text boxes into a t_sys_customer and inserts it or updates it, depending on
 * whether the branch already has a record. Logo paths are system values read and written through
 * PubClass. SaveLogoPath sets them from client script, and the two restore buttons clear them.
 * InitLogInfo runs again after each save or restore postback to re-register the previews.
 */
using System;
using System.Web.UI.WebControls;
using AjaxPro;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;


public partial class ProCode_Adm_CompanyInfo : BasePage
{
    public string FlagName = "公司基础信息";
    /// <summary>
    /// Shared by Show and SaveCheck, both for the branch's customer lookup and for the insert or
    /// update.
    /// </summary>
    private SYSCustomerBll _objCusBll = new SYSCustomerBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Lets client script call the [AjaxMethod] SaveLogoPath. This call and the form fill
            // run only on the first request, so on postbacks the boxes keep what the user typed.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Adm_CompanyInfo), this.Page);
            AddAttribute();
            Show();
            InitLogInfo();
        }
        RegisterJs(@"SetDivHegith(0, '', 'divQuery',50);$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }
    #region 按钮事件

    protected void btnSave_Click(object sender, EventArgs e)
    {
        SaveCheck();
    }
    #endregion

    #region 属性设置
    /// <summary>
    /// 判断列的长度，以免输入内容过长产生错误
    /// </summary>
    private void AddAttribute()
    {
        // Client-side check run before Save posts back. Each field's lenB() is compared with its
        // limit: contact 18, postcode 10, phone 30, fax 18, address 255, bank 80, account 400, tax
        // number 20. The first field over its limit shows an alert and cancels the postback. Name,
        // email and account name are not checked here.
        this.btnSave.Attributes.Add("onclick", " if(document.getElementById('" + this.txtContactName.ClientID + "').value.lenB()>18){alert('联系人长度不能大于18个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtPostcode.ClientID + "').value.lenB()>10){alert('邮编长度不能大于10个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtTel.ClientID + "').value.lenB()>30){alert('电话长度不能大于30个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtFax.ClientID + "').value.lenB()>18){alert('传真长度不能大于18个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtAddress.ClientID + "').value.lenB()>255){alert('地址长度不能大于255个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtBank.ClientID + "').value.lenB()>80){alert('开户行长度不能大于80个字节（一个汉字两个字节）！'); return false;}" +
    "  else if(document.getElementById('" + this.txtAccountNO.ClientID + "').value.lenB()>400){alert('账号长度不能大于400个字节（一个汉字两个字节）！'); return false;}" +
"  else if(document.getElementById('" + this.txtTaxID.ClientID + "').value.lenB()>20){alert('税务登记号长度不能大于20个字节（一个汉字两个字节）！'); return false;} ");

        this.txtContactName.Attributes.Add("onblur", "if(this.value.lenB()>18){alert('联系人长度不能大于18个字节（一个汉字两个字节）！');return false;};");
        this.txtAddress.Attributes.Add("onblur", "if(this.value.lenB()>255){alert('地址长度不能大于255个字节（一个汉字两个字节）！'); return false;};");
    }
    #endregion

    #region 保存操作
    private bool SaveCheck()
    {
        // Only the company name is required, and a name of spaces trims to "" and is rejected
        // before anything is written.
        if (txtName.Text.Trim() == null || txtName.Text.Trim() == "")
        {
            Alert("公司名称不能为空，请输入名称！(公司名称不能与总部或分公司名称相同)", this.Page);
            txtName.Focus();
            return false;
        }
        int ret = 0;
        t_sys_customer cus = new t_sys_customer();
        cus.branch_no = BasePage.GVar.LoginBranchNo;
        cus.name = txtName.Text.Trim();
        cus.man = this.txtContactName.Text.Trim();
        cus.zip = this.txtPostcode.Text.Trim();
        cus.tel = this.txtTel.Text.Trim();
        cus.fax = this.txtFax.Text.Trim();
        cus.address = this.txtAddress.Text.Trim();
        cus.email = this.txtMail.Text.Trim();
        cus.acct_no = this.txtAccountNO.Text.Trim();
        cus.acct_back = this.txtBank.Text.Trim();
        cus.tax_no = this.txtTaxID.Text.Trim();
        cus.acct_name = txtAcctName.Text.Trim();
        // When no record exists for the login branch the model is inserted, otherwise it is passed
        // to Update.
        if (_objCusBll.SelectCustomer(BasePage.GVar.LoginBranchNo.Trim()) == null)
        {
            ret = _objCusBll.Insert(cus);
        }
        else
        {
            ret = _objCusBll.Update(cus);
        }
        // Insert and Update both signal success with a count above zero. Page_Load writes the logo
        // script only on the first request, so it is registered again here on both paths.
        if (ret > 0)
        {
            Alert("公司信息保存成功！", this.Page);
            InitLogInfo();
        }
        else
        {
            Alert("公司信息保存失败！", this.Page);
            InitLogInfo();
        }
        // Returns true after any save attempt, failed or not; false means only that the name was
        // empty.
        return true;
    }
    #endregion

    public void Show()
    {
        string branchNo = GVar.LoginBranchNo.Trim();
        this.txtBranchNO.Text = branchNo;
        t_sys_customer cus = _objCusBll.SelectCustomer(branchNo);
        if (cus != null)
        {
            // A non-blank GVar.Cus_Name overrides the stored name. For example, " Shop A " is
            // shown as "Shop A" whatever cus.name holds.
            if (GVar.Cus_Name.Trim() != "")
            {
                this.txtName.Text = GVar.Cus_Name.Trim();
            }
            else
            {
                this.txtName.Text = cus.name;
            }
            this.txtContactName.Text = cus.man;
            this.txtPostcode.Text = cus.zip;
            this.txtTel.Text = cus.tel;
            this.txtFax.Text = cus.fax;
            this.txtAddress.Text = cus.address;
            this.txtMail.Text = cus.email;
            this.txtBank.Text = cus.acct_back;
            this.txtAccountNO.Text = cus.acct_no;
            this.txtTaxID.Text = cus.tax_no;
            this.txtAcctName.Text = cus.acct_name;
        }
    }

    /// <summary>
    /// 初始化Logo内容
    /// </summary>
    public void InitLogInfo()
    {
        string sysLoginPageLogo = PubClass.GetSystemValue("SysLoginPageLogo", "");
        if (sysLoginPageLogo != "")
        {
            // Replacing "~" turns the stored app-relative path page-relative:
            // "~/Photo/SysLog/a.png" becomes "../../Photo/SysLog/a.png". It is then
            // JavaScript-encoded before going into the quoted src, and the keys "1" and "2" keep
            // the two scripts apart.
            RegisterJs2("1", "document.getElementById('imgUpPic1').src = '" + System.Web.HttpUtility.JavaScriptStringEncode(sysLoginPageLogo.Replace("~", "../..")) + "';", this.Page);
        }

        string sysMainPageLogo = PubClass.GetSystemValue("SysMainPageLogo", "");
        if (sysMainPageLogo != "")
        {
            RegisterJs2("2", "document.getElementById('imgUpPic2').src = '" + System.Web.HttpUtility.JavaScriptStringEncode(sysMainPageLogo.Replace("~", "../..")) + "';", this.Page);
        }
    }

    /// <summary>
    /// 还原登录界面
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnLoginLogoDel_Click(object sender, EventArgs e)
    {
        PubClass.DeleteSystemValue("SysLoginPageLogo");
        Alert("还原成功！", this.Page);
        InitLogInfo();
    }

    /// <summary>
    /// 还原主界面
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnMainLogoDel_Click(object sender, EventArgs e)
    {
        PubClass.DeleteSystemValue("SysMainPageLogo");
        Alert("还原成功！", this.Page);
        InitLogInfo();
    }

    [AjaxMethod]
    public void SaveLogoPath(string type, string absolutePath)
    {
        // A blank type or path is ignored. Type "1" sets the login logo and "2" the main logo; any
        // other type stores nothing.
        if (string.IsNullOrWhiteSpace(type) || string.IsNullOrWhiteSpace(absolutePath)) { return; }

        if ("1".Equals(type))
        {
            PubClass.SetSystemValue("SysLoginPageLogo", absolutePath);
        }
        else if ("2".Equals(type))
        {
            PubClass.SetSystemValue("SysMainPageLogo", absolutePath);
        }
    }
}
