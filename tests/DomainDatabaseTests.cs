/*
 * Database-backed xUnit tests for the domain services and sheet validators. Each test that needs
 * data inserts its own rows, calls one service or validator, and compares the result with values
 * traced from those rows. The rows are then deleted in a finally block or in a fixture's Dispose,
 * so a failed assertion still leaves nothing behind. Every class is in the "Database" collection,
 * so xUnit runs them one after another rather than in parallel. The price tests share one seeded
 * data set through PriceRows, which is built once for the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Common.Implement;
using EVMETOR.ESHOP5.Domain.DCM.Implement;
using EVMETOR.ESHOP5.Domain.Fim.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Stm.Implement;
using EVMETOR.ESHOP5.Domain.Wsm.Implement;
using EVMETOR.ESHOP5.Entity;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    [Collection("Database")]
    public class SheetNoServiceTests
    {
        [Fact]
        public void Numbers_run_on_per_type_and_branch_and_skip_numbers_already_in_the_master_table()
        {
            string branch = "N" + Db.Unique(4);
            // The expected numbers are this prefix (sheet type, branch, today's date as yyMMdd)
            // followed by a four-digit counter, and the counter for this branch is expected to
            // start at 0001.
            string prefix = "PI" + branch + DateTime.Now.ToString("yyMMdd");
            try
            {
                var service = new SheetNoService();
                // Each call takes the next number: 0001 then 0002 for PI, while PO keeps a counter
                // of its own and starts again at 0001.
                Assert.Equal(prefix + "0001", service.GetSheetNo("PI", branch));
                Assert.Equal(prefix + "0002", service.GetSheetNo("PI", branch));
                Assert.Equal("PO" + branch + DateTime.Now.ToString("yyMMdd") + "0001", service.GetSheetNo("PO", branch));

                // While the counter stands at 0002, numbers 0003 and 0005 are already taken in the
                // master table. The expected 0006, not 0004, shows that numbering resumes after
                // the highest number present rather than filling the gap. Fresh instances make the
                // expected sequence rest on what is stored, not on the first instance.
                Db.Exec("insert into t_pm_sheet_master (sheet_no, trans_no) values ({0}, 'PI'), ({1}, 'PI')", prefix + "0003", prefix + "0005");
                Assert.Equal(prefix + "0006", new SheetNoService().GetSheetNo("PI", branch));
                Assert.Equal(prefix + "0007", new SheetNoService().GetSheetNo("PI", branch));
            }
            finally
            {
                // The like pattern removes every PI number of this branch and day, the two
                // inserted rows included; the counter rows of the branch are removed as well.
                Db.Exec("delete from t_pm_sheet_master where sheet_no like {0}", prefix + "%");
                Db.Exec("delete from t_sys_sheetno_flow where branch_no = {0}", branch);
            }
        }
    }

    [Collection("Database")]
    public class OperGrantServiceTests
    {
        [Fact]
        public void Operator_rights_are_the_union_of_the_grants_of_the_operators_roles()
        {
            // The module row's id is a prefix of both menu ids, and the test expects it back as
            // moduleId and moduleName of the menu.
            string u = Db.Unique(3), oper = "9" + Db.Unique(5), module = "%" + u, menu1 = "%" + u + "1", menu2 = "%" + u + "2";
            Db.Exec("insert into t_sys_menu (menu_id, menu_name, menu_type, menu_code) values ({0}, '模块', 'MODU', null), " +
                    "({1}, '订单', 'SHEE', '/Pur/PO.aspx'), ({2}, '报表', 'REPT', '/Rpt/R.aspx')", module, menu1, menu2);
            Db.Exec("insert into t_sys_oper_roles (oper_id, role_id) values ({0}, {1}), ({0}, {2})", oper, "R1" + u, "R2" + u);
            // Each grant row gets a flow_id one above the current maximum (1 on an empty table);
            // the three inserts run one at a time, so each sees the row before it and the ids
            // differ.
            Db.Exec("insert into t_sys_role_grant (flow_id, role_id, menu_id, grant0, grant1, grant3) " +
                    "select coalesce(max(flow_id), 0) + 1, {0}, {1}, '1', '1', '0' from t_sys_role_grant", "R1" + u, menu1);
            Db.Exec("insert into t_sys_role_grant (flow_id, role_id, menu_id, grant0, grant1, grant3) " +
                    "select coalesce(max(flow_id), 0) + 1, {0}, {1}, '0', '0', '1' from t_sys_role_grant", "R2" + u, menu1);
            Db.Exec("insert into t_sys_role_grant (flow_id, role_id, menu_id, grant0, grant5) " +
                    "select coalesce(max(flow_id), 0) + 1, {0}, {1}, '0', '1' from t_sys_role_grant", "R2" + u, menu2);
            try
            {
                var service = new OperGrantService();
                // On menu1, R1 gives grant0 and grant1 and R2 gives grant3, and the expected
                // openGrant, editGrant and approveGrant are all true, so a '1' from either role
                // counts. Menu2 has only grant5, with grant0 '0', and is expected to be left out;
                // Assert.Single fails unless exactly one row comes back.
                var right = Assert.Single(service.GetOperationRights(new List<string> { menu1, menu2 }, oper, "0"));
                Assert.Equal(new object[] { menu1, "订单", module, "模块", "/Pur/PO.aspx", true, true, false, true, false },
                    new object[] { right.menuId, right.menuName, right.moduleId, right.moduleName, right.menuUrl,
                                   right.openGrant, right.editGrant, right.deleteGrant, right.approveGrant, right.printGrant });
                // Operator 1001 has no role rows here, yet is expected to get both requested
                // menus, in request order, with every checked grant true.
                var super = service.GetOperationRights(new List<string> { menu1, menu2 }, "1001", "0");
                Assert.Equal(new[] { menu1, menu2 }, super.Select(r => r.menuId).ToArray());
                Assert.All(super, r => Assert.True(r.openGrant && r.deleteGrant && r.changePriceGrant));
            }
            finally
            {
                Db.Exec("delete from t_sys_role_grant where role_id in ({0}, {1})", "R1" + u, "R2" + u);
                Db.Exec("delete from t_sys_oper_roles where oper_id = {0}", oper);
                Db.Exec("delete from t_sys_menu where menu_id in ({0}, {1}, {2})", module, menu1, menu2);
            }
        }
    }

    /// <summary>
    /// Items A (branch prices, stock in two warehouses, a customer price, named extension codes), B (a supplier
    /// price) and C (item prices only) for branch BR with warehouses BR01 and BR02.
    /// </summary>
    public class PriceRows : IDisposable
    {
        public readonly string U = Db.Unique(6);
        public string A => "A" + U;
        public string B => "B" + U;
        public string C => "C" + U;
        /// <summary>
        /// The branch code is Q plus three characters; the warehouses are this code with 01 and 02
        /// appended, and the price tests expect them to resolve to this branch.
        /// </summary>
        public string Br => "Q" + U.Substring(0, 3);
        public string Sup => "S" + U;
        public string Cust => "K" + U;
        public string Cust2 => "L" + U;

        public PriceRows()
        {
            // Item A carries every price column (price 10, base 12, sale 15, vip 14, scheme 11,
            // base_price2 13) and, in pro_code1, the code of the S1 base code inserted below; B
            // and C leave the secondary prices null so the tests can see the fallbacks.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, sale_price, vip_price, scheme_price, base_price2, pro_code1, pro_code2) " +
                    "values ({0}, 'A', 10, 12, 15, 14, 11, 13, {3}, 'raw'), ({1}, 'B', 20, 22, 25, null, null, null, null, null), " +
                    "({2}, 'C', 30, 33, 35, null, null, null, null, null)", A, B, C, "c" + U);
            Db.Exec("insert into t_pc_branch_price (branch_no, item_no, price, base_price, scheme_price, cost_price) values ({0}, {1}, 9, 11.5, 10.5, 8.5)", Br, A);
            Db.Exec("insert into t_bd_supcust_item (item_no, supcust_no, supcust_flag, appointed_price, last_price) " +
                    "values ({0}, {1}, 'S', 18, null), ({2}, {3}, 'C', 14.2, 13.5)", B, Sup, A, Cust);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, acc_level, discount) values ({0}, 'C', '6', 1), ({1}, 'C', 'B', 1)", Cust, Cust2);
            // Stock of A is 10 at cost 9.2 in warehouse 01 and 30 at cost 9.6 in warehouse 02, the
            // inputs of the weighted average in the cost test.
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty, cost_price) values ({0}, {2}, 10, 9.2), ({1}, {2}, 30, 9.6)", Br + "01", Br + "02", A);
            Db.Exec("insert into t_bd_base_code (type_no, code_id, code_name) values ('S1', {0}, '红色')", "c" + U);
        }

        /// <summary>
        /// Runs once after all tests of the class, since xUnit shares one fixture instance across
        /// them.
        /// </summary>
        public void Dispose()
        {
            Db.Exec("delete from t_bd_item_info where item_no in ({0}, {1}, {2})", A, B, C);
            Db.Exec("delete from t_pc_branch_price where item_no = {0}", A);
            Db.Exec("delete from t_bd_supcust_item where supcust_no in ({0}, {1})", Sup, Cust);
            Db.Exec("delete from t_bd_supcust_info where supcust_no in ({0}, {1})", Cust, Cust2);
            Db.Exec("delete from t_im_branch_stock where item_no = {0}", A);
            Db.Exec("delete from t_bd_base_code where type_no = 'S1' and code_id = {0}", "c" + U);
        }
    }

    [Collection("Database")]
    public class PriceServiceTests : IClassFixture<PriceRows>
    {
        private readonly PriceRows r;
        private readonly PriceService service = new PriceService();

        public PriceServiceTests(PriceRows rows)
        {
            r = rows;
        }

        private static Dictionary<string, decimal?> ByItem<T>(IEnumerable<T> rows, Func<T, string> item, Func<T, decimal?> price)
        {
            // Keys are trimmed so item numbers returned with trailing padding still match;
            // ToDictionary throws on a repeated item, so a service that returned an item twice
            // fails the test.
            return rows.ToDictionary(x => item(x).Trim(), price);
        }

        private List<string> Items(params string[] items)
        {
            return items.ToList();
        }

        [Fact]
        public void Valid_price_is_the_supplier_price_else_the_branch_purchase_price_else_the_item_price()
        {
            // Warehouse 01 resolves to branch Br, whose purchase price 9 for A wins over A's item
            // price 10. B has no branch price and takes the supplier's agreed 18, and C has
            // neither and falls back to its item price 30. The unknown item yields no row, hence
            // the count of 3.
            var p = ByItem(service.GetValidPriceList(Items(r.A, r.B, r.C, "missing"), r.Sup, r.Br + "01"), x => x.item_no, x => x.price);
            Assert.Equal(3, p.Count);
            Assert.Equal(9m, p[r.A]);
            Assert.Equal(18m, p[r.B]);
            Assert.Equal(30m, p[r.C]);
        }

        [Fact]
        public void Supplier_warehouse_price_is_null_without_a_supplier_or_branch_price()
        {
            // Same inputs as the valid price, but C, with neither a supplier nor a branch price,
            // is expected as null instead of its item price 30.
            var p = ByItem(service.GetPFPriceList(Items(r.A, r.B, r.C), r.Sup, r.Br + "01"), x => x.item_no, x => x.price);
            Assert.Equal(9m, p[r.A]);
            Assert.Equal(18m, p[r.B]);
            Assert.Null(p[r.C]);
        }

        [Fact]
        public void Base_price_follows_the_customers_pricing_strategy()
        {
            // The first customer (acc_level 6) has an agreed price for A: 14.2 is expected, not
            // the last price 13.5. B has no agreed price and gets its item base price 22.
            var agreed = ByItem(service.GetBasePriceList(Items(r.A, r.B), r.Cust, r.Br), x => x.item_no, x => x.price);
            Assert.Equal(14.2m, agreed[r.A]);
            Assert.Equal(22m, agreed[r.B]);
            // The second customer has level B: A gets base_price2 13, and B, whose base_price2 is
            // null, gets 0.
            var level2 = ByItem(service.GetBasePriceList(Items(r.A, r.B), r.Cust2, r.Br), x => x.item_no, x => x.price);
            Assert.Equal(13m, level2[r.A]);
            Assert.Equal(0m, level2[r.B]);
            // Without a customer, A takes the branch base price 11.5 over its item base price 12,
            // and B takes its item base price 22.
            var branch = ByItem(service.GetBasePriceList(Items(r.A, r.B), "", r.Br), x => x.item_no, x => x.price);
            Assert.Equal(11.5m, branch[r.A]);
            Assert.Equal(22m, branch[r.B]);
        }

        [Fact]
        public void Price_by_level_reads_the_branch_price_before_the_item_price()
        {
            // Level 2 gives the sale price; A's branch row has no sale price column, so both
            // values come from the items (15 and 25).
            var retail = ByItem(service.GetItemPriceBase(Items(r.A, r.B), r.Br, "2"), x => x.item_no, x => x.price);
            Assert.Equal(15m, retail[r.A]);
            Assert.Equal(25m, retail[r.B]);
            // Another level, X here, gives the scheme price: A takes the branch's 10.5 over its
            // own 11, and B, with no scheme price, gets 0.
            var delivery = ByItem(service.GetItemPriceBase(Items(r.A, r.B), r.Br, "X"), x => x.item_no, x => x.price);
            Assert.Equal(10.5m, delivery[r.A]);
            Assert.Equal(0m, delivery[r.B]);
        }

        [Fact]
        public void Scheme_price_is_the_receiving_branchs_delivery_price()
        {
            // With Br as the first branch argument, A gets Br's scheme price 10.5 and B gets 0.
            // With 0000 first and Br second, A is expected at its item scheme price 11, so only
            // the first argument selects the branch price.
            var p = ByItem(service.GetSchemePriceList(Items(r.A, r.B, r.C), r.Br, "0000", "0000"), x => x.item_no, x => x.price);
            Assert.Equal(10.5m, p[r.A]);
            Assert.Equal(0m, p[r.B]);
            var elsewhere = ByItem(service.GetSchemePriceList(Items(r.A), "0000", r.Br, "0000"), x => x.item_no, x => x.price);
            Assert.Equal(11m, elsewhere[r.A]);
        }

        [Fact]
        public void Average_cost_is_the_warehouses_own_or_weighted_over_the_branch()
        {
            // GetAvgCost reads warehouse 01 alone, giving A its cost 9.2; B has no stock row and
            // falls back to its item price 20.
            var one = ByItem(service.GetAvgCost(Items(r.A, r.B), r.Br + "01"), x => x.item_no, x => x.price);
            Assert.Equal(9.2m, one[r.A]);
            Assert.Equal(20m, one[r.B]);
            // GetAvgCost2 weighs every warehouse of the branch: (10 × 9.2 + 30 × 9.6) / 40 = 380 /
            // 40 = 9.5 for A, and B is again 20.
            var all = ByItem(service.GetAvgCost2(Items(r.A, r.B), r.Br + "01"), x => x.item_no, x => x.price);
            Assert.Equal(9.5m, all[r.A]);
            Assert.Equal(20m, all[r.B]);
        }

        [Fact]
        public void Extension_codes_come_back_by_name()
        {
            // pro_code1 holds a code found among the S1 base codes and comes back as its name,
            // pro_code2 is returned as stored, and pro_code3, never set, stays null.
            var row = Assert.Single(service.GetProcodeName(Items(r.A)));
            Assert.Equal("红色", row.pro_code1);
            Assert.Equal("raw", row.pro_code2);
            Assert.Null(row.pro_code3);
        }
    }

    /// <summary>One validator per family of part 002, each rejecting a sheet on a rule that reads the database.</summary>
    [Collection("Database")]
    public class ValidatorDatabaseRuleTests
    {
        [Fact]
        public void DCM_delivery_out_cannot_be_stopped_after_the_seeded_number_of_days()
        {
            string sheetNo = "DO" + Db.Unique(10);
            // The sheet is approved (approve_flag 1) with a work_date ten days back, beyond the
            // seven days that the expected message names.
            Db.Exec("insert into t_im_sheet_master (sheet_no, trans_no, approve_flag, order_status, work_date) values ({0}, 'DO', '1', '0', {1})",
                sheetNo, DateTime.Now.AddDays(-10));
            try
            {
                string err = null;
                Assert.False(new DOValidator().ValidateBeforeStop(new t_im_sheet_master { sheet_no = sheetNo }, new List<t_im_sheet_detail>(), ref err));
                Assert.Equal("单据已经审核超过7天，无法终止！", err);
            }
            finally
            {
                Db.Exec("delete from t_im_sheet_master where sheet_no = {0}", sheetNo);
            }
        }

        [Fact]
        public void Fim_rebate_sheet_refuses_a_supplier_with_frozen_payments()
        {
            string sup = "S" + Db.Unique(7);
            // The supplier row sets pay_flag to '1', and the expected message names the supplier
            // as having frozen payments.
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sale_way, pay_flag, discount) values ({0}, 'S', 'A', '1', 1)", sup);
            try
            {
                string err = null;
                var master = new t_kb_sheet_master { supcust_no = sup, branch_no = "0000" };
                Assert.False(new KBValidator().ValidateBeforeNewSave(master, new List<t_kb_sheet_detail>(), ref err, null));
                Assert.Equal(string.Format("供应商[{0}]已被冻结账款，禁止发生任何业务！", sup), err);
            }
            finally
            {
                Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", sup);
            }
        }

        [Fact]
        public void Pur_receipt_refuses_a_frozen_supplier_and_a_closed_warehouse()
        {
            string sup = "S" + Db.Unique(7), stock = "W" + Db.Unique(5);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sale_way, order_flag, discount) values ({0}, 'S', 'A', '1', 1)", sup);
            // IsClose is quoted because PostgreSQL folds unquoted names to lower case; this row is
            // a warehouse (trade_type 5) with IsClose '1'.
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type, \"IsClose\") values ({0}, '仓库', '5', '1')", stock);
            try
            {
                string err = null;
                var master = new t_pm_sheet_master { sheet_no = "PI" + Db.Unique(10), trans_no = "PI", supcust_no = sup, branch_no = stock, order_man = "" };
                Assert.False(new PIValidator().ValidateBeforeNewSave(master, new List<t_pm_sheet_detail>(), ref err, null));
                // Both failures are expected in one error text, supplier first, separated by line
                // breaks. Splitting on CR and LF with empty entries removed keeps the comparison
                // independent of which break is used.
                Assert.Equal(new[] { string.Format("供应商[{0}]已被冻结业务，禁止发生任何业务！", sup), string.Format("仓库【{0}】已关闭，禁止发生业务!", stock) },
                    err.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            finally
            {
                Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", sup);
                Db.Exec("delete from t_bd_branch_info where branch_no = {0}", stock);
            }
        }

        [Fact]
        public void Numbers_a_sheet_leaves_null_are_reported_as_empty()
        {
            string err = null;
            Assert.False(new PIValidator().ValidateBeforeNewSave(new t_pm_sheet_master(), new List<t_pm_sheet_detail>(), ref err, null));
            Assert.Equal(new[] { "供应商编号为空!", "仓库编号为空!" }, err.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // err is passed in again still holding the PI messages; only the transfer-out message
            // is expected, so the earlier text must not carry over.
            Assert.False(new DOValidatorForPos().ValidateBeforeNewSave(new t_im_sheet_master(), new List<t_im_sheet_detail>(), ref err, null));
            Assert.Equal("调出仓库编号为空!", err.Trim());
        }

        [Fact]
        public void Dcm_pos_transfer_in_refuses_a_warehouse_that_is_no_shop()
        {
            string shop = "Z" + Db.Unique(3);
            // A shop row (trade_type 3) under header 0000; the receiving warehouse 000001 is
            // expected to be refused, as the message says no branch is found for it.
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_header, trade_type, \"IsClose\") values ({0}, '门店', '0000', '3', '0')", shop);
            try
            {
                string err = null;
                Assert.False(new DIValidatorForPos().ValidateMaster(new t_im_sheet_master { branch_no = shop, d_branch_no = "000001", order_man = "" }, ref err));
                Assert.Equal("调入仓库【000001】所在分店不存在!", err.Trim());
            }
            finally
            {
                Db.Exec("delete from t_bd_branch_info where branch_no = {0}", shop);
            }
        }

        [Fact]
        public void Stm_stock_check_refuses_a_closed_warehouse()
        {
            string stock = "W" + Db.Unique(5);
            Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type, \"IsClose\") values ({0}, '仓库', '5', '1')", stock);
            try
            {
                string err = null;
                var master = new t_im_check_master { sheet_no = "CR" + Db.Unique(10), branch_no = stock };
                Assert.False(new CRValidator().ValidateBeforeNewSave(master, new List<t_im_check_detail>(), ref err, null));
                Assert.Equal(string.Format("盘点仓库【{0}】已关闭，禁止发生业务!", stock), err.Trim());
            }
            finally
            {
                Db.Exec("delete from t_bd_branch_info where branch_no = {0}", stock);
            }
        }

        [Fact]
        public void Wsm_sale_cannot_be_approved_for_a_customer_with_frozen_business()
        {
            string cust = "K" + Db.Unique(7);
            // order_flag '1' on the customer is expected to make approval fail with the
            // frozen-business message; the sheet carries no detail rows.
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, order_flag, discount) values ({0}, 'C', '1', 1)", cust);
            try
            {
                string err = null;
                var master = new t_wm_sheet_master { sheet_no = "SS" + Db.Unique(10), supcust_no = cust, branch_no = "000001" };
                Assert.False(new SOValidator().ValidateBeforeApprove(master, new List<t_wm_sheet_detail>(), ref err, null));
                Assert.Equal(string.Format("客户[{0}]已冻结业务！", cust), err);
            }
            finally
            {
                Db.Exec("delete from t_bd_supcust_info where supcust_no = {0}", cust);
            }
        }

        [Fact]
        public void Bas_price_sheet_refuses_a_combined_item()
        {
            string item = "M" + Db.Unique(7);
            // combine_sta '1' on the item is expected to make ValidateForCombineSta refuse a sheet
            // whose single detail row names it.
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, combine_sta) values ({0}, '组合', 1, 1, '1')", item);
            try
            {
                string err = null;
                var details = new List<t_pc_price_flow_detail> { new t_pc_price_flow_detail { item_no = item } };
                Assert.False(new PXValidator().ValidateForCombineSta(new t_pc_price_flow_master(), details, ref err));
                Assert.Equal(string.Format("商品【{0}】是组合商品，不能直接发生业务，只能针对组合商品的成分商品进行操作！", item), err);
            }
            finally
            {
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
            }
        }
    }
}
