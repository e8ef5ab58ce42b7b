/*
 * Drives the modules' settings pages through PageClient the way a browser would: it opens a page
 * with a menu id, sets fields, posts back or clicks a button, then checks the alerts, the stored
 * rows, the reopened page and the domain setting classes. Most tests run inside SavedSettings,
 * which snapshots three tables on entry and writes them back on dispose. The new-item-defaults
 * test instead inserts its own class, brand and unit rows and deletes them in finally.
 * ConfigManager.ClearDBConfigCache is called before a setting class is read, so it sees the values
 * just saved. The "Database" collection keeps these tests from running in parallel with the other
 * tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EVMETOR.ESHOP5.Domain.Bas.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Domain.DCM.Implement;
using EVMETOR.ESHOP5.Domain.Pur.Implement;
using EVMETOR.ESHOP5.Domain.Rtm.Implement;
using EVMETOR.ESHOP5.Domain.Stm.Implement;
using EVMETOR.ESHOP5.Domain.Wsm.Implement;
using EVMETOR.ESHOP5.Infrastructure.Repositories;
using Xunit;

namespace EVMETOR.ESHOP5.Tests
{
    /// <summary>
    /// The settings tabs of the modules (ProCode/SettingPage.Master): each test opens a page as the main frame does,
    /// changes values, saves with the page's button, then reads the values from the database, from the reopened page
    /// and, where part 002 reads them, through 002's setting class. The system values a test saves are put back
    /// afterwards.
    /// </summary>
    [Collection("Database")]
    public class ModuleSettingsTests
    {
        [Fact]
        public void Item_settings_save_custom_attributes_that_002_reads_and_the_price_ratio_tab_saves_its_ratios()
        {
            // Dispose runs even when an assertion throws, so the saved tables are restored either
            // way.
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Bas/ItemSetting.aspx", "1110");
                // enabling an attribute posts back and opens its name box
                c.Set("rdoItemTypeZDY1", "rdoItemTypeZDY1Y").PostBack("ctl00$CPHSettingDetail$rdoItemTypeZDY1Y");
                c.Set("txtTypeName1", "面料").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                // An attribute is stored as "flag/name". "1/面料" means enabled with that name.
                Assert.Equal("1/面料", SystemValue("item_pro_code1"));

                c.Open("ProCode/Bas/ItemSetting.aspx", "1110");
                Assert.Equal("rdoItemTypeZDY1Y", Chosen(c, "rdoItemTypeZDY1"));
                Assert.Equal("面料", c.Value("txtTypeName1"));
                string name = "";
                // UseProp1 reports whether the attribute is enabled and returns its name through
                // the ref argument.
                Assert.True(new ItemSettingService().UseProp1(ref name));
                Assert.Equal("面料", name);

                // an enabled attribute without a name is refused before the attributes are stored
                c.Set("rdoItemTypeZDY2", "rdoItemTypeZDY2Y").PostBack("ctl00$CPHSettingDetail$rdoItemTypeZDY2Y");
                c.Set("txtTypeName2", "").Click("btnSave");
                Assert.Contains("自定义属性启用后，名称不可为空！", c.Alerts);
                // Only an enabled attribute with an empty name ("1/") must be absent. An earlier
                // or disabled value passes.
                Assert.NotEqual("1/", SystemValue("item_pro_code2"));

                // the price ratio tab of menu 1110
                c.Open("ProCode/Bas/ItemSetting.aspx", "1110").Click("btnPriceRate");
                // Location holds the page's redirect target, which carries over menu 1110.
                Assert.Equal("/ProCode/Bas/PriceRate.aspx?menuId=1110&pageType=PriceRate&FromFlg=S", c.Location);
                c.Open(c.Location);
                // The price ratio type is set by its list value "1", not by a control id.
                c.Set("rdoPriceRateType", "1").Set("txtWsmPrice1", "1.25").Set("txtWsmPrice2", "3").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("1", SystemValue("price_rate_type"));
                Assert.Equal("1.25", SystemValue("pr_wsm_price1"));
                // The page is reopened without FromFlg, and the menu is passed separately.
                c.Open("ProCode/Bas/PriceRate.aspx?pageType=PriceRate", "1110");
                Assert.Equal("1.25", c.Value("txtWsmPrice1"));
                Assert.Equal("1", Chosen(c, "rdoPriceRateType"));
                Assert.Contains("零售价", c.Text);
            }
        }

        [Fact]
        public void New_item_defaults_tab_saves_the_default_row_and_refuses_an_unknown_class()
        {
            // One suffix with different letters gives a class, brand and unit code that stay
            // distinct from each other.
            string u = Db.Unique(6), cls = "C" + u, brand = "R" + u, unit = "U" + u;
            // Remembers whether a 'default' row already existed, so finally deletes the row only
            // when this test created it.
            bool hadDefault = Scalar("select item_no from t_bd_item_setup where item_no = 'default'") != null;
            // These rows must exist before the page's lookups can resolve the codes typed into it.
            Db.Exec("insert into t_bd_item_cls (item_clsno, item_clsname, comp_rate) values ({0}, '默认类', 0)", cls);
            Db.Exec("insert into t_bd_item_brand (item_brand, item_brandname) values ({0}, '默认品牌')", brand);
            Db.Exec("insert into t_bd_base_code (type_no, code_id, code_name) values ('DW', {0}, '箱')", unit);
            try
            {
                var c = new PageClient().Open("ProCode/Bas/ItemSetting.aspx", "1110").Click("btnNewItemDefault");
                Assert.Equal("/ProCode/Bas/NewItemDefault.aspx?menuId=1110&pageType=NewItemDefault&FromFlg=S", c.Location);
                c.Open(c.Location);
                // The class is typed in lower case. The assertion below expects it stored in its
                // original case.
                c.Set("txtItemCls$txtNO", cls.ToLower()).Set("txtBranch$txtNO", brand).Set("ddlUnitNo", unit).Set("txtSalePrice", "99")
                 .Click("btnSave");
                Assert.Contains("保存成功!", c.Alerts);
                // The four columns are joined into one string so one comparison covers them.
                // unit_no is expected to hold the unit's name 箱, not its code. sale_price goes
                // through int, then text, so 99 reads "99" whatever its decimal scale.
                Assert.Equal(cls + "|" + brand + "|箱|99", Scalar("select item_clsno || '|' || item_brand || '|' || unit_no || '|' || cast(cast(sale_price as int) as text) " +
                                                               "from t_bd_item_setup where item_no = 'default'"));

                c.Open("ProCode/Bas/NewItemDefault.aspx?pageType=NewItemDefault", "1110");
                Assert.Equal(cls, c.Value("txtItemCls$txtNO"));
                // The reopened page shows the price with two decimals.
                Assert.Equal("99.00", c.Value("txtSalePrice"));
                Assert.Equal(unit, Chosen(c, "ddlUnitNo"));

                // "X" plus the suffix was never inserted as a class, so the save is refused and
                // the row keeps cls.
                c.Set("txtItemCls$txtNO", "X" + u).Click("btnSave");
                Assert.Contains("类别不存在，请重新选择!", c.Alerts);
                Assert.Equal(cls, Scalar("select item_clsno from t_bd_item_setup where item_no = 'default'"));
            }
            finally
            {
                // The setup row is removed before the class, brand and unit rows it refers to.
                if (!hadDefault)
                    Db.Exec("delete from t_bd_item_setup where item_no = 'default'");
                Db.Exec("delete from t_bd_base_code where type_no = 'DW' and code_id = {0}", unit);
                Db.Exec("delete from t_bd_item_brand where item_brand = {0}", brand);
                Db.Exec("delete from t_bd_item_cls where item_clsno = {0}", cls);
            }
        }

        [Fact]
        public void Purchase_settings_save_the_order_days_that_002_reads_and_refuse_empty_days()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Pur/PurchaseSetting.aspx", "3104");
                // rdoMainSupperY is stored as supitem_ctrl "1", which UseMainSupply reads as true
                // below.
                c.Set("txtSheetDate", "45").Set("rdoMainSupper", "rdoMainSupperY").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("45", SystemValue("Order_Valid_Day"));
                Assert.Equal("1", SystemValue("supitem_ctrl"));
                // Looks for a log row for operator 1001 with this module and exactly this memo.
                Assert.True(OperatorLogged("采购设置", "设置采购订单有效天数为：45"));

                c.Open("ProCode/Pur/PurchaseSetting.aspx", "3104");
                Assert.Equal("45", c.Value("txtSheetDate"));
                Assert.Equal("rdoMainSupperY", Chosen(c, "rdoMainSupper"));
                // Without clearing the cache, POSetting could return values read before the save.
                ConfigManager.ClearDBConfigCache();
                Assert.Equal(45, new POSetting().POValidDay());
                Assert.True(new POSetting().UseMainSupply());

                // Empty days are refused, and the stored value stays at the 45 saved earlier.
                c.Set("txtSheetDate", "").Click("btnSave");
                Assert.Contains("采购订单有效天数不能为空,请重新输入!", c.Alerts);
                Assert.Equal("45", SystemValue("Order_Valid_Day"));
            }
        }

        [Fact]
        public void Delivery_settings_save_the_transfer_rules_that_002_reads()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/DCM/DeliverySetting.aspx", "A104");
                // rdoExchangeBrachN is stored as trans_appr_hq "0", so TransApprHQ reads false
                // below.
                c.Set("rdoExchangeBrach", "rdoExchangeBrachN").Set("rdoDYqty", "rdoDYqtyY").Set("txtStopDays", "9").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("0", SystemValue("trans_appr_hq"));
                Assert.Equal("1", SystemValue("DYqty"));
                Assert.Equal("9", SystemValue("do_stop_days"));

                c.Open("ProCode/DCM/DeliverySetting.aspx", "A104");
                Assert.Equal("rdoExchangeBrachN", Chosen(c, "rdoExchangeBrach"));
                Assert.Equal("rdoDYqtyY", Chosen(c, "rdoDYqty"));
                Assert.Equal("9", c.Value("txtStopDays"));
                ConfigManager.ClearDBConfigCache();
                Assert.False(new DOSetting().TransApprHQ());
                Assert.True(new DYSetting().DYqty());

                // restoring the defaults turns "only this area's branches" off again
                c.Set("rdoDeliveryOnlyAreaBranch", "rdoDeliveryOnlyAreaBranchY").Click("btnSave");
                Assert.Equal("1", SystemValue("only_show_areabranch"));
                // The page shows the defaults right after btnDefault, with no reopen needed.
                c.Click("btnDefault");
                Assert.Contains("还原默认成功！", c.Alerts);
                Assert.Equal("rdoDeliveryOnlyAreaBranchN", Chosen(c, "rdoDeliveryOnlyAreaBranch"));
                ConfigManager.ClearDBConfigCache();
                Assert.False(new DYSetting().OnlyShowAreaBranch());
            }
        }

        [Fact]
        public void Stock_settings_save_the_count_rules_and_the_shortage_prompt_that_002_reads()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Stm/StockSetting.aspx", "9101");
                // the prompt modes and the head-office box open as the prompt is switched on
                c.Set("rdoStore", "rdoStoreY").PostBack("ctl00$CPHSettingDetail$rdoStoreY");
                c.Set("rdoTips", "rdoTips2").PostBack("ctl00$CPHSettingDetail$rdoTips2");
                // With rdoTips2 and cbxTips on, prompt_zero becomes "2" and prompt_zero_OnlyHQ
                // becomes "1".
                c.Set("cbxTips", "on").Set("rdoYPOneRef", "rdoYPOneRefY").Set("rodCRSheetRepeat", "rodCRSheetRepeatY").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("2", SystemValue("prompt_zero"));
                Assert.Equal("1", SystemValue("prompt_zero_OnlyHQ"));
                Assert.Equal("1", SystemValue("yp_one_ref"));
                Assert.Equal("1", SystemValue("cr_repeat_item_y"));

                c.Open("ProCode/Stm/StockSetting.aspx", "9101");
                Assert.Equal("rdoTips2", Chosen(c, "rdoTips"));
                // A ticked check box posts "on", which Chosen returns.
                Assert.Equal("on", Chosen(c, "cbxTips"));
                Assert.Equal("rdoYPOneRefY", Chosen(c, "rdoYPOneRef"));
                ConfigManager.ClearDBConfigCache();
                Assert.True(new CRSetting().YPOneRef());
                Assert.True(new CRSetting().CRRepeatItemAllowed());
                // PromptZero and PromptZeroOnlyHQ return the stored text, not a number or flag.
                Assert.Equal("2", new DOSetting().PromptZero());
                Assert.Equal("1", new DOSetting().PromptZeroOnlyHQ());
            }
        }

        [Fact]
        public void Wholesale_settings_save_the_order_days_that_002_reads_and_refuse_a_too_long_customer_code()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Wsm/WholesaleSetting.aspx", "7104");
                // rdoNum1Y is stored as sh_sellprc_with_amt "1".
                c.Set("txtSheetDate", "40").Set("rdoWMusevip", "rdoWMusevipY").Set("rdoNum1", "rdoNum1Y").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("40", SystemValue("ws_order_validity"));
                Assert.Equal("1", SystemValue("wmusevip"));
                Assert.Equal("1", SystemValue("sh_sellprc_with_amt"));

                c.Open("ProCode/Wsm/WholesaleSetting.aspx", "7104");
                Assert.Equal("40", c.Value("txtSheetDate"));
                Assert.Equal("rdoWMusevipY", Chosen(c, "rdoWMusevip"));
                Assert.Equal("rdoNum1Y", Chosen(c, "rdoNum1"));
                ConfigManager.ClearDBConfigCache();
                Assert.Equal(40, new SSSetting().SSValidDay());
                Assert.True(new SSSetting().Iswmusevip());

                // The current rule is kept to prove that the refused save below leaves it
                // unchanged.
                string rule = SystemValue("bi_auto_cust_set");
                c.Set("rdoSupNo", "rdoSupNoY").PostBack("ctl00$CPHSettingDetail$rdoSupNoY");
                // A code length of 9 is over the limit of 8, so the save must be refused.
                c.Set("txtSubNo", "9").Set("txtSubNum", "1").Set("txtPreNum2", "K").Click("btnSave");
                Assert.Contains("编码位数不能大于8位！", c.Alerts);
                Assert.Equal(rule, SystemValue("bi_auto_cust_set"));
            }
        }

        [Fact]
        public void Sale_settings_save_the_deposit_limits_that_002_reads_and_keep_one_member_search_field()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Rtm/SaleSetting.aspx", "6104");
                // rdoJKAmtUpY1 is stored as jk_up_alert "2". Amounts are stored with two decimals,
                // so "50" becomes "50.00", while JKDownAmt returns 50.
                c.Set("rdoJKAmtUp", "rdoJKAmtUpY1").Set("txtJKAmtDown", "50").Set("txtJKAmtUp", "1200").Click("btnSave");
                Assert.Contains("保存成功,示例eShop服装5 POS需要重新下载才能生效!", c.Alerts);
                Assert.Equal("2", SystemValue("jk_up_alert"));
                Assert.Equal("50.00", SystemValue("jk_down_amt"));

                c.Open("ProCode/Rtm/SaleSetting.aspx", "6104");
                Assert.Equal("rdoJKAmtUpY1", Chosen(c, "rdoJKAmtUp"));
                Assert.Equal("50.00", c.Value("txtJKAmtDown"));
                ConfigManager.ClearDBConfigCache();
                Assert.Equal(2, new SaleSettingService().JKUpAlert());
                Assert.Equal(50, new SaleSettingService().JKDownAmt());
                Assert.Equal(1200, new SaleSettingService().JKUpAmt());

                // unticking the last member search field ticks it again
                foreach (var box in new[] { "chkCardID", "chkCardNo", "chkMobile", "chkTel", "chkVipName", "chkVipZJM" })
                    c.Set(box, "");
                // The page ticks chkCardID again and alerts, because at least one search field
                // must stay selected.
                c.PostBack("ctl00$CPHSettingDetail$chkCardID");
                Assert.Contains("输入会员号查询范围必须选中一项！", c.Alerts);
                Assert.Equal("on", Chosen(c, "chkCardID"));
            }
        }

        [Fact]
        public void Member_settings_save_area_management_that_002_reads_the_rebate_flag_and_named_properties()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Vip/VipSetting.aspx", "8103");
                // The page renders the master's member button under its ctl00 id.
                Assert.Contains("id=\"ctl00_btnVip\"", c.Html);
                c.Set("rdoPro1", "rdoPro1Y").PostBack("ctl00$CPHSettingDetail$rdoPro1Y");
                // Enabling property 1 with a name writes "1/职业" to annex_property1 and "1|职业" to
                // code type V1. The rebate choice is stored in t_vip_rebate_system_set.
                c.Set("txtTypeName1", "职业").Set("rdoSetVipLevelArea", "rdoSetVipLevelAreaY").Set("radoVipSaleRebate", "radoVipSaleRebate_Y")
                 .Set("txtVipValidDay", "3").Click("btnSave");
                Assert.Contains("保存成功!", c.Alerts);
                Assert.Equal("1", SystemValue("vip_manage_by_area"));
                Assert.Equal("3", SystemValue("pos_vip_valid_day"));
                Assert.Equal("1/职业", SystemValue("annex_property1"));
                Assert.Equal("1", Scalar("select sys_var_value from t_vip_rebate_system_set where sys_var_id = {0}", "sale_vip_rebate"));
                // Joins use_flag and type_name with '|', the same shape SavedSettings uses for
                // this table.
                Assert.Equal("1|职业", Scalar("select use_flag || '|' || type_name from t_bd_base_code_type where type_no = {0}", "V1"));

                c.Open("ProCode/Vip/VipSetting.aspx", "8103");
                Assert.Equal("rdoSetVipLevelAreaY", Chosen(c, "rdoSetVipLevelArea"));
                Assert.Equal("radoVipSaleRebate_Y", Chosen(c, "radoVipSaleRebate"));
                Assert.Equal("职业", c.Value("txtTypeName1"));
                ConfigManager.ClearDBConfigCache();
                Assert.Equal("1", new SSSetting().VipManageByArea());

                c.Set("rdoPro2", "rdoPro2Y").PostBack("ctl00$CPHSettingDetail$rdoPro2Y");
                c.Set("txtTypeName2", "").Click("btnSave");
                Assert.Contains("自定义属性启用后，名称不可为空！", c.Alerts);
                Assert.NotEqual("1/", SystemValue("annex_property2"));
            }
        }

        [Fact]
        public void Member_card_settings_save_the_card_number_frame_and_refuse_a_short_card_password()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Vip/VipCardSetting.aspx", "8102");
                // M1 holds the card password saved from txtM1CardPwd.
                c.Set("ddlCardType", "IC").Set("txtCardNoPreText", "VIP").Set("txtM1CardPwd", "123456").Click("btnSave");
                Assert.Contains("保存成功!", c.Alerts);
                Assert.Equal("IC", SystemValue("pos_save_card_type"));
                Assert.Equal("VIP", SystemValue("pos_vipcard_header"));
                Assert.Equal("123456", SystemValue("M1"));

                c.Open("ProCode/Vip/VipCardSetting.aspx", "8102");
                Assert.Equal("IC", Chosen(c, "ddlCardType"));
                Assert.Equal("VIP", c.Value("txtCardNoPreText"));

                // A five-digit password is refused, and M1 keeps "123456".
                c.Set("txtM1CardPwd", "12345").Click("btnSave");
                Assert.Contains("卡密码必须为6位,请重新输入!", c.Alerts);
                Assert.Equal("123456", SystemValue("M1"));
            }
        }

        [Fact]
        public void Settlement_settings_save_the_payment_days_that_002_reads_and_refuse_empty_days()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Fim/FimSetting.aspx", "B101");
                // external_acc holds the payment days. rdoAtuoPayY is stored as Purchase_atuo_pay
                // "1", which PromptPayAfterApprove reads as true.
                c.Set("txtPayDate", "45").Set("rdoAtuoPay", "rdoAtuoPayY").Click("btnSave");
                Assert.Contains("保存成功！", c.Alerts);
                Assert.Equal("45", SystemValue("external_acc"));
                Assert.Equal("1", SystemValue("Purchase_atuo_pay"));

                c.Open("ProCode/Fim/FimSetting.aspx", "B101");
                Assert.Equal("45", c.Value("txtPayDate"));
                Assert.Equal("rdoAtuoPayY", Chosen(c, "rdoAtuoPay"));
                ConfigManager.ClearDBConfigCache();
                Assert.Equal(45, new POSetting().PayValidDay());
                Assert.True(new POSetting().PromptPayAfterApprove());

                c.Set("txtPayDate", "").Click("btnSave");
                Assert.Contains("付款日期默认为业务发生后N天不能为空,请重新输入!", c.Alerts);
                Assert.Equal("45", SystemValue("external_acc"));
            }
        }

        /// <summary>The value the page posts for a radio group, check box or list (by its name's end), else null.</summary>
        private static string Chosen(PageClient c, string name)
        {
            // Matches a form key such as "ctl00$CPHSettingDetail$rdoTips" by its last segment and
            // returns the first match's value. It returns null when no key matches.
            return c.Form().Where(f => f.Key.EndsWith("$" + name)).Select(f => f.Value).FirstOrDefault();
        }

        private static string SystemValue(string id)
        {
            // Returns null when no row has this id, because Scalar uses FirstOrDefault.
            return Scalar("select sys_var_value from t_sys_system where sys_var_id = {0}", id);
        }

        private static bool OperatorLogged(string module, string memo)
        {
            // The count is cast to text because Scalar reads strings. It is true when one or more
            // matching rows exist.
            return Scalar("select count(*)::text from t_sys_operator_log where oper_id = '1001' and oper_module = {0} and oper_memo = {1}", module, memo) != "0";
        }

        /// <summary>
        /// Opens a repository for each call and disposes it. The {0}, {1} placeholders are filled
        /// from args, and it returns the first column of the first row, or null when there are no
        /// rows.
        /// </summary>
        private static string Scalar(string sql, params object[] args)
        {
            using (var rep = new EvmetorRepository())
            {
                return rep.Database.SqlQuery<string>(sql, args).FirstOrDefault();
            }
        }

        /// <summary>
        /// The property names match the "id" and "value" aliases in Read's query, which is how
        /// SqlQuery fills them.
        /// </summary>
        private class Row
        {
            public string id { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// Keeps the system values, the member rebate values and the code types as they are when created and puts them
        /// back when disposed (a settings page saves every value it shows).
        /// </summary>
        internal sealed class SavedSettings : IDisposable
        {
            /// <summary>
            /// Each entry is a table, its key column and a value expression. The third entry joins
            /// two columns with '|' so one string can be compared, and Dispose splits it again.
            /// </summary>
            private static readonly string[][] Tables =
            {
                new[] { "t_sys_system", "sys_var_id", "sys_var_value" },
                new[] { "t_vip_rebate_system_set", "sys_var_id", "sys_var_value" },
                new[] { "t_bd_base_code_type", "type_no", "coalesce(use_flag, '') || '|' || coalesce(type_name, '')" },
            };

            /// <summary>
            /// Snapshots are held in the order of Tables, and Dispose picks them by index 0 to 2.
            /// </summary>
            private readonly List<Dictionary<string, string>> _saved;

            public SavedSettings()
            {
                // Reading in the constructor captures the rows before the test changes anything.
                _saved = Tables.Select(Read).ToList();
            }

            private static Dictionary<string, string> Read(string[] t)
            {
                using (var rep = new EvmetorRepository())
                {
                    // ToDictionary throws if a key occurs twice in the table.
                    return rep.Database.SqlQuery<Row>("select " + t[1] + " as id, " + t[2] + " as value from " + t[0]).ToDictionary(r => r.id, r => r.value);
                }
            }

            public void Dispose()
            {
                // The cache is cleared last, so later readers in the same process see the restored
                // values.
                Restore(Tables[0], (id, v) => Db.Exec("insert into t_sys_system (sys_var_id, sys_var_value) values ({0}, {1})", id, v),
                        (id, v) => Db.Exec("update t_sys_system set sys_var_value = {1} where sys_var_id = {0}", id, v), _saved[0]);
                Restore(Tables[1], (id, v) => Db.Exec("insert into t_vip_rebate_system_set (sys_var_id, sys_var_value) values ({0}, {1})", id, v),
                        (id, v) => Db.Exec("update t_vip_rebate_system_set set sys_var_value = {1} where sys_var_id = {0}", id, v), _saved[1]);
                // Example: "1|职业" splits into use_flag "1" and type_name "职业".
                Restore(Tables[2], (id, v) => Db.Exec("insert into t_bd_base_code_type (type_no, use_flag, type_name) values ({0}, {1}, {2})", id, v.Split('|')[0], v.Split('|')[1]),
                        (id, v) => Db.Exec("update t_bd_base_code_type set use_flag = {1}, type_name = {2} where type_no = {0}", id, v.Split('|')[0], v.Split('|')[1]), _saved[2]);
                ConfigManager.ClearDBConfigCache();
            }

            /// <summary>
            /// Brings a table back to its snapshot and leaves unchanged rows alone. Example: saved
            /// {a:1, b:2} and now {a:3, c:4} deletes c, updates a to 1 and inserts b=2.
            /// </summary>
            private static void Restore(string[] t, Action<string, string> insert, Action<string, string> update, Dictionary<string, string> saved)
            {
                var now = Read(t);
                foreach (var id in now.Keys.Where(k => !saved.ContainsKey(k)))
                    Db.Exec("delete from " + t[0] + " where " + t[1] + " = {0}", id);
                foreach (var row in saved)
                {
                    if (!now.ContainsKey(row.Key))
                        insert(row.Key, row.Value);
                    else if (now[row.Key] != row.Value)
                        update(row.Key, row.Value);
                }
            }
        }

        [Fact]
        public void Sale_settings_save_each_deposit_limit_typed_in_its_own_row()
        {
            using (new SavedSettings())
            {
                var c = new PageClient().Open("ProCode/Rtm/SaleSetting.aspx", "6104");
                // Finds the table row whose first cell is the label, then the name of the first
                // text input inside it. It returns an empty string when nothing matches. The lazy
                // .*? stops at the first </tr>, and without Singleline the row must sit on one
                // line.
                Func<string, string> box = label => Regex.Match(Regex.Match(c.Html, "<tr><td>" + label + "</td>.*?</tr>").Value, "<input[^>]*type=\"text\"[^>]*name=\"([^\"]*)\"").Groups[1].Value;
                // The inputs are located by their row labels rather than their names, and "80" and
                // "900" are stored as "80.00" and "900.00".
                c.Set(box("缴款金额低于下限时提示"), "80").Set(box("缴款金额高于上限时提示"), "900").Click("btnSave");
                Assert.Equal("80.00", SystemValue("jk_down_amt"));
                Assert.Equal("900.00", SystemValue("jk_up_amt"));
            }
        }
    }
}
