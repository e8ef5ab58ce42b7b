/*
 * Drives the brand, licence-type, accounting-code, supplier and customer pages through PageClient
 * the way a browser would. Each step is checked twice: once by the page's alert text or grid rows,
 * and once by reading the database directly through Value. Every code and name is built from the
 * per-instance suffix u, and xUnit makes a fresh instance per test, so Dispose can remove by
 * pattern exactly what that test made. Some rows are inserted straight into tables with Db.Exec to
 * set up states the pages must refuse, such as a brand or supplier an item refers to. The Database
 * collection keeps these tests from running in parallel with the rest of that collection, and one
 * test here rewrites the shared bi_auto_sup_set row in t_sys_system.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Codes and partners over HTTP: item brands (ProCode/Bas/ItemBrand.aspx, menu 1105), licence
    /// types (ProCode/Bas/ItemLicenceTypeInput.aspx), accounting codes (ProCode/Bas/AccountingCode.aspx, menu 1102), suppliers
    /// (ProCode/Pur/Supplier.aspx, menu 3102, and their form ProCode/Pur/SupplierInput.aspx) and wholesale customers
    /// (ProCode/Wsm/Customer.aspx, menu 7101, with the same form), on codes the tests make.
    /// </summary>
    [Collection("Database")]
    public class CodesPartnersTests : IDisposable
    {
        /// <summary>
        /// Six-character suffix in the codes and names the tests make, behind prefixes such as I,
        /// S, C, R, L, P, N and A; Dispose matches on it. Brand codes are the exception: they come
        /// from NewBrandCode and are tracked in brands instead.
        /// </summary>
        private readonly string u = Db.Unique(6);
        /// <summary>
        /// Top-level brand codes handed out by NewBrandCode, kept so Dispose can remove each one
        /// and every child code that starts with it.
        /// </summary>
        private readonly System.Collections.Generic.List<string> brands = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Runs after each test, whether it passed or failed. It deletes by pattern rather than by
        /// exact key, so codes the pages made from the suffix also go, such as the copied supplier
        /// S+u+C or the automatic A+u+0002.
        /// </summary>
        public void Dispose()
        {
            // Rows that name other codes (items, supplier items) are removed before the brands,
            // suppliers and classes they name.
            Db.Exec("delete from t_bd_item_info where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_bd_supcust_item where supcust_no like {0}", "%" + u + "%");
            Db.Exec("delete from t_bd_supcust_info where supcust_no like {0}", "%" + u + "%");
            Db.Exec("delete from t_bd_supcust_cls where supcust_clsno = {0}", "R" + u);
            // One pattern covers the P, N and S accounting codes. The N code is stored under two
            // types in one test, and this removes both rows.
            Db.Exec("delete from t_bd_payment_info where pay_way like {0}", "%" + u + "%");
            Db.Exec("delete from t_bd_licence_type where type_no = {0}", "L" + u);
            foreach (string brand in brands)
            {
                // A prefix match, so a child such as parent+01 goes with its parent.
                Db.Exec("delete from t_bd_item_brand where item_brand like {0}", brand + "%");
            }
        }

        /// <summary>
        /// Runs one query through a fresh repository and returns the first column of the first row
        /// as a string, or null when there are no rows. This is why callers cast counts and prices
        /// to varchar.
        /// </summary>
        private static string Value(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<string>(sql, args).FirstOrDefault();
            }
        }

        /// <summary>A two-character top-level brand code that no brand has yet (the brand page's codes are two characters a level).</summary>
        private string NewBrandCode()
        {
            // Tries random two-character codes until it finds one that no existing brand starts
            // with. Neither the code nor any child under it can then clash with data already
            // there.
            while (true)
            {
                string code = Db.Unique(2);
                if (Value("select item_brand from t_bd_item_brand where item_brand like {0}", code + "%") == null)
                {
                    // Recorded before it is used, so Dispose cleans it up even if the test fails
                    // midway.
                    brands.Add(code);
                    return code;
                }
            }
        }

        /// <summary>Clicks the tree node whose text is text: the post-back that its link makes.</summary>
        private static PageClient ClickNode(PageClient c, string text)
        {
            // Decodes the HTML first so node text such as [AB]name compares as shown. The pattern
            // takes a __doPostBack call whose target ends in TVItemType and whose link text is
            // exactly text; Regex.Escape keeps the brackets literal.
            var link = Regex.Match(WebUtility.HtmlDecode(c.Html), @"__doPostBack\('([^']*TVItemType)','([^']*)'\)""[^>]*>" + Regex.Escape(text) + "<");
            Assert.True(link.Success, "no tree node " + text + "\n" + c.Text);
            // Replays the link's post-back with its captured target and argument, returning the
            // page with that node selected.
            return c.PostBack(link.Groups[1].Value, link.Groups[2].Value);
        }

        private PageClient Brands()
        {
            return new PageClient().Open("ProCode/Bas/ItemBrand.aspx", "1105");
        }

        /// <summary>Adds a brand through the page's add and save buttons, under the tree node chosen before.</summary>
        private static PageClient AddBrand(PageClient c, string code, string name)
        {
            // The insert post-back comes first to put the page into add mode. The code is typed as
            // one level, and the page puts the selected node's code in front: under parent AB,
            // entering 01 stores AB01 with brand_parent AB.
            c.PostBack("btnInsert");
            return c.Set("txtCodeID", code).Set("txtCodeName", name).Set("txtcomp_rate", "0.05").Click("btnSave");
        }

        [Fact]
        public void BrandIsAddedListedEditedAndDeleted()
        {
            string code = NewBrandCode();
            var c = AddBrand(Brands(), code, "品牌" + u);
            Assert.Contains(" 品牌信息增加成功!", c.Alerts);
            // No tree node was clicked, so the brand must be stored at the top level, which the
            // query checks as an empty brand_parent.
            Assert.Equal("品牌" + u, Value("select item_brandname from t_bd_item_brand where item_brand = {0} and isnull(brand_parent, '') = ''", code));

            // A fresh page searches by code, and a grid row must carry both the code and the name.
            c = Brands().Set("txtQuery", code).Click("btnQuery");
            Assert.Contains(c.Rows("gvItemFabric"), row => row.Contains(code) && row.Contains("品牌" + u));

            // Modify and delete take their target from hidClsNo, which the test sets directly
            // before posting back.
            c.Set("hidClsNo", code).PostBack("btnModify");
            Assert.Equal("品牌" + u, c.Value("txtCodeName"));
            c.Set("txtCodeName", "改名" + u).Click("btnSave");
            Assert.Contains(" 品牌信息修改成功!", c.Alerts);
            Assert.Equal("改名" + u, Value("select item_brandname from t_bd_item_brand where item_brand = {0}", code));

            // Delete runs on the same page right after the edit is saved, and the row must then be
            // gone from the table.
            c.Set("hidClsNo", code).PostBack("btnDelete");
            Assert.Contains("删除成功！", c.Alerts);
            Assert.Null(Value("select item_brand from t_bd_item_brand where item_brand = {0}", code));
        }

        [Fact]
        public void BrandListIsPrintedAndExported()
        {
            string code = NewBrandCode();
            // Inserted straight into the table with an empty parent, so it lists at the top level
            // without going through the add form.
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent, comp_rate) values ({0}, {1}, '', 0)", code, "印" + u);
            // Print answers only with a page calling Print(). The report itself is fetched from
            // the ItemBrand report page for menu 1105, with the list's URL as the third argument.
            var c = Brands().Set("txtQuery", code).Click("btnQuery").PostBack("btnPrint");
            Assert.Contains("Print()", c.Html);
            var report = c.Open("RdlcDoc/ReportShow.aspx?ReportName=ItemBrand&menuId=1105", null, c.Url);
            Assert.Contains(report.Rows("gvReport"), row => row.Contains(code) && row.Contains("印" + u));

            c = Brands().Set("txtQuery", code).Click("btnQuery").PostBack("btnExport");
            // Export likewise answers with a script call whose quoted argument is the file's URL.
            var export = Regex.Match(c.Html, @"Export\('([^']*)'\)");
            Assert.True(export.Success, c.Text);
            // The download is read as an xlsx zip, whose cell text sits in xl/sharedStrings.xml.
            // Both the brand name and a column heading are looked for there.
            byte[] file = Site.Send(HttpMethod.Get, export.Groups[1].Value).Content.ReadAsByteArrayAsync().Result;
            using (var zip = new ZipArchive(new MemoryStream(file)))
            using (var strings = new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()))
            {
                string text = strings.ReadToEnd();
                Assert.Contains("印" + u, text);
                Assert.Contains("品牌编码", text);
            }
        }

        [Fact]
        public void BrandTreeKeepsItsLevelsAndRefusesDeletingABrandInUse()
        {
            string parent = NewBrandCode();
            var c = AddBrand(Brands(), parent, "上级" + u);
            Assert.Contains(" 品牌信息增加成功!", c.Alerts);

            // parent+X is three characters at the top level, one more than the two a level allows,
            // so it is refused and nothing is stored.
            c = AddBrand(Brands(), parent + "X", "超长" + u);
            Assert.Contains("品牌编码不能超过2位！", c.Alerts);
            Assert.Null(Value("select item_brand from t_bd_item_brand where item_brand = {0}", parent + "X"));

            // Clicking the parent's node selects it, so the next add goes under it.
            c = ClickNode(Brands(), "[" + parent + "]上级" + u);
            c = AddBrand(c, "01", "下级" + u);
            Assert.Contains(" 品牌信息增加成功!", c.Alerts);
            Assert.Equal(parent, Value("select brand_parent from t_bd_item_brand where item_brand = {0}", parent + "01"));

            // Same page, same selected parent and the same 01 as the child just saved, so this is
            // the duplicate case and is refused.
            c = AddBrand(c, "01", "重复" + u);
            Assert.Contains("已存在此品牌编码,请重新输入！", c.Alerts);

            // The parent is refused deletion while it still has a child.
            c = Brands().Set("hidClsNo", parent).PostBack("btnDelete");
            Assert.Contains("该品牌下存在子品牌信息，请先删除子品牌信后再删除！", c.Alerts);

            // An item that names the child brand makes the child undeletable too, and the row is
            // checked to still be there.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, item_brand) values ({0}, {1}, 0, 0, {2})", "I" + u, "商品" + u, parent + "01");
            c = Brands().Set("hidClsNo", parent + "01").PostBack("btnDelete");
            Assert.Contains("该品牌已经在商品基本信息中引用，不允许删除!", c.Alerts);
            Assert.NotNull(Value("select item_brand from t_bd_item_brand where item_brand = {0}", parent + "01"));
        }

        [Fact]
        public void LicenceTypeIsAddedAndEditedAndItsCodeIsUnique()
        {
            string type = "L" + u;
            // The page takes its mode from the query string. type=0 with no number adds a type,
            // and type=1 with type_no loads that type for editing.
            var c = new PageClient().Open("ProCode/Bas/ItemLicenceTypeInput.aspx?type=0");
            c.Set("txtTypeNo", type).Set("txtTypeName", "营业执照" + u).Set("txtMemo", "备注").Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("营业执照" + u, Value("select type_name from t_bd_licence_type where type_no = {0}", type));

            c = new PageClient().Open("ProCode/Bas/ItemLicenceTypeInput.aspx?type=1&type_no=" + type);
            Assert.Equal("营业执照" + u, c.Value("txtTypeName"));
            c.Set("txtTypeName", "许可证" + u).Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("许可证" + u, Value("select type_name from t_bd_licence_type where type_no = {0}", type));

            // A second add with the same number is refused and leaves the edited name in place.
            c = new PageClient().Open("ProCode/Bas/ItemLicenceTypeInput.aspx?type=0");
            c.Set("txtTypeNo", type).Set("txtTypeName", "重复").Click("btnSave");
            Assert.Contains("类型编号已存在，请重新输入！", c.Alerts);
            Assert.Equal("许可证" + u, Value("select type_name from t_bd_licence_type where type_no = {0}", type));
        }

        private PageClient Codes()
        {
            return new PageClient().Open("ProCode/Bas/AccountingCode.aspx", "1102");
        }

        [Fact]
        public void AccountingCodeIsAddedListedEditedPrintedAndDeleted()
        {
            string code = "P" + u;
            // No tree node is clicked, so the code is saved under the default type: pay_flag 0,
            // with jf_flag 1 and acc_flag 0 as the query expects.
            var c = Codes().Click("btnInsert");
            c.Set("txtPayWay", code).Set("txtPayName", "支付" + u).Set("txt_rate", "1.00").Click("btnSave");
            Assert.Contains("增加成功!", c.Alerts);
            Assert.Equal("支付" + u, Value("select pay_name from t_bd_payment_info where pay_way = {0} and pay_flag = '0' and jf_flag = '1' and acc_flag = '0'", code));
            // The grid on the same page must list the code with its name and the 启用 status text.
            Assert.Contains(c.Rows("gvItemFabric"), row => row.Contains(code) && row.Contains("支付" + u) && row.Contains("启用"));

            c.Set("hidClsNo", code).Click("btnModify");
            Assert.Equal("支付" + u, c.Value("txtPayName"));
            c.Set("txtPayName", "改名" + u).Click("btnSave");
            Assert.Contains(" 修改成功!", c.Alerts);
            Assert.Equal("改名" + u, Value("select pay_name from t_bd_payment_info where pay_way = {0} and pay_flag = '0'", code));

            // Printing answers with a Print() call; the report is then read from the
            // AccountingCode report page for menu 1102.
            c.Click("btnPrint");
            Assert.Contains("Print()", c.Html);
            var report = c.Open("RdlcDoc/ReportShow.aspx?ReportName=AccountingCode&menuId=1102", null, c.Url);
            Assert.Contains(report.Rows("gvReport"), row => row.Contains(code) && row.Contains("改名" + u));

            c = Codes().Set("hidClsNo", code).Click("btnDelete");
            Assert.Contains("删除成功！", c.Alerts);
            Assert.Null(Value("select pay_way from t_bd_payment_info where pay_way = {0}", code));
        }

        [Fact]
        public void AccountingCodesKeepToTheirTypeAndSystemCodesStay()
        {
            string income = "N" + u;
            // Under the 非交易收入 node, the code is stored with pay_flag 1.
            var c = ClickNode(Codes(), "非交易收入").Click("btnInsert");
            c.Set("txtPayWay", income).Set("txtPayName", "收入" + u).Click("btnSave");
            Assert.Contains("增加成功!", c.Alerts);
            Assert.NotNull(Value("select pay_way from t_bd_payment_info where pay_way = {0} and pay_flag = '1'", income));

            // The same code under the default type is refused with an alert naming the code and
            // its existing name, and no pay_flag 0 row appears.
            c = Codes().Click("btnInsert");
            c.Set("txtPayWay", income).Set("txtPayName", "付款" + u).Click("btnSave");
            Assert.Contains("编码[" + income + "]收入" + u + "已使用,请重新输入！", c.Alerts);
            Assert.Null(Value("select pay_way from t_bd_payment_info where pay_way = {0} and pay_flag = '0'", income));

            // Under the 往来费用 node the same code is accepted and stored with pay_flag 4, so the N
            // code ends up with two rows.
            c = ClickNode(Codes(), "往来费用").Click("btnInsert");
            c.Set("txtPayWay", income).Set("txtPayName", "费用" + u).Click("btnSave");
            Assert.Contains("增加成功!", c.Alerts);
            Assert.NotNull(Value("select pay_way from t_bd_payment_info where pay_way = {0} and pay_flag = '4'", income));

            string system = "S" + u;
            // A code whose pay_memo is 系统默认 is inserted directly. The page refuses to delete it,
            // and the row stays.
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name, rate, pay_memo) values ({0}, '0', {1}, 1, '系统默认')", system, "系统" + u);
            c = Codes().Set("hidClsNo", system).Click("btnDelete");
            Assert.Contains("系统默认参数，不能删除！", c.Alerts);
            Assert.NotNull(Value("select pay_way from t_bd_payment_info where pay_way = {0}", system));
        }

        /// <summary>The supplier (S) or customer (C) form for a new one, opened from its list.</summary>
        private static PageClient NewPartner(string flag)
        {
            // type=1 with an empty item_no opens a blank form. S goes with menu 3102, and any
            // other flag with 7101.
            return new PageClient().Open("ProCode/Pur/SupplierInput.aspx?item_no=&supFlag=" + flag + "&type=1", flag == "S" ? "3102" : "7101");
        }

        private static PageClient Partner(string flag, string no, string type)
        {
            // As the tests use it, type 2 opens a copy of partner no and type 3 opens it for
            // editing.
            return new PageClient().Open("ProCode/Pur/SupplierInput.aspx?item_no=" + no + "&supFlag=" + flag + "&type=" + type, flag == "S" ? "3102" : "7101");
        }

        private void AddItem(string itemNo, decimal price)
        {
            // Each item gets class 01 and a base price of 0, and its name is built from its
            // number.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, item_clsno) values ({0}, {1}, {2}, 0, '01')", itemNo, "商品" + itemNo, price);
        }

        [Fact]
        public void SupplierIsAddedListedCopiedEditedAndDeleted()
        {
            string sup = "S" + u;
            var c = NewPartner("S").Set("txtSupcustNo", sup).Set("txtSupName", "供应商" + u).Set("txtSupTel", "021-12345678")
                .Set("ddlSaleWay", "B").Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            // Sale way B is saved as chosen, and the page also stores branch_grant 0000, which the
            // query requires.
            Assert.Equal("供应商" + u, Value("select sup_name from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'S' and sale_way = 'B' and branch_grant = '0000'", sup));

            // The list is queried with the bare suffix, and the row must show the sale way as 代销.
            var list = new PageClient().Open("ProCode/Pur/Supplier.aspx", "3102").Set("txtItemNo", u).Click("btnQuery");
            Assert.Contains(list.Rows("gvOrderList"), row => row.Contains(sup) && row.Contains("供应商" + u) && row.Contains("代销"));

            // Copying loads sup and saves it under sup+C with a new name. The phone and sale way
            // carry over from the source row.
            c = Partner("S", sup, "2").Set("txtSupcustNo", sup + "C").Set("txtSupName", "复制" + u).Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("021-12345678", Value("select sup_tel from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'S' and sale_way = 'B'", sup + "C"));

            c = Partner("S", sup, "3");
            Assert.Equal("供应商" + u, c.Value("txtSupName"));
            c.Set("txtSupName", "改名" + u).Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("改名" + u, Value("select sup_name from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'S'", sup));

            // Delete reads its target from hidItemN0. Only the copy is removed here; sup is left
            // for Dispose.
            list = new PageClient().Open("ProCode/Pur/Supplier.aspx", "3102").Set("hidItemN0", sup + "C").PostBack("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            Assert.Null(Value("select supcust_no from t_bd_supcust_info where supcust_no = {0}", sup + "C"));
        }

        [Fact]
        public void SupplierItemsAndAgreedPricesAreChosenImportedAndSaved()
        {
            string sup = "S" + u;
            // The supplier is inserted directly, so the test starts straight from its edit form.
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, sale_way, discount, supcust_clsno, branch_grant, check_out_day) values ({0}, 'S', {1}, 'A', 0, 'QY', '0000', 30)", sup, "供应商" + u);
            AddItem("I" + u + "1", 10);
            AddItem("I" + u + "2", 20);
            AddItem("I" + u + "3", 30);

            // Batch selection takes a comma-separated list of item numbers. Column 1 of each grid
            // row holds the item number.
            var c = Partner("S", sup, "3").Set("batchSelectGoods", "I" + u + "1,I" + u + "2").Click("btnBatchSelectGoods");
            Assert.Equal(new[] { "I" + u + "1", "I" + u + "2" }, c.Rows("gvItemList").Select(r => r[1]).ToArray());

            var sheet = new DataTable();
            sheet.Columns.Add("item_no");
            sheet.Rows.Add("I" + u + "2");
            sheet.Rows.Add("I" + u + "3");
            // A temporary xlsx with one item_no column lists item 2, which is already chosen, and
            // item 3.
            string path = Path.Combine(Path.GetTempPath(), "items" + u + ".xlsx");
            ExcelHelper.GenerateExcel(sheet, path);
            c.Set("hideFileName", "items.xlsx").Upload("btnUploadItemNo", "fileUploadItemNo", "items.xlsx", File.ReadAllBytes(path));
            File.Delete(path);
            // After the upload the grid holds each item once, in the order 1, 2, 3, so item 2 is
            // not added twice.
            Assert.Equal(new[] { "I" + u + "1", "I" + u + "2", "I" + u + "3" }, c.Rows("gvItemList").Select(r => r[1]).ToArray());

            // A grid post-back edits a cell. After saving, item 1 reads back as 12.50, and all
            // three items are stored for the supplier.
            c.PostBack("gvItemList", "CellEdit$0$5$12.5");
            c.Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("12.50", Value("select cast(appointed_price as varchar) from t_bd_supcust_item where supcust_no = {0} and item_no = {1} and supcust_flag = 'S'", sup, "I" + u + "1"));
            Assert.Equal("3", Value("select cast(count(1) as varchar) from t_bd_supcust_item where supcust_no = {0}", sup));

            // A fresh edit form reloads the saved items. hidCustomerCode 2 with btDelCustomerPrice
            // removes item 2, and only once saved is its row gone from t_bd_supcust_item.
            c = Partner("S", sup, "3").Set("hidCustomerCode", "2").Click("btDelCustomerPrice").Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Null(Value("select item_no from t_bd_supcust_item where supcust_no = {0} and item_no = {1}", sup, "I" + u + "2"));
        }

        [Fact]
        public void SupplierCodesAreUniqueAutomaticOnRequestAndASupplierInUseStays()
        {
            string sup = "S" + u;
            var c = NewPartner("S").Set("txtSupcustNo", sup).Set("txtSupName", "供应商" + u).Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);

            // Suppliers and customers share t_bd_supcust_info, so a customer may not take a code a
            // supplier holds, and no C row is written.
            c = NewPartner("C").Set("txtSupcustNo", sup).Set("txtSupName", "客户" + u).Click("btnSave");
            Assert.Contains("编码[" + sup + "]供应商档案中已存在,请重新输入！", c.Alerts);
            Assert.Null(Value("select supcust_no from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'C'", sup));

            string prefix = "A" + u;
            Db.Exec("delete from t_sys_system where sys_var_id = 'bi_auto_sup_set'");
            // The setting row is deleted and rewritten with one built on prefix A+u. Saves with no
            // code entered are then expected to get prefix+0002 and then prefix+0004.
            Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ('bi_auto_sup_set', {0})", "gd/" + prefix + "/2/11");
            try
            {
                foreach (string expected in new[] { prefix + "0002", prefix + "0004" })
                {
                    c = NewPartner("S").Set("txtSupName", "自动" + expected).Click("btnSave");
                    Assert.Contains("保存成功!", c.Alerts);
                    Assert.Equal("自动" + expected, Value("select sup_name from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'S'", expected));
                }
            }
            finally
            {
                // Reset to 0 in finally, so the value set here does not outlast the test even when
                // an assertion fails.
                Db.Exec("update t_sys_system set sys_var_value = '0' where sys_var_id = 'bi_auto_sup_set'");
            }

            // An item that names sup as its main supplier makes the page refuse the delete, and
            // the supplier row stays.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, main_supcust) values ({0}, {1}, 0, 0, {2})", "I" + u, "商品" + u, sup);
            var list = new PageClient().Open("ProCode/Pur/Supplier.aspx", "3102").Set("hidItemN0", sup).PostBack("btnDelete");
            Assert.Contains("该供应商已被商品档案引用，不能删除！", list.Alerts);
            Assert.NotNull(Value("select supcust_no from t_bd_supcust_info where supcust_no = {0}", sup));
        }

        [Fact]
        public void CustomerIsAddedListedEditedPrintedAndDeleted()
        {
            string region = "R" + u;
            // A region class with flag C is inserted, so it can be picked in ddlRegionNo and
            // appears as a node in the customer tree.
            Db.Exec("insert into t_bd_supcust_cls (supcust_clsno, supcust_flag, supcust_clsname) values ({0}, 'C', {1})", region, "区域" + u);
            string cust = "C" + u;
            var c = NewPartner("C").Set("txtSupcustNo", cust).Set("txtSupName", "客户" + u).Set("ddlRegionNo", region)
                .Set("txtCombRate", "0.95").Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            // txtCombRate 0.95 is stored as discount, and the page sets other1 to 0000.
            Assert.Equal("客户" + u, Value("select sup_name from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'C' and supcust_clsno = {1} and other1 = '0000' and discount = 0.95", cust, region));

            // Clicking the region's node filters the list to that region, whose only customer is
            // this one.
            var list = ClickNode(new PageClient().Open("ProCode/Wsm/Customer.aspx", "7101"), "[" + region + "]区域" + u);
            Assert.Equal(new[] { cust }, list.Rows("gvOrderList").Select(r => r[1]).ToArray());

            c = Partner("C", cust, "3");
            Assert.Equal("客户" + u, c.Value("txtSupName"));
            c.Set("txtSupName", "改名" + u).Click("btnSave");
            Assert.Contains("保存成功!", c.Alerts);
            Assert.Equal("改名" + u, Value("select sup_name from t_bd_supcust_info where supcust_no = {0} and supcust_flag = 'C'", cust));
            // The insert button on the customer form must redirect to a new form that keeps
            // supFlag=C.
            c.Click("btnInsert");
            Assert.Contains("supFlag=C", c.Location);

            // The list is filtered by the customer number before printing, then the Customer
            // report page for menu 7101 is read.
            list = new PageClient().Open("ProCode/Wsm/Customer.aspx", "7101").Set("txtItemNo", cust).Click("btnQuery").PostBack("btnPrint");
            var report = list.Open("RdlcDoc/ReportShow.aspx?ReportName=Customer&menuId=7101", null, list.Url);
            Assert.Contains(report.Rows("gvReport"), row => row.Contains(cust) && row.Contains("改名" + u));

            // Deleting from the customer list works the same way as for suppliers, through
            // hidItemN0.
            list = new PageClient().Open("ProCode/Wsm/Customer.aspx", "7101").Set("hidItemN0", cust).PostBack("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            Assert.Null(Value("select supcust_no from t_bd_supcust_info where supcust_no = {0}", cust));
        }
    }
}
