/*
 * Base Web Forms page that other pages inherit: its constructor hooks Load, which registers
 * BasePage with AjaxPro, and PreRenderComplete, which puts shared style and script tags into the
 * page header and then sends requests with no referrer to the login page unless the file name or
 * query string exempts them. It also replaces view state storage: state is serialized with
 * LosFormatter, deflated and kept in hidden fields, and read back the same way on postback. Static
 * helpers register startup scripts, open the column-settings dialog, and build branch and item
 * permission filters. The session-held GlobalVar behind GVar is the shared state these helpers
 * read; it is rebuilt from the SessionVar cookie when the session lacks it. The page also builds
 * extra grid columns from configured property codes and turns a JSON filter list into a SQL WHERE
 * fragment.
 */
using EVMETOR.Common;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;
using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using Ionic.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.IO;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web;
using Newtonsoft.Json;
using System.Text;
using System.Web.Services.Description;
using System.Text.RegularExpressions;
using System.Linq;

/// <summary>
/// BasePage 的摘要说明
/// </summary>
public class BasePage : System.Web.UI.Page
{
    /// <summary>
    /// Both handlers are wired in the constructor, so every derived page gets them without calling
    /// a base method; Load runs before PreRenderComplete in the page lifecycle.
    /// </summary>
    public BasePage()
    {
        PreRenderComplete += new EventHandler(BasePage_PreRenderComplete);
        this.Load += new EventHandler(BasePage_OnLoad);
    }

    protected void BasePage_OnLoad(object sender, EventArgs e)
    {
        // Registers the BasePage type, not the derived page type, so the AjaxPro client proxy
        // covers members declared here.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(BasePage), this.Page);
    }

