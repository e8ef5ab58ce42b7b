/*
 * Integration tests that drive the promotion pages of a running site, through PageClient and
 * direct HTTP posts, then read back what those pages wrote to the t_rm_plan_* tables with raw SQL
 * through EvmetorRepository. Each test instance draws a suffix u; the constructor inserts two
 * branches named from it, and AddPlan writes plans whose numbers and names carry it. Dispose
 * deletes plan details, plan branches, plan masters and then the branches, all found by that
 * suffix. Tests that also insert items or item classes remove them in their own finally blocks.
 * Postpone and branch copy are called directly, the way the pages' scripts post them, through
 * Delay and BatchCopy.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// Promotions against the started site: the promotion wizard (ProCode/Prc/PromotionGuide.aspx), the plan
    /// list (ProCode/Prc/PromotionProject.aspx, menu 3301) and the copy of a branch's promotions to other branches
    /// (CommonPage/PromotionBranchSelected.aspx), over branches and plans the test writes.
    /// </summary>
    [Collection("Database")]
    public class PromotionTests : IDisposable
    {
        /// <summary>
        /// Used both to open the plan list and as the referring page when the wizard or the report
        /// page is opened.
        /// </summary>
        private const string ListPage = "ProCode/Prc/PromotionProject.aspx";
        /// <summary>
        /// Suffix shared by every branch, plan and item this instance writes, so Dispose and the
        /// finally blocks can find them again by pattern.
        /// </summary>
        private readonly string u = Db.Unique(6);

        /// <summary>
        /// For example, n = 1 gives "P" + u + "1", which the "P" + u + "%" pattern in Dispose
        /// matches.
        /// </summary>
        private string Branch(int n) { return "P" + u + n; }

        public PromotionTests()
        {
            // Branch(1) carries the plans in the tests; Branch(2) is only the target of the branch
            // copy.
            for (int n = 1; n <= 2; n++)
            {
                // The branch name "促销店" + u + n is the text the copy test later looks for on the
                // branch tree.
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type, branch_header) values ({0}, {1}, '3', '0000')",
                    Branch(n), "促销店" + u + n);
            }
        }

        public void Dispose()
        {
            // Details and plan branches are found through the master's plan_name, so they must go
            // before the masters. Copied and postponed plans keep a name containing u, so they are
            // removed here too.
            Db.Exec("delete from t_rm_plan_detail where plan_no in (select plan_no from t_rm_plan_master where plan_name like {0})", "%" + u + "%");
            Db.Exec("delete from t_rm_plan_branch where plan_no in (select plan_no from t_rm_plan_master where plan_name like {0})", "%" + u + "%");
            Db.Exec("delete from t_rm_plan_master where plan_name like {0}", "%" + u + "%");
            // Runs last, after every plan row that names these branches is gone.
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "P" + u + "%");
        }

        /// <summary>
        /// Enumerable.Single throws unless the query returns exactly one row, so each call also
        /// asserts that exactly one matching row exists.
        /// </summary>
        private static T Single<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<T>(sql, args).Single();
            }
        }

        /// <summary>The wizard opened from the list for a new plan, its base information filled in (default rule DD, range A).</summary>
        private PageClient NewPlan(string name, DateTime begin, DateTime end)
        {
            // operType=1 opens the wizard for a new plan, under menu 3301 and with the list page
            // as referrer; the status is checked before any field is filled.
            var c = new PageClient().Open("ProCode/Prc/PromotionGuide.aspx?operType=1", "3301", Site.Url + "/" + ListPage);
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // The two times cover the whole day, and only Branch(1) is put in the branch list.
            return c.Set("txtPlanName", name)
                .Set("txtBeginAndEnd$txtBeginTime", begin.ToString("yyyy-MM-dd")).Set("txtBeginAndEnd$txtEndTime", end.ToString("yyyy-MM-dd"))
                .Set("txtStart", "00:00:00").Set("txtEnd", "23:59:59").Set("txtBranchList", Branch(1));
        }

        /// <summary>A plan written as the wizard saves it: header, branches and rule parameters (para=value per row).</summary>
        private string AddPlan(string name, string ruleNo, string rangeFlag, string approveFlag, string[] branches, params string[] rows)
        {
            // The extra Db.Unique(4) keeps plan numbers apart when one test adds several plans.
            string planNo = "PS" + u + Db.Unique(4);
            // The plan runs from today until one second before day 20. For example, if today is
            // the 1st, the end is the 20th at 23:59:59.
            Db.Exec("insert into t_rm_plan_master (plan_no, plan_name, rule_no, range_flag, begin_date, end_date, week, vip_type, price_option, " +
                    "is_subcode_special_price, approve_flag, oper_date, oper_man, oper_branch) values ({0}, {1}, {2}, {3}, {4}, {5}, '1111111', 'ALL', 0, false, {6}, {7}, '1001', '0000')",
                planNo, name, ruleNo, rangeFlag, DateTime.Today, DateTime.Today.AddDays(20).AddSeconds(-1), approveFlag, DateTime.Now);
            foreach (string branch in branches)
                Db.Exec("insert into t_rm_plan_branch (plan_no, branch_no) values ({0}, {1})", planNo, branch);
            // Each row string becomes one detail row per "para=value" pair, all with the same
            // row_id. For example, "CLS1=c;ITEM1=i;T2=2;R1=39.9" gives four rows with row_id 1. A
            // pair without '=' throws at index [1].
            for (int row = 1; row <= rows.Length; row++)
                foreach (string pair in rows[row - 1].Split(';'))
                    Db.Exec("insert into t_rm_plan_detail (plan_no, row_id, rule_para, rule_val) values ({0}, {1}, {2}, {3})",
                        planNo, row, pair.Split('=')[0], pair.Split('=')[1]);
            return planNo;
        }

        /// <summary>
        /// Returns the details as "row:para=value" items joined by spaces, for example "1:R1=0.9",
        /// or an empty string when the plan has none.
        /// </summary>
        private static string Detail(string planNo)
        {
            using (var rep = new EvmetorRepository())
            {
                // The ordering by rule_para is a text order, which is why CLS1, ITEM1, R1 and T2
                // appear in that order in the expected strings.
                return string.Join(" ", rep.Database.SqlQuery<string>(
                    "select cast(row_id as varchar) + ':' + rule_para + '=' + rule_val from t_rm_plan_detail where plan_no = {0} order by row_id, rule_para", planNo));
            }
        }

        [Fact]
        public void A_plan_saved_by_the_wizard_is_listed_and_approved()
        {
            // The name carries u, so the list query below can find this plan by u alone.
            string name = "整店八折" + u;
            // One discount for the whole store: typed into the detail grid's discount cell, sent with the save.
            var c = NewPlan(name, DateTime.Today, DateTime.Today.AddDays(10)).Set("gvList$ctl02$txtdiscount", "0.8").Click("btnSave");
            Assert.Contains("保存成功！", c.Alerts);

            string planNo = Single<string>("select plan_no from t_rm_plan_master where plan_name = {0}", name);
            // The wizard's defaults give rule DD and range A, and a saved plan starts unapproved
            // (0).
            Assert.Equal("DD|A|0", Single<string>("select rule_no + '|' + range_flag + '|' + approve_flag from t_rm_plan_master where plan_no = {0}", planNo));
            // The discount cell's 0.8 is stored as parameter R1 of row 1.
            Assert.Equal("R1=0.8", Single<string>("select rule_para + '=' + rule_val from t_rm_plan_detail where plan_no = {0} and row_id = 1", planNo));
            Assert.Equal(Branch(1), Single<string>("select branch_no from t_rm_plan_branch where plan_no = {0}", planNo));

            var list = new PageClient().Open(ListPage, "3301").Set("txtPlanName", u).Click("btnQuery");
            var row = list.Rows("gvSheetQuery").Single();
            // Grid columns 2, 3 and 9 hold the plan name, the rule and the approval text.
            Assert.Equal(new[] { name, "DD", "未审核" }, new[] { row[2], row[3], row[9] });

            // The list's actions read the chosen plan from this hidden field, so it is set before
            // each button click.
            list.Set("ctl00_hidSheet_No", planNo).Click("btnApprove");
            Assert.Contains("审核成功！", list.Alerts);
            // Approval sets the flag to 1 and records confirm_man.
            Assert.Equal("1|1001", Single<string>("select approve_flag + '|' + confirm_man from t_rm_plan_master where plan_no = {0}", planNo));

            // Printed: the same browser opens the print page with the listed plans.
            list.Set("rblApproveFlag", "").Click("btnQuery").Click("btnPrint");
            // The print click answers with a page that points to the report; the report itself is
            // then opened with the same client.
            Assert.Contains("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuId=3301", list.Html);
            list.Open("RdlcDoc/ReportShow.aspx?ReportName=BasicCode&menuId=3301", null, Site.Url + "/" + ListPage);
            // The report lists the plan with its number, its name and its approved status.
            Assert.Contains(list.Rows("gvReport"), r => r.Contains(planNo) && r.Contains(name) && r.Contains("已审核"));
        }

        [Fact]
        public void A_plan_ending_before_it_starts_is_refused_with_its_message()
        {
            string name = "倒置日期" + u;
            // The begin date is four days after the end date.
            var c = NewPlan(name, DateTime.Today.AddDays(5), DateTime.Today.AddDays(1)).Set("gvList$ctl02$txtdiscount", "0.8").Click("btnSave");
            Assert.Contains("促销开始日期不能大于结束日期,请重新输入！", c.Alerts);
            // The refusal happens before anything is written.
            Assert.Equal(0, Single<int>("select count(1) from t_rm_plan_master where plan_name = {0}", name));
        }

        [Fact]
        public void Copying_a_plan_in_the_wizard_saves_a_new_plan_with_its_items()
        {
            // Dispose does not cover items or classes, so they are removed in the finally block
            // below.
            string item = "I" + u, cls = "K" + u;
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, cls_parent, comp_rate) values ({0}, {1}, '', 0)", cls, "类别" + u);
            Db.Exec("insert into t_bd_item_info (item_no, item_name, item_subno, item_clsno, price, base_price, sale_price, sale_flag) " +
                    "values ({0}, {1}, 'S1', {2}, 30, 30, 59, '0')", item, "衬衫" + u, cls);
            try
            {
                // A PS plan over range I, already approved, with one row holding the class, the
                // item, T2=2 and R1=39.9.
                string planNo = AddPlan("衬衫特价" + u, "PS", "I", "1", new[] { Branch(1) }, "CLS1=" + cls + ";ITEM1=" + item + ";T2=2;R1=39.9");

                // The list's copy opens the wizard with operType=2: the plan's items come back in the detail grid.
                var c = new PageClient().Open("ProCode/Prc/PromotionGuide.aspx?operType=2&plan_no=" + planNo, "3301", Site.Url + "/" + ListPage);
                var row = c.Rows("gvList").Single();
                // Columns 1 to 7 show the item's number, name, sub number, the two inserted prices
                // with two decimals, and its class number and class name.
                Assert.Equal(new[] { item, "衬衫" + u, "S1", "59.00", "30.00", cls, "类别" + u }, row.Skip(1).Take(7));
                // The plan number is blank, so the save below creates a new plan instead of
                // overwriting the source.
                Assert.Equal("", c.Value("txtPlanNo"));

                c.Set("txtPlanName", "衬衫特价复制" + u).Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                string copyNo = Single<string>("select plan_no from t_rm_plan_master where plan_name = {0}", "衬衫特价复制" + u);
                Assert.NotEqual(planNo, copyNo);
                Assert.Equal("PS|I|0|" + Branch(1), Single<string>(
                    "select m.rule_no + '|' + m.range_flag + '|' + m.approve_flag + '|' + b.branch_no from t_rm_plan_master m join t_rm_plan_branch b on b.plan_no = m.plan_no where m.plan_no = {0}", copyNo));
                // The saved values come back as 39.90 and 2.00, so they are mapped back to the
                // form AddPlan wrote before comparing.
                Assert.Equal("1:CLS1=" + cls + " 1:ITEM1=" + item + " 1:R1=39.9 1:T2=2", Detail(copyNo).Replace("39.90", "39.9").Replace("2.00", "2"));
            }
            finally
            {
                // These deletes run before Dispose, which removes the plans only afterwards.
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
                Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", cls);
            }
        }

        [Fact]
        public void An_approved_gift_plan_opens_with_its_item_and_gift_rows()
        {
            string item = "I" + u, gift = "G" + u;
            Db.Exec("insert into t_bd_item_info (item_no, item_name, item_subno, price, base_price, sale_price, sale_flag) values ({0}, {1}, 'S1', 30, 30, 59, '0'), " +
                    "({2}, {3}, 'S2', 3, 3, 5, '0')", item, "衬衫" + u, gift, "袜子" + u);
            try
            {
                // Row 1 names the bought item, T1=2, the gift as BARCODE1 and R1=1.
                string planNo = AddPlan("买二送袜" + u, "FG", "I", "1", new[] { Branch(1) }, "ITEM1=" + item + ";T1=2;BARCODE1=" + gift + ";R1=1");

                // The list opens an approved plan with operType=3, its grids read-only.
                var c = new PageClient().Open("ProCode/Prc/PromotionGuide.aspx?operType=3&plan_no=" + planNo, "3301", Site.Url + "/" + ListPage);
                // The bought item shows in gvList and the gift in gvSend, one row each.
                Assert.Equal(new[] { item, "衬衫" + u }, c.Rows("gvList").Single().Skip(1).Take(2));
                Assert.Equal(new[] { gift, "袜子" + u }, c.Rows("gvSend").Single().Skip(1).Take(2));
            }
            finally
            {
                Db.Exec("delete from t_bd_item_info where item_no in ({0}, {1})", item, gift);
            }
        }

        [Fact]
        public void Draft_plans_are_deleted_approved_ones_postponed_until_stopped()
        {
            string name = "延期" + u;
            // Two plans that differ only in approval: the draft (0) and the approved one (1).
            string draftNo = AddPlan("草稿" + u, "DD", "A", "0", new[] { Branch(1) }, "R1=0.9");
            string planNo = AddPlan(name, "DD", "A", "1", new[] { Branch(1) }, "R1=0.9");
            var list = new PageClient().Open(ListPage, "3301");
            list.Set("ctl00_hidSheet_No", draftNo).Click("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            // An empty Detail shows the delete also removed the plan's detail rows.
            Assert.Equal("", Detail(draftNo));
            Assert.Equal(0, Single<int>("select count(1) from t_rm_plan_master where plan_no = {0}", draftNo));
            list.Set("ctl00_hidSheet_No", planNo).Click("btnDelete");
            Assert.Contains("已审核的促销不能删除！", list.Alerts);

            // Postponing writes a copy over the new period and approves it at once.
            DateTime begin = DateTime.Today.AddDays(30), end = DateTime.Today.AddDays(40);
            // Delay returns the server method's message text.
            Assert.Equal("延期成功！", Delay(begin, end, planNo));
            // The postponed copy keeps the name, so it is told apart by its different number.
            string newNo = Single<string>("select plan_no from t_rm_plan_master where plan_name = {0} and plan_no <> {1}", name, planNo);
            // Each date is combined with Delay's 08:00:00 or 22:00:00 start and end time. Style
            // 120 cut to 16 characters gives "yyyy-MM-dd HH:mm", and the copy is already approved
            // (1).
            Assert.Equal("1|" + begin.ToString("yyyy-MM-dd") + " 08:00|" + end.ToString("yyyy-MM-dd") + " 22:00", Single<string>(
                "select approve_flag + '|' + convert(varchar(16), begin_date, 120) + '|' + convert(varchar(16), end_date, 120) from t_rm_plan_master where plan_no = {0}", newNo));
            Assert.Equal("1:R1=0.9", Detail(newNo));

            list.Set("ctl00_hidSheet_No", planNo).Click("btnStop");
            Assert.Contains("终止成功！", list.Alerts);
            // Stopping sets approve_flag to 2, and a stopped plan can no longer be postponed.
            Assert.Equal("2", Single<string>("select approve_flag from t_rm_plan_master where plan_no = {0}", planNo));
            Assert.Equal("延期失败，该促销已终止，不允许延期!", Delay(begin, end, planNo));
        }

        /// <summary>The list's postpone, as its script calls it (AjaxPro DelayPromotion), with the operator cookie.</summary>
        private static string Delay(DateTime begin, DateTime end, string planNo)
        {
            // The AjaxPro handler path names the page class; the header below picks the method,
            // and the JSON property names match its parameters.
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/ProCode_Prc_PromotionProject,EVMETOR.ESHOP5.Web.ashx");
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Add("X-AjaxPro-Method", "DelayPromotion");
            request.Content = new StringContent(new JObject { ["bDate"] = begin.ToString("yyyy-MM-dd"), ["eDate"] = end.ToString("yyyy-MM-dd"),
                ["bTime"] = "08:00:00", ["eTime"] = "22:00:00", ["sheet_no"] = planNo }.ToString(), Encoding.UTF8, "application/json");
            using (var client = new HttpClient())
            {
                // Both .Result calls block until the response arrives. If the reply has no "value"
                // key, the cast gives null.
                return (string)JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result)["value"];
            }
        }

        [Fact]
        public void A_branchs_promotions_copy_to_a_second_branch()
        {
            // An approved plan on Branch(1), so Branch(1) appears on the tree of branches with
            // valid plans.
            string planNo = AddPlan("门店复制" + u, "DD", "A", "1", new[] { Branch(1) }, "R1=0.9");

            // The tree lists the branches with valid plans; the list the branches to copy to.
            var c = new PageClient().Open("CommonPage/PromotionBranchSelected.aspx");
            Assert.Contains("促销店" + u + "1", c.Text);
            // Column 2 of the target grid holds branch numbers.
            Assert.Contains(Branch(2), c.Rows("gvItemList").Select(r => r[2]));

            // A target list that includes the source branch is refused with this message.
            Assert.Equal("目标门店不能包含复制门店本身", BatchCopy(Branch(1), Branch(2) + "," + Branch(1)));
            // "0000" is the reply of a copy that was accepted.
            Assert.Equal("0000", BatchCopy(Branch(1), Branch(2)));
            using (var rep = new EvmetorRepository())
            {
                // The copy adds Branch(2) to the existing plan instead of writing a new plan.
                Assert.Equal(new[] { Branch(1), Branch(2) },
                    rep.Database.SqlQuery<string>("select branch_no from t_rm_plan_branch where plan_no = {0} order by branch_no", planNo).ToArray());
            }
        }

        /// <summary>The copy page's page method DoSaveBatchCopy, as its script posts it.</summary>
        private static string BatchCopy(string oldBranch, string toBranches)
        {
            // The page method is posted as JSON, and the response wraps its return value in "d".
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/CommonPage/PromotionBranchSelected.aspx/DoSaveBatchCopy");
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Content = new StringContent(new JObject { ["OldBranch"] = oldBranch, ["ToBranchAry"] = toBranches }.ToString(), Encoding.UTF8, "application/json");
            using (var client = new HttpClient())
            {
                string text = client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
                return (string)JObject.Parse(text)["d"];
            }
        }

        [Fact]
        public void Items_imported_from_a_file_are_saved_with_the_plan()
        {
            // The item gets its own "J" prefix, with no class.
            string item = "J" + u, name = "导入满减" + u;
            Db.Exec("insert into t_bd_item_info (item_no, item_name, price, base_price, sale_price, sale_flag) values ({0}, {1}, 30, 30, 59, '0')", item, "外套" + u);
            try
            {
                // Spend-and-save per item: the rule and range chosen, then a text file of item, spend and saving.
                var c = NewPlan(name, DateTime.Today, DateTime.Today.AddDays(10)).Set("PROMOTE", "rdoFR").Set("RANGE", "rdoITEM").Click("hidbtnResetDetail");
                // The file holds tab-separated item, spend and saving, with CRLF line ends. Its
                // second line names an item that does not exist.
                c.Set("hideFileName", "items.txt").Upload("btnUploadItemNo", "fileUploadItemNo", "items.txt",
                    Encoding.UTF8.GetBytes(item + "\t200\t20\r\nX" + u + "\t100\t10\r\n"));
                // The unknown item is reported, while the known one is still loaded into the grid.
                Assert.Contains("商品档案中不存在以下商品：X" + u, c.Alerts);
                // First rather than Single, so the check does not depend on how many rows the grid
                // holds.
                var row = c.Rows("gvList").First();
                Assert.Equal(new[] { item, "外套" + u }, row.Skip(1).Take(2));

                c.Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                string planNo = Single<string>("select plan_no from t_rm_plan_master where plan_name = {0}", name);
                Assert.Equal("FR|I", Single<string>("select rule_no + '|' + range_flag from t_rm_plan_master where plan_no = {0}", planNo));
                // Spend 200 is stored as T1 and saving 20 as R1, both on row 1.
                Assert.Equal("1:ITEM1=" + item + " 1:R1=20 1:T1=200", Detail(planNo));
            }
            finally
            {
                Db.Exec("delete from t_bd_item_info where item_no = {0}", item);
            }
        }
    }
}
