/*
 * Renders the business navigation content for a menu from ~/Xml/navigation.xml, chosen by menuId
 * and by the part of tradeType after its sixth character. It also puts the operator's hidden
 * module menu ids into hidMenu as a '|'-separated list. For menu C000, it puts into hidIsShowRpt
 * the names of the three reports that GetRptCode does not return. All of this runs only on the
 * first load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL.Adm;
using EVMETOR.ISHOP4.MODEL.Adm;
using System.Data;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Adm_BusinessNavigation : BasePage
{
    SYSMenuBll _objMenu = new SYSMenuBll();

    #region ***** 页加载 *****

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            LoadPageData();
        }
    }

    #endregion ***** 页加载 *****

    #region ***** 方法 *****

    /// <summary>
    /// 加载页数据
    /// </summary>
    private void LoadPageData()
    {
        try
        {
            string menuId = this.Page.Request.QueryString["menuId"];
            string tradeTyp = Request.QueryString["tradeType"];
            // If either query value is missing or empty, a plain message is shown and nothing is
            // looked up.
            if ((string.IsNullOrEmpty(menuId))||string.IsNullOrEmpty(tradeTyp))
            {
                this.literContent.Text = "没有业务导航";
                return;
            }
            string strFileName = this.Server.MapPath("~/Xml/navigation.xml");
            NavigationBll bll = new NavigationBll();
            // For example, tradeType "abcdef12" passes "12"; a value of six or fewer characters
            // passes "".
            Navigation info = bll.GetNavigation(menuId, strFileName, (tradeTyp.Length > 6) ? tradeTyp.Substring(6) : "");
            if (info==null)
            {
                this.literContent.Text = "<div class=\"adbasic nav_none\">呜呜，此菜单没有业务导航！！！</div>";
                return;
            }
            string strOperId = GVar.OperId;
            string strTradeType = GVar.TradeType.Trim();
            string strBranchNo = GVar.LoginBranchNo.Trim();

            string strHMenuId = "";
            // The first character of menuId selects the group of sub menus.
            IList<t_sys_menu_sub> lsMenuSub = _objMenu.GetSubMenu(strOperId, strTradeType, menuId.Substring(0, 1));
            if (lsMenuSub != null && lsMenuSub.Count > 0)
            {
                // For branch "0000" with an area operator, trade type "99" is used only for the
                // module lookups below; the sub menu lookup above already used the real trade
                // type.
                if (strBranchNo == "0000" && GVar.IsAreaOper)
                {
                    strTradeType = "99";
                }
                foreach (t_sys_menu_sub subMenu in lsMenuSub)
                {
                    IList<t_sys_menu> lsModuMenu = _objMenu.GetModuMenu(strOperId, strTradeType, subMenu.sub_id);//读取隐藏菜单
                    if (lsModuMenu != null)
                    {
                        //合并菜单
                        foreach (t_sys_menu menu in lsModuMenu)
                        {
                            // Each id gets a trailing "|", which is trimmed afterwards, so
                            // "A1|B2|" becomes "A1|B2".
                            strHMenuId += menu.menu_id + "|";
                        }
                    }
                }
            }
            this.hidMenu.Value = strHMenuId.TrimEnd('|');
            // The stored content is HTML-decoded and written into the literal as raw markup.
            this.literContent.Text =Server.HtmlDecode(info.Content);
            //报表收藏夹
            if (menuId == "C000")
            {
                // rptCode and rptArray are matched by index, so both must keep the same order and
                // count.
                string rptCode = "'C301','C302','C303'";
                string[] rptArray = { "进销存日报表", "周结", "进销存周报表" };
                string strFlag = "";
                DataTable dtMenu = bll.GetRptCode(rptCode);
                if (dtMenu.Rows.Count > 0)
                {
                    for (int i = 0; i < rptCode.Split(',').Length; i++)
                    {
                        // The quotes are stripped from each code before it is matched. A code with
                        // no row adds its report name, so if C302 is missing the value becomes
                        // "周结". If GetRptCode returns no rows at all, hidIsShowRpt is left
                        // unchanged.
                        DataRow[] rows = dtMenu.Select("menu_id = '" + rptCode.Split(',')[i].Replace("'", "") + "'");
                        if (rows.Length == 0)
                        {
                            strFlag += rptArray[i] + "|";
                        }
                    }

                    this.hidIsShowRpt.Value = strFlag.TrimEnd('|');
                }
            }

        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    #endregion ***** 方法 *****
}
