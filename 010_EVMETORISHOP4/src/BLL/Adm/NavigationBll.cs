/*
 * Serves per-module navigation pages from an XML file, and through SYSMenuDAL the menu entries
 * behind report favourites. GetNavigation reloads the file on every call and keeps no state
 * between calls.
 */
using System.Data;
using System.IO;
using System.Xml;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL.Adm;

namespace EVMETOR.ISHOP4.BLL.Adm
{
    /// <summary>
    /// 业务导航：每个模块的导航页（流程图）放在 Xml/navigation.xml，
    /// 每项 &lt;navigation menuId="模块菜单号" tradeType="业务类型，可省"&gt;&lt;content&gt;HTML&lt;/content&gt;&lt;/navigation&gt;
    /// </summary>
    public class NavigationBll
    {
        private readonly SYSMenuDAL _dal = new SYSMenuDAL();

        /// <summary>
        /// 模块 menuId 的导航：文件中菜单号相同、业务类型相同（或没有写业务类型）的第一项；没有时为 null
        /// </summary>
        public Navigation GetNavigation(string menuId, string fileName, string tradeType)
        {
            // A missing file yields null, the same answer as a file with no matching entry.
            if (!File.Exists(fileName))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            foreach (XmlElement item in doc.SelectNodes("/navigations/navigation"))
            {
                string itemTrade = item.GetAttribute("tradeType");
                // An entry without tradeType matches any trade type, and entries are checked in
                // file order. So a generic entry listed before a specific one wins, even for
                // tradeType 3.
                if (item.GetAttribute("menuId") == menuId && (itemTrade == "" || itemTrade == tradeType))
                {
                    XmlNode content = item.SelectSingleNode("content");
                    // An entry with no content element still counts as a match, with empty content
                    // rather than null.
                    return new Navigation { Content = content == null ? "" : content.InnerText };
                }
            }
            return null;
        }

        /// <summary>
        /// 报表收藏夹：列表（如 "'C301','C302'"）中存在的报表菜单：menu_id、menu_name
        /// </summary>
        public DataTable GetRptCode(string rptCodes)
        {
            return _dal.GetMenus(rptCodes);
        }
    }
}
