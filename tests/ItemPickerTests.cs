/*
 * Builds a small catalogue of linked rows with one shared random suffix, then drives the
 * item-picker, barcode and colour/size pages over HTTP and checks the grids, the client scripts
 * and the saved quantities they produce. Each test builds a fresh PickerRows, so all its codes
 * carry a new suffix and its queries can filter on "I" plus that suffix to see only its own two
 * items. The helpers pull data from the returned HTML: TreeNode finds a tree node's post-back
 * argument, RowScript finds a grid row's click script, and ItemNos reads the item numbers of the
 * item grid.
 */
using System.Linq;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Rows the item pickers search: a class with a sub-class, a brand with a sub-brand, a supplier; item A (sub-class,
    /// sub-brand, main supplier) with four barcodes (two colours x two sizes) and stock at branch 0000; item B in another
    /// class, sold by the supplier through its supplier items.
    /// </summary>
    internal class PickerRows
    {
        /// <summary>
        /// Suffix shared by every code below; prefixing it with a letter per role keeps the codes
        /// of one instance apart and apart from other instances.
        /// </summary>
        public readonly string U = Db.Unique(6);

        /// <summary>
        /// SubCls names Cls as its parent, so ItemA, filed under SubCls, is expected under the Cls
        /// node as well.
        /// </summary>
        public string Cls { get { return "T" + U; } }
        public string SubCls { get { return "T" + U + "01"; } }
        public string OtherCls { get { return "V" + U; } }
        public string Brand { get { return "B" + U; } }
        public string SubBrand { get { return "C" + U; } }
        public string Supplier { get { return "S" + U; } }
        public string ItemA { get { return "I" + U + "A"; } }
        public string ItemB { get { return "I" + U + "B"; } }
        public string Red { get { return "R" + U; } }
        public string Green { get { return "G" + U; } }
        public string Small { get { return "S" + U; } }
        public string Medium { get { return "M" + U; } }

        /// <summary>
        /// Joins the item number with the first letters of the colour and size codes, e.g. Red
        /// ("R…") and Small ("S…") give ItemA + "-RS"; that is why each colour and size code opens
        /// with a different letter.
        /// </summary>
        public string Barcode(string color, string size)
        {
            return ItemA + "-" + color.Substring(0, 1) + size.Substring(0, 1);
        }

        public PickerRows()
        {
            // Each pair is a class code and its parent code, where an empty parent makes a
            // top-level class.
            foreach (var cls in new[] { new[] { Cls, "" }, new[] { SubCls, Cls }, new[] { OtherCls, "" } })
                Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, {2}, 0)", cls[0], "Class " + cls[0], cls[1]);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent) values ({0}, {1}, '')", Brand, "Brand " + Brand);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent) values ({0}, {1}, {2})", SubBrand, "Brand " + SubBrand, Brand);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, discount) values ({0}, 'S', {1}, 0)", Supplier, "Supplier " + U);
            Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, main_supcust, item_size, price, base_price, sale_price) " +
                "values ({0}, {1}, 'Shirt A', {2}, {3}, {4}, 'L', 10, 12, 20)", ItemA, "SA" + U, SubCls, SubBrand, Supplier);
            Db.Exec("insert into t_bd_item_info (item_no, item_subno, item_name, item_clsno, item_brand, main_supcust, item_size, price, base_price, sale_price) " +
                "values ({0}, {1}, 'Shirt B', {2}, '', '', 'M', 5, 6, 9)", ItemB, "SB" + U, OtherCls);
            // ItemB has no main supplier of its own and is tied to Supplier only through this
            // supplier-item row.
            Db.Exec("insert into t_bd_supcust_item (item_no, supcust_no, supcust_flag) values ({0}, {1}, 'S')", ItemB, Supplier);
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty) values ('0000', {0}, 7)", ItemA);
            Db.Exec("insert into t_bd_color_code (color_id, color_name) values ({0}, 'Red'), ({1}, 'Green')", Red, Green);
            Db.Exec("insert into t_bd_size_code (size_id, size_name, sort_no) values ({0}, 'Small', 1), ({1}, 'Medium', 2)", Small, Medium);
            // The quantities follow the loop order: Red/Small 1, Red/Medium 2, Green/Small 3,
            // Green/Medium 4, which are the figures the barcode-dialog test expects.
            int stock = 1;
            foreach (var color in new[] { Red, Green })
                foreach (var size in new[] { Small, Medium })
                {
                    Db.Exec("insert into t_bd_item_barcode (item_no, item_barcode, color_id, size_id) values ({0}, {1}, {2}, {3})", ItemA, Barcode(color, size), color, size);
                    Db.Exec("insert into t_im_barcode_stock (branch_no, item_no, item_barcode, stock_qty) values ('0000', {0}, {1}, {2})", ItemA, Barcode(color, size), stock++);
                }
        }

        /// <summary>The quantities of a sheet's item per barcode, as the colour/size dialog saved them.</summary>
        public static string Quantities(string sheetNo)
        {
            using (var rep = new EvmetorRepository())
            {
                // Rows are fetched first and sorted in memory by barcode, so for ItemA the order
                // is the -GM, -GS, -RM, -RS suffixes; a null qty prints as 0, and "0.##" drops
                // trailing zeros, so 4.00 prints as 4.
                return string.Join(" ", rep.t_im_sheet_barcode_qty.Where(q => q.sheet_no == sheetNo).ToList()
                    .OrderBy(q => q.item_barcode).Select(q => q.trans_no + ":" + q.item_barcode + "=" + (q.qty ?? 0).ToString("0.##")));
            }
        }
    }

    /// <summary>
    /// Over HTTP: the item pickers a sheet opens (ItemSelect.aspx, ItemSubcodeSelect.aspx), the barcode dialog
    /// and the colour x size quantity dialog.
    /// </summary>
    [Collection("Database")]
    public class ItemPickerTests
    {
        /// <summary>The post-back argument of the tree node whose text starts with "[code]".</summary>
        private static string TreeNode(PageClient page, string code)
        {
            // The HTML holds the post-back call with encoded apostrophes (&#39;), followed by the
            // node text "[code]"; the group captures the argument between the second pair of
            // quotes.
            var link = Regex.Match(page.Html, @"__doPostBack\(&#39;TVItemType&#39;,&#39;([^&]*)&#39;\)"">\[" + Regex.Escape(code) + @"\]");
            Assert.True(link.Success, "no tree node " + code + "\n" + page.Text);
            return link.Groups[1].Value;
        }

        /// <summary>The client script of the grid row that shows this item.</summary>
        private static string RowScript(PageClient page, string attribute, string itemNo)
        {
            // Scans every table row and stops at the first one with a cell whose whole text is the
            // item number; the ">" and "<" around it keep ItemA from matching inside its barcodes.
            foreach (Match row in Regex.Matches(page.Html, @"<tr\b([^>]*)>(.*?)</tr>", RegexOptions.Singleline))
                if (row.Groups[2].Value.Contains(">" + itemNo + "<"))
                {
                    // The attribute is looked up only inside the opening tr tag, and its value is
                    // HTML-decoded so the script can be compared as plain text.
                    var script = Regex.Match(row.Groups[1].Value, attribute + @"=""([^""]*)""");
                    Assert.True(script.Success, "no " + attribute + " on the row of " + itemNo);
                    return System.Net.WebUtility.HtmlDecode(script.Groups[1].Value);
                }
            // This assertion always fails; the return after it only satisfies the compiler.
            Assert.True(false, "no row of " + itemNo + "\n" + page.Text);
            return null;
        }

        private static string[] ItemNos(PageClient page)
        {
            // Column 0 holds the row number, so column 1 is the item number.
            return page.Rows("gvItemList").Select(r => r[1]).ToArray();
        }

        [Fact]
        public void Item_picker_searches_a_class_and_hands_the_clicked_item_to_the_callback()
        {
            var rows = new PickerRows();
            // The item_no filter of "I" plus the suffix matches both items of this instance and no
            // others.
            var page = new PageClient().Open("CommonPage/ItemSelect.aspx?mutilFlag=0&callback=setItem&callbackArgs=7&item_no=I" + rows.U);
            Assert.Equal(new[] { rows.ItemA, rows.ItemB }, ItemNos(page));

            // the class node holds the items of its sub-classes
            page.PostBack("TVItemType", TreeNode(page, rows.Cls));
            Assert.Equal(new[] { rows.ItemA }, ItemNos(page));
            var row = page.Rows("gvItemList")[0];
            // The first five cells are the row number, item number, sub-number, name and size.
            Assert.Equal(new[] { "1", rows.ItemA, "SA" + rows.U, "Shirt A", "L" }, row.Take(5).ToArray());
            Assert.Equal("7", row.Last());

            string click = RowScript(page, "onclick", rows.ItemA);
            Assert.Contains("var returnVal='" + rows.ItemA + "'", click);
            Assert.Contains("Doc.parentModalDialog().setItem(7,returnVal)", click);

            // Shirt B is in OtherCls, so a search for it while the Cls node is chosen is expected
            // to return no rows.
            page.Set("txtQuery", "Shirt B").Click("hidQuery");
            Assert.Empty(page.Rows("gvItemList"));
        }

        [Fact]
        public void Item_picker_hands_the_whole_row_of_an_item_found_under_a_parent_brand()
        {
            var rows = new PickerRows();
            var page = new PageClient().Open("CommonPage/ItemSelect.aspx?mutilFlag=0&returnRowData=1&item_no=I" + rows.U);

            // the brand node holds the items of its sub-brands
            page.Set("ddlTreeSelect", "2").PostBack("ddlTreeSelect");
            // The query narrows the list to this instance's items before the brand node is chosen.
            page.Set("txtQuery", "I" + rows.U).Click("hidQuery");
            page.PostBack("TVItemType", TreeNode(page, rows.Brand));
            Assert.Equal(new[] { rows.ItemA }, ItemNos(page));
            Assert.Contains("parent.SetValue([{item_no:'" + rows.ItemA + "',item_subno:'SA" + rows.U + "',item_name:'Shirt A',", RowScript(page, "onclick", rows.ItemA));
        }

        [Fact]
        public void Item_picker_of_a_transfer_request_keeps_to_the_classes_it_may_take()
        {
            var rows = new PickerRows();
            // With these arguments only OtherCls may be taken, so ItemA, filed under SubCls, is
            // left out even before any node is picked.
            var page = new PageClient().Open("CommonPage/ItemSelect.aspx?mutilFlag=0&TransNO=CR&CheckRange=2&CheckClsBrand=" + rows.OtherCls + "&item_no=I" + rows.U);
            Assert.Equal(new[] { rows.ItemB }, ItemNos(page));

            page.PostBack("TVItemType", TreeNode(page, rows.Cls));
            Assert.Empty(page.Rows("gvItemList"));
            page.PostBack("TVItemType", TreeNode(page, rows.OtherCls));
            Assert.Equal(new[] { rows.ItemB }, ItemNos(page));
        }

        [Fact]
        public void Item_select_page_searches_a_supplier_with_its_supplier_items()
        {
            var rows = new PickerRows();
            // txtNo, txtName and txtShow name the page elements that the row's click script is
            // expected to fill.
            var page = new PageClient().Open("CommonPage/ItemSubcodeSelect.aspx?mutilFlag=0&MasterSel=1&txtNo=no&txtName=name&txtShow=show&item_no=I" + rows.U);
            Assert.Equal(new[] { rows.ItemA, rows.ItemB }, ItemNos(page));

            page.Set("ddlTreeSelect", "1").PostBack("ddlTreeSelect");
            page.Set("txtQuery", "I" + rows.U).Click("hidQuery");
            // The supplier node is expected to list ItemA through its main supplier and ItemB
            // through its supplier-item row.
            page.PostBack("TVItemType", TreeNode(page, rows.Supplier));
            Assert.Equal(new[] { rows.ItemA, rows.ItemB }, ItemNos(page));

            string click = RowScript(page, "onclick", rows.ItemB);
            Assert.Contains("getElementById('no').value='" + rows.ItemB + "'", click);
            Assert.Contains("getElementById('name').value='Shirt B'", click);
            Assert.Contains("getElementById('show').value='[" + rows.ItemB + "]Shirt B'", click);
        }

        [Fact]
        public void Item_picker_with_ticks_hands_a_double_clicked_item_to_its_callback()
        {
            var rows = new PickerRows();
            // mutilFlag=1 gives a list with ticks, where the callback is expected on the row's
            // ondblclick rather than its onclick.
            var page = new PageClient().Open("CommonPage/ItemSubcodeSelect.aspx?mutilFlag=1&showColor=1&callback=Pick&callbackArgs=0&item_no=I" + rows.U);
            Assert.Contains("Pick(0,returnVal)", RowScript(page, "ondblclick", rows.ItemA));
            // the colour setting leaves the ticks in place
            Assert.Contains("name=\"chkItem\" value='" + rows.ItemA + "'", page.Html);
        }

        [Fact]
        public void Item_renumbering_opens_the_item_picker_on_its_number_and_name_boxes()
        {
            var rows = new PickerRows();
            var renumber = new PageClient().Open("ProCode/Bas/ItemNoUpdate.aspx", "1305");
            // The leading "/" is left out of the captured address so it can be opened relative to
            // the site, with item_no added to narrow the list.
            var url = Regex.Match(renumber.Html, @"window\.open\('/(CommonPage/ItemSelect\.aspx\?[^']*)'");
            Assert.True(url.Success, "no picker call");
            string click = RowScript(new PageClient().Open(url.Groups[1].Value + "&item_no=" + rows.ItemA), "onclick", rows.ItemA);
            Assert.Contains("getElementById('ctl00_MPContent_txtItemNo').value='" + rows.ItemA + "'", click);
            Assert.Contains("getElementById('ctl00_MPContent_txtItemName').value='Shirt A'", click);
        }

        [Fact]
        public void Barcode_dialog_shows_the_colours_sizes_and_branch_stock_of_an_item()
        {
            var rows = new PickerRows();
            var page = new PageClient().Open("CommonPage/SelectItemBarcode.aspx?itemNo=" + rows.ItemA + "&BranchNo=0000");
            // Only rows with six cells are kept: barcode, colour code and name, size code and
            // name, and stock.
            var barcodes = page.Rows("tblItemBarcode").Where(r => r.Length == 6).ToList();
            Assert.Equal(new[]
            {
                new[] { rows.Barcode(rows.Green, rows.Small), rows.Green, "Green", rows.Small, "Small", "3" },
                new[] { rows.Barcode(rows.Green, rows.Medium), rows.Green, "Green", rows.Medium, "Medium", "4" },
                new[] { rows.Barcode(rows.Red, rows.Small), rows.Red, "Red", rows.Small, "Small", "1" },
                new[] { rows.Barcode(rows.Red, rows.Medium), rows.Red, "Red", rows.Medium, "Medium", "2" },
            }, barcodes);
        }

        [Fact]
        public void Colour_size_dialog_saves_the_quantities_entered_per_barcode()
        {
            var rows = new PickerRows();
            string sheet = "PO" + rows.U;
            // A saved quantity of 2 for Red/Small should be shown in the grid before anything is
            // typed.
            Db.Exec("insert into t_im_sheet_barcode_qty (trans_no, sheet_no, line_no, item_no, item_barcode, qty) values ('PO', {0}, 0, {1}, {2}, 2)",
                sheet, rows.ItemA, rows.Barcode(rows.Red, rows.Small));
            var page = new PageClient().Open("CommonPage/ColorSizeQtyDialog.aspx?sheetNo=" + sheet + "&itemNo=" + rows.ItemA + "&transNo=PO&BranchNo=0000");
            // Colours form the rows and sizes the columns, with a total column and a total row.
            Assert.Equal(new[]
            {
                new[] { "颜色 / 尺码", "Small", "Medium", "合计" },
                new[] { "Green", "0", "0", "0" },
                new[] { "Red", "2", "0", "2" },
                new[] { "合计", "2", "0", "2" },
            }, page.Rows("tblColorSize"));
            Assert.Equal("2", page.Value("hidTotalQty"));

            // The trailing number counts the input cells across the grid row by row from 0
            // (Green/Small 0, Green/Medium 1, Red/Small 2, Red/Medium 3); the 3 typed here
            // replaces the saved 2.
            page.Set("txt_" + rows.Red + "_" + rows.Small + "_2", "3").Set("txt_" + rows.Red + "_" + rows.Medium + "_3", "4").Click("btnOk");
            // All four barcodes are expected to have a row after saving, with the untouched Green
            // ones stored as 0.
            Assert.Equal(string.Format("PO:{0}=0 PO:{1}=0 PO:{2}=4 PO:{3}=3", rows.Barcode(rows.Green, rows.Medium), rows.Barcode(rows.Green, rows.Small),
                rows.Barcode(rows.Red, rows.Medium), rows.Barcode(rows.Red, rows.Small)), PickerRows.Quantities(sheet));
        }

        [Fact]
        public void Colour_size_dialog_turned_to_size_rows_saves_each_quantity_on_its_barcode()
        {
            var rows = new PickerRows();
            string sheet = "DO" + rows.U;
            var page = new PageClient().Open("CommonPage/ColorSizeQtyDialog.aspx?sheetNo=" + sheet + "&itemNo=" + rows.ItemA + "&transNo=DO1&BranchNo=0000");
            // Switching to size rows swaps the axes: sizes become the rows and colours the
            // columns.
            page.Set("rowType", "radRowSize").PostBack("radRowSize");
            Assert.Equal(new[] { "尺码 / 颜色", "Green", "Red", "合计" }, page.Rows("tblColorSize")[0]);

            // size rows: Small (Green, Red), Medium (Green, Red)
            page.Set("txt_" + rows.Red + "_" + rows.Small + "_1", "5").Set("txt_" + rows.Green + "_" + rows.Medium + "_2", "6").Click("btnOk");
            // The cell count now runs Small/Green 0, Small/Red 1, Medium/Green 2, so Red/Small
            // gets 5 and Green/Medium gets 6; the rows are expected under trans_no DO even though
            // transNo=DO1 was passed.
            Assert.Equal(string.Format("DO:{0}=6 DO:{1}=0 DO:{2}=0 DO:{3}=5", rows.Barcode(rows.Green, rows.Medium), rows.Barcode(rows.Green, rows.Small),
                rows.Barcode(rows.Red, rows.Medium), rows.Barcode(rows.Red, rows.Small)), PickerRows.Quantities(sheet));
        }
    }
}
