/*
 * An ASP.NET HTTP module that enforces login and menu rights on .aspx pages. Init hooks
 * PreRequestHandlerExecute, which attaches newPage_PreLoad once the handler turns out to be a
 * Page, so the checks run after the page's control tree is built. newPage_PreLoad skips exempt
 * pages, checks the operator held in BasePage.GVar, and refreshes or renews the online lock
 * through LockOper. Then, on first loads only, it reads menuId from the query string and calls
 * GetRight. GetRight reads the operator's grant row and the menu's button groups, and
 * SetButtonState finds each listed button by id and enables or disables it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Admin.Contract;

namespace EVMETOR.ESHOP5.Web.Code
{
    public class RightModule : IHttpModule
    {
        public void Dispose()
        {
           
        }

        /// <summary>
        /// Registers once per application instance, but the handler then fires for every request,
        /// whether it is a page or not.
        /// </summary>
        public void Init(HttpApplication context)
        {
            //加载每个页面的时候 会先后触发 PreRequestHandlerExecute和 Page的PreLoad事件  ，但是 通过PreLoad这里可以获取到 Page ControlTree属性。
            context.PreRequestHandlerExecute += new EventHandler(context_PreRequestHandlerExecute);
        }
        //context_PreRequestHandlerExecute 是刚读取一个 页面时被触发 ，
        //当页面的InitializeCulture()方法执行后  会触发Page  的PreLoad事件 
      

        void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            // Handler is a Page only for page requests; for web services, other handlers and
            // static files the cast yields null and nothing is attached.
            Page page = application.Context.Handler as Page;

            if (page != null)
            {
                // Subscribing before the page runs makes PreLoad fire after Init and view-state
                // loading but before Load and postback events, so controls can still be found and
                // changed in time.
                page.PreLoad += new EventHandler(newPage_PreLoad);
            }
        }

        void newPage_PreLoad(object sender, EventArgs e)
        {
            Page currentPage = sender as Page;
            // FilePath excludes the query string, so the exemptions below compare the path and
            // file name only.
            String path = currentPage.Page.Request.FilePath;

            // Any path containing phoneweb2, in any letter case, bypasses every check in this
            // module.
            if (path.ToLower().IndexOf("phoneweb2") >= 0)
            {
                return;
            }

            // Keeps only the text after the last slash, e.g. /ESHOP5.Web/Sys/Login.aspx becomes
            // Login.aspx, so the exemptions match whatever folder the page is in.
            path = path.Substring(path.LastIndexOf('/') + 1);
            //登陆界面不验证权限 
            if (path.ToLower().StartsWith("login.aspx")) { return; }
            // These are prefix tests on the lower-cased file name, so any file name that begins
            // with one of these names is exempt too.
            if (path.ToLower().StartsWith("dclogin.aspx")) { return; }
            if (path.ToLower().StartsWith("adminlogin.aspx")) { return; }
            if (path.ToLower().StartsWith("operatorstop.aspx")) { return; }
            if (path.ToLower().StartsWith("mainframe.aspx")) { return; }
            if (path.ToLower().StartsWith("home.aspx")) { return; }
            if (path.ToLower().StartsWith("basitempic.aspx")) { return; }
            if (path.ToLower().StartsWith("lockinfo.aspx")) { return; }

            // The TimeOut cookie gets the current server time on every checked request, before the
            // operator test, so it is written even when the user is then sent to login.
            HttpContext.Current.Response.Cookies["TimeOut"].Value = SysDateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //不存在操作员信息，则退出
            if (BasePage.GVar == null || String.IsNullOrEmpty(BasePage.GVar.OperId) || String.IsNullOrEmpty(BasePage.GVar.LoginBranchNo))
            {
                // The redirect is done in script on window.top, so a page inside a frame or dialog
                // moves the whole window to the login page; Settings.Path supplies the application
                // root.
                BasePage.RegisterJs2("tologin", "window.top.location.href='" + Settings.Path + "/Login.aspx';", currentPage);
                return;
            }

            #region 通过接口验证doOnlineV2
            bool hasLogin;
            // The lock refresh runs only when an OperGuid is held; with an empty guid the code
            // goes straight on to the rights checks.
            if (BasePage.GVar.OperGuid != "")
            {             
                string strerr = "";
                hasLogin = true;
                EVMETOR.ESHOP5.Common.LockOperResult<EVMETOR.ESHOP5.Common.LockLoginResultData> result = null;
                // A return of 0 means the call itself worked; result.Code and result.Data then say
                // whether the operator is still online, and strerr carries the text later shown in
                // the alert.
                int exitErr = LockOper.OnlineRefreshSoftV2(GlobalContext.Gvar.OperGuid, GlobalContext.Gvar.OperId, GlobalContext.Gvar.LoginBranchNo, GlobalContext.Gvar.LoginBillNo, "", GlobalContext.Gvar.DynamicKey, "", out result, out strerr, GlobalContext.Gvar.OneKey);

                if (exitErr == 0)
                {
                    if (result.Code != LockOperResultCode.Normal)
                    {
                        strerr = result.Message;
                        hasLogin = false;
                    }
                    else
                    {
                        // Online state is lost when there is no data or IsOnline is false. The
                        // code tries a fresh LoginSoftV2 with the same operator values and the
                        // WEBXKFWDBID system value, and ends the session only if that fails.
                        if (result.Data == null || !result.Data.IsOnline)
                        {
                            //如果用户已经超时，那么重新执行登陆
                            bool isLogOut = false;
                            EVMETOR.ESHOP5.Common.LockOperResult<EVMETOR.ESHOP5.Common.LockLoginResultData> result2 = null;
                            EVMETOR.ESHOP5.Domain.Admin.Contract.ISysSettingService newService = new EVMETOR.ESHOP5.Domain.Admin.Implement.SysSettingService();
                            exitErr = LockOper.LoginSoftV2(GlobalContext.Gvar.OperGuid, GlobalContext.Gvar.OperId, GlobalContext.Gvar.LoginBranchNo, GlobalContext.Gvar.LoginBillNo, "", newService.GetSystemValByVarId("WEBXKFWDBID", "", false), out result2, out strerr, GlobalContext.Gvar.OneKey);
                            // A non-zero return or a Code other than Normal both count as a failed
                            // re-login.
                            if (exitErr != 0)
                            {
                                isLogOut = true;
                            }
                            else
                            {
                                if (result2.Code != LockOperResultCode.Normal)
                                {
                                    strerr = result2.Message;
                                    isLogOut = true;
                                }
                            }
                            if (isLogOut)
                            {
                                // Ends the session as well as sending the user to the login page
                                // below.
                                HttpContext.Current.Session.Abandon();
                                hasLogin = false;
                            }
                        }
                    }                  
                }
                else
                {
                    // A non-zero return from the refresh call counts as logged out, and strerr is
                    // whatever that call set.
                    hasLogin = false;
                }
                if (!hasLogin)
                {
                    // Shows the message from the failed refresh or re-login, then sends the top
                    // window to the login page.
                    BasePage.RegisterJs2("tologin", "alert('" + strerr + "');window.top.location.href='" + Settings.Path + "/Login.aspx';", currentPage);

                    return;
                }
            }
            #endregion
            
            //加载和回发不验证
            if (currentPage.IsPostBack) { return; }
            //过滤不需要权限验证的页面            

            if (this.IsFilterRightPage(path)) { return; }
            // Postbacks and pages listed in NoRightPage have already returned, so from here on
            // only first loads of guarded pages are checked; an absent menuId comes back as an
            // empty string.
            String menuId = this.GetMenuId(currentPage);         

            #region  权限验证
            // Operator 1001 is never blocked for a missing menuId; if a menuId is given, GetRight
            // still runs and enables that menu's buttons.
            if (BasePage.GVar.OperId.Trim().Equals("1001"))
            {
                if (!string.IsNullOrEmpty(menuId))
                {
                    this.GetRight(currentPage, menuId);
                }
                return;
            }
            if (String.IsNullOrEmpty(menuId))
            {
                // Any other operator who opens a guarded page without a menuId is sent to the
                // no-rights page.
                currentPage.Response.Redirect("~/NORIGHTPAGE.HTM");
                currentPage.Response.End();
                return;
            }

            this.GetRight(currentPage, menuId);
            #endregion
        }


        //过滤出不需要权限的页面
        private Boolean IsFilterRightPage(String path)
        {

            // NoRightPage holds comma-separated file-name prefixes. Matching ignores case, but
            // entries are not trimmed: the value 'a.aspx, b.aspx' yields ' b.aspx' as its second
            // entry, and that entry never matches.
            String NoRightPageStr = ConfigurationManager.AppSettings["NoRightPage"];
            string[] NoRightPage = NoRightPageStr.Split(',');
            foreach (String page in NoRightPage)
            {
                if (path.ToLower().StartsWith(page.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        private void GetRight(Page currentPage, String menuId)
        {
            // The grant row holds grant0 for menu access and grant1 to grant6 for the actions
            // below; each is read as a string, and '0' means not allowed.
            DataRow drPower = BasePage.GetUserGrant(menuId); ;

            if (!BasePage.GVar.OperId.Trim().Equals("1001"))
            {
                //没有权限,不允许此菜单项操作
                if (drPower == null || drPower["grant0"].ToString() == "0")
                {
                    // Menu 9999 is never redirected here, even without access.
                    if (menuId != "9999")
                    {
                        //症状二：密码重置修改后，重新登录修改密码，前台报提示-非常规提示框，现象与点击密码修改报错现象一样 
                        if ("C201/C102/C105/6505/6508".Contains(menuId))
                        {
                            // This is a substring test on one string, so a menuId found inside it,
                            // such as C201 or 6505, returns without a redirect and without setting
                            // any buttons.
                            return;
                        }
                        currentPage.Response.Redirect("~/NoRightPage.htm");
                        currentPage.Response.End();
                        return;
                    }
                }
            }

            //根据menuId，再获取btnsGourp
            DataTable btnsGourpTable = CommonBLL.GetRightButtons(menuId);
            // If the menu has no button groups, there is nothing to enable or disable.
            if (btnsGourpTable == null)
                return;
            if (btnsGourpTable.Rows.Count < 1)
                return;

            foreach (DataRow drbtn in btnsGourpTable.Rows)
            {
                String grantId = drbtn["GRANT_ID"].ToString();
                // Each row maps one action (GRANT_ID) to a comma-separated list of control ids,
                // e.g. GRANT_ID 1 with BUTTONS 'btnAdd,btnNew' switches both ids by grant1.
                String[] ctlBtns = drbtn["BUTTONS"].ToString().Split(',');
                // Operator 1001 gets every group enabled, whatever the grant flags say.
                if (BasePage.GVar.OperId.Trim().Equals("1001"))
                {
                    this.SetButtonState("1", ctlBtns, currentPage);
                    continue;
                }
                switch (grantId)
                {
                    case "1":  //增加
                        this.SetButtonState(drPower["grant1"].ToString(), ctlBtns, currentPage);
                        break;
                    case "2":  //修改
                        this.SetButtonState(drPower["grant2"].ToString(), ctlBtns, currentPage);
                        break;
                    case "3":  //删除
                        this.SetButtonState(drPower["grant3"].ToString(), ctlBtns, currentPage);
                        break;
                    case "4":  //查询
                        this.SetButtonState(drPower["grant4"].ToString(), ctlBtns, currentPage);
                        break;
                    case "5":  //导出
                    {                 
                       // The export group always covers btnExportSheet and btnExportExcel, added
                       // to whatever ids the row lists.
                       List<string> liststrs = ctlBtns.ToList<string>();
                       liststrs = liststrs.Concat<string>(new string[] { "btnExportSheet", "btnExportExcel" }).ToList<string>();
                       ctlBtns = liststrs.ToArray<string>();
                       this.SetButtonState(drPower["grant5"].ToString(), ctlBtns, currentPage);
                       break;
                    }
                    case "6":	//审批
                       this.SetButtonState(drPower["grant6"].ToString(), ctlBtns, currentPage); 
                       break;

                    // GRANT_ID values other than 1 to 6 leave their buttons untouched.
                    default: break;
                }
            }
        }

        private void SetButtonState(String flag, String[] strs, Page currentPage)
        {
            // A flag of '0', after trimming, disables the listed controls; any other value enables
            // them, and operator 1001 always takes the enable branch.
            if (flag.Trim().Equals("0") && !BasePage.GVar.OperId.Trim().Equals("1001"))
            {
                foreach (String str in strs)
                {
                    // Each id is looked up first as a server Button anywhere in the control tree
                    // and then as an HtmlButton; an id that matches neither is skipped.
                    Button btn = this.getControl(currentPage, str) as Button;
                    if (btn != null)
                    {
                        // Button offers no public way to list its Click subscribers, so its
                        // private Events list is read by reflection and every delegate is removed;
                        // a click that still posts back then runs no server handler.
                        PropertyInfo prop = typeof(System.Web.UI.WebControls.Button).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
                        EventHandlerList eventList = (EventHandlerList)prop.GetValue(btn, null);
                        // the key of Button's Click event: EventClick on .NET Framework, ClickEvent on Mono
                        System.Reflection.FieldInfo eventkey = (typeof(System.Web.UI.WebControls.Button)).GetField("EventClick", BindingFlags.NonPublic | BindingFlags.Static)
                            ?? typeof(System.Web.UI.WebControls.Button).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static);
                        // A null entry means the button has no Click subscribers, so nothing is
                        // removed.
                        Delegate getkey = eventList[eventkey.GetValue(null)];
                        if (getkey != null)
                        {
                            Delegate[] myEvents = getkey.GetInvocationList();
                            foreach (Delegate myDelegate in myEvents)
                            {
                                btn.Click -= myDelegate as EventHandler;

                            }
                        }

                        // On the client, the onclick is replaced by an alert that returns false,
                        // so the click does not submit the form.
                        btn.Attributes.Remove("onclick");
                        btn.Attributes.Add("onclick", " alert('你没有当前操作的权限！'); return false;");
                        //单纯置灰 无法触发clkck事件进行校验。
                        btn.Enabled = false;
                        btn.Attributes.Add("disabled", "true");
                        continue;
                    }
                    HtmlButton htmlBtn = this.getHtmlControl(currentPage, str) as HtmlButton;
                    // An HtmlButton only gets the alert onclick and Disabled; none of its server
                    // handlers are touched.
                    if (htmlBtn != null)
                    {
                        htmlBtn.Attributes.Remove("onclick");
                        htmlBtn.Attributes.Add("onclick", " alert('你没有当前操作的权限！'); return false;");
                        htmlBtn.Disabled = true;
                    }
                }
            }
            else
            {
                foreach (String str in strs)
                {
                    Button btn = this.getControl(currentPage, str) as Button;
                    if (btn != null)
                    {
                        // Enabling sets only Enabled or Disabled and does not touch onclick
                        // attributes or Click handlers.
                        btn.Enabled = true;
                        continue;
                    }
                    HtmlButton htmlBtn = this.getHtmlControl(currentPage, str) as HtmlButton;
                    if (htmlBtn != null)
                    {
                        htmlBtn.Disabled = false;
                    }
                }
            }
        }

        private String GetMenuId(Page currentPage)
        {
            String menuId = "";

            // Missing or empty query values become an empty string, never null.
            menuId = currentPage.Request.QueryString["menuId"];
            if (string.IsNullOrEmpty(menuId))
            {
                menuId = "";
            }
            return menuId;
        }

        //获取控件(递归查找)
        private Control getControl(Control contain, String targetId)
        {
            // A depth-first search. A control whose own ID matches is returned before any match
            // found among its children, the first match in tree order wins, and null means no
            // match.
            Control control = null;
            foreach (Control ct in contain.Controls)
            {
                if (ct.HasControls()) { control = this.getControl(ct, targetId); }
                // Controls whose ID is null or blank are never matched.
                if (!String.IsNullOrEmpty((ct.ID ?? "").Trim()))
                {
                    if (ct.ID.ToString().Equals(targetId)) { return ct; }
                }
                if (control != null) { return control; }
            }
            return null;
        }

        //getHtmlControl Control
        private HtmlControl getHtmlControl(Page contain, String targetId)
        {
            HtmlControl control = null;
            Object objtemp = null;
            try
            {
                //多一种情况改页面是用的Master 页 控件不在master上，而在其下的某个内容模块上
                //如果找不到 把 控件在CPHSettingDetail面上查找 CPHSettingDetail
                objtemp = contain.FindControl(targetId);
                // Lookup order is the page itself, then its master page, then the master's
                // MPContent container, or CPHSettingDetail when MPContent is absent.
                if (objtemp == null)
                {
                    if (contain.Master != null)
                    {
                        objtemp = contain.Master.FindControl(targetId);
                    }
                    if (objtemp == null)
                    {
                        //查找页面的其他母板（通过parent只能找到一级母板），现在有个别页面有二级母板，都用的CPHSettingDetail，故只查找这个母板
                        //eg: /ESHOP5.Web/HygieneHeath/ORDERMId.aspx
                        if (contain.Master != null)
                        {
                            Control content = contain.Master.FindControl("MPContent");//当站内打开页面时，为MP.Master
                            if (content != null)
                            {
                                objtemp = content.FindControl(targetId);
                            }
                            else
                            {
                                content = contain.Master.FindControl("CPHSettingDetail");//当弹出框的时候
                                if (content != null)
                                {
                                    objtemp = content.FindControl(targetId);
                                }
                            }
                        }
                    }
                }
                if (objtemp != null)
                {
                     // If the control found is not an HtmlControl, such as a server Button, this
                     // cast throws and the catch returns null.
                     control = (HtmlControl)objtemp;
                }
            }
            catch { return null; }
            return control;
        }

    }

}
