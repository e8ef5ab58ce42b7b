/*
 * Tests item maintenance over HTTP: adding through the item form with and without a picture,
 * copying and editing, deleting from the list, printing and exporting the list, refusing bad
 * input, and numbering items from a setting. ItemRows writes the class, brand and supplier a saved
 * item must point at, all keyed by its own Unique suffix, fills the form with them and reads
 * single values back; each test makes its own ItemRows. The form's type parameter chooses the
 * mode: 1 adds, 2 copies the item named in the address and 3 edits it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The rows an item needs before the form saves it: a class, a brand and a supplier.
    /// </summary>
    internal class ItemRows
    {
        /// <summary>
        /// Six characters, shared by every key this set writes: class "K", brand "B", supplier "S",
        /// items "I" and sub-codes "Z".
        /// </summary>
        public readonly string U = Db.Unique(6);

        public string Cls { get { return "K" + U; } }
        public string Brand { get { return "B" + U; } }
        public string Supplier { get { return "S" + U; } }

        public ItemRows()
        {
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, '', 0)", Cls, "Class " + U);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent) values ({0}, {1}, '')", Brand, "Brand " + U);
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, sale_way, discount) values ({0}, 'S', {1}, 'A', 0)", Supplier, "Supplier " + U);
        }

        /// <summary>Fills the item form's number, name, sub-code, class, brand, supplier and prices; sub-code rule 3 makes
        /// the item number its one barcode.</summary>
        public PageClient Fill(PageClient form, string itemNo, string name, string subNo)
        {
            // Purchase price 10 and sale price 25; the 25 comes back as the head-office branch
            // price.
            return form.Set("txtItemNo", itemNo).Set("txtItemName", name).Set("txtSubNo", subNo)
                .Set("txtItemCls$txtNO", Cls).Set("txtBranch$txtNO", Brand).Set("txtSupNo$txtNO", Supplier)
                .Set("ddlSubCodeRule", "3").Set("txtPrice", "10").Set("txtSalePrice", "25");
        }

        /// <summary>Adds an item through the item form, as a user does with the form opened from the list's add button.</summary>
        public string AddItem(string suffix)
        {
            string itemNo = "I" + U + suffix;
            // Click changes this client in place, which is why the alerts are read from form and
            // the returned value is not kept.
            var form = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=1", "1301");
            Fill(form, itemNo, "Shirt " + U + suffix, "Z" + U + suffix).Click("btnSave");
            Assert.Contains("保存成功!", form.Alerts);
            return itemNo;
        }

        public static string Value(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // FirstOrDefault gives null when nothing matches, which the delete and refusal
                // tests assert on.
                return rep.Database.SqlQuery<string>(sql, args).FirstOrDefault();
            }
        }

        /// <summary>The item number as the list puts it into the form's address (character codes, comma-separated).</summary>
        public static string Encoded(string itemNo)
        {
            // "IAB" becomes "73,65,66", the decimal code of each character joined by commas.
            return string.Join(",", itemNo.Select(c => ((int)c).ToString()));
        }
    }

    /// <summary>
    /// Over HTTP: the item list (BasItemList.aspx, menu 1301), the item form (BasItemImput.aspx) with its picture
    /// control, and the picture page (BasItemPic.aspx).
    /// </summary>
    [Collection("Database")]
    public class ItemTests
    {
        /// <summary>A 1x1 PNG picture.</summary>
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        [Fact]
        public void ItemAddedThroughTheFormIsFoundByTheListAndShowsItsPicture()
        {
            var r = new ItemRows();
            string itemNo = "I" + r.U + "P";
            var form = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=1", "1301");
            // The picture is uploaded before the fields are filled, and the later save stores it
            // with the item.
            form.Upload("fud_UpPic", "shirt.png", Png, "btnUpPic");
            Assert.Contains("上传成功！", form.Alerts);
            r.Fill(form, itemNo, "Shirt " + r.U, "Z" + r.U).Click("btnSave");
            Assert.Contains("保存成功!", form.Alerts);

            string picture = ItemRows.Value("select item_picture from t_bd_item_info where item_no = {0}", itemNo);
            // Saved as an application-relative path under ~/Photo/Item/.
            Assert.StartsWith("~/Photo/Item/", picture);
            Assert.Equal(itemNo, ItemRows.Value("select item_no from t_bd_item_barcode where item_barcode = {0}", itemNo));
            Assert.Equal(r.Supplier, ItemRows.Value("select supcust_no from t_bd_supcust_item where item_no = {0}", itemNo));
            Assert.Equal("25.00", ItemRows.Value("select cast(sale_price as varchar) from t_pc_branch_price where branch_no = '0000' and item_no = {0}", itemNo));
            // Ordering on flow_id descending picks the newest log row for the item.
            Assert.Equal("新增商品:" + itemNo + "结束", ItemRows.Value("select oper_memo from t_sys_operator_log where oper_value = {0} order by flow_id desc", itemNo));

            var list = new PageClient().Open("ProCode/Bas/BasItemList.aspx", "1301");
            // The keyword box matches the item name as well as the number; row[1] is the item
            // number and row[6] the class name.
            list.Set("txtItemNo", "Shirt " + r.U).Click("btnQuery");
            var row = Assert.Single(list.Rows("gvOrderList"));
            Assert.Equal(itemNo, row[1]);
            Assert.Equal("Class " + r.U, row[6]);

            var pic = new PageClient().Open("ProCode/Bas/BasItemPic.aspx?item_no=" + itemNo);
            // The file name after the last '/' locates the picture's img tag on the picture page,
            // and the bytes served from its src must equal the uploaded PNG.
            string file = picture.Substring(picture.LastIndexOf('/') + 1);
            var img = Regex.Match(pic.Html, @"<img[^>]*src=""([^""]*" + Regex.Escape(file) + @")""");
            Assert.True(img.Success, pic.Text);
            Assert.Equal(Png, Site.Send(HttpMethod.Get, img.Groups[1].Value).Content.ReadAsByteArrayAsync().Result);
        }

        [Fact]
        public void CopyAddMakesANewItemAndEditChangesTheItem()
        {
            var r = new ItemRows();
            string source = r.AddItem("S");

            var copy = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=2&item_no=" + ItemRows.Encoded(source), "1301");
            // Copy mode empties the item number and carries the other fields over.
            Assert.Equal("", copy.Value("txtItemNo"));
            Assert.Equal("Shirt " + r.U + "S", copy.Value("txtItemName"));
            // The copy gets its own number, name and sub-code; brand and class come from the
            // source while the sale price starts at 0.00.
            copy.Set("txtItemNo", "I" + r.U + "C").Set("txtItemName", "Copy " + r.U).Set("txtSubNo", "Z" + r.U + "C").Click("btnSave");
            Assert.Contains("保存成功!", copy.Alerts);
            // Without the copy-price option (复制价格) the copy starts with zero prices.
            Assert.Equal(r.Brand + " " + r.Cls + " 0.00", ItemRows.Value(
                "select item_brand || ' ' || item_clsno || ' ' || cast(sale_price as varchar) from t_bd_item_info where item_no = {0}", "I" + r.U + "C"));
            Assert.Equal("Shirt " + r.U + "S", ItemRows.Value("select item_name from t_bd_item_info where item_no = {0}", source));

            // Edit mode shows the number and saves onto the source item; the copy keeps its own
            // name.
            var edit = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=3&item_no=" + ItemRows.Encoded(source), "1301");
            Assert.Equal(source, edit.Value("txtItemNo"));
            edit.Set("txtItemName", "Edited " + r.U).Set("txtSalePrice", "30").Click("btnSave");
            Assert.Contains("保存成功!", edit.Alerts);
            Assert.Equal("Edited " + r.U + " 30.00", ItemRows.Value(
                "select item_name || ' ' || cast(sale_price as varchar) from t_bd_item_info where item_no = {0}", source));
            Assert.Equal("Copy " + r.U, ItemRows.Value("select item_name from t_bd_item_info where item_no = {0}", "I" + r.U + "C"));
            Assert.Equal("修改商品:" + source + "结束", ItemRows.Value("select oper_memo from t_sys_operator_log where oper_value = {0} order by flow_id desc", source));
        }

        [Fact]
        public void DeleteRemovesTheItem()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("D");
            var list = new PageClient().Open("ProCode/Bas/BasItemList.aspx", "1301");
            // The list takes the chosen item numbers from the hidden field, as a row click would
            // set them.
            list.Set("hidItemN0", itemNo).Click("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            Assert.Null(ItemRows.Value("select item_no from t_bd_item_info where item_no = {0}", itemNo));
            Assert.Null(ItemRows.Value("select item_no from t_bd_item_barcode where item_no = {0}", itemNo));
            Assert.Equal("商品<" + itemNo + ">被删除", ItemRows.Value("select oper_memo from t_sys_operator_log where oper_value = {0} order by flow_id desc", itemNo));
        }

        [Fact]
        public void PrintAndExportHoldTheListedItem()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("E");
            var list = new PageClient().Open("ProCode/Bas/BasItemList.aspx", "1301");
            list.Set("txtItemNo", itemNo).Click("btnQuery");

            list.Click("btnPrint");
            // Printing answers with a script calling Print(); the report page is then opened from
            // the same client and must list the item.
            Assert.Contains("Print();", list.Html);
            var report = list.Open("RdlcDoc/ReportShow.aspx?ReportName=BasItemList&menuId=1301");
            Assert.Contains(report.Rows("gvReport"), row => row.Contains(itemNo));

            // A fresh list client, queried again before the export.
            list = new PageClient().Open("ProCode/Bas/BasItemList.aspx", "1301");
            list.Set("txtItemNo", itemNo).Click("btnQuery").Click("btnExport");
            // The export reply names the file address inside Export('...'); the file is read as an
            // xlsx zip, whose shared strings part holds the cell text, including the item number
            // and a column header.
            var export = Regex.Match(list.Html, @"Export\('([^']*)'\)");
            Assert.True(export.Success, list.Text);
            byte[] file = Site.Send(HttpMethod.Get, export.Groups[1].Value).Content.ReadAsByteArrayAsync().Result;
            using (var zip = new ZipArchive(new MemoryStream(file)))
            using (var strings = new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()))
            {
                string text = strings.ReadToEnd();
                Assert.Contains(itemNo, text);
                Assert.Contains("款号", text);
            }
        }

        [Fact]
        public void FormRefusesAnEmptyNameAndABarcodeInUse()
        {
            var r = new ItemRows();
            string itemNo = r.AddItem("M");
            var form = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=1", "1301");
            // The empty name is refused and nothing is saved under the new number.
            r.Fill(form, "I" + r.U + "N", "", "Z" + r.U + "N").Click("btnSave");
            Assert.Contains("商品名称不能为空，请输入！", form.Alerts);
            Assert.Null(ItemRows.Value("select item_no from t_bd_item_info where item_no = {0}", "I" + r.U + "N"));

            var edit = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=3&item_no=" + ItemRows.Encoded(itemNo), "1301");
            // Sub-code rule 3 already made the item number the item's barcode, so adding it again
            // as an extra barcode is refused, while a new code is accepted and linked to the item.
            edit.Set("txtAddBarcode", itemNo).Click("btAddCode");
            Assert.Contains("附加条码名称已经存在,请修改或者重新输入商品条码！", edit.Alerts);
            edit.Set("txtAddBarcode", "X" + r.U).Click("btAddCode");
            Assert.Contains("增加成功!", edit.Alerts);
            Assert.Equal(itemNo, ItemRows.Value("select item_no from t_bd_item_barcode where item_barcode = {0}", "X" + r.U));
        }

        [Fact]
        public void ItemNumbersFollowTheNumberingRuleOfTheItemSettings()
        {
            var r = new ItemRows();
            string prefix = "N" + r.U;
            // Any existing numbering setting is removed before the test's own rule is written with
            // the test's prefix.
            Db.Exec("delete from t_sys_system where sys_var_id = 'bi_auto_itemno_set'");
            Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ('bi_auto_itemno_set', {0})", "gd/" + prefix + "/2/11/0");
            try
            {
                // Two saves in a row are expected to receive prefix + "0002" and then prefix +
                // "0004".
                foreach (string expected in new[] { prefix + "0002", prefix + "0004" })
                {
                    var form = new PageClient().Open("ProCode/Bas/BasItemImput.aspx?type=1", "1301");
                    // The item number is left empty so the rule supplies it; the sub-code is still
                    // given.
                    r.Fill(form, "", "Auto " + expected, "Z" + expected).Click("btnSave");
                    Assert.Contains("保存成功!", form.Alerts);
                    Assert.Equal("Auto " + expected, ItemRows.Value("select item_name from t_bd_item_info where item_no = {0}", expected));
                }
            }
            finally
            {
                // Afterwards the setting is set to '0' rather than deleted.
                Db.Exec("update t_sys_system set sys_var_value = '0' where sys_var_id = 'bi_auto_itemno_set'");
            }
        }
    }
}
