/*
 * Drives the system settings pages of the running site over HTTP and checks each save twice: once
 * in the database tables, and once in the page after it is reopened. PageClient opens a page,
 * fills its controls by name, posts with a button and collects the page's alerts, HTML and text.
 * The private helpers read single values from the database, call the pages' AjaxPro methods
 * directly, download files and decode QR images. Tests that touch brand rows or branch rows set
 * that data aside or capture it first, and put it back in a finally block or a Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// System settings over HTTP against the started site: the system settings tabs of menu E201, the
    /// payment setups, the add-on licences, the POS receipt and installer pages, mobile publishing and the command
    /// center. Each test opens a page as the main frame does, saves with the page's button and reads the values from
    /// the database and from the reopened page; the system values a test saves are put back afterwards.
    /// </summary>
    [Collection("Database")]
    public class SystemSettingTests
    {
        /// <summary>
        /// Taken from Db.Unique(6) and added to every value a test writes, so a stored value can
        /// only match what this test saved; xUnit builds a new instance of the class for each test,
        /// so each test gets its own value.
        /// </summary>
        private readonly string u = Db.Unique(6);

        [Fact]
        public void System_settings_save_the_date_span_and_forced_login_and_keep_the_date_mask_and_the_alipay_version()
        {
            // The using blocks are disposed in reverse order, so the brands are put back before
            // the saved settings are.
            using (new ModuleSettingsTests.SavedSettings())
            using (new BrandsSetAside())
            {
                var c = new PageClient().Open("ProCode/Adm/SystemSetting.aspx", "E201");
                Assert.DoesNotContain("数据展示出错!", c.Alerts);
                // The date format list is checked before saving, because the save below never
                // touches it and DateMask must still read the same value afterwards.
                Assert.Equal("yyyy/MM/dd", Chosen(c, "ddlDateFormt"));
                // Set returns the client, so the controls are filled in one chain and Click posts
                // them all in one postback with btnSave as the button pressed.
                c.Set("txtSheetDate", "45").Set("rdoForceLogin", "rdoForceLoginY").Set("txtPartnerID", "2088" + u).Set("txtWGZH", "wx" + u)
                 .Set("txtWSHH", "19" + u).Set("txtWAPI", "key" + u).Set("txtWAddr", "10.0.0.9").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("45", SystemValue("Query_Day"));
                Assert.Equal("1", SystemValue("isForceLogin"));
                // saved without touching the Alipay version or the formats: they stay as they were
                Assert.Equal("1.0", SystemValue("alipay_version"));
                Assert.Equal("2088" + u, SystemValue("zfb_partner"));
                Assert.Equal("yyyy/MM/dd", SystemValue("DateMask"));
                Assert.Equal("#,###,###,##0.00", SystemValue("MoneyMask"));

                // The page is reopened so the values shown come from storage rather than from the
                // posted form.
                c.Open("ProCode/Adm/SystemSetting.aspx", "E201");
                Assert.Equal("45", c.Value("txtSheetDate"));
                Assert.Equal("rdoForceLoginY", Chosen(c, "rdoForceLogin"));
                // The version radio group shows its first option, which agrees with the unchanged
                // stored version checked above.
                Assert.Equal("rdoZfb1", Chosen(c, "rdoZfb"));
                // The four values are joined with "|" so one assertion compares them all, and a
                // failure prints every field at once.
                Assert.Equal("wx" + u + "|19" + u + "|key" + u + "|10.0.0.9", string.Join("|", new[] { "txtWGZH", "txtWSHH", "txtWAPI", "txtWAddr" }.Select(c.Value)));
            }
        }

        [Fact]
        public void Brand_coding_of_six_digits_is_refused_while_brands_have_levels_and_undone_only_with_two_digit_top_brands()
        {
            // Both codes begin with a letter, so the top brand is not a two-digit code; the second
            // check in this test depends on that.
            string top = "T" + u, sub = "S" + u;
            // BrandsSetAside empties the brand table first, so the two rows inserted below are the
            // only brands the page sees.
            using (new BrandsSetAside())
            using (new ModuleSettingsTests.SavedSettings())
            {
                // The top brand has an empty parent and the second names it as its parent, which
                // creates the multi-level case the six-digit option must refuse.
                Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, brand_parent) values ({0}, '一级', ''), ({1}, '二级', {0})", top, sub);
                var c = new PageClient().Open("ProCode/Adm/SystemSetting.aspx", "E201");
                // The sheet date of 44 is a marker: if the refusal let any part of the save
                // through, Query_Day would read 44.
                c.Set("rdoBrandNo", "rdoBrandNoY").Set("txtSheetDate", "44").Click("btnSave");
                Assert.Contains("现有品牌存在多级情况，无法启用品牌一级六位功能！", c.Alerts);
                Assert.DoesNotContain("保存成功！", c.Alerts);
                // NotEqual is used instead of an exact value, because the stored value from before
                // the test is not known.
                Assert.NotEqual("1", SystemValue("brand_one_level_6bit"));
                Assert.NotEqual("44", SystemValue("Query_Day"));

                // with the option off, a top-level brand whose code is not two digits long keeps the settings unsaved
                c.Open("ProCode/Adm/SystemSetting.aspx", "E201").Set("txtSheetDate", "44").Click("btnSave");
                Assert.Contains("一级品牌编码只能2位编码，才可以恢复多级品牌；现有一级品牌编码不仅仅有2位情况，无法恢复多级品牌！", c.Alerts);
                Assert.NotEqual("44", SystemValue("Query_Day"));
            }
        }

        [Fact]
        public void Company_information_is_saved_for_the_login_branch_and_refused_without_a_name()
        {
            // This records whether branch 0000 already had a company row, so the finally block
            // deletes only a row this test created; a row that was there before keeps the values
            // written here.
            bool had = Scalar("select branch_no from t_sys_customer where branch_no = '0000'") != null;
            try
            {
                var c = new PageClient().Open("ProCode/Adm/CompanyInfo.aspx?pageType=CompanyInfo", "E201");
                // An empty name is posted first, and the refusal alert is expected before any row
                // is written.
                c.Set("txtName", "").Click("btnSave");
                Assert.Contains("公司名称不能为空，请输入名称！(公司名称不能与总部或分公司名称相同)", c.Alerts);

                c.Set("txtName", "示例服饰" + u).Set("txtTel", "0755-" + u).Set("txtTaxID", "TAX" + u).Click("btnSave");
                Assert.Contains("公司信息保存成功！", c.Alerts);
                // The three columns are joined with "|" inside the SQL so one scalar query reads
                // all of them.
                Assert.Equal("示例服饰" + u + "|0755-" + u + "|TAX" + u, Scalar("select name || '|' || tel || '|' || tax_no from t_sys_customer where branch_no = '0000'"));

                c.Open("ProCode/Adm/CompanyInfo.aspx?pageType=CompanyInfo", "E201");
                Assert.Equal("示例服饰" + u, c.Value("txtName"));
                // The branch number box shows 0000, the branch this page saves for.
                Assert.Equal("0000", c.Value("txtBranchNO"));
            }
            finally
            {
                if (!had)
                    Db.Exec("delete from t_sys_customer where branch_no = '0000'");
            }
        }

        [Fact]
        public void A_login_logo_uploads_into_the_site_and_shows_on_the_company_page_until_it_is_restored()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                string file = "logo" + u + ".png";
                byte[] png = Png();
                // The upload page is opened with the company page's address as the third argument,
                // and the same call is repeated before each upload.
                var up = new PageClient().Open("ProCode/Adm/CompanyLogoUpFile.aspx?uptype=1", "E201", Site.Url + "/ProCode/Adm/CompanyInfo.aspx");
                // A file whose name ends in .txt is refused by the format check, and nothing is
                // saved.
                up.Upload("btnUpload", "FileUpload1", "logo.txt", Encoding.ASCII.GetBytes("text"));
                Assert.Contains("请选择正确的文件格式，如JPG|JPEG|GIF|PNG等。当前上传的文件为logo.txt，请检查！", up.Alerts);

                // The page is reopened to get a fresh form before the real upload.
                up.Open("ProCode/Adm/CompanyLogoUpFile.aspx?uptype=1", "E201", Site.Url + "/ProCode/Adm/CompanyInfo.aspx");
                up.Upload("btnUpload", "FileUpload1", file, png);
                Assert.Contains("上传成功！", up.Alerts);
                // the page hands both paths to CompanyInfo's script, which saves the path within the site
                Assert.Contains("parent.refreshimg('1','../../Photo/SysLog/" + file + "','~/Photo/SysLog/" + file + "');", up.Html);
                // The file served from the site must match the generated PNG byte for byte.
                Assert.Equal(png, Download("Photo/SysLog/" + file));
                // The upload itself does not store the path; the test makes the SaveLogoPath call
                // that the parent page's script would make, using the path within the site.
                Ajax("ProCode_Adm_CompanyInfo", "SaveLogoPath", new JObject { ["type"] = "1", ["absolutePath"] = "~/Photo/SysLog/" + file });
                Assert.Equal("~/Photo/SysLog/" + file, SystemValue("SysLoginPageLogo"));

                var c = new PageClient().Open("ProCode/Adm/CompanyInfo.aspx?pageType=CompanyInfo", "E201");
                Assert.Contains("document.getElementById('imgUpPic1').src = '../../Photo/SysLog/" + file + "';", c.Html);
                // The restore button removes the login logo setting, so SystemValue reads null,
                // either because the row is gone or because its value is null.
                c.Click("btnLoginLogoDel");
                Assert.Contains("还原成功！", c.Alerts);
                Assert.Null(SystemValue("SysLoginPageLogo"));
            }
        }

        [Fact]
        public void Sheet_settings_save_print_after_approval_and_the_font_size()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/SheetSetting.aspx?pageType=SheetSetting", "E201");
                c.Set("rdoSheetPrint", "rdoSheetPrintY").Set("txtFontSize", "15").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                // Both values are read and joined, so "1|15" means print after approval is on and
                // the font size is 15.
                Assert.Equal("1|15", SystemValue("PrtAfterApprove") + "|" + SystemValue("sheet_font_size"));
                c.Open("ProCode/Adm/SheetSetting.aspx?pageType=SheetSetting", "E201");
                Assert.Equal("rdoSheetPrintY", Chosen(c, "rdoSheetPrint"));
                Assert.Equal("15", c.Value("txtFontSize"));
            }
        }

        [Fact]
        public void Privacy_settings_save_how_member_names_and_phones_show()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/PrivacySetting.aspx?pageType=PrivacySetting", "E201");
                c.Set("rdoNameOrPhone", "rdoShow").Set("rdotelsixHidden", "rdotelsixHiddenY").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                // "2|1" is the stored pair for the show option and the hidden middle phone digits,
                // in that order.
                Assert.Equal("2|1", SystemValue("nameOrPhone_ShowType") + "|" + SystemValue("pos_hide_tel_six"));
                c.Open("ProCode/Adm/PrivacySetting.aspx?pageType=PrivacySetting", "E201");
                Assert.Equal("rdoShow", Chosen(c, "rdoNameOrPhone"));
                Assert.Equal("rdotelsixHiddenY", Chosen(c, "rdotelsixHidden"));
            }
        }

        [Fact]
        public void One_card_settings_save_the_number_user_password_and_status()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/OneCardSetting.aspx?pageType=OneCardSetting", "E201");
                c.Set("txtICId", "07").Set("txtICUser", "ic" + u).Set("txtICPwd", "pw" + u).Set("txtICStatus", "0").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                // SystemValue is passed as a method group, so the four ids are read in order and
                // joined for one comparison.
                Assert.Equal("07|ic" + u + "|pw" + u + "|0", string.Join("|", new[] { "ICId", "ICUser", "ICPwd", "ICStatus" }.Select(SystemValue)));
                c.Open("ProCode/Adm/OneCardSetting.aspx?pageType=OneCardSetting", "E201");
                Assert.Equal("pw" + u, c.Value("txtICPwd"));
                // The status is read with Chosen, the posted form value matched by the end of its
                // name, instead of with Value.
                Assert.Equal("0", Chosen(c, "txtICStatus"));
            }
        }

        [Fact]
        public void Bestpay_settings_save_the_merchant_number_and_the_receipt_prints()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/OtherPaySetting.aspx", "E205");
                // "on" is what a browser posts for a checked box that has no value attribute; the
                // page stores it as 1.
                c.Set("txtYZFSHH", "YZ" + u).Set("cbxISYZFPrint", "on").Set("txtYZFPrintNum", "2").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("YZ" + u + "|1|2", SystemValue("yzf_mch_id") + "|" + SystemValue("yzf_is_print") + "|" + SystemValue("yzf_print_num"));
                c.Open("ProCode/Adm/OtherPaySetting.aspx", "E205");
                Assert.Equal("YZ" + u, c.Value("txtYZFSHH"));
                Assert.Equal("on", Chosen(c, "cbxISYZFPrint"));
            }
        }

        [Fact]
        public void Receipt_settings_save_the_title_and_the_footer_lines()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/AutoPosSetting.aspx", "E202");
                // Before any save, the footer shows its default text.
                Assert.Equal("谢谢惠顾！", c.Value("txtpos_prn_footer"));
                c.Set("txtpos_prn_title", "店" + u).Set("txtpos_prn_footer3", "退换凭小票").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("店" + u + "|退换凭小票", SystemValue("autopos_prn_title") + "|" + SystemValue("autopos_prn_footer3"));
                c.Open("ProCode/Adm/AutoPosSetting.aspx", "E202");
                Assert.Equal("店" + u, c.Value("txtpos_prn_title"));

                // 还原默认 puts back the receipt texts and leaves the scan-to-pay shop alone.
                Db.Exec("delete from t_sys_system where sys_var_id = 'sisspay_shopno'");
                Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ('sisspay_shopno', {0})", "88" + u);
                c.Click("btnDefault");
                Assert.Contains("还原默认成功！", c.Alerts);
                Assert.Equal("示例ESHOP5|", SystemValue("autopos_prn_title") + "|" + SystemValue("autopos_prn_footer3"));
                Assert.Equal("示例ESHOP5", c.Value("txtpos_prn_title"));
                // The scan-to-pay shop number survives the restore unchanged.
                Assert.Equal("88" + u, SystemValue("sisspay_shopno"));
            }
        }

        [Fact]
        public void Scan_to_pay_merchant_number_is_not_approved_by_the_payment_service_and_an_empty_one_is_refused()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                // CheckShopNo answers with an empty string for a number the service does not
                // approve, and IsSaveShopNo answers false when none is saved.
                Assert.Equal("", (string)Ajax("ProCode_Adm_EvmetorPaySetting", "CheckShopNo", new JObject { ["shopNo"] = "88" + u })["value"]);
                Assert.False((bool)Ajax("ProCode_Adm_EvmetorPaySetting", "IsSaveShopNo", new JObject())["value"]);

                var c = new PageClient().Open("ProCode/Adm/EvmetorPaySetting.aspx?pageType=EvmetorPaySetting", "E201");
                // An empty shop number is posted together with a name, so the null name below
                // shows the whole save was refused, not just the number.
                c.Set("txtShopno", "").Set("txtPayName", "扫码付" + u).Click("btnSave");
                Assert.Contains("扫码付商户号不能为空，请重新输入！", c.Alerts);
                Assert.Null(SystemValue("sisspay_shopname"));
            }
        }

        [Fact]
        public void Branch_payment_keys_and_the_branch_alipay_account_are_saved_for_the_branch()
        {
            // The branch's current Alipay account is captured so the finally block can write it
            // back; a null is written back as DBNull.
            object zno = Scalar("select branch_zno from t_bd_branch_info where branch_no = '0000'");
            try
            {
                var c = new PageClient().Open("ProCode/Adm/BranchPaySetting.aspx", "E203");
                c.Set("txtPartnerID", "2088" + u).Set("txtWSHH", "19" + u).Set("txtWAPI", "key" + u).Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                // The branch save writes to t_wx_alipay_set under branch 0000, including a version
                // of 1.0, while the system-wide partner below stays as it was.
                Assert.Equal("1.0|2088" + u + "|19" + u + "|key" + u, string.Join("|", new[] { "alipay_version", "zfb_partner", "wzf_mch_id", "wzf_paternerkey" }
                    .Select(id => Scalar("select sys_var_value from t_wx_alipay_set where branch_no = '0000' and sys_var_id = {0}", id))));
                Assert.NotEqual("2088" + u, SystemValue("zfb_partner"));
                c.Open("ProCode/Adm/BranchPaySetting.aspx", "E203");
                Assert.Equal("2088" + u, c.Value("txtPartnerID"));
                // saved again with another partner, the WeChat keys shown stay
                c.Set("txtPartnerID", "2089" + u).Click("btnSave");
                Assert.Equal("19" + u + "|key" + u, string.Join("|", new[] { "wzf_mch_id", "wzf_paternerkey" }
                    .Select(id => Scalar("select sys_var_value from t_wx_alipay_set where branch_no = '0000' and sys_var_id = {0}", id))));

                c.Open("ProCode/Adm/BranchZfb.aspx", "E204");
                // Rows gives the grid's cells as strings by row and column, and row 0 column 1
                // holds the branch number.
                var rows = c.Rows("gvTendItemList");
                Assert.Equal("0000", rows[0][1]);
                // The postback argument "CellEdit$0$3$value" edits row 0, column 3 of the grid to
                // the new account, and the save then writes it to t_bd_branch_info.
                c.PostBack("ctl00$MPContent$gvTendItemList", "CellEdit$0$3$zfb" + u).Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("zfb" + u, Scalar("select branch_zno from t_bd_branch_info where branch_no = '0000'"));
                c.Open("ProCode/Adm/BranchZfb.aspx", "E204");
                Assert.Equal("zfb" + u, c.Rows("gvTendItemList")[0][3]);
            }
            finally
            {
                // All of branch 0000's rows in t_wx_alipay_set are removed, including any that
                // existed before this test.
                Db.Exec("delete from t_wx_alipay_set where branch_no = '0000'");
                Db.Exec("update t_bd_branch_info set branch_zno = {0} where branch_no = '0000'", zno ?? (object)DBNull.Value);
            }
        }

        [Fact]
        public void The_payment_application_is_not_approved_and_nothing_of_it_is_saved()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                // The count is cast to text because Scalar reads its result as a string.
                string messages = Scalar("select cast(count(*) as text) from t_sys_mobile_pay_mess");
                // the first visit without a saved application sends it at once
                var c = new PageClient().Open("ProCode/Adm/JalviNoPayApply.aspx", "E206");
                Assert.Contains("申请提交失败！", c.Alerts);
                // Pressing the button sends the application again, and it fails the same way.
                c.Click("btnSave");
                Assert.Contains("申请提交失败！", c.Alerts);
                Assert.Null(SystemValue("spayapply_serialno"));
                Assert.Null(SystemValue("spayapply_url"));
                // The message table's row count must not change, so a failed application leaves no
                // message behind.
                Assert.Equal(messages, Scalar("select cast(count(*) as text) from t_sys_mobile_pay_mess"));
            }
        }

        [Fact]
        public void Add_on_licence_numbers_are_refused_by_the_licence_service_and_the_local_check()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/Increment.aspx", "E407");
                // A three-digit number fails the page's own 16-digit check, before any licence
                // service is asked.
                c.Set("ddlItem", "2").Set("txtValidateCode", "123").PostBack("btnValidate");
                Assert.Contains("输入的许可证号必须为16位的数字，请重新输入！", c.Alerts);

                // Sixteen digits pass the local check, so the refusal here comes from the licence
                // service, and vafunc_2 stays unset.
                c.Set("ddlItem", "2").Set("txtValidateCode", "1234567890123456").PostBack("btnValidate");
                Assert.Contains("许可证服务拒绝：本系统未取得使用授权！", c.Alerts);
                Assert.Null(SystemValue("vafunc_2"));

                // the connection string names a database other than the standard one: Bestpay and 众融 then ask for special
                // registration information, which no key here decodes
                c.Set("ddlItem", "16").Set("txtValidateCode", "1234567890123456").PostBack("btnValidate");
                Assert.Contains("特殊注册信息不能为空，请重新输入！", c.Alerts);
                Assert.Null(SystemValue("vafunc_16"));
                // No YZF payment method is added when the licence is refused.
                Assert.Null(Scalar("select pay_way from t_bd_payment_info where pay_way = 'YZF'"));
                c.Set("ddlItem", "20").Set("txtSpecialRegInfo", "1234567890123456").PostBack("btnValidate");
                // Comparing against a one-element array requires exactly one alert, not just that
                // this one appears.
                Assert.Equal(new[] { "特殊注册信息不正确，请重新输入！" }, c.Alerts);
                Assert.Null(SystemValue("specialreg_20"));
            }
        }

        [Fact]
        public void The_command_center_stays_limited_without_its_licence_and_opens_its_login()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/OperationCenter.aspx", "E402");
                Assert.Contains("如需使用以上功能，需增加注册，请联系当地经销商购买。", c.Text);
                // The pattern looks for a single input tag whose name ends in $txtName and that
                // carries disabled somewhere after the name, so it relies on that attribute order.
                Assert.Matches(@"<input[^>]*name=""[^""]*\$txtName""[^>]*disabled", c.Html);
                Assert.Matches(@"<input[^>]*name=""[^""]*\$btnSave""[^>]*disabled", c.Html);
                // The address box shows the data-center login page on this site.
                Assert.Equal(Site.Url + "/DCLogin.aspx", c.Value("txtIP"));

                // Open returns the client, so the return button is clicked on the newly opened
                // page, and the answer is a script that changes window.location.
                c.Open("ProCode/Adm/OperationDataCenter.aspx", "E403").Click("btnReturn");
                Assert.Contains("window.location='" + Site.Url + "/DCLogin.aspx'", c.Html);

                // a name with an apostrophe reaches the scripts as text
                string file = "shop's main" + u + ".png", inScript = "shop\\u0027s main" + u + ".png";
                var up = new PageClient().Open("ProCode/Adm/OperationLogoUpFile.aspx?uptype=2", "E402", Site.Url + "/ProCode/Adm/OperationCenter.aspx");
                up.Upload("btnUpload", "FileUpload1", file, Png());
                Assert.Contains("上传成功！", up.Alerts);
                Assert.Contains("parent.refreshimg('2','../../Photo/Operate/" + inScript + "');", up.Html);
                // The stored path keeps the apostrophe unescaped.
                Assert.Equal("~/Photo/Operate/" + file, SystemValue("oper_cen_mainlogo"));
                c.Open("ProCode/Adm/OperationCenter.aspx", "E402");
                Assert.Contains("document.getElementById('imgUpPic2').src = '../../Photo/Operate/" + inScript + "';", c.Html);
            }
        }

        [Fact]
        public void The_pos_installer_is_built_with_the_database_settings_and_the_resources_are_offered()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Adm/InitialSetting.aspx", "E408");
                // first opened, the boxes show the database the site uses
                Assert.Equal("127.0.0.1|1433", c.Value("txtDBIP") + "|" + c.Value("txtDBPort"));
                c.Set("txtDBPort", "14330").Set("txtDBName", "db" + u).Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("14330|db" + u, SystemValue("posdbportsetting") + "|" + SystemValue("posdbnamesetting"));

                // The installer download is a zip archive; %20 is the encoded space in its file
                // name.
                using (var zip = new ZipArchive(new MemoryStream(Download("POS/POS.net%20setup.exe"))))
                {
                    // The entry names are sorted ordinally so the order can be compared with the
                    // expected array, which also requires exactly these three entries.
                    Assert.Equal(new[] { "POSSetup/POS.net.msi", "POSSetup/POSsetup.exe", "POSSetup/setup.xml" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                    string xml = new StreamReader(zip.GetEntry("POSSetup/setup.xml").Open()).ReadToEnd();
                    // The setup.xml inside the archive carries the port and database name just
                    // saved, so the installer is built from the current settings.
                    Assert.Contains("<serverPort>14330</serverPort>", xml);
                    Assert.Contains("<dataBaseName>db" + u + "</dataBaseName>", xml);
                }

                c.Open("ProCode/Adm/ResourceDownload.aspx", "E409");
                // The page text includes the site address in lower case, followed by a slash.
                Assert.Contains(Site.Url.ToLowerInvariant() + "/", c.Text);
                Assert.Contains("0.00MB", c.Text);
                c.Click("btnDownload");
                // The download button answers 200 with an empty body.
                Assert.Equal(System.Net.HttpStatusCode.OK, c.Status);
                Assert.Equal("", c.Html);
            }
        }

        [Fact]
        public void Mobile_site_qr_code_decodes_to_its_address_and_the_app_is_activated_with_the_shop_registration()
        {
            using (new ModuleSettingsTests.SavedSettings())
            {
                // The shop suffix makes the mobile address unique, so the decoded QR text can only
                // match this test's save.
                string url = Site.Url + "/phoneweb/login.html?shop=" + u;
                var c = new PageClient().Open("ProCode/Adm/MobileAdm.aspx", "E404");
                c.Set("txtWWW", url).Click("btnDownload");
                Assert.Equal(url, SystemValue("sys_mobile_rul"));
                // The QR image file name is read from sys_mobile_name, and the image is downloaded
                // and decoded back to the address that was saved.
                Assert.Equal(url, DecodeQr(Download("PhoneWeb/image/" + SystemValue("sys_mobile_name"))));
                Assert.Contains("PhoneWeb/image/" + SystemValue("sys_mobile_name"), c.Html);

                c.Open("ProCode/Adm/MobileAdm2.aspx", "E405");
                // The second mobile page offers the site address in lower case, with
                // /phoneweb2/Index.html appended.
                Assert.Equal(Site.Url.ToLowerInvariant() + "/phoneweb2/Index.html", c.Value("txtWWW"));
                c.Click("btnApp");
                // Activating the app stores a shop code beginning with WX, and the page shows that
                // same code.
                string shopCode = SystemValue("wx_shopCode2");
                Assert.StartsWith("WX", shopCode);
                Assert.Contains("激活成功，您的商户号为：" + shopCode, c.Text);
                // Activation also refreshes Download.png, whose QR code points to download.html on
                // the site.
                Assert.Equal(Site.Url.ToLowerInvariant() + "/download.html", DecodeQr(Download("PhoneWeb/image/Download.png")));

                c.Click("btnDownload");
                // The second site's QR image is named by sys_mobile2_name and decodes to the
                // address shown in the box.
                Assert.Equal(Site.Url.ToLowerInvariant() + "/phoneweb2/Index.html", DecodeQr(Download("PhoneWeb/image/" + SystemValue("sys_mobile2_name"))));
            }
        }

        /// <summary>
        /// Sets the brands of the database aside while a test runs and puts them back afterwards (the system settings
        /// page saves only while the brand codes follow the coding it is set to, whatever brands other tests left).
        /// </summary>
        private sealed class BrandsSetAside : IDisposable
        {
            /// <summary>
            /// A snapshot of every brand row, taken before the table is emptied, and reinserted by
            /// Dispose.
            /// </summary>
            private readonly System.Collections.Generic.List<Brand> _brands;

            public BrandsSetAside()
            {
                using (var rep = new EvmetorRepository())
                {
                    // SqlQuery maps the selected columns onto Brand by property name, which is why
                    // Brand's property names match the column names.
                    _brands = rep.Database.SqlQuery<Brand>("select item_brand, item_brandname, item_flag, brand_parent, display_flag, return_rate, comp_rate, " +
                                                           "trans_flag, licence_type from t_bd_item_brand").ToList();
                }
                // The repository is disposed before the delete, so the snapshot is complete before
                // the table is emptied.
                Db.Exec("delete from t_bd_item_brand");
            }

            public void Dispose()
            {
                // Deleting first removes whatever brands the test inserted, so the reinsert cannot
                // collide with them.
                Db.Exec("delete from t_bd_item_brand");
                foreach (var b in _brands)
                    Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname, item_flag, brand_parent, display_flag, return_rate, comp_rate, trans_flag, " +
                            "licence_type) values ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})", b.item_brand, Null(b.item_brandname), Null(b.item_flag),
                            Null(b.brand_parent), Null(b.display_flag), Null(b.return_rate), Null(b.comp_rate), Null(b.trans_flag), Null(b.licence_type));
            }

            /// <summary>
            /// A parameter value of null is replaced by DBNull so the insert writes a database NULL
            /// for columns that were empty.
            /// </summary>
            private static object Null(object value)
            {
                return value ?? DBNull.Value;
            }

            private class Brand
            {
                public string item_brand { get; set; }
                public string item_brandname { get; set; }
                public string item_flag { get; set; }
                public string brand_parent { get; set; }
                public string display_flag { get; set; }
                public decimal? return_rate { get; set; }
                public decimal? comp_rate { get; set; }
                public string trans_flag { get; set; }
                public string licence_type { get; set; }
            }
        }

        /// <summary>The value the page posts for a radio group, check box or list (by its name's end), else null.</summary>
        private static string Chosen(PageClient c, string name)
        {
            // Form names carry container prefixes joined by "$", so matching on "$" plus the name
            // finds the control; the result is null when no posted key matches.
            return c.Form().Where(f => f.Key.EndsWith("$" + name)).Select(f => f.Value).FirstOrDefault();
        }

        private static string SystemValue(string id)
        {
            // Returns null when t_sys_system has no row for the id, which the tests use to assert
            // that nothing was saved.
            return Scalar("select sys_var_value from t_sys_system where sys_var_id = {0}", id);
        }

        private static string Scalar(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                // Each call opens and disposes its own repository, and FirstOrDefault gives null
                // when the query returns no row.
                return rep.Database.SqlQuery<string>(sql, args).FirstOrDefault();
            }
        }

        /// <summary>Calls an [AjaxMethod] of a page as its script does (AjaxPro, operator cookie); the answer's JSON.</summary>
        private static JObject Ajax(string type, string method, JObject args)
        {
            // The AjaxPro address is the page's type name with the assembly suffix added, and the
            // method name travels in the X-AjaxPro-Method header.
            var request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "/ajaxpro/" + type + ",EVMETOR.ESHOP5.Web.ashx");
            request.Headers.Add("Cookie", Site.OperatorCookie());
            request.Headers.Add("X-AjaxPro-Method", method);
            // The arguments go as the JSON text of args in a text/plain body.
            request.Content = new StringContent(args.ToString(), Encoding.UTF8, "text/plain");
            // With UseCookies off, the handler does not manage cookies, so the Cookie header set
            // above is sent as given.
            using (var client = new HttpClient(new HttpClientHandler { UseCookies = false }))
            {
                // .Result blocks until the answer arrives, and the body is parsed as JSON.
                var answer = JObject.Parse(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                // A call counts as successful when error is absent or JSON null; otherwise the
                // whole answer is shown in the failure message.
                Assert.True(answer["error"] == null || answer["error"].Type == JTokenType.Null, answer.ToString());
                return answer;
            }
        }

        private static byte[] Download(string path)
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(Site.Url + "/" + path).Result;
                // A failed status fails the test, with the path and status code in the message.
                Assert.True(response.IsSuccessStatusCode, path + ": " + response.StatusCode);
                return response.Content.ReadAsByteArrayAsync().Result;
            }
        }

        private static string DecodeQr(byte[] image)
        {
            using (var bitmap = new Bitmap(new MemoryStream(image)))
            {
                // Decode returns null when no code is found, and ?. then makes the result null
                // instead of throwing.
                return new ZXing.BarcodeReader().Decode(bitmap)?.Text;
            }
        }

        /// <summary>A small PNG image.</summary>
        private static byte[] Png()
        {
            // A 4 by 4 bitmap with one red pixel, saved as PNG, so the upload has real image
            // content.
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                bitmap.SetPixel(1, 1, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
