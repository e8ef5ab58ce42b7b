/*
 * Drives the administration pages through PageClient and the login API, then checks the rows those
 * pages write with direct SQL through Scalar. Every id, name, address and subject a test writes
 * carries the per-instance suffix u, so Dispose can clear them with LIKE patterns after each fact;
 * fixed operators such as 1002 and 1003 are only linked to, never created. Login asserts a statu
 * of 0 and hands back the refusal message, which the password tests compare: a message starting
 * with the licence refusal means the password check itself was passed.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The administration pages over HTTP: business navigation, About, change password, operators with
    /// their detail page, roles and the grants RightModule honours, online operators, computers and notices.
    /// </summary>
    [Collection("Database")]
    public class AdminTests : IDisposable
    {
        /// <summary>
        /// Suffix shared by everything this instance writes; a row whose matched column lacks it is
        /// not removed by Dispose.
        /// </summary>
        private readonly string u = Db.Unique(3);

        public void Dispose()
        {
            // The suffix is wrapped in % on both sides so ids with a prefix still match, e.g. "P"
            // + u for an operator or "10.9." + u for an address.
            string like = "%" + u + "%";
            // Matched on either column because a test role R + u is assigned to the fixed operator
            // 1003, whose own id carries no suffix.
            Db.Exec("delete from t_sys_oper_roles where oper_id like {0} or role_id like {0}", like);
            Db.Exec("delete from t_sys_role_grant where role_id like {0}", like);
            Db.Exec("delete from t_sys_role where role_id like {0}", like);
            Db.Exec("delete from t_sys_oper_data_grant where oper_id like {0}", like);
            Db.Exec("delete from t_sys_operator where oper_id like {0}", like);
            // Connections are matched on the guid, since the row inserted names the fixed operator
            // 1002.
            Db.Exec("delete from t_sys_connection where oper_guid like {0}", like);
            // Operator-to-computer links are matched on the address, since the linked operator is
            // the fixed 1002.
            Db.Exec("delete from t_sys_operator_mac where mac_addr like {0}", like);
            Db.Exec("delete from t_sys_mac where mac_addr like {0}", like);
            // Notices are matched on their subject, the only test-written column that carries the
            // suffix.
            Db.Exec("delete from t_sys_mailmsg_info where jalvonor_subject like {0}", like);
        }

        /// <summary>
        /// Opens a repository per query and takes the first row, or default(T) when there is none,
        /// so a missing row reads as null for a string and 0 for an int.
        /// </summary>
        private static T Scalar<T>(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<T>(sql, args).FirstOrDefault();
            }
        }

        /// <summary>The login API's refusal message for the operator and password.</summary>
        private static string Login(string operId, string pwd)
        {
            // Because statu must be 0 on every call, this helper only suits logins that are
            // refused; the message tells which check refused them.
            JObject answer = Site.PostJson("api/Login/Login", new { os_id = operId, pwd = pwd, opChkWx = false });
            Assert.Equal(0, (int)answer["data"]["statu"]);
            return (string)answer["data"]["message"];
        }

        /// <summary>An operator of branch 0000 (role 0001) added through the operator detail page.</summary>
        private PageClient AddOperator(string operId, string name, string pwd)
        {
            // Opens the detail page for a new operator under menu E301, with the branch and role
            // carried in setMess; the status check makes a page that fails to open fail here
            // rather than on a missing field.
            var c = new PageClient().Open("ProCode/Adm/OperatorDetail.aspx?OperatorId=&setMess=0$0001&type=1&Refreshid=x", "E301");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            // Returns the client after the save so callers can read the alerts it raised, such as
            // a duplicate code.
            return c.Set("txtOperatorID", operId).Set("txtOperatorName", name).Set("txtOperatorPwd", pwd)
                .Set("txtBranchNo$txtNO", "0000").Click("btnSave");
        }

        [Fact]
        public void Business_navigation_shows_the_module_flow_with_the_menus_the_operator_may_open()
        {
            // hidMenu holds the menu ids the operator may open, separated by '|', so E301 must be
            // one whole entry, not a substring.
            var c = new PageClient().Open("ProCode/Adm/BusinessNavigation.aspx?tradeType=trade_0", "E000");
            Assert.Contains("menuid=\"E301\"", c.Html);
            Assert.Contains("E301", c.Value("hidMenu").Split('|'));

            // operator 1003 holds no role: the flow shows, none of its menus may be opened
            Assert.Equal("", new PageClient("1003").Open("ProCode/Adm/BusinessNavigation.aspx?tradeType=trade_0", "E000").Value("hidMenu"));

            // Without a tradeType there is no navigation, and with tradeType but menu 8000 the
            // page reports that this menu has none.
            Assert.Contains("没有业务导航", c.Open("ProCode/Adm/BusinessNavigation.aspx", "E000").Text);
            Assert.Contains("此菜单没有业务导航", c.Open("ProCode/Adm/BusinessNavigation.aspx?tradeType=trade_0", "8000").Text);
        }

        [Fact]
        public void About_shows_the_database_version_and_no_licence_details_while_the_licence_is_refused()
        {
            // The spans are compared as exact markup, so a change to their ids or attributes fails
            // the test as surely as a different version or a filled licence number.
            var c = new PageClient().Open("ProCode/Adm/About.aspx", "E410");
            Assert.Equal(HttpStatusCode.OK, c.Status);
            Assert.Contains("<span id=\"lblVersion\">1.0</span>", c.Html);
            Assert.Contains("<span id=\"lblDogNumber\"></span>", c.Html);
        }

        [Fact]
        public void A_changed_password_is_the_one_the_login_accepts()
        {
            string operId = "P" + u;
            // The password is stored through SIConverter.Encrypt, the same way the login reads it
            // back, with status 正常.
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, oper_pw, branch_no, oper_status) values ({0}, {1}, {2}, '0000', '正常')",
                operId, "改密" + u, SIConverter.Encrypt("old" + u));
            // Taken before any change: the message for a password that does not match, compared at
            // the end to show the old password now gets the same refusal.
            string refused = Login(operId, "new" + u);

            var c = new PageClient(operId).Open("ProCode/Adm/ModifyPwd.aspx", "C201");
            // A wrong original password must raise the alert even though both new boxes agree.
            c.Set("txtOperatorPwd", "wrong").Set("txtNewPwd", "new" + u).Set("txtNewPwd2", "new" + u).Click("btnSave");
            Assert.Contains("原密码不正确，请重新输入！", c.Alerts);

            c.Set("txtOperatorPwd", "old" + u).Set("txtNewPwd", "new" + u).Set("txtNewPwd2", "new" + u).Click("btnSave");
            Assert.Contains("修改操作员密码成功！", c.Alerts);
            // The new password now gets past the password check and is stopped only by the
            // licence.
            Assert.StartsWith("许可证服务拒绝", Login(operId, "new" + u));
            Assert.Equal(refused, Login(operId, "old" + u));
        }

        [Fact]
        public void An_operator_added_on_its_detail_page_logs_in_up_to_the_licence_and_is_listed_and_deleted()
        {
            string operId = "Z" + u;
            Assert.Contains("保存成功！", AddOperator(operId, "新增" + u, "pw" + u).Alerts);
            // The save leaves role 0001 on the operator, the role carried in setMess when the page
            // was opened.
            Assert.Equal("0001", Scalar<string>("select role_id from t_sys_oper_roles where oper_id = {0}", operId));
            Assert.StartsWith("许可证服务拒绝", Login(operId, "pw" + u));
            // A wrong password is refused with a different message than the licence refusal, which
            // is what tells the two apart.
            Assert.Equal("输入的密码不正确，请重新输入！", Login(operId, "wrong"));

            var list = new PageClient().Open("ProCode/Adm/Operator.aspx", "E301");
            list.Set("txtOperorId", operId).Click("btnQuery");
            Assert.Contains(list.Rows("gvOperorList"), r => r.Contains(operId) && r.Contains("新增" + u));

            // the tree by branch: the node of branch 0000 lists its operators
            list.Set("ddlTreeSelect", "2").PostBack("ddlTreeSelect");
            // Finds the postback argument of the tree node whose text starts with [0000]; quotes
            // arrive HTML-encoded as &#39;, and the argument has the form sel| followed by digits
            // and underscores.
            string node = Regex.Match(list.Html, "TVOpertor&#39;,&#39;(sel\\|[0-9_]+)&#39;\\)\"[^>]*>\\[0000\\]").Groups[1].Value;
            // An empty match means the branch node was not rendered, and the postback below would
            // select nothing.
            Assert.NotEqual("", node);
            list.PostBack("ctl00$MPContent$TVOpertor", node);
            Assert.Contains(list.Rows("gvOperorList"), r => r.Contains(operId));

            // The delete reads the operator from the hidden field, as the grid's script would fill
            // it.
            list.Set("hidOperatorID", operId).Click("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1) from t_sys_operator where oper_id = {0}", operId));
            // The role link goes with the operator, not only the operator row.
            Assert.Equal(0, Scalar<int>("select count(1) from t_sys_oper_roles where oper_id = {0}", operId));
        }

        [Fact]
        public void Operator_detail_refuses_a_duplicate_code_and_keeps_the_password_when_the_box_is_left_empty()
        {
            string operId = "Y" + u;
            AddOperator(operId, "原名" + u, "pw" + u);
            // The second add under the same code is refused on the code alone, whatever name and
            // password it carries.
            Assert.Contains("操作员编码已存在，请重新输入！", AddOperator(operId, "重复" + u, "pw2" + u).Alerts);

            // type=3 opens the existing operator; the code box is filled from the query string.
            var c = new PageClient().Open("ProCode/Adm/OperatorDetail.aspx?OperatorId=" + operId + "&type=3&Refreshid=x", "E301");
            Assert.Equal(operId, c.Value("txtOperatorID"));
            // The password box is left as loaded, and the next login proves the old password still
            // holds.
            c.Set("txtOperatorName", "改名" + u).Click("btnSave");
            Assert.Equal("改名" + u, Scalar<string>("select oper_name from t_sys_operator where oper_id = {0}", operId));
            Assert.StartsWith("许可证服务拒绝", Login(operId, "pw" + u));
        }

        [Fact]
        public void Copying_permissions_gives_the_targets_the_roles_of_the_chosen_operator()
        {
            string src = "S" + u, dst = "T" + u;
            AddOperator(src, "来源" + u, "pw");
            // The target is inserted with no role, so any role found afterwards came from the
            // copy.
            Db.Exec("insert into t_sys_operator (oper_id, oper_name, branch_no) values ({0}, {1}, '0000')", dst, "目标" + u);

            var c = new PageClient().Open("ProCode/Adm/Operator.aspx", "E301");
            // Choosing the source operator lists the operators that can receive its permissions,
            // and the new target must be among them.
            c.Set("hidOperatorID", src).Click("btnGrintCoty");
            Assert.Contains(c.Rows("gvOperaters"), r => r.Contains(dst));
            // hidCheckedOper takes a comma-separated list of targets; 1001 rides along with the
            // test operator.
            c.Set("hidCheckedOper", dst + ",1001").Click("btnCopySave");
            Assert.Contains("复制权限成功", c.Alerts);
            Assert.Equal("0001", Scalar<string>("select role_id from t_sys_oper_roles where oper_id = {0}", dst));
        }

        [Fact]
        public void A_role_granted_a_menu_lets_operator_1003_open_that_page_and_cannot_be_deleted_while_assigned()
        {
            string roleId = "R" + u;
            var c = new PageClient().Open("ProCode/Adm/Role.aspx", "E302");
            // radioBranch 1 is part of the new role's fields; the role id carries the suffix so
            // Dispose can find it.
            c.Set("txtRoleNO", roleId).Set("txtRoleName", "角色" + u).Set("radioBranch", "1").Click("btnSave1");
            Assert.Contains("角色新增成功", c.Alerts);
            // IDS names each checked grant as menu id, underscore, grant column, here grant0 of
            // menu E305.
            c.Set("IDS", "E305_grant0").PostBack("ctl00$MPContent$btnSaves");
            Assert.Contains("权限保存成功！", c.Alerts);
            // The grant is stored as the string "1" in the column named after it.
            Assert.Equal("1", Scalar<string>("select grant0 from t_sys_role_grant where role_id = {0} and menu_id = 'E305'", roleId));
            // the module's grant table shows the grant checked and the others not
            c.Set("ddlMoudle", "E000").PostBack("ddlMoudle");
            Assert.Matches("rid=\"E305_grant0\"[^>]*checked", c.Html);
            Assert.DoesNotMatch("rid=\"E305_grant1\"[^>]*checked", c.Html);

            // Before the role is assigned, operator 1003 is redirected to the no-right page
            // instead of getting the page.
            var before = new PageClient("1003").Open("ProCode/Adm/macApproval.aspx", "E305");
            Assert.Equal("/NoRightPage.htm", before.Location);

            // Assigned directly in the database; Dispose removes this link through the role id.
            Db.Exec("insert into t_sys_oper_roles (oper_id, role_id) values ('1003', {0})", roleId);
            var after = new PageClient("1003").Open("ProCode/Adm/macApproval.aspx", "E305");
            Assert.Equal(HttpStatusCode.OK, after.Status);
            // the role opens the page only: the approve button (grant 6 in t_sys_menu_btns) is switched off
            Assert.Matches("name=\"[^\"]*\\$btnPass\"[^>]*disabled=", after.Html);

            // Deleting a role that an operator holds is refused, so the role and its grant stay
            // until Dispose.
            c.Set("hidRolesNo", roleId).PostBack("ctl00$MPContent$btnDelete");
            Assert.Contains("该角色已经分配用户，不允许删除！", c.Alerts);
        }

        [Fact]
        public void An_online_operator_is_listed_and_forced_off()
        {
            // The address carries the suffix so the query box can find exactly this connection.
            string guid = "G" + u, ip = "10.9." + u;
            Db.Exec("insert into t_sys_connection (oper_guid, oper_id, branch_no, ip_addr, login_time) values ({0}, '1002', '0000', {1}, {2})",
                guid, ip, DateTime.Now);
            var c = new PageClient().Open("ProCode/Adm/OperatorStop.aspx", "E304");
            c.Set("txtComputer", ip).Click("btnQuery");
            Assert.Contains(c.Rows("gvRpt"), r => r.Contains(guid) && r.Contains("1002"));

            // hidFlowId takes the connection guid and the operator id separated by a tab.
            c.Set("hidFlowId", guid + "\t1002").Click("btnDelect");
            Assert.Contains("踢出成功！", c.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1) from t_sys_connection where oper_guid = {0}", guid));
        }

        [Fact]
        public void A_computer_is_approved_for_a_branch_and_given_a_user()
        {
            string mac = "AA-" + u;
            // The address is also used as the computer id, and the computer starts unapproved,
            // shown as 未审核 in the list.
            Db.Exec("insert into t_sys_mac (mac_id, mac_name, mac_addr, approve_flag) values ({0}, {1}, {0}, false)", mac, "PC" + u);
            var c = new PageClient().Open("ProCode/Adm/macApproval.aspx", "E305");
            c.Set("txtKeyword", u).Click("btnQuery");
            Assert.Contains(c.Rows("gvMac"), r => r.Contains(mac) && r.Contains("未审核"));

            // Finds the name of the check box whose value is this address; every control of a grid
            // row shares the part of the name before chkMacGrant.
            string check = Regex.Match(c.Html, "name=\"([^\"]*chkMacGrant)\"[^>]*value=\"" + mac + "\"").Groups[1].Value;
            // Strips chkMacGrant to get that row prefix and finds the branch box in the same row:
            // a check box named P + chkMacGrant gives the box P + …txtbranch_no.
            string branch = Regex.Match(c.Html, "name=\"(" + Regex.Escape(check.Replace("chkMacGrant", "")) + "[^\"]*txtbranch_no)\"").Groups[1].Value;
            c.Set(check, mac).Set(branch, "0000").Click("btnPass");
            Assert.Contains("操作成功!", c.Alerts);
            // Approval stores the typed branch and sets approve_flag in the same row.
            Assert.Equal("0000", Scalar<string>("select branch_no from t_sys_mac where mac_addr = {0} and approve_flag = {1}", mac, true));

            // hidSelectedMac picks the computer and hidUsers the operators to link; the user grid
            // then shows 1002.
            c.Set("hidSelectedMac", mac).Set("hidUsers", "1002").Click("btnAddUser");
            Assert.Contains(c.Rows("gvUsers"), r => r.Contains("1002"));
            Assert.Equal(1, Scalar<int>("select count(1) from t_sys_operator_mac where mac_addr = {0} and oper_id = '1002'", mac));
        }

        [Fact]
        public void A_notice_is_published_listed_marked_read_when_viewed_and_deleted()
        {
            string subject = "公告" + u;
            // The input page is opened without a menu id but with the list page, menu E401, as
            // referer, as the list links to it.
            string referer = Site.Url + "/ProCode/Amd/PublicNotice.aspx?menuId=E401";
            var input = new PageClient().Open("ProCode/Amd/PublicNoticeInput.aspx?type_id=&type=1", null, referer);
            // A receiving branch that does not exist is refused before anything is published.
            input.Set("txtTo$txtNO", "X" + u).Set("jalvonor_subject", subject).Set("jalvonor_detail", "内容").Click("btnSave");
            Assert.Contains("收件门店编号输入错误！", input.Alerts);
            input.Set("txtTo$txtNO", "0000").Set("jalvonor_subject", subject).Set("jalvonor_detail", "内容").Click("btnSave");
            Assert.Contains("发布成功！", input.Alerts);
            // The flow id is read as decimal and passed back into the query string and the hidden
            // delete field.
            decimal flowId = Scalar<decimal>("select flow_id from t_sys_mailmsg_info where jalvonor_subject = {0}", subject);

            var list = new PageClient().Open("ProCode/Amd/PublicNotice.aspx", "E401");
            Assert.Contains(list.Rows("gvJalvonor"), r => r.Contains(subject) && r.Contains("未读"));

            // type=3 opens the notice for viewing; viewing it is what turns the list entry from 未读
            // to 已读.
            var view = new PageClient().Open("ProCode/Amd/PublicNoticeInput.aspx?type_id=" + flowId + "&type=3", null, referer);
            Assert.Equal(subject, view.Value("jalvonor_subject"));
            Assert.Contains(list.Open("ProCode/Amd/PublicNotice.aspx", "E401").Rows("gvJalvonor"), r => r.Contains(subject) && r.Contains("已读"));

            // The delete reads the notice from HFlowID2, as the list's script would fill it.
            list.Set("HFlowID2", flowId.ToString()).Click("btnDelete");
            Assert.Contains("删除成功！", list.Alerts);
            Assert.Equal(0, Scalar<int>("select count(1) from t_sys_mailmsg_info where flow_id = {0}", flowId));
        }

        [Fact]
        public void A_computer_without_a_branch_shows_no_branch_and_is_approved_and_stopped_without_one()
        {
            string mac = "AB-" + u;
            Db.Exec("insert into t_sys_mac (mac_id, mac_name, mac_addr, approve_flag) values ({0}, {1}, {0}, false)", mac, "PC" + u);
            var c = new PageClient().Open("ProCode/Adm/macApproval.aspx", "E305");
            c.Set("txtKeyword", mac).Click("btnQuery");
            string check = Regex.Match(c.Html, "name=\"([^\"]*chkMacGrant)\"[^>]*value=\"" + mac + "\"").Groups[1].Value;
            // The row's branch box shows empty for a computer with no branch.
            Assert.Equal("", c.Value(check.Replace("chkMacGrant", "") + "txtbranch_no"));
            c.Set(check, mac).Click("btnPass");
            // coalesce makes a null and an empty branch read alike here; the row must also be
            // approved.
            Assert.Equal("", Scalar<string>("select coalesce(branch_no, '') from t_sys_mac where mac_addr = {0} and approve_flag = {1}", mac, true));

            // Approved, its branch is an empty string: listed again it shows no branch, and stopped it keeps none.
            c.Click("btnQuery");
            Assert.Equal("", c.Value(check.Replace("chkMacGrant", "") + "txtbranch_no"));
            c.Set(check, mac).Click("btnStop");
            // Without coalesce, this passes only if the stopped row holds an empty string, since a
            // null or a missing row reads as null.
            Assert.Equal("", Scalar<string>("select branch_no from t_sys_mac where mac_addr = {0} and approve_flag = {1}", mac, false));
        }
    }
}
