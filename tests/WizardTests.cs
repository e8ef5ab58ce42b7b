/*
 * Integration tests drive the wizard and stock pages through PageClient against a shared database:
 * each test seeds rows with raw SQL, posts the page's form, then checks the rendered grids and
 * alerts and the tables the page wrote. Every key is a letter prefix plus the per-instance suffix
 * u, so fixtures of concurrent or earlier runs stay apart and Dispose can remove them by prefix.
 * The private helpers build branches, a supplier, items, stock and targets; Scalar reads single
 * values back through EvmetorRepository, and RowsWith picks grid rows. Tests in the "Database"
 * collection are run one at a time by xUnit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The purchase wizard (ProCode/Pur/PurchaseGuide.aspx, menu 3103), the distribution wizard (ProCode/Dcm/DcmGuide.aspx, A102),
    /// the requisition wizard (ProCode/Dcm/DYGuide.aspx, A101), the transfer-in query (ProCode/Adm/DIInformationQuery.aspx, A103),
    /// the stock-count batch (ProCode/Stm/CheckNoApply.aspx, 9102, with its scope picker DynamicSelect.aspx) and the stock
    /// distribution export (ProCode/Stm/RptBranchStockQuery.aspx, 9103), over a branch with its warehouse (trade type 5),
    /// a supplier, items, stock, targets, sales and sheets the test writes.
    /// </summary>
    [Collection("Database")]
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// Suffix from Db.Unique(3) that every key below embeds; Dispose matches rows by prefix
        /// plus this value, so it must stay fixed for the instance's lifetime.
        /// </summary>
        private readonly string u = Db.Unique(3);
        private string Branch { get { return "Q" + u; } }
        /// <summary>
        /// Must match the warehouse number AddBranch writes (branch + "01"); with u = "abc", Branch
        /// is "Qabc" and Store is "Qabc01".
        /// </summary>
        private string Store { get { return Branch + "01"; } }
        /// <summary>
        /// Second branch with prefix R, so that Branch + "%" never matches it and each branch's
        /// rows can be told apart.
        /// </summary>
        private string Other { get { return "R" + u; } }
        private string Cls { get { return "Z" + u; } }
        private string Sup { get { return "S" + u; } }
        /// <summary>
        /// Item(1) gives "I" + u + "1"; the tests use only 1 to 3, and Dispose's pattern "I" + u +
        /// "%" covers every one of them.
        /// </summary>
        private string Item(int n) { return "I" + u + n; }
        private string Barcode(int n) { return "B" + u + n; }

        /// <summary>
        /// Deletes rows that name items or branches before the items, classes, supplier, brand and
        /// branches themselves, ending with the branches.
        /// </summary>
        public void Dispose()
        {
            foreach (string table in new[] { "t_pm_sheet_detail", "t_im_sheet_detail" })
                Db.Exec("delete from " + table + " where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_im_sheet_barcode_qty where item_no like {0}", "I" + u + "%");
            // Catches purchase orders by supplier (including the head-office order the requisition
            // test makes) and requisitions by their warehouse's branch prefix.
            Db.Exec("delete from t_pm_sheet_master where supcust_no = {0} or branch_no like {1} or d_branch_no like {1} or branch_no like {2}", Sup, Branch + "%", Other + "%");
            // d_branch_no covers the distribution test's transfer sheets, whose branch_no is the
            // head office's warehouse but whose d_branch_no is the test branch.
            Db.Exec("delete from t_im_sheet_master where d_branch_no like {0} or branch_no like {0} or d_branch_no like {1} or branch_no like {1}", Branch + "%", Other + "%");
            Db.Exec("delete from t_im_check_bak where branch_no like {0}", Branch + "%");
            // Count set-ups are matched on branch_flag, the column the missing-choice test also
            // counts by.
            Db.Exec("delete from t_im_check_init where branch_flag like {0}", Branch + "%");
            foreach (string table in new[] { "t_im_branch_stock", "t_im_stock_target", "t_rm_saleflow", "t_bd_item_barcode", "t_bd_item_info" })
                Db.Exec("delete from " + table + " where item_no like {0}", "I" + u + "%");
            Db.Exec("delete from t_bd_item_cls where item_clsno like {0}", Cls + "%");
            Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", Sup);
            Db.Exec("delete from t_bd_item_brand where item_brand = {0}", Cls);
            Db.Exec("delete from t_sys_sheetno_flow where branch_no like {0}", Branch + "%");
            Db.Exec("delete from t_bd_branch_info where branch_no like {0} or branch_no like {1}", Branch + "%", Other + "%");
        }

        /// <summary>A store branch under the head office and its warehouse (trade type 5).</summary>
        private void AddBranch(string branch)
        {
            // Trade type 3 for the store itself; both rows hang under head office '0000'.
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_header, trade_type, \"IsClose\") values ({0}, {1}, '0000', '3', '0')", branch, "向导店" + branch);
            // Warehouse of the store, numbered branch + "01" with trade type 5; the Store and
            // Other + "01" keys depend on this suffix.
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_header, trade_type, \"IsClose\") values ({0}, {1}, '0000', '5', '0')", branch + "01", "向导仓" + branch);
        }

        /// <summary>An item of the test's class from the test's supplier: purchase price, retail price, delivery price, one barcode.</summary>
        private void AddItem(int n, decimal price, string cls = null)
        {
            // Price n is the purchase and base price, sale price is 2n and scheme price n + 1, the
            // delivery price the transfer and requisition tests multiply; e.g. n = 2 gives scheme
            // price 3. main_supcust ties every item to Sup, the supplier the purchase wizard
            // orders from; cls defaults to the test class when null.
            Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, unit_no, price, base_price, sale_price, scheme_price, main_supcust, purchase_spec) " +
                    "values ({0}, {0}, {1}, {2}, '', '件', {3}, {3}, {4}, {5}, {6}, 1)", Item(n), "向导商品" + n, cls ?? Cls, price, price * 2, price + 1, Sup);
            // One barcode per item, so barcode quantity rows can be checked by Barcode(n).
            Db.Exec("insert into t_bd_item_barcode (item_no, item_barcode) values ({0}, {1})", Item(n), Barcode(n));
        }

        private void AddSupplier()
        {
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, discount, sale_way, order_flag) values ({0}, 'S', {1}, 0, 'A', '0')", Sup, "向导供应商" + u);
        }

        private void Stock(string store, int item, decimal qty)
        {
            // Cost price is fixed at 1; only the quantity varies per test.
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty, cost_price) values ({0}, {1}, {2}, 1)", store, Item(item), qty);
        }

        private void Target(string store, int item, decimal min, decimal max)
        {
            Db.Exec("insert into t_im_stock_target (branch_no, item_no, min_qty, max_qty) values ({0}, {1}, {2}, {3})", store, Item(item), min, max);
        }

        /// <summary>
        /// Opens and disposes a repository per call; args fill the {0}-style placeholders, and
        /// Single throws when the query yields zero or several rows, so each lookup also asserts
        /// there is exactly one match.
        /// </summary>
        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<T>(sql, args).Single();
            }
        }

        private static decimal Num(string text)
        {
            // Grid cells may carry thousands separators: "1,234.50" becomes 1234.50.
            return decimal.Parse(text.Replace(",", ""));
        }

        /// <summary>The data rows of a grid whose column col holds value (the footer of sums left out).</summary>
        private static List<string[]> RowsWith(PageClient c, string grid, int col, string value)
        {
            // The length guard skips rows too short to have column col, such as the footer,
            // instead of throwing; the match is exact string equality.
            return c.Rows(grid).Where(r => r.Length > col && r[col] == value).ToList();
        }

        [Fact]
        public void Purchase_wizard_orders_the_stock_target_shortfall_from_the_main_supplier()
        {
            AddBranch(Branch);
            AddSupplier();
            AddItem(1, 2.5m);
            AddItem(2, 3m);
            // Item 1 sits below its lower limit 10 (stock 4); item 2 at 15 is above it.
            Target(Store, 1, 10, 30);
            Stock(Store, 1, 4);
            Target(Store, 2, 10, 30);
            Stock(Store, 2, 15);

            var c = new PageClient().Open("ProCode/Pur/PurchaseGuide.aspx", "3103");
            c.Set("txtBranchList", Branch).Set("txtClassList", Cls).Click("btnNext");
            // Below the lower limit the item is filled up to the upper limit; the other item is above its limit.
            var rows = RowsWith(c, "gvDetail", 3, Item(1));
            Assert.Single(rows);
            Assert.Empty(RowsWith(c, "gvDetail", 3, Item(2)));
            Assert.Equal(Store, rows[0][2]);
            // Quantity column: upper limit 30 minus stock 4 gives 26.
            Assert.Equal(26m, Num(rows[0][16]));

            c.Click("btnNextEnd");
            Assert.Contains("自动生成订单1张!", c.Alerts);
            // Single inside Scalar also proves only one PO was written for the supplier.
            string sheetNo = Scalar<string>("select sheet_no from t_pm_sheet_master where supcust_no = {0} and trans_no = 'PO'", Sup);
            // Order numbers begin with the sheet type and the ordering warehouse.
            Assert.StartsWith("PO" + Store, sheetNo);
            Assert.Equal(Store, Scalar<string>("select branch_no from t_pm_sheet_master where sheet_no = {0}", sheetNo));
            // Amount is 26 units at purchase price 2.5, i.e. 65.
            Assert.Equal(65m, Scalar<decimal>("select sheet_amt from t_pm_sheet_master where sheet_no = {0}", sheetNo));
            Assert.Equal(26m, Scalar<decimal>("select real_qty from t_pm_sheet_detail where sheet_no = {0} and item_no = {1}", sheetNo, Item(1)));
            Assert.Equal(2.5m, Scalar<decimal>("select valid_price from t_pm_sheet_detail where sheet_no = {0}", sheetNo));
            Assert.Equal(26m, Scalar<decimal>("select qty from t_im_sheet_barcode_qty where sheet_no = {0} and item_barcode = {1}", sheetNo, Barcode(1)));
            // The finished wizard lists the new order in its order grid, sheet number in column 1.
            Assert.Single(RowsWith(c, "gvOrderList", 1, sheetNo));
        }

        /// <summary>An approved requisition of a branch's warehouse for 7 of item 1, sent to the head office.</summary>
        private string Requisition(string branch)
        {
            // The sheet number is derived from the branch, so each branch gets exactly one
            // requisition; e.g. "DYQabc" for Branch "Qabc". It is entered approved, from the
            // branch's warehouse to head office '0000', for 7 of item 1.
            string dy = "DY" + branch;
            Db.Exec("insert into t_pm_sheet_master (sheet_no, trans_no, branch_no, d_branch_no, approve_flag, oper_date) values ({0}, 'DY', {1}, '0000', '1', {2})", dy, branch + "01", DateTime.Now);
            Db.Exec("insert into t_pm_sheet_detail (sheet_no, row_id, item_no, item_barcode, real_qty) values ({0}, 1, {1}, {2}, 7)", dy, Item(1), Barcode(1));
            return dy;
        }

        private PageClient OrderRequisitions()
        {
            var c = new PageClient().Open("ProCode/Pur/PurchaseGuide.aspx", "3103");
            // Both branches are sent joined by "|", and the radio choice switches the wizard from
            // stock targets to requisition quantities.
            return c.Set("txtBranchList", Branch + "|" + Other).Set("txtClassList", Cls).Set("rdoCheck", "按分店要货量采购").Click("btnNext");
        }

        [Fact]
        public void Purchase_wizard_orders_approved_requisitions_once()
        {
            AddBranch(Branch);
            AddBranch(Other);
            AddSupplier();
            AddItem(1, 4m);
            string[] dy = { Requisition(Branch), Requisition(Other) };

            var c = OrderRequisitions();
            var row = RowsWith(c, "gvDetail", 3, Item(1)).Single();
            // Requisitions of both branches merge into one row for the head office's warehouse: 7
            // + 7 = 14.
            Assert.Equal("000001", row[2]);
            Assert.Equal(14m, Num(row[16]));
            c.Click("btnNextEnd");
            Assert.Contains("自动生成订单1张!", c.Alerts);
            // One order of the head office's warehouse; both requisitions are marked as ordered and not offered again.
            Assert.Equal(14m, Scalar<decimal>("select d.real_qty from t_pm_sheet_detail d join t_pm_sheet_master m on m.sheet_no = d.sheet_no where m.supcust_no = {0} and m.branch_no = '000001'", Sup));
            // Both requisitions must now carry com_flag '1'.
            Assert.Equal(2, Scalar<int>("select count(*) from t_pm_sheet_master where sheet_no in ({0}, {1}) and com_flag = '1'", dy[0], dy[1]));
            // A fresh page over the same branches finds nothing left to order and shows its
            // no-data alert.
            Assert.Contains("此向导无数据，请重新选择", OrderRequisitions().Alerts);
        }

        [Fact]
        public void Purchase_wizard_leaves_the_requisitions_open_when_no_order_is_made()
        {
            AddBranch(Branch);
            AddBranch(Other);
            AddSupplier();
            AddItem(1, 4m);
            string dy = Requisition(Branch);

            // 7 is no multiple of the item's package ratio 5: the order is refused.
            Db.Exec("update t_bd_item_info set package_ratio = 5 where item_no = {0}", Item(1));
            var c = OrderRequisitions().Click("btnNextEnd");
            Assert.Contains(c.Alerts, a => a.StartsWith("生成订单失败。错误原因：保存失败，商品" + Item(1)));
            // isnull maps a null flag to '0', so the check holds whether the page left the flag
            // null or wrote '0'.
            Assert.Equal("0", Scalar<string>("select isnull(com_flag, '0') from t_pm_sheet_master where sheet_no = {0}", dy));
        }

        [Fact]
        public void Distribution_wizard_makes_a_transfer_out_sheet_per_branch_from_its_requisitions()
        {
            AddBranch(Branch);
            AddSupplier();
            AddItem(1, 2m);
            // This sheet number does not start with "DY" + Branch; Dispose still removes it
            // through its branch_no Store.
            string dy = "DY" + u + "T2";
            Db.Exec("insert into t_pm_sheet_master (sheet_no, trans_no, branch_no, d_branch_no, approve_flag, oper_date) values ({0}, 'DY', {1}, '0000', '1', {2})", dy, Store, DateTime.Now);
            Db.Exec("insert into t_pm_sheet_detail (sheet_no, row_id, item_no, item_barcode, real_qty) values ({0}, 1, {1}, {2}, 12)", dy, Item(1), Barcode(1));

            var c = new PageClient().Open("ProCode/Dcm/DcmGuide.aspx", "A102");
            // Option "1" makes the wizard work from the approved requisitions.
            c.Set("txtBranchList", Branch).Set("txtClassList", Cls).Set("rdoCheck", "1").Click("btnNext");
            var row = RowsWith(c, "gvDetail", 2, Item(1)).Single();
            Assert.Equal(Store, row[1]);
            // Quantity column 8 carries the requested 12 unchanged.
            Assert.Equal(12m, Num(row[8]));

            c.Click("btnNextEnd");
            Assert.Contains("自动生成直调出库单，配货1种", c.Alerts);
            // The transfer-out sheet names the store branch, not its warehouse, as receiver and
            // the head office's warehouse as sender.
            string sheetNo = Scalar<string>("select sheet_no from t_im_sheet_master where trans_no = 'DO' and d_branch_no = {0}", Branch);
            Assert.Equal("000001", Scalar<string>("select branch_no from t_im_sheet_master where sheet_no = {0}", sheetNo));
            // Delivery price 3 (the item's scheme price) times 12.
            Assert.Equal(36m, Scalar<decimal>("select sheet_amt from t_im_sheet_master where sheet_no = {0}", sheetNo));
            Assert.Equal(12m, Scalar<decimal>("select real_qty from t_im_sheet_detail where sheet_no = {0} and item_no = {1}", sheetNo, Item(1)));
            // The detail keeps the requesting warehouse in other3.
            Assert.Equal(Store, Scalar<string>("select other3 from t_im_sheet_detail where sheet_no = {0}", sheetNo));
            Assert.Equal(12m, Scalar<decimal>("select qty from t_im_sheet_barcode_qty where sheet_no = {0} and item_barcode = {1}", sheetNo, Barcode(1)));
            Assert.Single(RowsWith(c, "gvOrderList", 1, sheetNo));
        }

        [Fact]
        public void Requisition_wizard_asks_the_head_office_for_the_stock_target_shortfall()
        {
            AddBranch(Branch);
            AddSupplier();
            AddItem(1, 2m);
            Target(Store, 1, 5, 20);
            Stock(Store, 1, 2);

            // This client is built with "1001" and the test branch, as are the later branch-side
            // pages, unlike the wizards opened with the default constructor.
            var c = new PageClient("1001", Branch).Open("ProCode/Dcm/DYGuide.aspx", "A101");
            c.Set("txtBranchNO$txtNO", "0000").Set("txtClassList", Cls).Click("btnNext");
            var row = RowsWith(c, "gvDetail", 3, Item(1)).Single();
            // Target 5 to 20 with stock 2 gives 20 − 2 = 18.
            Assert.Equal(18m, Num(row[11]));

            c.Click("btnNextEnd");
            Assert.Contains("自动生成分店要货申请单，配货1种", c.Alerts);
            string sheetNo = Scalar<string>("select sheet_no from t_pm_sheet_master where trans_no = 'DY' and branch_no = {0}", Store);
            Assert.StartsWith("DY" + Branch, sheetNo);
            Assert.Equal("0000", Scalar<string>("select d_branch_no from t_pm_sheet_master where sheet_no = {0}", sheetNo));
            // The generated requisition is saved unapproved ('0').
            Assert.Equal("0", Scalar<string>("select approve_flag from t_pm_sheet_master where sheet_no = {0}", sheetNo));
            Assert.Equal(18m, Scalar<decimal>("select real_qty from t_pm_sheet_detail where sheet_no = {0} and item_no = {1}", sheetNo, Item(1)));
            // 18 units at delivery price 3 (scheme price 2 + 1) make 54.
            Assert.Equal(54m, Scalar<decimal>("select sheet_amt from t_pm_sheet_master where sheet_no = {0}", sheetNo));
            Assert.Single(RowsWith(c, "gvOrderList", 1, sheetNo));
        }

        [Fact]
        public void Transfer_in_query_lists_the_approved_transfers_to_the_login_branch()
        {
            AddBranch(Branch);
            AddBranch(Other);
            AddSupplier();
            AddItem(1, 2m);
            // Three transfers: sent is approved to Branch, draft is the same but unapproved,
            // elsewhere is approved but addressed to Other; only sent should be listed.
            string sent = "DO" + u + "T1", draft = "DO" + u + "T2", elsewhere = "DO" + u + "T3";
            // Placeholders {3} is the sender Other + "01", {4} the receiver Branch and {6} the
            // receiver Other.
            Db.Exec("insert into t_im_sheet_master (sheet_no, trans_no, branch_no, d_branch_no, approve_flag, order_status, sheet_amt, oper_date) values " +
                    "({0}, 'DO', {3}, {4}, '1', '0', 14, {5}), ({1}, 'DO', {3}, {4}, '0', '0', 2, {5}), ({2}, 'DO', {3}, {6}, '1', '0', 2, {5})",
                    sent, draft, elsewhere, Other + "01", Branch, DateTime.Now, Other);
            Db.Exec("insert into t_im_sheet_detail (sheet_no, row_id, item_no, real_qty) values ({0}, 1, {1}, 7), ({2}, 1, {1}, 1), ({3}, 1, {1}, 1)", sent, Item(1), draft, elsewhere);

            var c = new PageClient("1001", Branch).Open("ProCode/Adm/DIInformationQuery.aspx", "A103");
            c.PostBack("ctl00$btnQuery");
            // Rows are filtered to this test's sheet prefix, as the query may list other transfers
            // to the branch.
            var rows = c.Rows("gvRpt").Where(r => r.Length > 1 && r[1].StartsWith("DO" + u)).ToList();
            Assert.Equal(new[] { sent }, rows.Select(r => r[1]).ToArray());
            Assert.Equal(Other + "01", rows[0][2]);
            // Column 8 holds the detail quantity 7.
            Assert.Equal(7m, Num(rows[0][8]));
            Assert.Equal("未入库", rows[0][10]);

            // Status "1" selects the other state, under which the unreceived transfer must
            // disappear.
            c.Set("ddlStatus", "1").PostBack("ctl00$btnQuery");
            Assert.Empty(c.Rows("gvRpt").Where(r => r.Length > 1 && r[1].StartsWith("DO" + u)));
        }

        [Fact]
        public void Stock_count_batch_of_a_class_snapshots_the_warehouse_stock_of_that_class()
        {
            AddBranch(Branch);
            AddSupplier();
            // A class and its sub-class, whose number extends the class number with "01".
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, item_flag, comp_rate) values ({0}, {1}, '0', 0), ({2}, {3}, '0', 0)",
                    Cls, "盘点类" + u, Cls + "01", "盘点小类" + u);
            AddItem(1, 2m);
            AddItem(2, 2m, Cls + "01");
            // Item 3's class "Y" + u has no class row and lies outside the count's scope.
            AddItem(3, 2m, "Y" + u);
            Stock(Store, 1, 9);
            Stock(Store, 2, 4);
            Stock(Store, 3, 3);

            // The class picker lists the class for the count's scope.
            var picker = new PageClient("1001", Branch).Open("ProCode/Stm/DynamicSelect.aspx?type=2");
            picker.Set("txtQuery", Cls).Click("btnQuery");
            // Querying the class number also returns its sub-class, in this order.
            Assert.Equal(new[] { Cls, Cls + "01" }, picker.Rows("gvList").Select(r => r[1]).ToArray());

            var c = new PageClient("1001", Branch).Open("ProCode/Stm/CheckNoApply.aspx", "9102");
            // The range is posted back first, before the warehouse and classes are set and saved.
            c.Set("ddlOperRange", "2").PostBack("ddlOperRange");
            // The scope lists class and sub-class together, comma-separated.
            c.Set("ddlWareHouse", Store).Set("txtClsBrandNo", Cls + "," + Cls + "01").Set("txtRemark", "月末盘点").PostBack("btnSave");
            Assert.Contains("保存成功！", c.Alerts);
            string sheetNo = c.Value("txtSheetNo");
            Assert.StartsWith("PD" + Branch, sheetNo);
            // The sub-class is covered by its class and dropped from the scope.
            Assert.Equal(Cls, Scalar<string>("select check_cls from t_im_check_init where sheet_no = {0} and oper_range = '2' and branch_no = {1}", sheetNo, Store));
            // Only items 1 and 2 are snapshotted: 9 + 4 = 13, while item 3's 3 are left out.
            Assert.Equal(13m, Scalar<decimal>("select sum(stock_qty) from t_im_check_bak where sheet_no = {0}", sheetNo));
            Assert.Equal(0, Scalar<int>("select count(1) from t_im_check_bak where sheet_no = {0} and item_no = {1}", sheetNo, Item(3)));

            // Opened again, the branch's batch that is not approved yet is shown, read only.
            var again = new PageClient("1001", Branch).Open("ProCode/Stm/CheckNoApply.aspx", "9102");
            Assert.Equal(sheetNo, again.Value("txtSheetNo"));
            // The regex grabs the whole opening button tag that mentions btnSave, so "disabled"
            // must be one of its attributes.
            Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(again.Html, "<button[^>]*btnSave[^>]*>").Value);
        }

        [Fact]
        public void Stock_distribution_export_has_a_column_per_warehouse_and_the_total()
        {
            AddBranch(Branch);
            AddBranch(Other);
            AddSupplier();
            AddItem(1, 2.5m);
            // The brand code reuses the class string, which is why Dispose deletes brand = Cls.
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, {1})", Cls, "向导品牌" + u);
            Db.Exec("update t_bd_item_info set item_brand = {0} where item_no = {1}", Cls, Item(1));
            Stock(Store, 1, 6);
            Stock(Other + "01", 1, 9);

            var c = new PageClient().Open("ProCode/Stm/RptBranchStockQuery.aspx", "9103");
            // The export returns a binary workbook, so the form is read from the page and posted
            // by hand rather than through PageClient.
            var fields = c.Set("ucItemCls$txtNO", Cls).Form();
            // __EVENTTARGET makes the server handle the post as a btnQuery click.
            fields["__EVENTTARGET"] = "btnQuery";
            fields["__EVENTARGUMENT"] = "";
            byte[] file;
            var request = new HttpRequestMessage(HttpMethod.Post, c.Url) { Content = new FormUrlEncodedContent(fields) };
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Referrer = new Uri(c.Url);
            // UseCookies = false lets the hand-set Cookie header through; with a cookie container
            // active, HttpClientHandler would ignore it.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                file = client.SendAsync(request).Result.Content.ReadAsByteArrayAsync().Result;
            }
            // HSSFWorkbook reads the binary .xls format; the report is the first sheet.
            ISheet sheet = new HSSFWorkbook(new MemoryStream(file)).GetSheetAt(0);
            Assert.Equal("门店库存分布报表", sheet.SheetName);
            var header = sheet.GetRow(0).Cells.Select(x => x.StringCellValue).ToList();
            // Looks a column up by its header text in row 1, the only data row; IndexOf gives −1
            // for a missing header.
            Func<string, string> value = name => sheet.GetRow(1).GetCell(header.IndexOf(name)).ToString();
            Assert.Equal(Item(1), value("货号"));
            Assert.Equal("2.50", value("进价"));
            Assert.Equal("向导品牌" + u, value("品牌"));
            // Each warehouse gets its own quantity column, headed "[number]name" plus a fixed
            // suffix.
            Assert.Equal("6", value("[" + Store + "]向导仓" + Branch + "库存数量"));
            Assert.Equal("9", value("[" + Other + "01]向导仓" + Other + "库存数量"));
            // The total column sums both warehouses: 6 + 9 = 15.
            Assert.Equal("15", value("合计库存数量"));
            // LastRowNum is zero-based, so 2 rows means the header plus one item.
            Assert.Equal(2, sheet.LastRowNum + 1);
        }

        [Fact]
        public void Wizards_and_stock_pages_show_their_message_when_a_required_choice_is_missing()
        {
            AddBranch(Branch);
            // The distribution wizard needs the requesting branches.
            var dcm = new PageClient().Open("ProCode/Dcm/DcmGuide.aspx", "A102");
            // No branches set, only the requisition option.
            dcm.Set("rdoCheck", "1").Click("btnNext");
            Assert.Contains("要货机构不能为空!", dcm.Alerts);

            // Manual replenishment builds a quantity column per branch, so it needs the branches.
            var po = new PageClient().Open("ProCode/Pur/PurchaseGuide.aspx", "3103");
            po.Set("rdoCheck", "手工补货").Click("btnNext");
            Assert.Contains("请先选择分店！", po.Alerts);

            // The stock distribution needs a class, a brand or an item.
            var report = new PageClient().Open("ProCode/Stm/RptBranchStockQuery.aspx", "9103");
            report.PostBack("btnQuery");
            Assert.Contains("类别、品牌、款号至少应选其中一个条件！", report.Alerts);

            // A class count refuses a class that does not exist.
            var count = new PageClient("1001", Branch).Open("ProCode/Stm/CheckNoApply.aspx", "9102");
            count.Set("ddlOperRange", "2").PostBack("ddlOperRange");
            // The class number gets an "X" appended so that no such class exists.
            count.Set("ddlWareHouse", Store).Set("txtClsBrandNo", Cls + "X").PostBack("btnSave");
            Assert.Contains("不存在对应的类别[" + Cls + "X]，请重新输入或选择！", count.Alerts);
            // The refused save writes no count set-up for the branch.
            Assert.Equal(0, Scalar<int>("select count(1) from t_im_check_init where branch_flag = {0}", Branch));
        }
    }
}
