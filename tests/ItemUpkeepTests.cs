/*
 * Tests the item-upkeep pages of the back office over HTTP, each acting on items that ItemRows
 * adds under a fresh suffix, and confirms every action both by the alert the page raises and by
 * reading the changed columns back from the database. Head-office branch 0000 is used throughout,
 * and its price row carries the per-branch sale flag that the phase-out and batch-update tests
 * check through BranchFlag. Later steps in a test build on earlier ones, such as the phase-out
 * followed by a recover, or saving targets before copying them, so the order of the calls within a
 * test matters.
 */
using System.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Over HTTP: phasing items out (ItemOut.aspx, menu 1304), the batch updates (ItemAllUpdate.aspx
    /// 1309; UpdateItemList.aspx 1311 with ItemAllUpdateOther.aspx 1310), renumbering (ItemNoUpdate.aspx 1305) and the
    /// stock-level targets (StockageInput.aspx 1501, StockageCopy.aspx 1502), over items the tests add through the item form.
    /// </summary>
    [Collection("Database")]
    public class ItemUpkeepTests
    {
        /// <summary>
        /// Reads the branch sale flag as text: the tests expect "2" after a phase-out, "0" after a
        /// recover and "1" after a batch update that sets status 1.
        /// </summary>
        private static string BranchFlag(string itemNo)
        {
            return ItemRows.Value("select sale_flag from t_pc_branch_price where branch_no = '0000' and item_no = {0}", itemNo);
        }

        /// <summary>The phase-out list of head office (branch 0000) with one item found by its number.</summary>
        private static PageClient ItemOutList(string itemNo, string state)
        {
            var page = new PageClient().Open("ProCode/Bas/ItemOut.aspx", "1304");
            // State "1" is the list's starting state, so only another state needs the radio button
            // set and posted back through its second item before querying.
            if (state != "1")
            {
                page.Set("rdoItemState", state).PostBack("rdoItemState$1");
            }
            page.Set("txtBranchList", "0000").Set("txtItemNo", itemNo).Click("btnQuery");
            return page;
        }

        [Fact]
        public void PhaseOutSetsTheBranchStateAndRecoverClearsIt()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("O");

            var page = ItemOutList(itemNo, "1");
            var row = Assert.Single(page.Rows("gvOrderList"));
            // Cells 2, 5 and 7 hold the item number, the branch and the item's state.
            Assert.Equal(new[] { itemNo, "0000", "正常" }, new[] { row[2], row[5], row[7] });
            page.Set("chkSelect", "on").PostBack("btnOut");
            Assert.Contains("商品淘汰成功！", page.Alerts);
            Assert.Equal("2", BranchFlag(itemNo));
            // After the phase-out the item is expected to be gone from the list of state "1"
            // items.
            Assert.Empty(page.Rows("gvOrderList").Where(x => x.Length > 2 && x[2] == itemNo));

            page = ItemOutList(itemNo, "0");
            row = Assert.Single(page.Rows("gvOrderList"));
            Assert.Equal("淘汰", row[7]);
            page.Set("chkSelect", "on").PostBack("btnRecover");
            Assert.Contains("商品恢复成功！", page.Alerts);
            Assert.Equal("0", BranchFlag(itemNo));
        }

        [Fact]
        public void PhaseOutLeavesAnItemWithStockAsItIs()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("K");
            // Stock of 5 at branch 0000 is what makes the phase-out refuse this item.
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty, cost_price) values ('0000', {0}, 5, 10)", itemNo);

            var page = ItemOutList(itemNo, "1");
            page.Set("chkSelect", "on").PostBack("btnOut");
            Assert.Contains("你选择了库存量不为0的商品，或没有选择任何需要淘汰的商品！", page.Alerts);
            Assert.NotEqual("2", BranchFlag(itemNo));
        }

        [Fact]
        public void BatchUpdateChangesEveryItemOfTheChosenClass()
        {
            var r = new ItemRows();
            string first = r.AddItem("A"), second = r.AddItem("B");

            var page = new PageClient().Open("ProCode/Bas/ItemAllUpdate.aspx", "1309");
            // Each radio button turns on one field to change: status flag 1, purchase tax 13, and
            // a return rate of 0.05 with type 0.
            page.Set("txtItemCls$txtNO", r.Cls).Set("txtBranchNO$txtNO", "0000")
                .Set("rd1", "on").Set("ddlItemStatusFlag", "1")
                .Set("rd12", "on").Set("txtPurchaseTax", "13")
                .Set("rdRateType", "on").Set("ddlListDpfmType", "0").Set("txtRate", "0.05")
                .Click("btnSave");
            Assert.Contains("批量修改完成!", page.Alerts);
            foreach (string itemNo in new[] { first, second })
            {
                // The expected text joins purchase tax, return rate and type, e.g. "13.00 0.05 0",
                // so one query checks all three changes.
                Assert.Equal("13.00 0.05 0", ItemRows.Value("select cast(purchase_tax as varchar) || ' ' || cast(return_rate as varchar) || ' ' || dpfm_type " +
                    "from t_bd_item_info where item_no = {0}", itemNo));
                Assert.Equal("1", BranchFlag(itemNo));
            }
        }

        [Fact]
        public void ItemsChosenOnTheListGetTheNewBrandAndPrice()
        {
            var r = new ItemRows();
            string first = r.AddItem("A"), second = r.AddItem("B");
            string brand = "N" + r.U;
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent) values ({0}, {1}, '')", brand, "New brand " + r.U);

            var list = new PageClient().Open("ProCode/Bas/UpdateItemList.aspx", "1311");
            list.Set("txtItemNo", "Shirt " + r.U).Click("btnQuery");
            // Both added items match the name search; they are sorted because the grid's order is
            // not asserted.
            Assert.Equal(new[] { first, second }, list.Rows("gvOrderList").Select(x => x[2]).OrderBy(x => x).ToArray());

            // The list's batch-update button opens the second page with the checked items in its address; the page's
            // script puts them into hidItem_No.
            var page = new PageClient().Open("ProCode/Bas/ItemAllUpdateOther.aspx?items=" + first + "," + second, "1310");
            // hidItem_No is set by hand here because the page's script that fills it does not run
            // in this client.
            page.Set("hidItem_No", first + "," + second).Set("txtBranchNO$txtNO", "0000")
                .Set("rd0", "on").Set("txtNewBrand$txtNO", brand)
                .Set("rdChangePrice", "on").Set("ddlPrice", "vip_price").Set("ddlPriceMulVal", "sale_price").Set("txtDiscount", "0.8").Set("ddlPricePoint", "2")
                .Click("btnSave");
            Assert.Contains("批量修改完成!", page.Alerts);
            foreach (string itemNo in new[] { first, second })
            {
                // The VIP price is 0.8 of the sale price with two decimals, so 20.00 comes from a
                // sale price of 25.
                Assert.Equal(brand + " 20.00", ItemRows.Value("select item_brand || ' ' || cast(vip_price as varchar) from t_bd_item_info where item_no = {0}", itemNo));
                Assert.Equal("20.00", ItemRows.Value("select cast(vip_price as varchar) from t_pc_branch_price where branch_no = '0000' and item_no = {0}", itemNo));
            }
        }

        [Fact]
        public void RenumberingMovesTheItemsRowsAndLogsTheChange()
        {
            var r = new ItemRows();
            string oldNo = r.AddItem("R"), newNo = "M" + r.U;
            // A combination row whose parent is the old number shows that renumbering also moves
            // references in other tables.
            Db.Exec("insert into t_bd_item_combsplit (comb_item_no, item_no, item_qty) values ({0}, {1}, 2)", oldNo, "P" + r.U);

            var page = new PageClient().Open("ProCode/Bas/ItemNoUpdate.aspx", "1305");
            page.Set("txtItemNo", oldNo).Set("txtItemNew", newNo).Set("txtMemo", "renumbered").Click("btnModify");
            Assert.Contains(page.Alerts, a => a.StartsWith("款号[" + oldNo + "] 更新为[" + newNo + "]成功！"));
            Assert.Equal("0", ItemRows.Value("select cast(count(1) as varchar) from t_bd_item_info where item_no = {0}", oldNo));
            Assert.Equal("Shirt " + r.U + "R", ItemRows.Value("select item_name from t_bd_item_info where item_no = {0}", newNo));
            Assert.Equal("25.00", ItemRows.Value("select cast(sale_price as varchar) from t_pc_branch_price where branch_no = '0000' and item_no = {0}", newNo));
            // The barcode row keyed by the old number keeps its barcode but is expected to point
            // at the new item number.
            Assert.Equal(newNo, ItemRows.Value("select item_no from t_bd_item_barcode where item_barcode = {0}", oldNo));
            Assert.Equal(newNo, ItemRows.Value("select comb_item_no from t_bd_item_combsplit where item_no = {0}", "P" + r.U));
            // The update log row is expected to hold the new number, type 1, flag 2 and the memo
            // typed above.
            Assert.Equal(newNo + " 1 2 renumbered", ItemRows.Value("select new_itemno || ' ' || type || ' ' || flag || ' ' || memo from t_bd_item_update_flow " +
                "where old_itemno = {0}", oldNo));
        }

        [Fact]
        public void RenumberingASupplierMovesItsItemsMainSupplier()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("S"), newNo = "N" + r.U;

            var page = new PageClient().Open("ProCode/Bas/ItemNoUpdate.aspx", "1305");
            // Choosing "2" switches the page from renumbering items to renumbering a supplier or
            // customer.
            page.Set("rblUpdType", "2").PostBack("rblUpdType$1");
            page.Set("txtSupcustNo$txtNO", r.Supplier).Set("txtItemNew", newNo).Click("btnModify");
            Assert.Contains(page.Alerts, a => a.StartsWith("供应商/客户/客户编码[" + r.Supplier + "] 更新为[" + newNo + "]成功！"));
            // Both the item's main supplier and its supplier-item row are expected to carry the
            // new number.
            Assert.Equal(newNo, ItemRows.Value("select main_supcust from t_bd_item_info where item_no = {0}", itemNo));
            Assert.Equal(newNo, ItemRows.Value("select supcust_no from t_bd_supcust_item where item_no = {0}", itemNo));
        }

        [Fact]
        public void RenumberingToANumberInUseIsRefused()
        {
            var r = new ItemRows();
            string first = r.AddItem("A"), second = r.AddItem("B");

            var page = new PageClient().Open("ProCode/Bas/ItemNoUpdate.aspx", "1305");
            page.Set("txtItemNo", first).Set("txtItemNew", second).Click("btnModify");
            Assert.Contains("新款号[" + second + "] 已存在，请重新修改！", page.Alerts);
            // The refused renumbering must leave exactly one row under the first number.
            Assert.Equal("1", ItemRows.Value("select cast(count(1) as varchar) from t_bd_item_info where item_no = {0}", first));
        }

        [Fact]
        public void TargetsOfALocationAreSavedPrintedAndCopied()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("T"), from = "P" + r.U, to = "Q" + r.U;
            Db.Exec("insert into t_bd_item_place (place_no, place_name, branch_no) values ({0}, {1}, '0000'), ({2}, {3}, '0000')",
                from, "Shelf " + r.U, to, "Rack " + r.U);

            var page = new PageClient().Open("ProCode/Bas/StockageInput.aspx", "1501");
            // The argument reads CellEdit$row$column$value; column 1 takes the item number, which
            // fills in the name shown in cell 4.
            page.Set("txtBranchNo$txtNO", "0000").Set("txtItemPlace$txtNO", from).PostBack("gvStandard", "CellEdit$0$1$" + itemNo);
            Assert.Equal("Shirt " + r.U + "T", page.Rows("gvStandard")[0][4]);
            // Column 3 is the upper limit and column 2 the lower, so 10 and 2 are read back as
            // "2.00 10.00".
            page.PostBack("gvStandard", "CellEdit$0$3$10").PostBack("gvStandard", "CellEdit$0$2$2").PostBack("btnSave");
            Assert.Contains("保存成功！", page.Alerts);
            string target = "select cast(min_qty as varchar) || ' ' || cast(max_qty as varchar) from t_bd_place_item_info where place_no = {0} and item_no = {1}";
            Assert.Equal("2.00 10.00", ItemRows.Value(target, from, itemNo));

            page.PostBack("btnPrint");
            // The printed report is read from the report page, which must hold a row with the item
            // number and name.
            page.Open("RdlcDoc/ReportShow.aspx?ReportName=StockageInput&menuId=1501", null, page.Url);
            Assert.Contains(page.Rows("gvReport"), x => x.Contains(itemNo) && x.Contains("Shirt " + r.U + "T"));

            var copy = new PageClient().Open("ProCode/Bas/StockageCopy.aspx", "1502");
            // Copying from one location to another should give the target location the same 2 and
            // 10.
            copy.Set("txtBaseItemPlace$txtNO", from).Set("txtTargetItemPlace$txtNO", to).Click("btnSave");
            Assert.Contains("复制成功！", copy.Alerts);
            Assert.Equal("2.00 10.00", ItemRows.Value(target, to, itemNo));

            // A sheet of barcodes with upper and lower limits is imported before a location is chosen;
            // the import button posts back by script.
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var line = book.CreateSheet().CreateRow(0);
            line.CreateCell(0).SetCellValue(itemNo);
            // The cells read item number, upper limit 12 and lower limit 4.
            line.CreateCell(1).SetCellValue(12);
            line.CreateCell(2).SetCellValue(4);
            var file = new System.IO.MemoryStream();
            book.Write(file);
            var import = new PageClient().Open("ProCode/Bas/StockageInput.aspx", "1501");
            import.Set("__EVENTTARGET", "btnImport").Set("hideFileName", "targets.xls").Upload("fileUploadItemNo", "targets.xls", file.ToArray(), "__EVENTARGUMENT");
            // The page reports the import, and the grid row must show the item with both limits.
            Assert.Contains("导入完成,无效,淘汰或停购的商品号会自动舍弃", import.Alerts);
            Assert.Contains(import.Rows("gvStandard"), x => x.Contains(itemNo) && x.Contains("12") && x.Contains("4"));
        }

        [Fact]
        public void ComputedTargetsStayThroughACellEditAndAreSavedAsShown()
        {
            var r = new ItemRows();
            string first = r.AddItem("C"), second = r.AddItem("D"), place = "R" + r.U;
            Db.Exec("insert into t_bd_item_place (place_no, place_name, branch_no) values ({0}, {1}, '0000')", place, "Bin " + r.U);

            var page = new PageClient().Open("ProCode/Bas/StockageInput.aspx", "1501");
            // After btnLeft the second item is entered into row 1 while the first stays in row 0.
            page.Set("txtBranchNo$txtNO", "0000").Set("txtItemPlace$txtNO", place).PostBack("gvStandard", "CellEdit$0$1$" + first)
                .PostBack("btnLeft").PostBack("gvStandard", "CellEdit$1$1$" + second);
            // 计算 gave both upper limits 30, then 35 is typed into the first: the second still shows 30
            page.Set("hidDetailData", "[{\"rowIndex\":0,\"colName\":\"max_qty\",\"value\":\"30\"},{\"rowIndex\":1,\"colName\":\"max_qty\",\"value\":\"30\"}]")
                .PostBack("gvStandard", "CellEdit$0$3$35");
            // The edit of row 0 to 35 must not overwrite row 1's 30, which was sent only in
            // hidDetailData.
            Assert.Equal(new[] { "35", "30" }, page.Rows("gvStandard").Select(x => x[3]).ToArray());
            page.PostBack("btnSave");
            Assert.Contains("保存成功！", page.Alerts);
            string target = "select cast(max_qty as varchar) from t_bd_place_item_info where place_no = {0} and item_no = {1}";
            // Each limit is stored as shown in the grid: 35 for the first item and 30 for the
            // second.
            Assert.Equal("35.00", ItemRows.Value(target, place, first));
            Assert.Equal("30.00", ItemRows.Value(target, place, second));
        }

        [Fact]
        public void ThePriceFormulaPageOpens()
        {
            var page = new PageClient().Open("ProCode/Bas/AdjustPriceFormula.aspx", "1106");
            Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
            // Line breaks and tabs are removed so the title matches even when the markup splits it
            // across lines.
            Assert.Contains("<title>调价公式</title>", page.Html.Replace("\r", "").Replace("\n", "").Replace("\t", ""));
        }
    }
}
