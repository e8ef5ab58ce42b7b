/*
 * Drives the new-item application pages over HTTP with PageClient and checks their alerts, grid
 * rows and the tables behind them. Each test instance gets its own suffix u: the constructor
 * writes the class, brand, supplier and unit the form points at as "K", "R", "S" and "U" plus u,
 * applications use item numbers "A" + u + a digit, and Dispose deletes by these keys and prefixes.
 * Apply saves an application, Search lists it by keyword, approve or delete is posted back with
 * the chosen numbers in hidItemN0, and Scalar reads single values to confirm what the pages did.
 */
using System;
using System.Linq;
using System.Net;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// New-item applications: an application entered on ProCode/Bas/BasItemImputApp.aspx is listed on
    /// ProCode/Bas/BasItemListApp.aspx (menu 1208), where approving it makes it an item and rejecting (deleting) it
    /// removes it; over a class, brand, supplier and unit the test writes.
    /// </summary>
    [Collection("Database")]
    public class ItemApplicationTests : IDisposable
    {
        private const string Form = "ProCode/Bas/BasItemImputApp.aspx";
        private const string List = "ProCode/Bas/BasItemListApp.aspx";
        /// <summary>
        /// xUnit creates a new instance for every test, so each test has its own suffix and its own
        /// reference rows.
        /// </summary>
        private readonly string u = Db.Unique(6);

        public ItemApplicationTests()
        {
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, '', 0)", "K" + u, "类别" + u);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, {1})", "R" + u, "品牌" + u);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, sale_way, discount, branch_grant) values ({0}, 'S', {1}, 'A', 0, '0000')",
                "S" + u, "供应商" + u);
            Db.Exec("insert into t_bd_base_code (type_no, code_id, code_name) values ('DW', {0}, '件')", "U" + u);
        }

        public void Dispose()
        {
            // Clears every table an application or an approved item writes to, matching on the "A"
            // + u prefix, before the reference rows those rows point at are deleted.
            foreach (string table in new[] { "t_bd_appitem_info", "t_bd_item_barcode_request", "t_bd_item_info", "t_bd_item_barcode", "t_bd_supcust_item", "t_pc_branch_price" })
                Db.Exec("delete from " + table + " where item_no like {0}", "A" + u + "%");
            // Operator log rows are matched on oper_value, which holds the item number.
            Db.Exec("delete from t_sys_operator_log where oper_value like {0}", "A" + u + "%");
            Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", "K" + u);
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", "R" + u);
            Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", "S" + u);
            Db.Exec("delete from t_bd_base_code where type_no = 'DW' and code_id = {0}", "U" + u);
        }

        /// <summary>A new application as the list's 新增 opens the form, saved with its class, brand, supplier and prices.</summary>
        private PageClient Apply(string itemNo, string name)
        {
            // The third argument gives the form the list's address as the page it was opened from.
            // Fields ending in $txtNO are the code boxes of lookup controls; sub-code rule 3 makes
            // the item number its barcode, and the sale price 20 is what the approval test reads
            // back.
            var c = new PageClient().Open(Form + "?type=1", "1208", Site.Url + "/" + List + "?menuId=1208");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            return c.Set("txtItemNo", itemNo).Set("txtItemName", name).Set("txtSubNo", itemNo)
                .Set("txtItemCls$txtNO", "K" + u).Set("txtBranch$txtNO", "R" + u).Set("txtSupNo$txtNO", "S" + u)
                .Set("ddlSubCodeRule", "3").Set("txtPrice", "12.00").Set("txtSalePrice", "20.00").Click("btnSave");
        }

        /// <summary>The application list, searched for a keyword.</summary>
        private static PageClient Search(string keyword)
        {
            // Opened without the list address, as a user reaches the list from the menu.
            var c = new PageClient().Open(List, "1208");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            return c.Set("txtItemNo", keyword).Click("btnQuery");
        }

        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // SingleOrDefault yields the type's default when no row matches and throws when
                // several do.
                return rep.Database.SqlQuery<T>(sql, args).SingleOrDefault();
            }
        }

        [Fact]
        public void Application_entered_on_the_form_is_listed_as_waiting_for_approval()
        {
            var c = Apply("A" + u + "1", "新品" + u);
            Assert.Contains("保存成功!", c.Alerts);
            // approve_flag "0" marks an application still waiting.
            Assert.Equal("0", Scalar<string>("select approve_flag from t_bd_appitem_info where item_no = {0}", "A" + u + "1"));

            var row = Search("A" + u + "1").Rows("gvOrderList").Single();
            // Columns 1 to 6 are the item number, the sub-code (the same number here), the name,
            // and the names of class, brand and supplier; the last column reads "1" while waiting
            // and "0" once approved.
            Assert.Equal(new[] { "A" + u + "1", "A" + u + "1", "新品" + u, "类别" + u, "品牌" + u, "供应商" + u }, row.Skip(1).Take(6));
            Assert.Equal("1", row.Last());
        }

        [Fact]
        public void Approved_application_becomes_an_item_with_its_sub_code()
        {
            Apply("A" + u + "2", "新品" + u);

            // The hidden field is filled as the page's script would fill it for a chosen row, then
            // the approve button posts back.
            var c = Search("A" + u + "2").Set("hidItemN0", "A" + u + "2").PostBack("btnApprove");
            Assert.Contains("审核成功！", c.Alerts);
            Assert.Equal("0", c.Rows("gvOrderList").Single().Last());
            Assert.Equal("新品" + u, Scalar<string>("select item_name from t_bd_item_info where item_no = {0} and main_supcust = {1} and item_brandname = {2}",
                "A" + u + "2", "S" + u, "品牌" + u));
            Assert.Equal(20m, Scalar<decimal>("select sale_price from t_bd_item_info where item_no = {0}", "A" + u + "2"));
            // {0} is used twice: the barcode row must carry the item number as both item and
            // barcode.
            Assert.Equal(1, Scalar<int>("select count(*) from t_bd_item_barcode where item_no = {0} and item_barcode = {0}", "A" + u + "2"));
            // As an item added on the item form: its main supplier and the branch prices.
            Assert.Equal("1", Scalar<string>("select default_flag from t_bd_supcust_item where item_no = {0} and supcust_no = {1}", "A" + u + "2", "S" + u));
            Assert.Equal(20m, Scalar<decimal>("select sale_price from t_pc_branch_price where branch_no = '0000' and item_no = {0}", "A" + u + "2"));
            Assert.Equal("1", Scalar<string>("select approve_flag from t_bd_appitem_info where item_no = {0}", "A" + u + "2"));
        }

        [Fact]
        public void Rejected_applications_are_removed_and_never_become_items()
        {
            Apply("A" + u + "3", "新品" + u);
            Apply("A" + u + "6", "新品" + u);

            // Two applications chosen with Ctrl+click.
            var c = Search("A" + u).Set("hidItemN0", "A" + u + "3,A" + u + "6").PostBack("btnDelete");
            Assert.Contains("删除成功！", c.Alerts);
            // The search by "A" + u lists both applications; rows with fewer than two cells are
            // skipped so a row without data cells does not break the prefix check.
            Assert.Empty(c.Rows("gvOrderList").Where(r => r.Length > 1 && r[1].StartsWith("A" + u)));
            Assert.Equal(0, Scalar<int>("select count(*) from t_bd_appitem_info where item_no like {0}", "A" + u + "%"));
            Assert.Equal(0, Scalar<int>("select count(*) from t_bd_item_barcode_request where item_no = {0}", "A" + u + "3"));
            Assert.Equal(0, Scalar<int>("select count(*) from t_bd_item_info where item_no = {0}", "A" + u + "3"));
        }

        [Fact]
        public void Mistakes_are_refused_with_their_message_and_change_nothing()
        {
            // The same item number applied for twice.
            Apply("A" + u + "4", "新品" + u);
            // The second application with the same number is refused and the first keeps its name.
            var c = Apply("A" + u + "4", "另一新品" + u);
            Assert.Contains("该款号已经存在或者存在相同的新品申请记录,请重新输入或进行自采申请处理！", c.Alerts);
            Assert.Equal("新品" + u, Scalar<string>("select item_name from t_bd_appitem_info where item_no = {0}", "A" + u + "4"));

            // An approved application may not be deleted.
            Search("A" + u + "4").Set("hidItemN0", "A" + u + "4").PostBack("btnApprove");
            // The application was approved just before, so this delete is refused and the row
            // stays.
            c = Search("A" + u + "4").Set("hidItemN0", "A" + u + "4").PostBack("btnDelete");
            Assert.Contains("已审核，不允许删除！", c.Alerts);
            Assert.Equal(1, Scalar<int>("select count(*) from t_bd_appitem_info where item_no = {0}", "A" + u + "4"));

            // An application whose number has meanwhile become an item is not approved.
            Assert.Contains("保存成功!", Apply("A" + u + "5", "又一新品" + u).Alerts);
            // Written straight to the item table after the application is saved, so the number is
            // taken only by approval time; the approval is refused, the flag stays "0" and the
            // existing item keeps its name.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price) values ({0}, '已有商品', 1, 1)", "A" + u + "5");
            c = Search("A" + u + "5").Set("hidItemN0", "A" + u + "5").PostBack("btnApprove");
            Assert.Contains("商品[A" + u + "5]已存在！", c.Alerts);
            Assert.Equal("0", Scalar<string>("select approve_flag from t_bd_appitem_info where item_no = {0}", "A" + u + "5"));
            Assert.Equal("已有商品", Scalar<string>("select item_name from t_bd_item_info where item_no = {0}", "A" + u + "5"));
        }
    }
}
