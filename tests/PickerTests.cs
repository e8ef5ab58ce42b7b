/*
 * Tests of the site's picker dialogs. Each test inserts rows whose codes and names share the
 * suffix from Db.Unique. It then opens a picker through PageClient and drives it with a search
 * click or a tree post-back. The checks cover the listed rows and the script the page renders to
 * hand the choice back.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The picker dialogs and the accounting code picker against the started site: each searches over
    /// rows the test writes and shows them, with what it hands back to the page that opened it.
    /// </summary>
    [Collection("Database")]
    public class PickerTests
    {
        [Fact]
        public void Branch_brand_and_class_pickers_find_the_rows_written()
        {
            string u = Db.Unique(6), area = "A" + u, store = "S" + u, depot = "D" + u, brand = "R" + u, cls = "K" + u;
            Db.Exec("insert into t_bd_branch_area (branch_clsno, branch_clsname) values ({0}, {1})", area, "区域" + u);
            // The store gets trade_type '3' and the depot '2'. The assertions below expect only
            // the store in the plain picker, and both branches when type_no=BranchPX.
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_clsno, trade_type, branch_header) values ({0}, {1}, {2}, '3', '0000')",
                store, "门店" + u, area);
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_clsno, trade_type, branch_header) values ({0}, {1}, {2}, '2', '0000')",
                depot, "配送" + u, area);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, {1})", brand, "品牌" + u);
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, '', 0)", cls, "大类" + u);
            // A child class: its parent is cls and its code is cls plus "01".
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, {2}, 0)", cls + "01", "小类" + u, cls);

            // Branches of the area chosen in the tree: stores only, a distribution centre too when picking for distribution.
            var c = new PageClient().Open("CommonPage/TreeBranchSelected.aspx");
            // Posts back as a click on the tree node whose text starts with "[area]", using the
            // argument that node's link passes to __doPostBack.
            c.PostBack("TVItemType", TreeNodeArgument(c.Html, "[" + area + "]"));
            // The third cell of each row holds the branch code.
            Assert.Equal(new[] { store }, c.Rows("gvItemList").Select(r => r[2]));
            c = new PageClient().Open("CommonPage/TreeBranchSelected.aspx?type_no=BranchPX");
            c.PostBack("TVItemType", TreeNodeArgument(c.Html, "[" + area + "]"));
            Assert.Equal(new[] { depot, store }, c.Rows("gvItemList").Select(r => r[2]));

            c = new PageClient().Open("CommonPage/BrandSelect.aspx?type_no=Brand");
            c.Set("txtQuery", "品牌" + u).Click("hidQuery");
            // Single fails unless the search found exactly one row; Skip(2) drops the first two
            // cells, leaving the code and the name.
            Assert.Equal(new[] { brand, "品牌" + u }, c.Rows("gvList").Single().Skip(2));
            Assert.Equal("Brand", c.Value("hidTypeNo"));

            // The classes the caller had chosen come back checked.
            c = new PageClient().Open("CommonPage/ItemClsBatchSelected.aspx?SelIDStr=" + cls + "01");
            // "类" + u occurs in both "大类" + u and "小类" + u, so the parent and the child are both
            // listed.
            c.Set("txtQuery", "类" + u).Click("hidQuery");
            Assert.Equal(new[] { cls, cls + "01" }, c.Rows("gvItemList").Select(r => r[2]));
            // Only the class passed in SelIDStr is rendered with its checkbox checked.
            Assert.Equal(new[] { cls + "01" }, Regex.Matches(c.Html, @"value='(\w+)' checked").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void Fabric_picker_finds_fabric_codes_and_hands_the_chosen_one_to_its_caller()
        {
            string u = Db.Unique(6), fabric = "F" + u;
            Db.Exec("insert into t_bd_fabric_code (fabric_id, fabric_name, oper_date) values ({0}, {1}, getdate())", fabric, "棉" + u);
            Db.Exec("insert into t_bd_lining_code (lining_id, lining_name, oper_date) values ({0}, {1}, getdate())", "L" + u, "棉" + u);

            var c = new PageClient().Open("CommonPage/ClothFeatureSelect.aspx?dataType=1&mutilFlag=0&callback=setFabric&callbackArgs='txtFabric'");
            c.Set("txtQuery", "棉" + u).Click("hidQuery");
            // The lining row has the same name, yet only the fabric code is listed for dataType=1.
            Assert.Equal(new[] { fabric }, c.Rows("gvItemList").Select(r => r[1]));
            Assert.Equal("1", c.Value("hidRowCount"));
            string html = WebUtility.HtmlDecode(c.Html);
            Assert.Contains("var returnVal='" + fabric + "';", html);
            // The callback name and callbackArgs from the query string appear verbatim in the
            // hand-back script.
            Assert.Contains("Doc.parentModalDialog().setFabric('txtFabric',returnVal);", html);
        }

        [Fact]
        public void Accounting_code_picker_finds_codes_and_hands_the_chosen_one_to_its_caller()
        {
            string u = Db.Unique(6);
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name) values ({0}, '4', {1})", "P" + u, "运费" + u);
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name) values ({0}, '2', {1})", "Q" + u, "转账" + u);

            var c = new PageClient().Open("CommonPage/UCAccountingCode.aspx?charge_no=" + u + "&callback=setAcc&callbackArgs='txtAcc'");
            // With no query, both payment rows with this suffix are listed, Q before P.
            Assert.Equal(new[] { "Q" + u, "P" + u }, c.Rows("gvItemList").Select(r => r[1]));
            // hidPreItem carries the filter text; after the post-back only the row named "运费" + u
            // remains.
            c.Set("hidPreItem", "运费" + u).Click("hidQuery");
            Assert.Equal(new[] { "P" + u }, c.Rows("gvItemList").Select(r => r[1]));
            Assert.Contains("var returnVal='P" + u + "';if (typeof setAcc == 'function') Doc.parentModalDialog().setAcc('txtAcc',returnVal);",
                WebUtility.HtmlDecode(c.Html));
        }

        /// <summary>The post-back argument of the tree node whose text begins with text.</summary>
        private static string TreeNodeArgument(string html, string text)
        {
            // Matches a link whose script is __doPostBack('TVItemType','…'), followed by the rest
            // of its tag and the node text. The second quoted argument is returned.
            var m = Regex.Match(WebUtility.HtmlDecode(html), @"__doPostBack\('TVItemType','([^']*)'\)""[^>]*>" + Regex.Escape(text));
            Assert.True(m.Success, "no tree node " + text);
            return m.Groups[1].Value;
        }
    }
}
