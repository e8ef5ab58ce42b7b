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
    /// Promotions (jobs 74-76) against the started site: the promotion wizard (ProCode/Prc/PromotionGuide.aspx), the plan
    /// list (ProCode/Prc/PromotionProject.aspx, menu 3301) and the copy of a branch's promotions to other branches
    /// (CommonPage/PromotionBranchSelected.aspx), over branches and plans the test writes.
    /// </summary>
    [Collection("Database")]
    public class PromotionTests : IDisposable
    {
        private const string ListPage = "ProCode/Prc/PromotionProject.aspx";
        private readonly string u = Db.Unique(6);

        private string Branch(int n) { return "P" + u + n; }

        public PromotionTests()
        {
            for (int n = 1; n <= 2; n++)
            {
                Db.Exec("insert into t_bd_branch_info (branch_no, branch_name, trade_type, branch_header) values ({0}, {1}, '3', '0000')",
                    Branch(n), "促销店" + u + n);
            }
        }

        public void Dispose()
        {
            Db.Exec("delete from t_rm_plan_detail where plan_no in (select plan_no from t_rm_plan_master where plan_name like {0})", "%" + u + "%");
            Db.Exec("delete from t_rm_plan_branch where plan_no in (select plan_no from t_rm_plan_master where plan_name like {0})", "%" + u + "%");
            Db.Exec("delete from t_rm_plan_master where plan_name like {0}", "%" + u + "%");
            Db.Exec("delete from t_bd_branch_info where branch_no like {0}", "P" + u + "%");
        }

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
            var c = new PageClient().Open("ProCode/Prc/PromotionGuide.aspx?operType=1", "3301", Site.Url + "/" + ListPage);
            Assert.Equal(HttpStatusCode.OK, c.Status);
            return c.Set("txtPlanName", name)
                .Set("txtBeginAndEnd$txtBeginTime", begin.ToString("yyyy-MM-dd")).Set("txtBeginAndEnd$txtEndTime", end.ToString("yyyy-MM-dd"))
                .Set("txtStart", "00:00:00").Set("txtEnd", "23:59:59").Set("txtBranchList", Branch(1));
        }

        [Fact]
        public void A_plan_saved_by_the_wizard_is_listed_and_approved()
        {
            string name = "整店八折" + u;
            // One discount for the whole store: typed into the detail grid's discount cell, sent with the save.
            var c = NewPlan(name, DateTime.Today, DateTime.Today.AddDays(10)).Set("gvList$ctl02$txtdiscount", "0.8").Click("btnSave");
            Assert.Contains("保存成功！", c.Alerts);

            string planNo = Single<string>("select plan_no from t_rm_plan_master where plan_name = {0}", name);
            Assert.Equal("DD|A|0", Single<string>("select rule_no + '|' + range_flag + '|' + approve_flag from t_rm_plan_master where plan_no = {0}", planNo));
            Assert.Equal("R1=0.8", Single<string>("select rule_para + '=' + rule_val from t_rm_plan_detail where plan_no = {0} and row_id = 1", planNo));
            Assert.Equal(Branch(1), Single<string>("select branch_no from t_rm_plan_branch where plan_no = {0}", planNo));

            var list = new PageClient().Open(ListPage, "3301").Set("txtPlanName", u).Click("btnQuery");
            var row = list.Rows("gvSheetQuery").Single();
            Assert.Equal(new[] { name, "DD", "未审核" }, new[] { row[2], row[3], row[9] });

            list.Set("ctl00_hidSheet_No", planNo).Click("btnApprove");
            Assert.Contains("审核成功！", list.Alerts);
            Assert.Equal("1|1001", Single<string>("select approve_flag + '|' + confirm_man from t_rm_plan_master where plan_no = {0}", planNo));
        }
    }
}