    #region 添加用户界面样式
    /// <summary>
    /// Builds one Literal holding every shared tag and adds it to the header, then applies the
    /// referrer gate. It runs after all control events, so a page's own handlers have finished
    /// before a redirect here can happen.
    /// </summary>
    private void BasePage_PreRenderComplete(object sender, EventArgs e)
    {
        // Settings.Path goes in front of every URL below through the {0} placeholder, so each
        // asset is resolved from the same application root.
        string path = Settings.Path;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        
        //最新版本的css样式
        sb.AppendFormat("\n<!--[if !IE]><!--><link  type='text/css' href='{0}/CSS/InComCSS.css' rel='stylesheet' ><!--<![endif]--> \n", path);
        // The conditional comments pick the stylesheet by browser: non-IE browsers and IE 8 and
        // later load InComCSS.css, while IE 7 loads InComIE7.css instead.
        sb.AppendFormat("<!--[if gte IE 8]><link  type='text/css' href='{0}/CSS/InComCSS.css' rel='stylesheet' ><![endif]--> \n", path);
        sb.AppendFormat("<!--[if IE 7]><link  type='text/css' href='{0}/CSS/InComIE7.css' rel='stylesheet' ><![endif]--> \n", path);

        sb.AppendFormat("<link  type='text/css' href='{0}/CSS/SystemUI.css' rel='stylesheet' > \n", path);
        sb.AppendFormat("<link rel='stylesheet' href='{0}/JS/jquery-ui-style/jquery.ui.all.css'> \n", path);
        sb.AppendFormat("<link  type='text/css' href='{0}/CSS/beautyCSS.css' rel='stylesheet' > \n", path);
        // jQuery core is appended before every jquery-ui file because the browser runs these
        // scripts in document order and each plugin expects jQuery to exist already.
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-1.8.0.min.js'></script> \n", path);
        //不能去掉，seguesContial.js需要
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.bgiframe-2.1.2.js'></script>", path);
        // ui.core and ui.widget come first among the jquery-ui files because the widgets after
        // them are built on these two.
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.core.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.widget.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.mouse.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.accordion.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.autocomplete.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.button.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.datepicker.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.dialog.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.draggable.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.droppable.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.position.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.progressbar.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.resizable.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.selectable.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.slider.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.sortable.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jquery-ui/jquery.ui.tabs.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/plugin/jquery.numberformatter-1.2.3.min.js'></script>", path);
        // The project's own scripts come last, after the libraries they may call.
        sb.AppendFormat("<script type='text/javascript' src='{0}/scripts/global.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/scripts/common/common.js'></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/Common.js' ></script>", path);
        sb.AppendFormat("<script type='text/javascript' src='{0}/JS/jqprint.js' ></script>", path);

        // The literal gets the fixed ID ComJS, so client code and later server code can find the
        // injected block by that ID.
        Literal literal = new Literal();
        literal.ID = "ComJS";
        literal.Text = sb.ToString();
        // A page whose head lacks runat=server has a null Header; it gets no shared tags, but the
        // referrer check below still runs.
        if (this.Page.Header != null && !this.Page.Header.Controls.Contains(literal))
        {
            this.Page.Header.Controls.Add(literal);
        }

        Page page = sender as Page;
        // FilePath holds no query string, and only the text after the last '/' is kept, e.g.
        // "/Sub/Dir/Login.aspx" becomes "Login.aspx", which is then lower-cased before each test.
        string sRawUrl = page.Page.Request.FilePath;
        sRawUrl = sRawUrl.Substring(sRawUrl.LastIndexOf('/') + 1);
        Page webFormPage = page.Page;

        // Each listed page returns before the referrer check, so it can be opened directly.
        // StartsWith is used, so any file name that begins with a listed name is exempt too. To
        // exempt another page, add a test to this list.
        if (sRawUrl.ToLower().StartsWith("login.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("adminlogin.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("mainindex.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("basitemimput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("mainchart.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("mainflow.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("mainbottom.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("errorpage.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("columnset.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("commonquery.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("itemselect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("ucaccountingcode.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("ucbasecode.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("ucbasecodeall.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("ucbranchno.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("ucitemno.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("ucitemplaceselect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("uploadfile.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("supplierinput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("viptypeinput.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("companyinfo.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("operatordetail.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("vipinfoinput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("promotionguide.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("branchwarehousedetail.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("itemlocation.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("colorprotect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("selectitem.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("selectvipnum.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("selectmessage.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("dynamicselect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("systemmsginput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("publicnoticeinput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("selectitem.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("itemclsselect.aspx"))
            return;

        if (sRawUrl.ToLower().StartsWith("supcustselect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("sheettempscript.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("basemoreselect.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("selectusersformac.aspx"))//打开手机人员选择框
            return;
        if (sRawUrl.ToLower().StartsWith("lockinfo.aspx"))//锁定提示
            return;
        if (sRawUrl.ToLower().StartsWith("printmodelseleted.aspx"))//打印模板选择
            return;

        if (sRawUrl.ToLower().StartsWith("basitemimputapp.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("basitemimput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("itemplacedetail.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("duductiteminput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("duductclsinput.aspx"))
            return;
        if (sRawUrl.ToLower().StartsWith("duductbrandinput.aspx"))
            return;


        // QueryString.ToString() gives the encoded query such as "a=1&ComPage=1", and Contains is
        // a plain substring test, so any query holding the text "ComPage=1", including
        // "ComPage=10", skips the check.
        if (webFormPage.Request.QueryString.ToString().Contains("ComPage=1"))
            return;

        // A request with no Referer header, such as a typed address or a bookmark, goes to the
        // root-relative /Login.aspx; Response.Redirect with one argument also ends the current
        // response.
        if (Request.UrlReferrer == null)
        {
            Response.Redirect("/Login.aspx");
        }

    }
    #endregion

    #region alert方法
    /// <summary>
    /// 将参数值编码后放入脚本中的地址字符串
    /// </summary>
    protected static string ScriptUrlParam(string value)
    {
        // The value is URL-encoded first, so it can stand as a query-string part, and then
        // JavaScript-string-encoded, so it can sit inside a quoted script literal; null becomes an
        // empty string. Example: "a b" becomes "a+b".
        return HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(value ?? string.Empty));
    }

    /// <summary>
    /// A picker's callback (?callback=) goes into its row script only when it is a plain function name.
    /// </summary>
    protected static bool IsScriptCallback(string callback)
    {
        // Accepts only an identifier or a dotted chain of them, e.g. "parent.setItem" or "$cb";
        // "f()", "a..b" and an empty or null string give false.
        return !string.IsNullOrEmpty(callback) && Regex.IsMatch(callback, @"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$");
    }

    /// <summary>
    /// A picker's callback arguments (?callbackArgs=) go into its row script only when they are plain values.
    /// </summary>
    protected static bool IsScriptCallbackArgs(string callbackArgs)
    {
        // Accepts a comma-separated list in which each item is a bare token of word characters,
        // dots or $ with an optional leading minus, or a single- or double-quoted string holding
        // no quote or backslash. Example: "1, 'abc', -2.5" passes; "alert(1)" fails on the
        // parentheses, and "'a" fails because the quote is never closed.
        return !string.IsNullOrEmpty(callbackArgs) && Regex.IsMatch(callbackArgs, @"^\s*(-?[\w.$]+|'[^'\\]*'|""[^""\\]*"")(\s*,\s*(-?[\w.$]+|'[^'\\]*'|""[^""\\]*""))*\s*$");
    }

    /// <summary>
    /// 消息提示窗口
    /// </summary>
    /// <param name="str_Message">提示消息</param>
    /// <param name="page"></param>
    public static void Alert(string str_Message, System.Web.UI.Page page)
    {
        // str_Message must not be null, since Trim is called on it; a blank message registers
        // nothing. The key ends in a random number so every call gets its own key and the script
        // manager renders each alert rather than dropping repeats. CR-LF pairs are removed because
        // a raw line break would end the quoted script string. The 200 ms delay lets the page draw
        // before the alert blocks it.
        if (str_Message.Trim() != "")
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptMessKey" + new Random().NextDouble().ToString(),
            "<script>setTimeout(function(){alert('" + str_Message.Replace("\r\n", "") + "')},200);</script>", false);
        }
    }
    /// <summary>
    /// 消息提示窗口后重定向网页
    /// </summary>
    /// <param name="str_Message">提示消息</param>
    /// <param name="href">重定向网页地址</param>
    /// <param name="page">窗口父级对象</param>
    public static void Alert(string str_Message, string href, System.Web.UI.Page page)
    {
        // The message and href go into single-quoted script strings as given, so callers must pass
        // text with no unescaped quote or line break; ScriptUrlParam prepares values meant for an
        // address. The random key suffix means several calls in one request all render.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptHrefKey" + new Random().NextDouble().ToString(),
        "<script>alert('" + str_Message + "');window.location.href='" + href + "';</script>", false);
    }

    /// <summary>
    /// 消息提示窗口后刷新主窗口，关闭提示窗口
    /// </summary>
    /// <param name="str_Message">提示消息</param>
    public static void AlertRefresh(string str_Message, System.Web.UI.Page page)
    {
        // The script calls refresh() on window.opener, so this only works in a window opened by a
        // page that defines refresh(); the alert shows before the opener reloads and this window
        // closes.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptAlertRefreshKey" + new Random().NextDouble().ToString(),
        "<script>alert('" + str_Message + "');window.opener.refresh();window.close();</script>", false);
    }
    /// <summary>
    /// 刷新主窗口，关闭提示窗口
    /// </summary>
    public static void AlertRefresh(System.Web.UI.Page page)
    {
        // Same as the overload above but with no message: the opener's refresh() runs, then this
        // window closes.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptRefreshKey" + new Random().NextDouble().ToString(),
        "<script>window.opener.refresh();window.close();</script>", false);
    }
    /// <summary>
    /// 消息提示并关闭此窗口
    /// </summary>
    /// <param name="str_Message">提示消息</param>
    public static void WindowClose(string str_Message, System.Web.UI.Page page)
    {
        // Shows the message, then closes the window; the message has the same quoting precondition
        // as Alert.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptMessCloseKey" + new Random().NextDouble().ToString(),
        "<script>alert('" + str_Message + "');window.close();</script>", false);
    }

    /// <summary>
    /// 关闭此窗口
    /// </summary>
    public static void WindowClose(System.Web.UI.Page page)
    {
        // Closes the current window with no message; the random key keeps several calls from
        // merging into one.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptCloseKey" + new Random().NextDouble().ToString(),
        "<script>window.close();</script>", false);
    }

    public static void RegisterJs(string strJs, System.Web.UI.Page page)
    {
        // The caller's script is wrapped in one script element; the random key means each call
        // adds its own block, even when the same script is registered twice.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), "ScriptRegisterJs" + new Random().NextDouble().ToString(), "<script>" + strJs + "</script>", false);
    }


    public static void RegisterJs2(string regKey, string strJs, System.Web.UI.Page page)
    {
        // The caller picks the key, so a second registration with the same key and page type in
        // one request is ignored and the script runs once.
        System.Web.UI.ScriptManager.RegisterStartupScript(page, page.GetType(), regKey, "<script>" + strJs + "</script>", false);
    }

    #endregion
    /// <summary>
    /// Length in characters of the serialized view state above which a full postback page stores
    /// the deflated form; an async postback always compresses.
    /// </summary>
    private static int LimitLength = 1096;
    /// <summary>
    /// Level 9 is the highest deflate compression level, which trades CPU time for a smaller hidden
    /// field.
    /// </summary>
    private static int ZipLevel = 9;
    /// <summary>
    /// 打开列设置窗口
    /// </summary>
    /// <param name="frmId"></param>
    /// <param name="tableId"></param>
    /// <param name="opeId"></param>
    /// <param name="gvRpt"></param>
    /// <param name="page"></param>
    /// <param name="btnQueryClientID"></param>
    public static void OpenColumnsSettingWindow(string frmId, int tableId, string opeId, GridViewEx gvRpt, Page page, string btnQueryClientID, string page_id = null)
    {
        // Column settings for this form, table, operator and grid are checked before the dialog is
        // opened.
        ColumnsSetting.CheckSettings(frmId, tableId, opeId, gvRpt);

        // The tick count makes every URL unique, so the dialog does not show a cached page. frmId
        // is URL-encoded; tableId, opeId and page_id are appended as they are.
        string strUrl = "../../CommonPage/ColumnSet.aspx?t=" + DateTime.Now.Ticks + "&frm_id=" + HttpUtility.UrlEncode(frmId) + "&table_id=" + tableId + "&oper_id=" + opeId;
        if (!string.IsNullOrEmpty(page_id))
        {
            strUrl += "&page_id=" + page_id;
        }
        // The key "SHOW" is fixed, so only the first call per page type in a request registers a
        // script. The dialog is modal, 550 by 429 pixels, centred, and gets the current window as
        // its argument. setColumnsCallback clicks the button whose client ID is btnQueryClientID
        // when given a truthy value, which re-runs the page's query with the new column set.
        ScriptManager.RegisterStartupScript(page, page.GetType(), "SHOW",
                "<script>" +
                "var iWidth=550;" +
                "var iHeight=429;" +
                "var iTop = (window.screen.availHeight-30-iHeight)/2;" +
                "var iLeft = (window.screen.availWidth-10-iWidth)/2; " +
                "var val=window.showModalDialog('" + strUrl + "', window, 'dialogHeight='+iHeight+'px; dialogWidth='+iWidth+'px; center=yes; scroll=no; resizable=no; status=no');" +
                "var setColumnsCallback = function(val){if(val){document.getElementById('" + btnQueryClientID + "').click();}}" +
                "</script>", false);
    }

    /// <summary>
    /// Two storage formats exist. On an MS Ajax async postback the state is always deflated and put
    /// in __COMPRESSEDVS through ScriptManager, so the hidden field is renewed in the partial
    /// response. Otherwise the state goes in __MSPVSTATE, deflated only when long, and
    /// __MSPVSTATE_ZIP records which form was used. LosFormatter is built with MAC enabled and an
    /// empty key modifier; LoadPageStateFromPersistenceMedium must use the same settings to read
    /// the state back.
    /// </summary>
    protected override void SavePageStateToPersistenceMedium(object pViewState)
    {
        if (Utils.IsMsAjaxCallback(Request))
        {
            LosFormatter f = new LosFormatter(true, "");
            using (StringWriter sw = new StringWriter())
            {
                // LosFormatter writes the state as a base64 string, which is what Compress expects
                // as input.
                f.Serialize(sw, pViewState);
                string viewState = sw.ToString();
                byte[] tmpByte = Convert.FromBase64String(viewState);
                // Compress decodes the base64 string itself and returns raw deflated bytes, which
                // are base64-encoded again for the hidden field.
                tmpByte = Compress(viewState);
                ScriptManager.RegisterHiddenField(this, "__COMPRESSEDVS", Convert.ToBase64String(tmpByte));
            }
        }
        else
        {
            StringWriter sw = new StringWriter();
            LosFormatter f = new LosFormatter(true, "");
            f.Serialize(sw, pViewState);
            string viewState = sw.ToString();
            //超过指定长度之后进行压缩
            bool bIsZip = false;
            // Example: a 5000-character state is deflated and re-encoded and the flag is "true";
            // an 800-character state is stored unchanged and the flag is "false".
            if (viewState.Length > LimitLength)
            {
                bIsZip = true;
                byte[] tmpByte = Compress(viewState);
                viewState = Convert.ToBase64String(tmpByte);
            }
            ClientScript.RegisterHiddenField("__MSPVSTATE", viewState);
            // bool.ToString() gives "True" or "False"; lower-casing makes it match the exact
            // "true" test on load.
            ClientScript.RegisterHiddenField("__MSPVSTATE_ZIP", bIsZip.ToString().ToLower());
        }
    }

    /// <summary>
    /// The input must be base64 text, or FromBase64String throws FormatException. The bytes go
    /// through a zlib-format deflate stream with a 128 KB internal buffer. Close flushes the last
    /// block before ToArray; MemoryStream.ToArray still works after the stream is closed.
    /// </summary>
    public static byte[] Compress(string pViewState)
    {
        byte[] buffer = System.Convert.FromBase64String(pViewState);



        MemoryStream ms = new MemoryStream();
        Deflater def = new Deflater(ZipLevel);
        DeflaterOutputStream dos = new DeflaterOutputStream(ms, def, 131072);
        dos.Write(buffer, 0, buffer.Length);
        dos.Close();
        return ms.ToArray();
    }

    /// <summary>
    /// Reverses SavePageStateToPersistenceMedium: if the async field __COMPRESSEDVS was posted it
    /// is always inflated; otherwise __MSPVSTATE is inflated or only base64-decoded according to
    /// the flag. The bytes are then re-encoded as base64 because LosFormatter reads a string.
    /// </summary>
    protected override object LoadPageStateFromPersistenceMedium()
    {
        string pViewState = Request.Form["__COMPRESSEDVS"];
        if (pViewState != null)
        {
            byte[] tmpByte = System.Convert.FromBase64String(pViewState);
            // DeCompress does its own base64 decode of the posted text and returns the original
            // serialized bytes.
            tmpByte = DeCompress(pViewState);
            LosFormatter l = new LosFormatter(true, "");
            return l.Deserialize(Convert.ToBase64String(tmpByte));
        }
        else
        {
            string stringState = Request.Form.Get("__MSPVSTATE");
            // The flag must be exactly "true"; any other value, or a missing field, means the
            // state is read as plain base64.
            string bIsZip = Request.Form.Get("__MSPVSTATE_ZIP");
            byte[] byteState;
            if (bIsZip == "true")
            {
                byteState = DeCompress(stringState);
            }
            else
            {
                // A postback without __MSPVSTATE gives null here, and FromBase64String throws on
                // null, so the form must have been rendered by a page that saved state through
                // this class.
                byteState = System.Convert.FromBase64String(stringState);
            }
            LosFormatter b = new LosFormatter(true, "");
            return b.Deserialize(Convert.ToBase64String(byteState));
        }
    }
    /// <summary>
    /// Inflates a base64 zlib stream made by Compress, reading 4096 bytes at a time until Read
    /// returns 0 and collecting the output in memory.
    /// </summary>
    public static byte[] DeCompress(string pViewState)
    {
        byte[] buffer = Convert.FromBase64String(pViewState);


        InflaterInputStream iis = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(new System.IO.MemoryStream(buffer));
        System.IO.MemoryStream os = new System.IO.MemoryStream();
        int cb;
        byte[] b = new byte[4096];
        while ((cb = iis.Read(b, 0, b.Length)) > 0)
        {
            os.Write(b, 0, cb);
        }
        iis.Close();
        return os.ToArray();
    }

    /// <summary>
    /// 获取指定Page的用户权限（根据操作员登陆后的菜单权限）
    /// </summary>
    /// <param name="eOperGrant"></param>
    /// <returns></returns>
    public static bool GetUserGrant(EnOperGrant eOperGrant)
    {
        // Checks one grant flag for the current operator; this overload passes the operator ID
        // first, the string overload below passes the menu ID first.
        return CommonBLL.GetUserGrant(GVar.OperId, eOperGrant);
    }

    public static DataRow GetUserGrant(String strMenuId)
    {
        // Returns the operator's grant row for one menu; GetChangePriceGrant reads its grant7
        // column.
        return CommonBLL.GetUserGrant(strMenuId, GVar.OperId);
    }

    /// <summary>
    /// 获取数据权限（根据是否系统操作员、操作员所属品牌等级返回并集）
    /// </summary>
    /// <returns></returns>
    public static string GetDataGrantBranch()
    {
        // Operator "1001" gets null, which means no branch limit, so callers must treat null as
        // unrestricted and an empty string as a separate result. GVar returns null when the
        // session and cookies are gone, and this line then throws.
        if (GVar.OperId.Trim().Equals("1001"))//系统操作员不作判断款台
        {
            return null;
        }
        // An area operator logged in at "0000" gets every branch of its area whose branch_header
        // is "0000", quoted and joined, e.g. rows A01 and A02 give "'A01','A02'"; no matching rows
        // give "".
        if (GVar.IsAreaOper) //区域管理员
        {
            if (GVar.LoginBranchNo.Equals("0000"))
            {
                BDBranchInfoBll bll = new BDBranchInfoBll();
                DataTable dtBranch = bll.GetBranchList(GVar.CBranchAearNo);
                // Filtering works on a copy, so the table returned by the business layer is left
                // as it was.
                DataView view = new DataView(dtBranch.Copy());
                view.RowFilter = "branch_header='0000'";
                dtBranch = view.ToTable();

                string strBranchNo = "";
                if (dtBranch.Rows.Count > 0)
                {
                    // Column 0 of each row is taken as the branch number; trailing spaces from
                    // fixed-width columns are trimmed before quoting.
                    for (int i = 0; i < dtBranch.Rows.Count; i++)
                    {
                        if (strBranchNo == "")
                        {
                            strBranchNo = "'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                        }
                        else
                        {
                            strBranchNo += ",'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                        }
                    }
                }
                return strBranchNo;

            }
            else
            {
                // An area operator at any other branch is limited to that branch alone.
                return "'" + GVar.LoginBranchNo + "'";
            }
        }
        else if (GVar.TradeType == "1")
        {
            // With TradeType "1" the list is the chain branches of the login branch, joined the
            // same way; an empty list gives "".
            BDBranchInfoBll bll = new BDBranchInfoBll();
            DataTable dtBranch = bll.GetChainBranchList(GVar.LoginBranchNo);
            string strBranchNo = "";
            if (dtBranch.Rows.Count > 0)
            {
                for (int i = 0; i < dtBranch.Rows.Count; i++)
                {
                    if (strBranchNo == "")
                    {
                        strBranchNo = "'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                    }
                    else
                    {
                        strBranchNo += ",'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                    }
                }
            }
            return strBranchNo;
        }
        else
        {
            // Other operators are limited to their own branch, except at "0000", where null means
            // no limit.
            if (!GVar.LoginBranchNo.Equals("0000"))
            {
                return "'" + GVar.LoginBranchNo + "'";
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 获取是否有改价权限（根据操作员权限+菜单权限）
    /// </summary>
    /// <param name="MenuID"></param>
    /// <returns></returns>
    public static bool GetChangePriceGrant(string MenuID)
    {
        // Operator "1001" may always change prices; others need a grant row for the menu whose
        // grant7 column is "1", and a missing row means no.
        if (GVar.OperId.Trim().Equals("1001"))
        {
            return true;
        }
        DataRow drGrant = CommonBLL.GetUserGrant(MenuID, GVar.OperId);

        if (drGrant == null)
            return false;
        else
            return SIString.TryStr(drGrant["grant7"]).Equals("1");

    }

    /// <summary>
    /// 获取商品、厂商、商品类别权限（根据操作员所属品牌等级、操作员允许操作类别或品牌）
    /// </summary>
    /// <returns></returns>
    public void GetDataGrantConditions(ref Dictionary<string, string> conditions)
    {
        //1001为管理员帐号，直接返回所有权限
        if (GVar.OperId.Trim().Equals("1001"))
        {
            // Adds entries to the caller's dictionary; Dictionary.Add throws on an existing key,
            // so the dictionary must not already hold DataGrantBranch, DataGrantType,
            // ItemClsDataGrant or ItemBrandDataGrant. Operator "1001" returns with nothing added,
            // which callers read as no limit.
            return;
        }
        //区域管理员
        if (GVar.IsAreaOper)
        {
            // Same area rule as GetDataGrantBranch: at "0000" the key holds the area's branches
            // whose header is "0000".
            if (GVar.LoginBranchNo.Equals("0000"))
            {
                BDBranchInfoBll bll = new BDBranchInfoBll();
                DataTable dtBranch = bll.GetBranchList(GVar.CBranchAearNo);
                DataView view = new DataView(dtBranch.Copy());
                view.RowFilter = "branch_header='0000'";
                dtBranch = view.ToTable();

                string strBranchNo = "";
                if (dtBranch.Rows.Count > 0)
                {
                    for (int i = 0; i < dtBranch.Rows.Count; i++)
                    {
                        if (strBranchNo == "")
                        {
                            strBranchNo = "'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                        }
                        else
                        {
                            strBranchNo += ",'" + dtBranch.Rows[i][0].ToString().Trim() + "'";
                        }
                    }
                }
                // An empty string is still added when no branch matched, so the key exists with an
                // empty value.
                conditions.Add("DataGrantBranch", strBranchNo);
            }
            else
            {
                conditions.Add("DataGrantBranch", "'" + GVar.LoginBranchNo + "'");
            }
        }
        else if (!GVar.LoginBranchNo.Equals("0000"))
        {
            // Unlike GetDataGrantBranch, a non-area operator at "0000" gets no DataGrantBranch
            // entry at all, and the TradeType test happens only inside this branch.
            if (GVar.TradeType == "1")
            {
                BDBranchInfoBll bll = new BDBranchInfoBll();
                // With TradeType "1", branches of types '1', '3' and '8' are loaded and only the
                // login branch and branches whose header is the login branch are kept, sorted by
                // branch_no. Example: login B1 with children B3 and B2 gives "'B1','B2','B3'".
                DataTable dtBranch = bll.SelectBranch("", "'1','3','8'");
                string strBranchNo = "";

                DataTable temp = new DataView(dtBranch.Copy(), "branch_no='" + GVar.LoginBranchNo + "' or branch_header='" + GVar.LoginBranchNo + "'", "branch_no", DataViewRowState.CurrentRows).ToTable();
                for (int i = 0; i < temp.Rows.Count; i++)
                {
                    if (strBranchNo == "")
                    {
                        strBranchNo = "'" + temp.Rows[i]["branch_no"].ToString().Trim() + "'";
                    }
                    else
                    {
                        strBranchNo += ",'" + temp.Rows[i]["branch_no"].ToString().Trim() + "'";
                    }
                }

                conditions.Add("DataGrantBranch", strBranchNo);
            }
            else
            {
                // Any other TradeType limits the operator to the login branch alone.
                conditions.Add("DataGrantBranch", "'" + GVar.LoginBranchNo + "'");
            }
        }


        //不从数据库取时，直接返回
        if (PubClass.GetSystemValue("price_data_grant") == "0")
            return;

        // Item limits apply only when system value price_data_grant is not "0". DataGrantType "0"
        // limits by item class and "1" by brand; an empty grant or "ALL" adds no item entry. The
        // class case returns at once, and the brand case reaches the end of the method, so the
        // outcome is the same.
        if (GVar.DataGrantType.Equals("0"))
        {
            if (!string.IsNullOrEmpty(GVar.ItemClsDataGrant.Trim()) && !GVar.ItemClsDataGrant.Trim().ToUpper().Equals("ALL"))
            {
                conditions.Add("DataGrantType", "0");
                conditions.Add("ItemClsDataGrant", GVar.ItemClsDataGrant.Trim());
                return;
            }

        }
        else if (GVar.DataGrantType.Equals("1"))
        {
            if (!string.IsNullOrEmpty(GVar.ItemBrandDataGrant.Trim()) && !GVar.ItemBrandDataGrant.Trim().ToUpper().Equals("ALL"))
            {
                conditions.Add("DataGrantType", "1");
                conditions.Add("ItemBrandDataGrant", GVar.ItemBrandDataGrant.Trim());
            }
        }
    }

    /// <summary>
    /// 初始化界面数据格式化信息
    /// </summary>
    /// <returns></returns>
    protected Hashtable SetGlobalFormat(Hashtable ht)
    {
        // Adds display formats to the caller's Hashtable and returns that same instance;
        // Hashtable.Add throws on a duplicate key, so pass a table without these keys. A setting
        // of "N2" becomes the custom pattern "####0.00", so 1234.5 shows as "1234.50" without the
        // group separator that N2 would add. Percent uses the quantity setting.
        ht.Add("Text", "");
        ht.Add("Date", GVar.DateFormat);
        ht.Add("DateTime", GVar.DateTimeFormat);
        ht.Add("Quantity", GVar.NumberFormat == "N2" ? "####0.00" : GVar.NumberFormat);

        ht.Add("Money", GVar.AmountFormat == "N2" ? "####0.00" : GVar.AmountFormat);
        ht.Add("Price", GVar.PriceFormat == "N2" ? "####0.00" : GVar.PriceFormat);
        ht.Add("Percent", GVar.NumberFormat == "N2" ? "####0.00" : GVar.NumberFormat);
        ht.Add("Rate", GVar.RateFormat == "N2" ? "####0.00" : GVar.RateFormat);
        return ht;
    }


    /// <summary>
    /// 设置列 样式
    /// </summary>
    /// <param name="menuId"></param>
    /// <param name="tableId"></param>
    /// <param name="gv"></param>
    public static void SetGridViewColumn(string menuId, string tableId, GridViewEx gv)
    {
        // Fixed table layout with no word breaking, so columns keep their set widths and long text
        // does not wrap.
        gv.Attributes.Add("style", "table-layout:fixed;word-break:keep-all;word-wrap:normal;");
    }

    /// <summary>
    /// Once per session the object is built from cookies. If the TimeOut cookie is older than the
    /// configured minutes, or the SessionVar cookie is missing, the result is null and callers that
    /// dereference it throw. After it is built, each read refreshes IsSupermarketMode and
    /// IsProjectRole on the session instance, so every GVar access costs a system-value lookup and
    /// a role query; helpers that read GVar several times repeat them.
    /// </summary>
    public static GlobalVar GVar
    {
        get
        {
            SYSRoleBll roleBll = new SYSRoleBll();

            if (System.Web.HttpContext.Current.Session["GlobarVar"] == null)
            {

                // AppSettings "TimeOut" must exist and parse as whole minutes, or this throws.
                int intTimeOut = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["TimeOut"].ToString());


                DateTime dtCreateTime = System.DateTime.Now;
                // Without a TimeOut cookie the start time is now, giving 0 minutes, so the age
                // check passes.
                if (System.Web.HttpContext.Current.Request.Cookies["TimeOut"] != null)
                {
                    dtCreateTime = Convert.ToDateTime(System.Web.HttpContext.Current.Request.Cookies["TimeOut"].Value);
                }
                // The cast truncates, so with a 30-minute limit an age of 30.9 minutes counts as
                // 30 and still passes; 45 minutes returns null.
                int intMinites = (int)(DateTime.Now - dtCreateTime).TotalMinutes;
                if (intMinites > intTimeOut)
                {
                    return null;
                }


                GlobalVar oGVar = new GlobalVar();
                HttpCookie oCookie = System.Web.HttpContext.Current.Request.Cookies["SessionVar"];

                if (oCookie == null)
                {
                    return null;
                }

                // The "TextEncoding" setting names the encoding used to URL-decode each cookie
                // value; it must match the encoding used when the cookie was written, or non-ASCII
                // names decode wrongly.
                System.Text.Encoding etCoding = System.Text.Encoding.GetEncoding(System.Configuration.ConfigurationSettings.AppSettings["TextEncoding"].ToString());

                oGVar.OperId = System.Web.HttpUtility.UrlDecode(oCookie.Values["OperId"], etCoding);
                oGVar.OperName = System.Web.HttpUtility.UrlDecode(oCookie.Values["OperName"], etCoding);
                oGVar.LoginBranchNo = System.Web.HttpUtility.UrlDecode(oCookie.Values["LoginBranchNo"], etCoding);
                oGVar.LoginBranchName = System.Web.HttpUtility.UrlDecode(oCookie.Values["LoginBranchName"], etCoding);
                oGVar.BranchHeader = System.Web.HttpUtility.UrlDecode(oCookie.Values["BranchHeader"], etCoding);
                // Flags are true only for the exact value "1"; any other value or a missing key
                // gives false.
                oGVar.IsBranchLeague = System.Web.HttpUtility.UrlDecode(oCookie.Values["IsBranchLeague"], etCoding) == "1";
                oGVar.IsSupVisible = System.Web.HttpUtility.UrlDecode(oCookie.Values["IsSupVisible"], etCoding) == "1";
                oGVar.Sale_id = SIString.TryStr(System.Web.HttpUtility.UrlDecode(oCookie.Values["Sale_id"], etCoding));
                oGVar.Sale_flag = System.Web.HttpUtility.UrlDecode(oCookie.Values["Sale_flag"], etCoding) == "1";
                oGVar.TradeType = System.Web.HttpUtility.UrlDecode(oCookie.Values["TradeType"], etCoding);
                oGVar.CashierFlag = System.Web.HttpUtility.UrlDecode(oCookie.Values["CashierFlag"], etCoding);

                string strRightDiscountRate = System.Web.HttpUtility.UrlDecode(oCookie.Values["RightDiscountRate"], etCoding);
                // An empty value gives a rate of 1; any other value must parse as a decimal under
                // the current culture.
                oGVar.RightDiscountRate = strRightDiscountRate != "" ? decimal.Parse(strRightDiscountRate) : 1;

                oGVar.CBranchAearNo = System.Web.HttpUtility.UrlDecode(oCookie.Values["CBranchAearNo"], etCoding);
                oGVar.CBranchAearName = System.Web.HttpUtility.UrlDecode(oCookie.Values["CBranchAearName"], etCoding);
                oGVar.PriceRight = System.Web.HttpUtility.UrlDecode(oCookie.Values["PriceRight"], etCoding);
                // ?? keeps the GlobalVar default when the cookie holds no value for this key.
                oGVar.IsVipOnly = System.Web.HttpUtility.UrlDecode(oCookie.Values["IsVipOnly"], etCoding) ?? oGVar.IsVipOnly;
                oGVar.DataGrantType = System.Web.HttpUtility.UrlDecode(oCookie.Values["DataGrantType"], etCoding) ?? oGVar.DataGrantType;

                SYSOperatorBll operBll = new SYSOperatorBll();
                // Item class and brand grants come from the database for this operator, not from
                // the cookie.
                oGVar.ItemClsDataGrant = operBll.GetItemClsDataGrant(oGVar.OperId);
                oGVar.ItemBrandDataGrant = operBll.GetItemBrandDataGrant(oGVar.OperId);
                oGVar.IsAreaOper = System.Web.HttpUtility.UrlDecode(oCookie.Values["IsAreaOper"], etCoding) == "1";
                oGVar.Cus_Name = System.Web.HttpUtility.UrlDecode(oCookie.Values["Cus_Name"], etCoding);
                oGVar.Cus_Address = System.Web.HttpUtility.UrlDecode(oCookie.Values["Cus_Address"], etCoding);
                oGVar.OperGuid = System.Web.HttpUtility.UrlDecode(oCookie.Values["OperGuid"], etCoding);
                oGVar.IsDemo = System.Web.HttpUtility.UrlDecode(oCookie.Values["IsDemo"], etCoding) == "1";
                oGVar.LockUserMessage = System.Web.HttpUtility.UrlDecode(oCookie.Values["LockUserMessage"], etCoding);
                oGVar.ServerIP = System.Web.HttpUtility.UrlDecode(oCookie.Values["ServerIP"], etCoding);

                oGVar.OneKey = System.Web.HttpUtility.UrlDecode(oCookie.Values["OneKey"], etCoding);
                oGVar.IsSupermarketMode = PubClass.GetSystemValue("isSupermarketMode", "0").Trim() == "1";

                oGVar.IsProjectRole = roleBll.isProjectRoleByOper(oGVar.OperId);
                // The new object is stored in the session and read back, so later calls take the
                // cached path below.
                System.Web.HttpContext.Current.Session["GlobarVar"] = oGVar;
                return System.Web.HttpContext.Current.Session["GlobarVar"] as GlobalVar;
            }

            //更新权限
            GlobalVar gVar = new GlobalVar();
            gVar = System.Web.HttpContext.Current.Session["GlobarVar"] as GlobalVar;
            // Only these two flags are refreshed on each access, so a changed system setting or
            // role applies without a new login, while the cookie-based fields stay as they were
            // when first built.
            gVar.IsSupermarketMode = PubClass.GetSystemValue("isSupermarketMode", "0").Trim() == "1";

            gVar.IsProjectRole = roleBll.isProjectRoleByOper(gVar.OperId);
            return gVar;
        }

    }
    private static DataGrantEntity _DataGrantEntity = null;
    /// <summary>
    /// A new entity is built on every read: DataGrantType "0" maps to ClassType, "1" to BrandType,
    /// and any other value to AllType. Each GVar read here repeats the refresh queries.
    /// </summary>
    public static DataGrantEntity CurDataGrant
    {
        get
        {
            DataGrantEntity oDataGrantEntity = new DataGrantEntity();
            oDataGrantEntity.ItemDataGrantType = GVar.DataGrantType == "0" ? DataGrantType.ClassType : (GVar.DataGrantType == "1" ? DataGrantType.BrandType : DataGrantType.AllType);
            oDataGrantEntity.ItemClsDataGrant = GVar.ItemClsDataGrant;
            oDataGrantEntity.ItemBrandDataGrant = GVar.ItemBrandDataGrant;
            return oDataGrantEntity;
        }
    }

    /// <summary>
    /// On a first request any page error moves to the ErroPage.aspx page with form and query kept.
    /// On a postback only the page whose type name is ASP.login_aspx moves to ErrorPage.aspx; other
    /// postback errors keep normal error handling.
    /// </summary>
    public void Page_Error(object source, EventArgs e)
    {

        if (Page.IsPostBack == false)
        {
            Server.Transfer("~/ErroPage.aspx", true);
        }
        else
        {
            if (source.ToString().Equals("ASP.login_aspx"))
            {
                Server.Transfer("~/ErrorPage.aspx", true);
            }
        }
    }

    /// <summary>
    /// 根据会员属性不同，获取会员属性不等于0的列
    /// </summary>
    /// <returns></returns>
    protected List<BoundFieldEx> GetVipProColumn()
    {
        // Builds one grid column for each row returned by GetProName whose use_flag is "1", in row
        // order; a null table gives an empty list.
        RMVipInfoBll bll = new RMVipInfoBll();
        List<BoundFieldEx> dt = new List<BoundFieldEx>();
        DataTable dt1 = bll.GetProName();
        if (dt1 != null)
        {
            foreach (DataRow dr in dt1.Rows)
            {
                var typeName = SIString.TryStr(dr["type_name"]);//名称
                var typeNo = SIString.TryStr(dr["type_no"]);
                var typeFlag = SIString.TryStr(dr["use_flag"]);//使用标志

                // type_no picks the bound field: V1 to V9 map to annex_property1 to 9, V0 maps to
                // annex_property10, and D1 to D3 map to vip_spec_date1 to 3. An empty type_name
                // falls back to the numbered default header.
                if (typeFlag.Equals("1"))
                {
                    var be = new BoundFieldEx();
                    var typeno = typeNo;
                    switch (typeno)
                    {
                        case "V1":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性1" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property1";                           
                            be.SortExpression = "annex_property1";
                            be.ColName = "annex_property1";
                            break;
                        case "V2":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性2" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property2";
                            be.SortExpression = "annex_property2";
                            be.ColName = "annex_property2";
                            break;
                        case "V3":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性3" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property3";
                            be.SortExpression = "annex_property3";
                            be.ColName = "annex_property3";
                            break;
                        case "V4":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性4" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property4";                            
                            be.SortExpression = "annex_property4";
                            be.ColName = "annex_property4";
                            break;
                        case "V5":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性5" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property5";
                            be.SortExpression = "annex_property5";
                            be.ColName = "annex_property5";
                            break;
                        case "V6":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性6" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property6";
                            be.SortExpression = "annex_property6";
                            be.ColName = "annex_property6";
                            break;
                        case "V7":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性7" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property7";                            
                            be.SortExpression = "annex_property7";
                            be.ColName = "annex_property7";
                            break;
                        case "V8":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性8" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property8";
                            be.SortExpression = "annex_property8";
                            be.ColName = "annex_property8";
                            break;
                        case "V9":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性9" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property9";
                            be.SortExpression = "annex_property9";
                            be.ColName = "annex_property9";
                            break;
                        // V0 stands for the tenth property, not a zeroth one.
                        case "V0":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "属性10" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "annex_property10";
                            be.SortExpression = "annex_property10";
                            be.ColName = "annex_property10";
                            break;

                        #region 会员表增加3个特殊日期字段
                        case "D1":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "特殊日期1" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "vip_spec_date1";                            
                            be.SortExpression = "vip_spec_date1";
                            be.ColName = "vip_spec_date1";
                            break;
                        case "D2":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "特殊日期2" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "vip_spec_date2";
                            be.SortExpression = "vip_spec_date2";
                            be.ColName = "vip_spec_date2";
                            break;
                        case "D3":
                            be.HeaderText = string.IsNullOrEmpty(typeName) ? "特殊日期3" : typeName;
                            be.HeaderStyle.Width = 120;
                            be.DataField = "vip_spec_date3";                            
                            be.SortExpression = "vip_spec_date3";
                            be.ColName = "vip_spec_date3";
                            break;
                        #endregion

                    }


                    dt.Add(be);
                }
            }
        }

        return dt;
    }

    /// <summary>
    /// 获取商品属性（1-15），动态生成所有有效的商品属性列
    /// </summary>
    /// <returns></returns>
    protected List<BoundFieldEx> GetItemProColumn()
    {
        // Returns one column for each of the fifteen item property settings that is neither empty
        // nor "0", always in the order pro_code1 to pro_code15.
        List<BoundFieldEx> gvCols = new List<BoundFieldEx>();

        string strCol1 = PubClass.GetSystemValue("item_pro_code1", "0");
        string strCol2 = PubClass.GetSystemValue("item_pro_code2", "0");
        string strCol3 = PubClass.GetSystemValue("item_pro_code3", "0");
        string strCol4 = PubClass.GetSystemValue("item_pro_code4", "0");
        string strCol5 = PubClass.GetSystemValue("item_pro_code5", "0");
        string strCol6 = PubClass.GetSystemValue("item_pro_code6", "0");
        string strCol7 = PubClass.GetSystemValue("item_pro_code7", "0");
        string strCol8 = PubClass.GetSystemValue("item_pro_code8", "0");
        string strCol9 = PubClass.GetSystemValue("item_pro_code9", "0");
        // Settings 10 to 15 use the letter keys M, F, G, H, N and J, which map to pro_code10 to
        // pro_code15.
        string strCol10 = PubClass.GetSystemValue("item_pro_codeM", "0");
        string strCol11 = PubClass.GetSystemValue("item_pro_codeF", "0");
        string strCol12 = PubClass.GetSystemValue("item_pro_codeG", "0");
        string strCol13 = PubClass.GetSystemValue("item_pro_codeH", "0");
        string strCol14 = PubClass.GetSystemValue("item_pro_codeN", "0");
        string strCol15 = PubClass.GetSystemValue("item_pro_codeJ", "0");


        if (!string.IsNullOrEmpty(strCol1) && !strCol1.Equals("0"))
        {
            BoundFieldEx gvCol1 = new BoundFieldEx();
            string[] str = strCol1.Split('/');
            // The setting is split on '/' and the second part becomes the header, e.g. "P1/Colour"
            // gives "Colour"; a value without '/' gives an empty header.
            gvCol1.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol1.HeaderStyle.Width = 120;
            gvCol1.DataField = "pro_code1";
            gvCol1.SortExpression = "pro_code1";
            gvCol1.ColName = "pro_code1";
            gvCols.Add(gvCol1);
        }

        if (!string.IsNullOrEmpty(strCol2) && !strCol2.Equals("0"))
        {
            BoundFieldEx gvCol2 = new BoundFieldEx();
            string[] str = strCol2.Split('/');
            gvCol2.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol2.HeaderStyle.Width = 120;
            gvCol2.DataField = "pro_code2";
            gvCol2.SortExpression = "pro_code2";
            gvCol2.ColName = "pro_code2";
            gvCols.Add(gvCol2);
        }

        if (!string.IsNullOrEmpty(strCol3) && !strCol3.Equals("0"))
        {
            BoundFieldEx gvCol3 = new BoundFieldEx();
            string[] str = strCol3.Split('/');
            gvCol3.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol3.HeaderStyle.Width = 120;
            gvCol3.DataField = "pro_code3";
            gvCol3.SortExpression = "pro_code3";
            gvCol3.ColName = "pro_code3";
            gvCols.Add(gvCol3);
        }

        if (!string.IsNullOrEmpty(strCol4) && !strCol4.Equals("0"))
        {
            BoundFieldEx gvCol4 = new BoundFieldEx();
            string[] str = strCol4.Split('/');
            gvCol4.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol4.HeaderStyle.Width = 120;
            gvCol4.DataField = "pro_code4";
            gvCol4.SortExpression = "pro_code4";
            gvCol4.ColName = "pro_code4";
            gvCols.Add(gvCol4);
        }

        if (!string.IsNullOrEmpty(strCol5) && !strCol5.Equals("0"))
        {
            BoundFieldEx gvCol5 = new BoundFieldEx();
            string[] str = strCol5.Split('/');
            gvCol5.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol5.HeaderStyle.Width = 120;
            gvCol5.DataField = "pro_code5";
            gvCol5.SortExpression = "pro_code5";
            gvCol5.ColName = "pro_code5";
            gvCols.Add(gvCol5);
        }

        if (!string.IsNullOrEmpty(strCol6) && !strCol6.Equals("0"))
        {
            BoundFieldEx gvCol6 = new BoundFieldEx();
            string[] str = strCol6.Split('/');
            gvCol6.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol6.HeaderStyle.Width = 120;
            gvCol6.DataField = "pro_code6";
            gvCol6.SortExpression = "pro_code6";
            gvCol6.ColName = "pro_code6";
            gvCols.Add(gvCol6);
        }

        if (!string.IsNullOrEmpty(strCol7) && !strCol7.Equals("0"))
        {
            BoundFieldEx gvCol7 = new BoundFieldEx();
            string[] str = strCol7.Split('/');
            gvCol7.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol7.HeaderStyle.Width = 120;
            gvCol7.DataField = "pro_code7";
            gvCol7.SortExpression = "pro_code7";
            gvCol7.ColName = "pro_code7";
            gvCols.Add(gvCol7);
        }

        if (!string.IsNullOrEmpty(strCol8) && !strCol8.Equals("0"))
        {
            BoundFieldEx gvCol8 = new BoundFieldEx();
            string[] str = strCol8.Split('/');
            gvCol8.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol8.HeaderStyle.Width = 120;
            gvCol8.DataField = "pro_code8";
            gvCol8.SortExpression = "pro_code8";
            gvCol8.ColName = "pro_code8";
            gvCols.Add(gvCol8);
        }

        if (!string.IsNullOrEmpty(strCol9) && !strCol9.Equals("0"))
        {
            BoundFieldEx gvCol9 = new BoundFieldEx();
            string[] str = strCol9.Split('/');
            gvCol9.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol9.HeaderStyle.Width = 120;
            gvCol9.DataField = "pro_code9";
            gvCol9.SortExpression = "pro_code9";
            gvCol9.ColName = "pro_code9";
            gvCols.Add(gvCol9);
        }

        if (!string.IsNullOrEmpty(strCol10) && !strCol10.Equals("0"))
        {
            BoundFieldEx gvCol10 = new BoundFieldEx();
            string[] str = strCol10.Split('/');
            gvCol10.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol10.HeaderStyle.Width = 120;
            gvCol10.DataField = "pro_code10";
            gvCol10.SortExpression = "pro_code10";
            gvCol10.ColName = "pro_code10";
            gvCols.Add(gvCol10);
        }

        if (!string.IsNullOrEmpty(strCol11) && !strCol11.Equals("0"))
        {
            BoundFieldEx gvCol11 = new BoundFieldEx();
            string[] str = strCol11.Split('/');
            gvCol11.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol11.HeaderStyle.Width = 120;
            gvCol11.DataField = "pro_code11";
            gvCol11.SortExpression = "pro_code11";
            gvCol11.ColName = "pro_code11";
            gvCols.Add(gvCol11);
        }

        if (!string.IsNullOrEmpty(strCol12) && !strCol12.Equals("0"))
        {
            BoundFieldEx gvCol12 = new BoundFieldEx();
            string[] str = strCol12.Split('/');
            gvCol12.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol12.HeaderStyle.Width = 120;
            gvCol12.DataField = "pro_code12";
            gvCol12.SortExpression = "pro_code12";
            gvCol12.ColName = "pro_code12";
            gvCols.Add(gvCol12);
        }

        if (!string.IsNullOrEmpty(strCol13) && !strCol13.Equals("0"))
        {
            BoundFieldEx gvCol13 = new BoundFieldEx();
            string[] str = strCol13.Split('/');
            gvCol13.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol13.HeaderStyle.Width = 120;
            gvCol13.DataField = "pro_code13";
            gvCol13.SortExpression = "pro_code13";
            gvCol13.ColName = "pro_code13";
            gvCols.Add(gvCol13);
        }

        if (!string.IsNullOrEmpty(strCol14) && !strCol14.Equals("0"))
        {
            BoundFieldEx gvCol14 = new BoundFieldEx();
            string[] str = strCol14.Split('/');
            gvCol14.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol14.HeaderStyle.Width = 120;
            gvCol14.DataField = "pro_code14";
            gvCol14.SortExpression = "pro_code14";
            gvCol14.ColName = "pro_code14";
            gvCols.Add(gvCol14);
        }

        if (!string.IsNullOrEmpty(strCol15) && !strCol15.Equals("0"))
        {
            BoundFieldEx gvCol15 = new BoundFieldEx();
            string[] str = strCol15.Split('/');
            gvCol15.HeaderText = str.Length > 1 ? str[1] : "";
            gvCol15.HeaderStyle.Width = 120;
            gvCol15.DataField = "pro_code15";
            gvCol15.SortExpression = "pro_code15";
            gvCol15.ColName = "pro_code15";
            gvCols.Add(gvCol15);
        }
        return gvCols;
    }

    /// <summary>
    /// Only AND and OR may join terms; any other joiner on a non-final item is replaced with AND.
    /// </summary>
    private static readonly string[] FiltrateConditions = { "AND", "OR" };
    /// <summary>
    /// Allowed comparisons. The last three become LIKE tests: 含有 gives '%v%', 左含有 gives 'v%' (a
    /// prefix match), and 不含 gives NOT LIKE '%v%'. The others are written as SQL operators.
    /// </summary>
    private static readonly string[] FiltrateExpressions = { "=", "<>", ">", ">=", "<", "<=", "含有", "左含有", "不含" };

    /// <summary>
    /// 根据数据过滤WHERE语句
    /// </summary>
    /// <param name="strJson">FiltrateWhereModel JSON数据</param>
    /// <returns></returns>
    protected string CreateFiltrateWhere(string strJson)
    {
        // Returns a condition fragment without the WHERE keyword, each term followed by its item's
        // joiner; it is an empty string when every item is skipped.
        StringBuilder strBuilder = new StringBuilder();
        string lastCondition = "";

        // The JSON must be an array of FiltrateWhereModel objects.
        List<FiltrateWhereModel> lstModel = JsonConvert.DeserializeObject<List<FiltrateWhereModel>>(strJson);

        //处理查询为空，比如查询字段为：(SIString.TryStr(RadioButton.Checked))， 参数值"False"，这时不处理过滤条件
        for (int i = 0; i < lstModel.Count; i++)
        {
            // The last item's joiner is cleared so nothing trails the final term; for earlier
            // items a missing or unknown Condition becomes AND.
            if (i == lstModel.Count - 1)
            {
                lstModel[i]._condition = "";
            }
            else
            {
                if (!FiltrateConditions.Contains((lstModel[i].Condition ?? "").Trim().ToUpper()))
                {
                    lstModel[i].Condition = "AND";
                }
            }
            FiltrateWhereModel itemModel = lstModel[i];

            #region 数据处理

            // An item with an empty Value writes no term and no joiner; the trailing joiner left
            // before it is stripped after the loop.
            if (!string.IsNullOrEmpty(itemModel.Value))
            {
                // Only a column name, one of the comparisons below and, where the value goes in without
                // quotes (format 5), a number go into the clause.
                decimal number;
                // Items whose Text is not a bare column name or alias.column (e.g. "a.qty"), whose
                // Expression is not in FiltrateExpressions, or whose format-5 value is not a
                // decimal are skipped without error.
                if (!Regex.IsMatch(itemModel.Text ?? "", @"^\w+(\.\w+)?$") || !FiltrateExpressions.Contains(itemModel.Expression)
                    || (itemModel.Format == "5" && !decimal.TryParse(itemModel.Value, out number)))
                    continue;
                // Date columns are matched on the exact Text, so an aliased name such as
                // "a.oper_date" gets no date conversion.
                string[] types = new string[] { "oper_date", "pay_date", "acc_date", "work_date", "end_date", "begin_date" };
                //日期格式处理
                if (types.Contains(itemModel.Text))
                {
                    // 左含有/含有/不含，日期不做特殊处理
                    if (itemModel.Expression == "含有" || itemModel.Expression == "左含有" || itemModel.Expression == "不含")
                    {
                        // For LIKE tests the date column is turned into style-120 text,
                        // "yyyy-mm-dd hh:mi:ss", so a partial date string can match it.
                        itemModel.Text = string.Format("CONVERT(varchar, {0}, 120)", itemModel.Text);
                    }
                    else
                    {
                        DateTime temp;
                        // A value that does not parse as a date skips the item.
                        if (!DateTime.TryParse(itemModel.Value, out temp))
                            continue;

                        if (itemModel.Expression == "=")
                        {
                            // For "=" the patterns are tried from longest to shortest: a full
                            // timestamp compares exactly against style-120 text; a value with only
                            // hours and minutes becomes a prefix LIKE, matching any second in that
                            // minute; a date alone compares against style-23 text "yyyy-mm-dd",
                            // matching the whole day. The patterns are not anchored, so extra text
                            // around them still matches.
                            string regex1 = @"\d{4}-\d{2}-\d{2}\s+\d{2}:\d{2}:\d{2}";
                            string regex2 = @"\d{4}-\d{2}-\d{2}\s+\d{2}:\d{2}";
                            string regex3 = @"\d{4}-\d{2}-\d{2}";
                            if (Regex.IsMatch(itemModel.Value, regex1))
                            {
                                itemModel.Text = string.Format("CONVERT(varchar, {0}, 120)", itemModel.Text);
                            }
                            else if (Regex.IsMatch(itemModel.Value, regex2))
                            {
                                itemModel.Expression = "左含有";
                                itemModel.Text = string.Format("CONVERT(varchar, {0}, 120)", itemModel.Text);
                            }
                            else if (Regex.IsMatch(itemModel.Value, regex3))
                            {
                                itemModel.Text = string.Format("CONVERT(varchar, {0}, 23)", itemModel.Text);
                            }
                        }
                        else
                        {
                            // Range tests compare style-120 strings; their fixed-width,
                            // largest-unit-first layout makes string order agree with time order.
                            itemModel.Text = string.Format("CONVERT(varchar, {0}, 120)", itemModel.Text);
                        }
                    }
                }

                if (itemModel.Format != "5")
                {
                    // Quoted values have each single quote doubled, e.g. O'Brien becomes O''Brien;
                    // format-5 values were already checked as decimals and are written without
                    // quotes.
                    itemModel.Value = itemModel.Value.Replace("'", "''");
                }

                // The last item's terms differ from the others only in spacing after the joiner.
                if (lstModel.Count - i == 1)
                {
                    if (itemModel.Format == "5") //Text SQL脚本输入框
                    {
                        if (itemModel.Expression == "含有")
                        {
                            // Format-5 LIKE tests still wrap the value in quotes, since a pattern
                            // must be a string; argument {1} is not used in LIKE formats.
                            strBuilder.AppendFormat(" {0} like  '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "左含有")
                        {
                            strBuilder.AppendFormat(" {0} like  '{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "不含")
                        {
                            strBuilder.AppendFormat(" {0} not like  '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else
                        {
                            // Numbers are written bare, e.g. " qty > 5 " followed by the joiner.
                            strBuilder.AppendFormat(" {0} {1} {2} {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                    }
                    else
                    {
                        if (itemModel.Expression == "含有")
                        {
                            strBuilder.AppendFormat(" {0} like '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "左含有")
                        {
                            strBuilder.AppendFormat(" {0} like '{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "不含")
                        {
                            strBuilder.AppendFormat(" {0} not like  '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else
                        {
                            // Other formats quote the value, e.g. " name = 'abc' ".
                            strBuilder.AppendFormat(" {0} {1} '{2}' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                    }
                }
                else
                {
                    if (itemModel.Format == "5")
                    {
                        if (itemModel.Expression == "含有")
                        {
                            strBuilder.AppendFormat(" {0} like  '%{2}%' {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "左含有")
                        {
                            strBuilder.AppendFormat(" {0} like  '{2}%' {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "不含")
                        {
                            strBuilder.AppendFormat(" {0} not like  '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else
                        {
                            strBuilder.AppendFormat(" {0} {1} {2} {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                    }
                    else
                    {
                        if (itemModel.Expression == "含有")
                        {
                            strBuilder.AppendFormat(" {0} like '%{2}%' {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "左含有")
                        {
                            strBuilder.AppendFormat(" {0} like '{2}%' {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else if (itemModel.Expression == "不含")
                        {
                            strBuilder.AppendFormat(" {0} not like  '%{2}%' {3}", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                        else
                        {
                            strBuilder.AppendFormat(" {0} {1} '{2}' {3} ", itemModel.Text, itemModel.Expression, itemModel.Value, itemModel._condition);
                        }
                    }
                }
                // Tracks the joiner of the last term actually written, so a dangling joiner can be
                // removed after the loop.
                lastCondition = itemModel._condition;
                #endregion
            }
        }
        string strWhere = strBuilder.ToString();
        // If the last term written was not from the list's final item, its joiner dangles and is
        // cut off. Example: [name = 'a' AND, qty with empty Value] gives " name = 'a' AND ", which
        // becomes " name = 'a' ".
        if (!string.IsNullOrEmpty(lastCondition) && !string.IsNullOrEmpty(lastCondition.Trim()) && strWhere.TrimEnd().EndsWith(lastCondition.Trim()))
        {
            strWhere = strWhere.TrimEnd();
            strWhere = strWhere.Substring(0, strWhere.Length - lastCondition.Trim().Length);
        }
        return strWhere;
    }
}
