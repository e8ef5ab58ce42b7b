/*
 * Calls the POS web services of the running site through SOAP and checks the results against the
 * database and, in places, the member refund page. Soap.Call turns name and value pairs into a
 * tempuri envelope, with Value deciding how each argument is written, and returns the Response
 * element. Text and Rows then read a scalar, ref or out value, or DataTable rows out of that
 * element. Soap.Scalar reads single values through the repository. PosServiceTests builds items,
 * stored-value cards, certificates and rules with direct SQL, drives the services on the root or
 * the namespaced path, and compares balances after decoding them with SIConverter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The POS clients' calls: a SOAP envelope POSTed to PosService.asmx (the root class) or
    /// EVMETOR/ISHOP4/WEBSERVICE/PosService.asmx (the namespaced one) of the started site, the answer read as XML.
    /// </summary>
    internal static class Soap
    {
        /// <summary>
        /// The two addresses of PosService. Each test calls a method on whichever path it names:
        /// Root or Ishop4.
        /// </summary>
        public const string Root = "PosService.asmx";
        public const string Ishop4 = "EVMETOR/ISHOP4/WEBSERVICE/PosService.asmx";
        /// <summary>
        /// Both the request's method element and every answer element live in this namespace.
        /// </summary>
        private static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>Calls a web method; returns its Response element (Result, ref and out values as children).</summary>
        public static XElement Call(string path, string method, params object[] nameValues)
        {
            // Each name and value pair becomes a child of the method element, in argument order.
            // Names are written as given, and values are formatted by Value.
            var body = new StringBuilder();
            for (int i = 0; i < nameValues.Length; i += 2)
                body.Append("<").Append(nameValues[i]).Append(">").Append(Value(nameValues[i + 1])).Append("</").Append(nameValues[i]).Append(">");
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + method + " xmlns=\"http://tempuri.org/\">" + body + "</" + method + "></soap:Body></soap:Envelope>";
            // Each call gets its own client with a three-minute timeout, and .Result blocks the
            // test thread until the answer arrives.
            using (var client = new HttpClient { Timeout = TimeSpan.FromMinutes(3) })
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/" + path)
                {
                    Content = new StringContent(envelope, Encoding.UTF8, "text/xml")
                };
                // ASMX dispatches on SOAPAction, which has to match the method element in the
                // body.
                request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
                var response = client.SendAsync(request).Result;
                string text = response.Content.ReadAsStringAsync().Result;
                // A non-200 answer, such as a SOAP fault, becomes an exception that carries the
                // response body.
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new Exception(method + " answered " + (int)response.StatusCode + ": " + text);
                // The Response element holds the Result and any ref or out values, which Text and
                // Rows read by name.
                return XDocument.Parse(text).Descendants(Tempuri + method + "Response").Single();
            }
        }

        private static string Value(object value)
        {
            // A DataTable or DataSet is written as inline schema plus diffgram, the form an ASMX
            // DataSet or DataTable parameter reads.
            if (value is DataTable || value is DataSet)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    new XmlSerializer(value.GetType()).Serialize(writer, value);
                var root = XElement.Parse(sb.ToString());
                // the rows sit in no namespace: keep them out of the envelope's default one
                foreach (var rows in root.Descendants().Where(e => e.Name.LocalName == "diffgram").Elements())
                    rows.SetAttributeValue("xmlns", "");
                return string.Concat(root.Nodes().Select(n => n.ToString()));
            }
            // An XElement contributes only its children. SpecPay's dto element therefore
            // disappears, and branchNo, cardId and the rest become direct children of savDTO.
            if (value is XElement) return string.Concat(((XElement)value).Elements().Select(e => e.ToString(SaveOptions.DisableFormatting)));
            if (value is bool) return (bool)value ? "true" : "false";
            // DateTime also implements IFormattable, so it has to be tested first. The "s" pattern
            // gives the xsd dateTime form with no offset.
            if (value is DateTime) return ((DateTime)value).ToString("s");
            // Numbers use the invariant culture, so 8.5m is written 8.5 on any locale.
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            // Strings have &, <, >, quotes and apostrophes escaped. A null value becomes an empty
            // element.
            return SecurityElement.Escape(value == null ? "" : value.ToString());
        }

        /// <summary>The text of a child (Result or a ref/out value): null when it is absent or nil.</summary>
        public static string Text(this XElement response, string name)
        {
            var e = response.Element(Tempuri + name);
            // A null result comes back as xsi:nil="true", so a missing element and a nil element
            // both read as null, while an empty string reads as "".
            return e == null || (string)e.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")) == "true" ? null : e.Value;
        }

        /// <summary>The rows of a DataTable answer: each row as column name → text.</summary>
        public static List<Dictionary<string, string>> Rows(this XElement response, string name)
        {
            // The diffgram's first child is the DataSet element, and its children are the rows. A
            // DBNull column is left out of its row element, so that key is absent from the
            // dictionary.
            var diffgram = response.Element(Tempuri + name).Descendants().FirstOrDefault(e => e.Name.LocalName == "diffgram");
            // A missing or empty diffgram yields an empty list rather than null, so Assert.Empty
            // and Assert.Single work on it.
            if (diffgram == null || diffgram.Elements().FirstOrDefault() == null)
                return new List<Dictionary<string, string>>();
            return diffgram.Elements().First().Elements()
                .Select(row => row.Elements().ToDictionary(c => c.Name.LocalName, c => c.Value)).ToList();
        }

        public static T Scalar<T>(string sql, params object[] args)
        {
            // Each query opens its own repository and disposes it. When no row is found,
            // FirstOrDefault gives 0 for numbers and null for strings.
            using (var rep = new EvmetorRepository())
                return rep.Database.SqlQuery<T>(sql, args).FirstOrDefault();
        }
    }

    [Collection("Database")]
    public class PosServiceTests
    {
        private static string NewItem(decimal stock)
        {
            // The item is priced 10 (member price 9) and has one barcode, item_no + "01", in
            // colour R and size M. It gets the same stock at branch 0000 both per item and per
            // barcode.
            string item = "P" + Db.Unique(9);
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, sale_price, vip_price, status, package_ratio) values ({0}, {1}, 5, 8, 10, 9, '1', 1)",
                item, "POS " + item);
            Db.Exec("insert into t_bd_item_barcode (item_no, item_barcode, color_id, size_id) values ({0}, {1}, 'R', 'M')", item, item + "01");
            Db.Exec("insert into t_im_branch_stock (branch_no, item_no, stock_qty) values ('0000', {0}, {1})", item, stock);
            Db.Exec("insert into t_im_barcode_stock (branch_no, item_no, item_barcode, stock_qty) values ('0000', {0}, {1}, {2})", item, item + "01", stock);
            return item;
        }

        /// <summary>A stored-value card with balance 100 (stored encoded, as the member pages store it) and password 123;
        /// returns card_id (card_no is card_id + "N").</summary>
        private static string NewCard(string mobile)
        {
            string card = "C" + Db.Unique(9);
            // The PS type is inserted only when missing, so every run and every test shares one
            // type row.
            Db.Exec("insert into t_rm_vip_type (type_id, type_name, saving_flag) select 'PS', 'POS stored value', '1' where not exists (select 1 from t_rm_vip_type where type_id = 'PS')");
            Db.Exec("insert into t_rm_vip_info (card_id, card_no, card_type, vip_name, mobile, card_status, branch_no, residual_amt, pass) values ({0}, {1}, 'PS', 'Member', {2}, '0', '0000', {3}, '123')",
                card, card + "N", mobile, SIConverter.Encrypt("100"));
            return card;
        }

        /// <summary>The card's stored-value balance, decoded from its stored form.</summary>
        private static decimal Balance(string card)
        {
            // residual_amt holds the encoded text. Decoding it gives a decimal string, for example
            // 100 for a fresh card.
            return decimal.Parse(SIConverter.Decrypt(Soap.Scalar<string>("select residual_amt from t_rm_vip_info where card_id = {0}", card)), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void Stock_of_an_item_and_a_barcode_query_without_branch()
        {
            string item = NewItem(12.5m);

            Assert.Equal(12.5m, decimal.Parse(Soap.Call(Soap.Ishop4, "GetItemStockQty", "branchNo", "0000", "itemNo", item).Text("GetItemStockQtyResult"), CultureInfo.InvariantCulture));
            var rows = Soap.Call(Soap.Root, "GetBarcodeInventory", "branchNo", "0000", "itemNo", item).Rows("GetBarcodeInventoryResult");
            Assert.Equal(item + "01", Assert.Single(rows)["item_barcode"]);
            Assert.Equal(12.5m, decimal.Parse(rows[0]["stock_qty"], CultureInfo.InvariantCulture));

            // With an empty branch the barcode query answers with a nil or missing result, which
            // Text reads as null.
            Assert.Null(Soap.Call(Soap.Root, "GetBarcodeInventory", "branchNo", "", "itemNo", item).Text("GetBarcodeInventoryResult"));
        }

        [Fact]
        public void A_member_is_found_by_card_number_and_by_phone_and_a_wrong_old_password_is_refused()
        {
            // The mobile number is 139 followed by a unique part, so the phone lookup finds this
            // card alone.
            string mobile = "139" + Db.Unique(8);
            string card = NewCard(mobile);

            Assert.Equal(card, Assert.Single(Soap.Call(Soap.Ishop4, "GetVipCardInfo", "cardNo", card + "N").Rows("GetVipCardInfoResult"))["card_id"]);
            // With isSav true the single row reports sav_flag "1", matching the saving_flag of
            // type PS.
            var byPhone = Assert.Single(Soap.Call(Soap.Root, "GetVipListByOther", "strInput", mobile, "isSav", true).Rows("GetVipListByOtherResult"));
            Assert.Equal(card + "N", byPhone["card_no"]);
            Assert.Equal("1", byPhone["sav_flag"]);

            // mess is a ref or out parameter. The service fills it in, and Text reads it beside
            // the result.
            var wrong = Soap.Call(Soap.Ishop4, "SavCardUpdatePass", "cardNo", card + "N", "cardId", card, "oldPass", "999", "newPass", "456", "mess", "");
            Assert.Equal("false", wrong.Text("SavCardUpdatePassResult"));
            Assert.Equal("原密码错误！", wrong.Text("mess"));
            Assert.Equal("123", Soap.Scalar<string>("select pass from t_rm_vip_info where card_id = {0}", card));
        }

        private static XElement Pay(string card, decimal amount, string password, string flowNo)
        {
            // bPayNeedPass is true, so the password is checked and the wrong-password case can be
            // tested.
            return Soap.Call(Soap.Root, "SavCardPlusAmt", "branchNo", "0000", "isManageByArea", false, "cardId", card, "cardNo", card + "N", "password", password,
                "payAmt", amount, "bPayNeedPass", true, "flowNO", flowNo, "cashierNo", "1001", "bIsStudy", false, "PayCardNum", "", "mess", "");
        }

        [Fact]
        public void A_stored_value_payment_lowers_the_balance_and_writes_its_flow_and_more_than_the_balance_or_a_wrong_password_is_refused()
        {
            string card = NewCard("");
            string flow = "F" + Db.Unique(9);

            // 100 − 30 leaves 70. The savelist row stores −30 as save_amt and 70 as remain_amt.
            var paid = Pay(card, 30m, "123", flow);
            Assert.Equal("1", paid.Text("SavCardPlusAmtResult"));
            Assert.Equal(70m, Balance(card));
            Assert.Equal(-30m, Soap.Scalar<decimal>("select save_amt from t_rm_vip_savelist where card_id = {0} and flow_no = {1} and oper_type = 'P'", card, flow));
            Assert.Equal(70m, Soap.Scalar<decimal>("select remain_amt from t_rm_vip_savelist where card_id = {0} and flow_no = {1}", card, flow));

            // 500 exceeds the 70 left, and password 000 is wrong. Both answer "0" with a message,
            // the balance stays 70 and the card still has one savelist row.
            var over = Pay(card, 500m, "123", flow + "B");
            Assert.Equal("0", over.Text("SavCardPlusAmtResult"));
            Assert.StartsWith("卡余额不足", over.Text("mess"));
            var badPass = Pay(card, 10m, "000", flow + "C");
            Assert.Equal("0", badPass.Text("SavCardPlusAmtResult"));
            Assert.Equal("卡密码错误！", badPass.Text("mess"));
            Assert.Equal(70m, Balance(card));
            Assert.Equal(1, Soap.Scalar<int>("select count(1) from t_rm_vip_savelist where card_id = {0}", card));
        }

        [Fact]
        public void A_gift_certificate_is_checked_and_spent_once()
        {
            string gift = "G" + Db.Unique(9), flow = "F" + Db.Unique(9);
            // The certificate is worth 50, has status 0 and stays valid for 30 more days.
            Db.Exec("insert into t_rm_gift_certificate (giftcert_no, gift_money, status, end_date) values ({0}, 50, '0', {1})", gift, DateTime.Today.AddDays(30));

            var info = Soap.Call(Soap.Ishop4, "GetGiftInfo", "giftNo", gift);
            // GetGiftInfoResult is an object whose fields are tempuri children, so gift_money is
            // read one level down.
            Assert.Equal(50m, decimal.Parse(info.Element(XName.Get("GetGiftInfoResult", "http://tempuri.org/")).Element(XName.Get("gift_money", "http://tempuri.org/")).Value, CultureInfo.InvariantCulture));
            // The same arguments are reused for a second spend, which has to fail.
            var spend = new object[] { "branchNo", "0000", "flowNo", flow, "payOper", "1001", "giftcertNo", gift, "isCertUse", true, "useCardID", "" };
            Assert.Equal("true", Soap.Call(Soap.Ishop4, "UpdateGiftInfo", spend).Text("UpdateGiftInfoResult"));
            // Spending sets status to 1 and stores the sale's flow_no. After that, GetGiftInfo
            // answers nil and a repeat spend answers false.
            Assert.Equal("1", Soap.Scalar<string>("select status from t_rm_gift_certificate where giftcert_no = {0}", gift));
            Assert.Equal(flow, Soap.Scalar<string>("select flow_no from t_rm_gift_certificate where giftcert_no = {0}", gift));

            Assert.Null(Soap.Call(Soap.Ishop4, "GetGiftInfo", "giftNo", gift).Text("GetGiftInfoResult"));
            Assert.Equal("false", Soap.Call(Soap.Ishop4, "UpdateGiftInfo", spend).Text("UpdateGiftInfoResult"));
        }

        private static XElement SaveSO(string customer, DataTable details)
        {
            // The customer goes in as supplierNo, payment falls due seven days from today, and the
            // details travel as a DataTable argument.
            return Soap.Call(Soap.Root, "SaveSOSheet", "operId", "1001", "currentBranchNo", "0000", "supplierNo", customer, "supplierSaleWay", "", "wareHouse", "0000",
                "buyer", "1001", "memo", "pos order", "expirationOfPay", DateTime.Today.AddDays(7), "details", details, "message", "");
        }

        [Fact]
        public void A_wholesale_order_is_saved_and_approved_once_and_an_unknown_customer_is_refused()
        {
            string item = NewItem(100m), customer = "W" + Db.Unique(7);
            // supcust_flag 'C' with discount 1 makes the customer that SaveSOSheet accepts.
            Db.Exec("insert into t_bd_supcust_info (supcust_no, supcust_flag, sup_name, discount) values ({0}, 'C', 'POS customer', 1)", customer);
            var details = new DataTable("details");
            details.Columns.Add("item_no");
            details.Columns.Add("real_qty", typeof(decimal));
            details.Columns.Add("valid_price", typeof(decimal));
            // One line of 3 at 8.5, so the sheet amount is 3 × 8.5 = 25.5.
            details.Rows.Add(item, 3m, 8.5m);

            var saved = SaveSO(customer, details);
            Assert.True(saved.Text("SaveSOSheetResult") == "true", saved.Text("message"));
            // On success, message carries the new sheet number, which begins with SO0000.
            string sheetNo = saved.Text("message");
            Assert.StartsWith("SO0000", sheetNo);
            Assert.Equal(25.5m, Soap.Scalar<decimal>("select sheet_amt from t_wm_sheet_master where sheet_no = {0} and supcust_no = {1}", sheetNo, customer));
            Assert.Equal(3m, Soap.Scalar<decimal>("select real_qty from t_wm_sheet_detail where sheet_no = {0} and item_no = {1}", sheetNo, item));

            var approve = new object[] { "sheetNo", sheetNo, "operId", "1001", "branchNo", "0000", "memo", "" };
            // Approval sets approve_flag to 1 and records operator 1001 as confirm_man.
            Assert.Equal("true", Soap.Call(Soap.Root, "ApproveSOSheet", approve).Text("ApproveSOSheetResult"));
            Assert.Equal("1", Soap.Scalar<string>("select approve_flag from t_wm_sheet_master where sheet_no = {0}", sheetNo));
            Assert.Equal("1001", Soap.Scalar<string>("select confirm_man from t_wm_sheet_master where sheet_no = {0}", sheetNo));
            // Approving the same sheet again answers false and names the sheet in the message.
            var again = Soap.Call(Soap.Root, "ApproveSOSheet", approve);
            Assert.Equal("false", again.Text("ApproveSOSheetResult"));
            Assert.Equal("单据[" + sheetNo + "]已审核！", again.Text("message"));

            // An unknown customer is refused, and the message ends with the not-found wording.
            var unknown = SaveSO("X" + Db.Unique(7), details);
            Assert.Equal("false", unknown.Text("SaveSOSheetResult"));
            Assert.EndsWith("]不存在或无效!", unknown.Text("message"));
        }

        private static decimal Dec(string text)
        {
            // Service answers write numbers with a dot, so parsing uses the invariant culture.
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void A_POS_top_up_and_its_reversal_show_on_the_refund_page_and_in_the_branch_top_up_total()
        {
            string card = NewCard("137" + Db.Unique(8)), branch = "S" + Db.Unique(5), sheet = "R" + Db.Unique(9);
            // Sums the branch's top-ups from today to tomorrow. The unique branch means only this
            // test's top-ups are counted.
            Func<decimal> branchTotal = () => Dec(Soap.Call(Soap.Ishop4, "GetSavAmt", "BranchNo", branch, "BeginDate", DateTime.Today, "EndDate", DateTime.Today.AddDays(1))
                .Rows("GetSavAmtResult").Single()["sav_amt"]);
            // Adding 80 in cash to a balance of 100 gives 180. addAcc 0 adds no points.
            var topUp = Soap.Call(Soap.Ishop4, "SavCardAddAmtByRMB", "storeNo", branch, "cashierNO", "1001", "shiftNumber", "1", "sheetNo", sheet, "cardId", card,
                "cardNo", card + "N", "addAmt", 80m, "addAcc", 0m, "strRemainAmt", "", "payAmt", 80m, "payType", "RMB", "payCardNum", "", "checkdata", "");
            Assert.Equal("true", topUp.Text("SavCardAddAmtByRMBResult"));
            Assert.Equal(180m, Balance(card));
            Assert.Equal(80m, branchTotal());
            // The refund page lists the top-up: cell 2 holds the sheet number and cell 11 the
            // refundable amount.
            var refund = new PageClient().Open("ProCode/VIP/ValueCardRefund.aspx", "8109").Set("cardid", card).Click("btnQ");
            var row = Assert.Single(refund.Rows("gvList"));
            Assert.Equal(sheet, row[2]);
            Assert.Equal(80m, Dec(row[11]));

            // Each call queries the recharge list afresh. The CZ row's inverse_flag moves from 0
            // to 1 once the top-up is reversed.
            Func<Dictionary<string, string>> recharge = () => Soap.Call(Soap.Root, "GetVipRechargeList", "jsonString", "{\"cardId\":\"" + card + "\"}")
                .Rows("GetVipRechargeListResult").Single(r => r["oper_type"] == "CZ");
            Assert.Equal("0", recharge()["inverse_flag"]);
            // InverseRecharge takes the CZ row's flow_id and answers with JSON text inside its
            // Result.
            Func<JObject> inverse = () => JObject.Parse(Soap.Call(Soap.Root, "InverseRecharge", "jsonString",
                "{\"flowId\":" + recharge()["flow_id"] + ",\"branchNo\":\"" + branch + "\",\"operId\":\"1001\"}").Text("InverseRechargeResult"));
            var done = inverse();
            Assert.True((bool)done["Success"], (string)done["Message"]);
            // The reversal takes the 80 back off, so the balance returns to 100, the branch total
            // to 0, and the refund page lists nothing.
            Assert.Equal(100m, Balance(card));
            Assert.Equal(0m, branchTotal());
            Assert.Equal("1", recharge()["inverse_flag"]);
            Assert.Empty(refund.Click("btnQ").Rows("gvList"));
            // A second reversal of the same flow is refused.
            Assert.Equal("该充值已冲账！", (string)inverse()["Message"]);
        }

        [Fact]
        public void The_POS_top_up_bonus_follows_the_rule_the_recharge_bonus_page_wrote()
        {
            string branch = "S" + Db.Unique(5);
            // The rule covers top-ups from 300 to 399.99, valid from yesterday through tomorrow,
            // and gives 30 money, 6 points and a count of 3. Its memo holds the branch, like
            // branch_no.
            Db.Exec("insert into t_rm_vip_saveset (branch_no, start_amt, end_amt, begin_date, end_date, send_amt, send_acc, send_cnt, memo) " +
                    "values ({0}, 300, 399.99, {1}, {2}, 30, 6, 3, {0})", branch, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
            try
            {
                Func<decimal, decimal> bonus = amt => Dec(Soap.Call(Soap.Ishop4, "GetRechargeSentAmt", "RechareAmt", amt, "BranchNo", branch).Text("GetRechargeSentAmtResult"));
                // 350 falls inside the range and gets 30. 400 and 299 fall outside it and get 0.
                Assert.Equal(30m, bonus(350m));
                Assert.Equal(0m, bonus(400m));
                Assert.Equal(0m, bonus(299m));
                // Under the same rule a top-up of 350 with a bonus of 30 earns 6 points.
                Assert.Equal(6m, Dec(Soap.Call(Soap.Ishop4, "GetRechargeSentAcc", "RechareAmt", 350m, "SendAcc", 30m, "branchNo", branch).Text("GetRechargeSentAccResult")));
                // GetRechargeSet returns the matching rule's fields as tempuri children of its
                // Result.
                var set = Soap.Call(Soap.Ishop4, "GetRechargeSet", "RechareAmt", 350m, "SendAmt", 30m, "BranchNo", branch)
                    .Element(XName.Get("GetRechargeSetResult", "http://tempuri.org/"));
                Func<string, string> field = name => set.Element(XName.Get(name, "http://tempuri.org/")).Value;
                Assert.Equal(300m, Dec(field("start_amt")));
                Assert.Equal("3", field("send_cnt"));
            }
            finally
            {
                Db.Exec("delete from t_rm_vip_saveset where branch_no = {0}", branch);
            }
        }

        [Fact]
        public void Points_the_POS_takes_and_adds_keep_earned_deducted_and_current_points_and_it_offers_the_points_gifts()
        {
            string card = NewCard("136" + Db.Unique(8)), cheap = NewItem(5m), dear = NewItem(5m);
            // as the redemption page leaves a card that earned 500 points and redeemed 300
            Db.Exec("update t_rm_vip_info set acc_num = 500, dec_num = 300, now_acc_num = 200 where card_id = {0}", card);
            // Two gifts cost 150 and 300 points. Both are valid for all branches from today until
            // five days ahead.
            foreach (var gift in new[] { Tuple.Create(cheap, 150m), Tuple.Create(dear, 300m) })
                Db.Exec("insert into t_rm_vip_good (item_no, branch_no, vg_bdate, vg_edate, vg_num, vg_vip_num) values ({0}, 'ALL', {1}, {2}, 1, {3})",
                    gift.Item1, DateTime.Today, DateTime.Today.AddDays(5), gift.Item2);
            // Joins the three point fields into one string, for example 520.00|450.00|70.00.
            Func<string> points = () => Soap.Scalar<string>("select acc_num || '|' || dec_num || '|' || now_acc_num from t_rm_vip_info where card_id = {0}", card);

            // The payable points equal now_acc_num, which is 200.
            Assert.Equal(200m, Dec(Soap.Call(Soap.Ishop4, "GetVipPayPoint", "strFlowNo", "", "strStoreNo", "0000", "strCardNo", card + "N").Text("GetVipPayPointResult")));
            // With 200 points the 150-point gift is offered and the 300-point one is not.
            var gifts = Soap.Call(Soap.Ishop4, "GetGoodsByVipForWeight", "branchNo", "0000", "vipNum", 200m).Rows("GetGoodsByVipForWeightResult");
            Assert.Contains(gifts, g => g["item_no"] == cheap);
            Assert.DoesNotContain(gifts, g => g["item_no"] == dear);

            Func<decimal, string> redeem = acc => Soap.Call(Soap.Ishop4, "InserGoodsFlowForWeightByJson", "branchNo", "0000", "card_id", card, "operId", "1001", "adAcc", acc)
                .Text("InserGoodsFlowForWeightByJsonResult");
            // Redeeming 150 moves dec_num from 300 to 450 and now_acc_num from 200 to 50. Adding
            // 20 then moves acc_num from 500 to 520 and now_acc_num from 50 to 70.
            Assert.Equal("1", redeem(150m));
            Assert.Equal("1", Soap.Call(Soap.Ishop4, "AddScoreByJson", "modelStr", "{\"card_id\":\"" + card + "\",\"branch_no\":\"0000\"}", "add_score", 20m)
                .Text("AddScoreByJsonResult"));
            Assert.Equal("520.00|450.00|70.00", points());
            // 100 is more than the 70 left, so the redemption answers "0" and none of the three
            // fields change.
            Assert.Equal("0", redeem(100m));
            Assert.Equal("520.00|450.00|70.00", points());
        }

        [Fact]
        public void A_redemption_adds_its_quantity_to_the_gift_row_the_POS_was_offered()
        {
            string item = NewItem(5m);
            Db.Exec("insert into t_rm_vip_good (item_no, branch_no, vg_bdate, vg_edate, vg_num, vg_vip_num) values ({0}, 'ALL', {1}, {2}, 1, 40)",
                item, DateTime.Today, DateTime.Today.AddDays(5));
            // The offered gift row's flow_no is the key UpdateSoldqty takes.
            string gift = Soap.Call(Soap.Ishop4, "GetGoodsByVip", "branchNo", "0000", "vipNum", 40m).Rows("GetGoodsByVipResult").Single(g => g["item_no"] == item)["flow_no"];
            Func<string, string> sold = flowNo => Soap.Call(Soap.Ishop4, "UpdateSoldqty", "newsale", 2m, "flowno", flowNo).Text("UpdateSoldqtyResult");
            // Two sales of 2 add up to sold_qty 4. An unknown flow number, "0", answers false.
            Assert.Equal("true", sold(gift));
            Assert.Equal("true", sold(gift));
            Assert.Equal(4m, Soap.Scalar<decimal>("select sold_qty from t_rm_vip_good where item_no = {0}", item));
            Assert.Equal("false", sold("0"));
        }

        [Fact]
        public void Top_ups_sent_at_once_answer_success_only_for_those_that_landed()
        {
            string card = NewCard("");
            // Eight top-ups of 10 run at once on one card, each with its own flowNO. The test does
            // not require all of them to land.
            var answers = System.Threading.Tasks.Task.WhenAll(Enumerable.Range(0, 8).Select(i => System.Threading.Tasks.Task.Run(() => Soap.Call(Soap.Root, "SavCardAddAmt",
                "branchNo", "0000", "isManageByArea", false, "cardId", card, "cardNo", card + "N", "addAmt", 10m, "flowNO", "A" + i + card, "cashierN0", "1001",
                "oriPayNum", 0, "bIsStudy", false, "payCardNum", "", "mess", "")))).Result;
            // However many landed, each one must match one CZ savelist row and 10 on the balance.
            // If all eight landed, the balance is 100 + 80 = 180.
            int landed = answers.Count(a => a.Text("SavCardAddAmtResult") == "1");
            Assert.Equal(landed, Soap.Scalar<int>("select count(1) from t_rm_vip_savelist where card_id = {0} and oper_type = 'CZ'", card));
            Assert.Equal(100m + 10 * landed, Balance(card));
        }

        [Fact]
        public void Front_of_shop_payment_methods_are_valid_at_the_POS_and_stopped_ones_and_other_accounting_codes_are_not()
        {
            string code = "Y" + Db.Unique(5), stopped = "Z" + Db.Unique(5);
            // The pay_flag '4' row is the case of another accounting code, and it must come back
            // invalid.
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name, rate) values ({0}, '4', '运费', 1)", code);
            // as the accounting code page stores a front-of-shop payment method set 停用
            Db.Exec("insert into t_bd_payment_info (pay_way, pay_flag, pay_name, rate, acc_flag) values ({0}, '0', '停用的付款', 1, '1')", stopped);
            try
            {
                // The answer is a JSON array of pay_way and valid pairs, turned into a lookup. A
                // missing key throws.
                var valid = JArray.Parse(Soap.Call(Soap.Root, "GetPayMethodValidity").Text("GetPayMethodValidityResult"))
                    .ToDictionary(m => (string)m["pay_way"], m => (bool)m["valid"]);
                // RMB, CRD, WXF and SPY must all be present and valid.
                Assert.True(valid["RMB"] && valid["CRD"] && valid["WXF"] && valid["SPY"]);
                Assert.False(valid[code]);
                Assert.False(valid[stopped]);
            }
            finally
            {
                Db.Exec("delete from t_bd_payment_info where pay_way in ({0}, {1})", code, stopped);
            }
        }

        [Fact]
        public void Payments_on_a_reservation_add_up_and_their_pay_flows_are_numbered_one_after_another()
        {
            string flow = "CO" + Db.Unique(9);
            var order = new DataSet("order");
            var master = order.Tables.Add("master");
            foreach (var column in new[] { "flow_no", "branch_no", "oper_id" }) master.Columns.Add(column);
            master.Columns.Add("order_amt", typeof(decimal));
            master.Rows.Add(flow, "0000", "1001", 100m);
            // The order is saved for 100 under its flow_no, with ds sent as a DataSet.
            Assert.Equal("true", Soap.Call(Soap.Root, "SavePosCusOrder", "ds", order).Text("SavePosCusOrderResult"));

            var pay = new DataSet("pay");
            var lines = pay.Tables.Add("pay");
            foreach (var column in new[] { "flow_no", "branch_no", "pay_way", "oper_id" }) lines.Columns.Add(column);
            lines.Columns.Add("pay_amount", typeof(decimal));
            // Two payment lines, 20 in RMB and 30 in ZFB, are sent in one call.
            lines.Rows.Add(flow, "0000", "RMB", "1001", 20m);
            lines.Rows.Add(flow, "0000", "ZFB", "1001", 30m);
            Assert.Equal("true", Soap.Call(Soap.Root, "SavePosCusAmt", "ds", pay).Text("SavePosCusAmtResult"));
            // pay_amt sums the lines: 20 + 30 = 50.
            Assert.Equal(50m, Soap.Scalar<decimal>("select pay_amt from t_rm_cus_order where flow_no = {0}", flow));
            // The pay flows are numbered 1 and 2 in the order the lines were sent.
            Assert.Equal("1 RMB,2 ZFB", Soap.Scalar<string>("select string_agg(flow_id || ' ' || pay_way, ',' order by flow_id) from t_rm_payflow where flow_no = {0}", flow));
        }

        private static XElement SpecPay(string card, decimal amount, string flowNo)
        {
            // payNeedPass is false, so the empty password is not checked.
            var dto = new XElement("dto", new XElement("branchNo", "0000"), new XElement("cardId", card), new XElement("cardNo", card + "N"), new XElement("password", ""),
                new XElement("payNeedPass", "false"), new XElement("payAmt", amount), new XElement("flowNo", flowNo), new XElement("cashierNo", "1001"));
            return Soap.Call(Soap.Root, "SavCardPlusAmtBySpecial", "savDTO", dto, "mess", "");
        }

        [Fact]
        public void A_special_stored_value_topped_up_at_the_member_page_is_listed_and_spent_at_the_POS()
        {
            string card = NewCard("135" + Db.Unique(8)), topUp = "PT" + Db.Unique(9), sale = "F" + Db.Unique(9);
            // as the top-up page stores a special-purpose top-up of 60 for item class 01
            Db.Exec("insert into t_rm_vip_specsav (flow_no, card_id, value_type, check_flag, check_items, acc_num, real_num, residual_amt, branch_no, oper_date) " +
                    "values ({0}, {1}, '0', 'C', '01', 60, 60, 60, '0000', {2})", topUp, card, DateTime.Now);
            // The CZ savelist row with spec_flag '1' is the member-page record of the same top-up
            // of 60.
            Db.Exec("insert into t_rm_vip_savelist (flow_no, card_id, oper_type, save_amt, pay_amt, pay_way, spec_flag, branch_no, oper_date) " +
                    "values ({0}, {1}, 'CZ', 60, 60, 'RMB', '1', '0000', {2})", topUp, card, DateTime.Now);

            // With isPay false the single special top-up is listed with 60 remaining.
            var spec = Soap.Call(Soap.Root, "GetSpecSavList", "cardId", card, "isPay", false).Rows("GetSpecSavListResult").Single();
            Assert.Equal(topUp, spec["flow_no"]);
            Assert.Equal(60m, Dec(spec["remain_amt"]));

            // Paying 25 from it links the pay flow to the top-up through spec_flow_id and leaves
            // the ordinary balance at 100.
            var paid = SpecPay(card, 25m, sale);
            Assert.Equal("1", paid.Text("SavCardPlusAmtBySpecialResult"));
            var flow = Soap.Call(Soap.Root, "GetSpecSavPayFlow", "flowNo", sale).Rows("GetSpecSavPayFlowResult").Single();
            Assert.Equal(spec["flow_id"], flow["spec_flow_id"]);
            Assert.Equal(25m, Dec(flow["pay_amt"]));
            Assert.Equal(100m, Balance(card));
            // The refund page shows 60 − 25 = 35 left on the special top-up.
            var row = Assert.Single(new PageClient().Open("ProCode/VIP/ValueCardRefund.aspx", "8109").Set("cardid", card).Click("btnQ").Rows("gvList"));
            Assert.Equal(35m, Dec(row[11]));

            // 50 is more than the 35 left, so the payment answers "0" and residual_amt stays at
            // 35.
            var over = SpecPay(card, 50m, sale + "B");
            Assert.Equal("0", over.Text("SavCardPlusAmtBySpecialResult"));
            Assert.Equal("专项储值余额不足！", over.Text("mess"));
            Assert.Equal(35m, Soap.Scalar<decimal>("select residual_amt from t_rm_vip_specsav where flow_no = {0}", topUp));
        }
    }
}
