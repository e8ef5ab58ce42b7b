/*
 * Checks a user-entered verification code against the value stored in the request's cookies. The
 * value comes from the cookie named validatenum, or from the first cookie when that name is
 * absent. Both sides are trimmed and lower-cased before they are compared, and the entered code
 * also passes through SIString.ToDBC.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.Common;

public partial class MainPage_ValidateNumControl_ValidateNumControl : System.Web.UI.UserControl {
    protected void Page_Load(object sender, EventArgs e) {

    }

    /// <summary>
    /// 检查验证码
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public bool CheckCode(string code) {
        String strValidateNum = "";
        try {
            if (Request.Cookies["validatenum"] != null) {
                strValidateNum = Request.Cookies["validatenum"].Value;
            }
            else if (Request.Cookies[0] != null) {
                // Fallback used when no cookie named validatenum is present: the first cookie in
                // the collection is read instead, whatever its name.
                strValidateNum = Request.Cookies[0].Value;
            }
            // Matching ignores case and surrounding spaces. For example, a cookie value of "aB3k "
            // and the input " AB3K" both reduce to "ab3k", provided ToDBC leaves that text
            // unchanged.
            if (strValidateNum.Trim().ToLower() == SIString.ToDBC(code.Trim().ToLower())) {
                return true;
            }
            else {
                return false;
            }
        }
        catch (Exception ex) {
            // Exceptions are not swallowed. Any failure while reading cookies or comparing reaches
            // the caller as a thrown exception rather than a false result.
            throw ex;
        }
    }
}
