/*
 * Drives the running site's POS download, upload and IC services, plus the POS print-setting page,
 * over HTTP, then checks the effect in the database or through the branch sales report API. Post
 * sends form fields and reads the single-element XML answer. Upload wraps a DataSet in a SOAP
 * envelope the way Soap.Call does. Unzip fetches the zip whose name a download call returned and
 * reads the DataSet XML inside it. Tests in the "Database" collection run one at a time, which the
 * break-point tests depend on. Most tests key their rows on Db.Unique values and delete them by
 * those keys in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The POS clients' other services and the POS print setting: DownloadService.asmx and ICService.asmx through their
    /// HTTP POST binding (namespace http://ishop4.example/), UploadService.asmx through SOAP with a DataSet, as a POS sends it,
    /// and ProCode/DCM/PosPrintSet.aspx as the main frame opens it.
    /// </summary>
    [Collection("Database")]
    public class PosClientTests
    {
        /// <summary>Calls a web method through the HTTP POST binding; returns the answer's text (a string, number or bool).</summary>
        private static string Post(string service, string method, params object[] nameValues)
        {
            // nameValues alternates name and value, so an odd count throws at nameValues[i + 1]. A
            // bool is written lowercase because Convert.ToString would give "True". Other values
            // use the invariant culture, so 12.5m is sent as "12.5" on any locale.
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < nameValues.Length; i += 2)
                fields.Add(new KeyValuePair<string, string>((string)nameValues[i], nameValues[i + 1] is bool
                    ? ((bool)nameValues[i + 1] ? "true" : "false") : Convert.ToString(nameValues[i + 1], CultureInfo.InvariantCulture)));
            // Each call gets its own client with a three-minute timeout, and .Result blocks the
            // test thread until the service answers.
            using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(3) })
            {
                var response = client.PostAsync(Site.Url + "/" + service + "/" + method, new FormUrlEncodedContent(fields)).Result;
                string text = response.Content.ReadAsStringAsync().Result;
                // Any status other than 200 becomes an exception that carries the response body.
                // This is how the refusal tests read the service's message through ex.Message.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception(method + " answered " + (int)response.StatusCode + ": " + text);
                // The answer is one XML element holding a string, number or boolean, so its Value
                // is the whole result. For example, GetMaxTS yields digits that the tests compare
                // with long.Parse.
                return XDocument.Parse(text).Root.Value;
            }
        }

        /// <summary>Calls an UploadService method through SOAP with a DataSet as its dataset argument; returns the result's text.</summary>
        private static string Upload(string method, DataSet dataset)
        {
            // XmlSerializer writes the DataSet as one element holding its inline schema followed
            // by a diffgram that contains the rows.
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(typeof(DataSet)).Serialize(writer, dataset);
            var root = XElement.Parse(sb.ToString());
            // The row containers inside the diffgram are in no namespace. Pasted under the tempuri
            // default namespace they would inherit it, so an explicit empty xmlns keeps them out.
            foreach (var rows in root.Descendants().Where(e => e.Name.LocalName == "diffgram").Elements())
                rows.SetAttributeValue("xmlns", "");
            // Only the DataSet element's children, the schema and the diffgram, go inside the
            // dataset argument, so the argument element takes the place of the DataSet wrapper.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + method + " xmlns=\"http://tempuri.org/\"><dataset>" + string.Concat(root.Nodes().Select(n => n.ToString())) + "</dataset></" + method
                + "></soap:Body></soap:Envelope>";
            using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(3) })
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/UploadService.asmx") { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") };
                // ASMX picks the SOAP method from this header, which has to match the namespace
                // and method name used in the body.
                request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
                var response = client.SendAsync(request).Result;
                string text = response.Content.ReadAsStringAsync().Result;
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception(method + " answered " + (int)response.StatusCode + ": " + text);
                // The result is the method name plus Result in the tempuri namespace. Single fails
                // the test if that element is missing or repeated.
                return XDocument.Parse(text).Descendants(XName.Get(method + "Result", "http://tempuri.org/")).Single().Value;
            }
        }

        /// <summary>The rows of a table in a downloaded zip (webservice/zip/file, a DataSet XML inside).</summary>
        private static DataTable Unzip(string file, string table)
        {
            // The file name comes from an earlier download call. The archive must hold exactly one
            // entry, or Single throws.
            using (var client = new HttpClient())
            using (var zip = new ZipArchive(new MemoryStream(client.GetByteArrayAsync(Site.Url + "/webservice/zip/" + file).Result)))
            {
                var ds = new DataSet();
                using (var stream = zip.Entries.Single().Open())
                    ds.ReadXml(stream);
                // Indexing Tables by name gives null, not an empty table, when the XML held no
                // such table.
                return ds.Tables[table];
            }
        }

        /// <summary>
        /// Forwards to Soap.Scalar, so a query that finds no row gives default(T): 0 for numbers
        /// and null for strings.
        /// </summary>
        private static T Scalar<T>(string sql, params object[] args)
        {
            return Soap.Scalar<T>(sql, args);
        }

        /// <summary>
        /// Two GetMaxTS readings bracket the insert. Because the collection runs these tests one at
        /// a time, the new item is the only item row written between the readings, and the
        /// Assert.Single below depends on that.
        /// </summary>
        [Fact]
        public void Items_written_after_a_break_point_download_alone_and_a_deleted_item_is_reported()
        {
            string item = "D" + Db.Unique(9), pos = Db.Unique(4);
            string before = Post("DownloadService.asmx", "GetMaxTS", "tableName", "t_bd_item_info");
            try
            {
                Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, sale_price, status) values ({0}, {1}, 5, 8, 12.5, '1')", item, "下载 " + item);
                string after = Post("DownloadService.asmx", "GetMaxTS", "tableName", "t_bd_item_info");
                Assert.True(long.Parse(after) > long.Parse(before));

                // GetZipItemInfo_New serves only the changes between the two timestamps. It
                // answers with the name of a zip, which Unzip then reads.
                string file = Post("DownloadService.asmx", "GetZipItemInfo_New", "branchNo", "0000", "posId", pos, "oldTS", before, "targetTS", after,
                    "deleteZipFileName", "");
                var row = Assert.Single(Unzip(file, "t_bd_item_info").Rows.Cast<DataRow>());
                Assert.Equal(item, row["item_no"]);
                Assert.Equal("下载 " + item, row["item_name"]);
                // Calling ToString and then parsing with the invariant culture compares 12.5
                // whether the column came back as text or as a number.
                Assert.Equal(12.5m, decimal.Parse(row["sale_price"].ToString(), CultureInfo.InvariantCulture));
                // An incremental download from the later timestamp, with isGetAll false, finds
                // nothing newer. The table is therefore present but has no rows.
                Assert.Empty(Unzip(Post("DownloadService.asmx", "GetZipItemInfo", "branchNo", "0000", "posId", pos, "isGetAll", false, "minFlowId", after),
                    "t_bd_item_info").Rows);
                // With isGetAll true the break point is ignored, so the whole item table is served
                // and contains the new item.
                string all = Post("DownloadService.asmx", "GetZipItemInfo", "branchNo", "0000", "posId", pos, "isGetAll", true, "minFlowId", after);
                Assert.Contains(item, Unzip(all, "t_bd_item_info").Rows.Cast<DataRow>().Select(r => (string)r["item_no"]));
                // the full download is the branch's initial archive, whose MD5 a POS compares
                Assert.Equal("0000_item.zip", all);
                // The archive info is exactly 32 uppercase hex characters followed directly by the
                // file name, with no separator between them.
                Assert.Matches("^[0-9A-F]{32}0000_item.zip$", Post("DownloadService.asmx", "GetMonDataZipInfo", "branchNo", "0000"));

                // While the item exists IsCmData answers false. After the delete it answers true,
                // so a POS learns that a row was removed after its break point.
                Assert.Equal("false", Post("DownloadService.asmx", "IsCmData", "branchNo", "0000", "posId", pos, "tableName", "t_bd_item_info", "minFlowId", after));
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
                Assert.Equal("true", Post("DownloadService.asmx", "IsCmData", "branchNo", "0000", "posId", pos, "tableName", "t_bd_item_info", "minFlowId", after));
                // a POS whose break point is ahead of the server starts again from 0
                Assert.Equal(after, Post("DownloadService.asmx", "GetDataTransIniTs", "oldTS", after, "tableName", "t_bd_item_info"));
                Assert.Equal("0", Post("DownloadService.asmx", "GetDataTransIniTs", "oldTS", "999999999", "tableName", "t_bd_item_info"));
            }
            finally
            {
                // Runs even when an assertion fails. The earlier delete may already have removed
                // the row, and deleting nothing does no harm.
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
            }
        }

        [Fact]
        public void A_table_the_download_does_not_serve_is_refused()
        {
            // GetMaxTS refuses a table outside its download list. Post turns that non-200 answer
            // into the exception whose message names the table.
            var ex = Assert.Throws<Exception>(() => Post("DownloadService.asmx", "GetMaxTS", "tableName", "t_sys_operator_log"));
            Assert.Contains("不能下载的表：t_sys_operator_log", ex.Message);
        }

        /// <summary>
        /// Builds the two tables UploadSaleData takes: one sale line of 2 at 20 (40 in all, cost 6
        /// each) and one cash payment of 40, under the same flow_no, flow_id 1 and oper_date.
        /// Columns added without a type default to string, so only the numeric and date columns
        /// declare one.
        /// </summary>
        private static DataSet Sale(string flow, string branch, string item, DateTime time)
        {
            var ds = new DataSet("sale");
            var sale = ds.Tables.Add("t_rm_saleflow");
            foreach (var c in new[] { "flow_no", "branch_no", "item_no", "sell_way", "oper_id" })
                sale.Columns.Add(c);
            sale.Columns.Add("flow_id", typeof(int));
            foreach (var c in new[] { "sale_price", "cost_price", "sale_qnty", "sale_money" })
                sale.Columns.Add(c, typeof(decimal));
            sale.Columns.Add("oper_date", typeof(DateTime));
            var r = sale.NewRow();
            r["flow_no"] = flow; r["flow_id"] = 1; r["branch_no"] = branch; r["item_no"] = item; r["sell_way"] = "A"; r["oper_id"] = "1001";
            r["sale_price"] = 20m; r["cost_price"] = 6m; r["sale_qnty"] = 2m; r["sale_money"] = 40m; r["oper_date"] = time;
            sale.Rows.Add(r);
            var pay = ds.Tables.Add("t_rm_payflow");
            foreach (var c in new[] { "flow_no", "branch_no", "pay_way", "sell_way", "oper_id" })
                pay.Columns.Add(c);
            pay.Columns.Add("flow_id", typeof(int));
            pay.Columns.Add("pay_amount", typeof(decimal));
            pay.Columns.Add("oper_date", typeof(DateTime));
            // Rows.Add takes values in column order: the five string columns, then flow_id,
            // pay_amount and oper_date.
            pay.Rows.Add(flow, branch, "RMB", "A", "1001", 1, 40m, time);
            return ds;
        }

        /// <summary>
        /// The area, branch and item exist only for this test, so the branch report filtered by
        /// that area returns just this branch's sale.
        /// </summary>
        [Fact]
        public void An_uploaded_sale_lands_once_in_the_flows_that_the_sales_report_counts()
        {
            string u = Db.Unique(6), area = "A" + u, branch = "B" + u, item = "I" + u, flow = "F" + u;
            var time = new DateTime(2001, 4, 3, 10, 0, 0);
            try
            {
                Db.Exec("insert into t_bd_branch_area (branch_clsno, branch_clsname) values ({0}, '上传区域')", area);
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, branch_clsno, trade_type) values ({0}, '上传门店', {1}, '1')", branch, area);
                Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price) values ({0}, '上传商品', 1, 1)", item);

                Assert.Equal("true", Upload("UploadSaleData", Sale(flow, branch, item, time)));
                Assert.Equal("true", Upload("UploadSaleData", Sale(flow, branch, item, time)));   // sent again after a lost answer
                // The repeated upload still answers true but leaves one sale row. A POS can
                // therefore resend after a lost answer without doubling the sale.
                Assert.Equal(1, Scalar<int>("select count(1)::int from t_rm_saleflow where flow_no = {0}", flow));
                Assert.Equal(40m, Scalar<decimal>("select pay_amount from t_rm_payflow where flow_no = {0}", flow));

                // The query period covers the sale time, and filtering by the new area keeps other
                // branches out of rows, which is why Single holds.
                var body = new { page = 1, rows = 20, start_date = "2001-04-01", end_date = "2001-04-30", branch_clsno = area };
                var answer = Site.PostJson("api/RptBranchSaleReport/Query", body, Site.OperatorCookie());
                Assert.True((bool)answer["success"], (string)answer["message"]);
                var day = answer["rows"].Single();
                Assert.Equal(branch, (string)day["branch_no"]);
                Assert.Equal(40m, (decimal)day["sale_amt"]);
                // Profit is sale money less cost: 40 − 2 × 6 = 28.
                Assert.Equal(28m, (decimal)day["profit_amt"]);
            }
            finally
            {
                // Rows are removed in the reverse of the order they were created: flows first,
                // then the item, branch and area.
                Db.Exec("delete from t_rm_saleflow where flow_no = {0}", flow);
                Db.Exec("delete from t_rm_payflow where flow_no = {0}", flow);
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
                Db.Exec("delete from t_bd_branch_info where branch_no = {0}", branch);
                Db.Exec("delete from t_bd_branch_area where branch_clsno = {0}", area);
            }
        }

        [Fact]
        public void A_POS_log_and_account_are_uploaded_and_a_table_the_upload_does_not_take_is_refused()
        {
            string u = Db.Unique(8);
            try
            {
                // The log row sends no oper_module. The service fills it in, and the check reads
                // back "POS".
                var log = new DataSet("log");
                var t = log.Tables.Add("log");
                foreach (var c in new[] { "oper_id", "branch_no", "oper_type", "oper_memo" })
                    t.Columns.Add(c);
                t.Columns.Add("oper_date", typeof(DateTime));
                t.Rows.Add("1001", "0000", "X", "POS log " + u, new DateTime(2001, 4, 3, 9, 0, 0));
                Assert.Equal("true", Upload("UploadOperatorLog", log));
                Assert.Equal("POS", Scalar<string>("select oper_module from t_sys_operator_log where oper_memo = {0}", "POS log " + u));

                var account = new DataSet("account");
                var a = account.Tables.Add("account");
                foreach (var c in new[] { "branch_no", "pos_id", "oper_id" })
                    a.Columns.Add(c);
                a.Columns.Add("sale_amt", typeof(decimal));
                a.Columns.Add("end_date", typeof(DateTime));
                // pos_id carries the unique value, so it finds the account row here and deletes it
                // in the finally block.
                a.Rows.Add("0000", u, "1001", 88m, new DateTime(2001, 4, 3, 22, 0, 0));
                Assert.Equal("true", Upload("UploadPosAccount", account));
                Assert.Equal(88m, Scalar<decimal>("select sale_amt from t_rm_pos_account where pos_id = {0}", u));

                // A table that UploadSaleData2 does not accept makes the call fail, and the
                // message names the table.
                var other = new DataSet("other");
                other.Tables.Add("t_rm_vip_info").Columns.Add("flow_no");
                other.Tables[0].Rows.Add(u);
                var ex = Assert.Throws<Exception>(() => Upload("UploadSaleData2", other));
                Assert.Contains("不能上传的表：t_rm_vip_info", ex.Message);
            }
            finally
            {
                Db.Exec("delete from t_sys_operator_log where oper_memo = {0}", "POS log " + u);
                Db.Exec("delete from t_rm_pos_account where pos_id = {0}", u);
            }
        }

        [Fact]
        public void An_IC_terminal_reads_a_member_and_posts_a_consumption_and_a_wrong_password_or_balance_changes_nothing()
        {
            // The card stores balance 100 in SIConverter's encoded form, with 10 points and
            // password 123. The PS type is added only when absent, so every run reuses the same
            // type row.
            string card = "C" + Db.Unique(9);
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, saving_flag) select 'PS', 'POS stored value', '1' where not exists (select 1 from t_rm_vip_type where type_id = 'PS')");
            Db.Exec("insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, card_status, branch_no, residual_amt, acc_num, now_acc_num, consume_amt, pass) " +
                    "values ({0}, {1}, 'PS', 'IC member', '0', '0000', {2}, 10, 10, 0, '123')", card, card + "N", SIConverter.Encrypt("100"));

            // GetCheckInfo answers with JSON text holding Success, Message and Data. Operator 1001
            // with password x is refused.
            var login = JObject.Parse(Post("ICService.asmx", "GetCheckInfo", "user", "1001", "password", "x"));
            Assert.False((bool)login["Success"]);
            Assert.Equal("输入的密码不正确，请重新输入！", (string)login["Message"]);

            var info = JObject.Parse(Post("ICService.asmx", "GetVipInfo", "user", "1001", "type_no", "PS", "card_id", card));
            Assert.True((bool)info["Success"], (string)info["Message"]);
            Assert.Equal(card + "N", (string)info["Data"]["card_no"]);
            Assert.Equal(100m, (decimal)info["Data"]["residual_amt"]);
            // Reading the card under a type it does not belong to is refused with a message.
            Assert.Equal("会员卡不是该类型！", (string)JObject.Parse(Post("ICService.asmx", "GetVipInfo", "user", "1001", "type_no", "ZZ", "card_id", card))["Message"]);

            // Every call reuses flow_no IC + card and adds 5 points; only the amount and the
            // password vary.
            Func<decimal, string, JObject> consume = (amt, pass) => JObject.Parse(Post("ICService.asmx", "SetVipManage", "icuser", "1001", "type_no", "PS",
                "branch_no", "0000", "flow_no", "IC" + card, "card_id", card, "consume_num", 5m, "consume_amt", amt, "card_pass", pass));
            var done = consume(30m, "123");
            Assert.True((bool)done["Success"], (string)done["Message"]);
            // 100 − 30 leaves 70, and 10 + 5 gives 15 points. The savelist row records −30 and the
            // acclist row records the 5 points.
            Assert.Equal(70m, (decimal)done["Data"]["residual_amt"]);
            Assert.Equal(15m, (decimal)done["Data"]["vip_acc"]);
            Assert.Equal(30m, Scalar<decimal>("select consume_amt from t_rm_vip_info where card_id = {0}", card));
            Assert.Equal(-30m, Scalar<decimal>("select save_amt from t_rm_vip_savelist where card_id = {0} and oper_type = 'P'", card));
            Assert.Equal(5m, Scalar<decimal>("select acc_num from t_rm_vip_acclist where card_id = {0} and oper_type = 'S'", card));

            // A wrong password, and 500 against a balance of 70, are both refused before anything
            // is written. The balance stays 70, the points stay 15 and acclist still has one row.
            Assert.Equal("卡密码错误！", (string)consume(10m, "000")["Message"]);
            Assert.StartsWith("卡余额不足", (string)consume(500m, "123")["Message"]);
            Assert.Equal(70m, decimal.Parse(SIConverter.Decrypt(Scalar<string>("select residual_amt from t_rm_vip_info where card_id = {0}", card)), CultureInfo.InvariantCulture));
            Assert.Equal(15m, Scalar<decimal>("select now_acc_num from t_rm_vip_info where card_id = {0}", card));
            Assert.Equal(1, Scalar<int>("select count(1)::int from t_rm_vip_acclist where card_id = {0}", card));
        }

        [Fact]
        public void A_cashier_password_set_from_the_POS_is_the_one_the_IC_login_takes()
        {
            string oper = "9" + Db.Unique(3);
            // The operator starts with an empty password, so the later IC login with zz9 can
            // succeed only through the password SetCashierPwd stored.
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, oper_pw, branch_no, oper_status) values ({0}, 'cashier', '', '0000', '正常')", oper);
            try
            {
                // SetCashierPwd is called on the namespaced PosService, and "1" is the answer this
                // test takes as success.
                Assert.Equal("1", Soap.Call(Soap.Ishop4, "SetCashierPwd", "cashierId", oper, "nPwd", "zz9").Text("SetCashierPwdResult"));
                var login = JObject.Parse(Post("ICService.asmx", "GetCheckInfo", "user", oper, "password", "zz9"));
                Assert.True((bool)login["Success"], (string)login["Message"]);
            }
            finally
            {
                Db.Exec("delete from t_sys_operator where oper_id = {0}", oper);
            }
        }

        [Fact]
        public void A_promotion_download_after_a_break_point_leaves_out_the_rule_rows_written_before_it()
        {
            // Row 1 is written before the break point and row 2 after it, so the incremental
            // promotion zip must hold row 2 alone.
            string plan = "PD" + Db.Unique(8), pos = Db.Unique(4);
            try
            {
                Db.Exec("insert into t_rm_plan_detail (plan_no, row_id, rule_para, rule_val) values ({0}, 1, 'R1', '0.8')", plan);
                string after = Post("DownloadService.asmx", "GetMaxTS", "tableName", "t_rm_plan_detail");
                Db.Exec("insert into t_rm_plan_detail (plan_no, row_id, rule_para, rule_val) values ({0}, 2, 'R1', '0.7')", plan);
                var rows = Unzip(Post("DownloadService.asmx", "GetZipPromotionInfo", "branchNo", "0000", "posId", pos, "isGetAll", false, "minFlowId", after),
                    "t_rm_plan_detail").Rows.Cast<DataRow>().ToList();
                // row_id can come back as a number or as text, so it is compared through ToString.
                Assert.Equal("2", Assert.Single(rows)["row_id"].ToString());
            }
            finally
            {
                Db.Exec("delete from t_rm_plan_detail where plan_no = {0}", plan);
            }
        }

        [Fact]
        public void The_POS_print_port_is_saved_and_read_back_and_port_printing_needs_a_port()
        {
            // The branch value is also the print_id the page saves under, which is how the queries
            // and the cleanup find the row.
            string branch = "P" + Db.Unique(5);
            try
            {
                // The page opens for operator 1001 and this branch. Choosing the port printer with
                // port NONE is refused by an alert, and no row is saved.
                var c = new PageClient("1001", branch).Open("ProCode/DCM/PosPrintSet.aspx", "6105");
                c.Set("radPrinter", "radComPrinter").Set("ddlCom", "NONE").Click("btnSave");
                Assert.Contains("需选择相应的打印端口！", c.Alerts);
                Assert.Equal(0, Scalar<int>("select count(1)::int from t_sys_posprint_info where print_id = {0}", branch));

                // With COM2 and a cut command the save succeeds, and print_type 2 records the port
                // printer.
                c.Set("radPrinter", "radComPrinter").Set("ddlCom", "COM2").Set("txtCutOrder", "27,105").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("2", Scalar<string>("select print_type from t_sys_posprint_info where print_id = {0}", branch));

                // Opening the page again loads the saved row back into the form.
                c.Open("ProCode/DCM/PosPrintSet.aspx", "6105");
                // The radio group posts under its full control name, which ends in $radPrinter, so
                // the field is found by that suffix.
                Assert.Equal("radComPrinter", c.Form().Where(f => f.Key.EndsWith("$radPrinter")).Select(f => f.Value).FirstOrDefault());
                Assert.Equal("COM2", c.Value("ddlCom"));
                Assert.Equal("27,105", c.Value("txtCutOrder"));
            }
            finally
            {
                Db.Exec("delete from t_sys_posprint_info where print_id = {0}", branch);
            }
        }

        [Fact]
        public void The_first_POS_print_setting_of_a_branch_saves_the_printer_the_page_opens_with()
        {
            string branch = "P" + Db.Unique(5);
            try
            {
                // Saving at once, without touching the form, stores the printer the page opened
                // with, print_type 1, as the branch's first row.
                var c = new PageClient("1001", branch).Open("ProCode/DCM/PosPrintSet.aspx", "6105").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("1", Scalar<string>("select print_type from t_sys_posprint_info where print_id = {0}", branch));
            }
            finally
            {
                Db.Exec("delete from t_sys_posprint_info where print_id = {0}", branch);
            }
        }
    }
}
