/*
 * Lets the logged-in operator change their own password. On first load, demo connections get a
 * disabled form and a delayed script that alerts and closes the tab. Other connections get a
 * client-side check script on the save button and see the operator's name and id. btnSave_Click
 * passes the old and new passwords through SIString.Encrypt, checks the old one with
 * SYSOperatorBll.ExistsPwd, and then stores the new one.
 */
using System;

using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;

public partial class ProCode_Adm_ModifyPwd : BasePage
{
    private SYSOperatorBll _objOperatorBll = new SYSOperatorBll();

    #region 屏蔽功能
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (WebHelper.GetConType() == EnumConType.Demo)
            {
                divFlow.Disabled = true;
                //延迟弹出.关闭当前页Tab
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ScriptMessKey" + new Random().NextDouble().ToString(), "<script>setTimeout(function(){alert('当前功能不可用!');CloseTabPage(); },200);</script>", false);
                // Returning here skips the setup below, so in demo mode the save button gets no
                // client checks.
                return;
            }

            string _url = Request.Url.AbsoluteUri;

            txtOperatorPwd.Attributes.Add("onfocus", "this.select()");
            txtNewPwd.Attributes.Add("onfocus", "this.select()");
            txtNewPwd2.Attributes.Add("onfocus", "this.select()");

            // The script cancels the postback (return false) when any box is empty, when the new
            // password equals the old one, or when the two new entries differ; the server handler
            // does not repeat these checks.
            btnSave.Attributes.Add("onclick", "if(document.getElementById('" + txtOperatorPwd.ClientID + "').value==''){document.getElementById('" + txtOperatorPwd.ClientID + "').focus();" + "alert('请输入原密码！');return false;};" +
                "if(document.getElementById('" + txtNewPwd.ClientID + "').value==''){alert('请输入新密码！');document.getElementById('" + txtNewPwd.ClientID + "').focus();return false;};" +
                "if(document.getElementById('" + txtNewPwd2.ClientID + "').value==''){alert('请输入重复新密码！');document.getElementById('" + txtNewPwd2.ClientID + "').focus();return false;};" +
                "if(document.getElementById('" + txtOperatorPwd.ClientID + "').value==document.getElementById('" + txtNewPwd.ClientID + "').value){alert('新密码不能跟原密码一致，请重新输入！');document.getElementById('" + txtNewPwd.ClientID + "').focus();return false;};" +
                "if(document.getElementById('" + txtNewPwd2.ClientID + "').value!=document.getElementById('" + txtNewPwd.ClientID + "').value){alert('新密码跟重复新密码不一致，请重新输入！');document.getElementById('" + txtNewPwd2.ClientID + "').focus();return false;}; ");


            txtOperatorPwd.Focus();

            txtOperatorName.Text = GVar.OperName + "(" + GVar.OperId + ")";
        }
    }


    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The old password is encrypted the same way as the new one below before ExistsPwd
        // compares it.
        string strOldPwd = SIString.Encrypt(txtOperatorPwd.Text.Trim());
        if (!_objOperatorBll.ExistsPwd(GVar.OperId, strOldPwd))
        {
            Alert("原密码不正确，请重新输入！", this.Page);
            txtOperatorPwd.Focus();
            return;
        }
        string strNewPwd = SIString.Encrypt(txtNewPwd.Text.Trim());
        try
        {
            // A failure in UpdatePwd is reported as an alert instead of being passed on.
            _objOperatorBll.UpdatePwd(GVar.OperId, strNewPwd);
            Alert("修改操作员密码成功！", this.Page);
        }
        catch (Exception)
        {
            Alert("修改操作员密码失败！", this.Page);
        }
    }
    #endregion
}
