/*
 * Registers licensed add-on functions. The admin picks a function id in ddlItem, enters a
 * 16-character licence code and, on non-standard databases, an encrypted special registration
 * string. btnValidate_Click checks these and stores accepted values as system values keyed
 * "vafunc_<id>" or "specialreg_<id>". Page_Load runs on every request before the click handler and
 * sets _strDBName and _blStandard from the Base64-encoded connection string; these decide whether
 * the special-info row is shown and checked. Most ids are checked online through
 * LockOper.ValueAddedFunV2, id 16 by the local check-digit routine against the lock serial number,
 * and id 20 by the special string alone.
 */
using EVMETOR.ESHOP5.Common;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class ProCode_Adm_Increment : BasePage
{
    /// <summary>
    /// Used only to record special registrations through SaveRegInfo.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.SYSOperatorBll _bll = new EVMETOR.ISHOP4.BLL.SYSOperatorBll();
    /// <summary>
    /// Used for function 16 to make sure the matching payment-method row exists.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.BDPaymentInfoBll _paybll = new EVMETOR.ISHOP4.BLL.BDPaymentInfoBll();
    /// <summary>
    /// Starts true and is recomputed in Page_Load on every request. True hides the special-info row
    /// and skips every special-string check in btnValidate_Click.
    /// </summary>
    public bool _blStandard = true;
    /// <summary>
    /// Lowercased database name taken from the connection string. It stays empty when no "database"
    /// key is present.
    /// </summary>
    public string _strDBName = "";

    #region 事件


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // This runs only on the initial load. When TradeVersions is "A", the function 19
            // option is taken out of ddlItem.
            bool blTradeVersions = PubClass.GetSystemValue("TradeVersions") == "A";

            if (blTradeVersions == true)
            {
                ListItem lit = ddlItem.Items.FindByValue("19");
                ddlItem.Items.Remove(lit);
            }
        }

        // This runs on postbacks too, so _blStandard and _strDBName are set before
        // btnValidate_Click reads them. The configured value is Base64 of the ASCII connection
        // string.
        string strConn = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));

        if (!string.IsNullOrEmpty(strConn))
        {
            var configList = strConn.Split(';');
            for (int i = 0; i < configList.Length; i++)
            {
                // The key must be exactly "database", in any case. A string that uses "Initial
                // Catalog" leaves _strDBName empty and keeps the defaults. Example:
                // "Server=x;Database=Shop1" gives _strDBName "shop1" and non-standard mode, with
                // trSpecial shown.
                if (configList[i].Split('=')[0].ToLower() == "database")
                {
                    _strDBName = configList[i].Split('=')[1].ToLower();
                    // Only this one database name counts as standard; every other name turns on
                    // the special-info row.
                    if (configList[i].Split('=')[1].ToLower() == "ebeauty5")
                    {
                        trSpecial.Visible = false;
                        _blStandard = true;
                    }
                    else
                    {
                        trSpecial.Visible = true;
                        _blStandard = false;
                    }
                }
            }
        }
        else
        {
            // With no connection string, the page falls back to standard mode.
            trSpecial.Visible = false;
            _blStandard = true;
        }
    }

    protected void btnValidate_Click(object sender, EventArgs e)
    {
        string lockType = ddlItem.SelectedValue;
        string code = this.txtValidateCode.Text;
        string strSpecialInfo = txtSpecialRegInfo.Text.Trim();
        #region 校验号
        // Every type except 20 needs a code of exactly 16 characters. Only the length is checked
        // here; each branch below checks the content. Function 20 needs no code.
        if (lockType != "20")
        {
            if (string.IsNullOrEmpty(code))
            {
                Alert("请输入许可证号", this.Page);
                return;
            }
            if (code.Length != 16)
            {
                Alert("输入的许可证号必须为16位的数字，请重新输入！", this.Page);
                return;
            }
        }
        #endregion
        // Function 20 is registered by the special string alone, and only once: a stored
        // specialreg_20 value blocks re-registration.
        if (lockType.Equals("20")) //众融
        {
            if (!string.IsNullOrEmpty(EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue("specialreg_20")))
            {
                Alert("该项目以往已正确注册，无需再重新注册！", this.Page);
                return;
            }
            if (!_blStandard)
            {
                if (txtSpecialRegInfo.Text.Trim() == "")
                {
                    Alert("特殊注册信息不能为空，请重新输入！", this.Page);
                    // Registers a call to the client function showValidateCode to run when the
                    // returned page loads.
                    ClientScript.RegisterStartupScript(this.Page.GetType(), "myscript", "<script>showValidateCode();</script>");
                    return;
                }
                // The special string must decrypt to non-empty text whose part from the fifth
                // character on equals _strDBName. Example: decrypted "ab12shop1" passes for
                // database "shop1". The comparison is case-sensitive against the lowercased name.
                if (PubClass.DESDecrypt(strSpecialInfo, "") == "" || PubClass.DESDecrypt(strSpecialInfo, "").Substring(4) != _strDBName.ToString())
                {
                    Alert("特殊注册信息不正确，请重新输入！", this.Page);
                    ClientScript.RegisterStartupScript(this.Page.GetType(), "myscript", "<script>showValidateCode();</script>");
                    return;
                }
            }
            // Only non-standard databases persist anything here: the special string as a system
            // value, and a SaveRegInfo record with the lock key and database name. In standard
            // mode the success alert follows without storing.
            if (!_blStandard)
            {
                EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("specialreg_20", strSpecialInfo);
                _bll.SaveRegInfo(GVar.LockKey, _strDBName, "20", strSpecialInfo);
            }
            Alert("注册成功！", this.Page);
            ClientScript.RegisterStartupScript(this.Page.GetType(), "myscript", "<script>showValidateCode();</script>");
        }
        else if (lockType.Equals("2"))//支付宝
        {
            Logger.Info("开始操作vafunc_2");
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            // Online check. A message returned through errorJalvonor takes precedence over the
            // generic invalid-code alert.
            blSuccess = ValidateCode("2", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            Logger.Info("开始增加vafunc_2");
            // Only a passing code is stored. There is no already-registered guard for this id, so
            // a later valid code overwrites the value.
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_2", code);
            Logger.Info("增加成功vafunc_2");
            Alert("注册成功！", this.Page);

        }
        else if (lockType.Equals("16")) //翼支付
        {
            EVMETOR.ISHOP4.MODEL.t_bd_payment_info paymodel = new EVMETOR.ISHOP4.MODEL.t_bd_payment_info();
            // When function 16 is already registered, the page still makes sure the payment-method
            // row with pay_way "YZF" and pay_flag "0" exists, then stops. Because Exists is
            // checked first, repeat visits add no duplicates.
            if (!string.IsNullOrEmpty(EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue("vafunc_16")))
            {
                Alert("该项目以往已正确注册，无需再重新注册！", this.Page);
                if (!_paybll.Exists("YZF", "0"))
                {
                    paymodel.pay_way = "YZF";
                    paymodel.pay_flag = "0";
                    paymodel.pay_name = "翼支付";
                    paymodel.rate = 1;
                    paymodel.default_amt = 0;
                    paymodel.jf_flag = "";
                    paymodel.acc_flag = "";
                    paymodel.pay_memo = "系统默认";
                    _paybll.Insert(paymodel);
                }
                return;
            }
            // Same special-string rule as function 20, but without re-opening the code entry on
            // the client.
            if (!_blStandard)
            {
                if (txtSpecialRegInfo.Text.Trim() == "")
                {
                    Alert("特殊注册信息不能为空，请重新输入！", this.Page);
                    return;
                }
                if (PubClass.DESDecrypt(strSpecialInfo, "") == "" || PubClass.DESDecrypt(strSpecialInfo, "").Substring(4) != _strDBName.ToString())
                {
                    Alert("特殊注册信息不正确，请重新输入！", this.Page);
                    return;
                }
            }
            // Function 16 uses the local check-digit algorithm against the lock serial instead of
            // the online service.
            if (!ValidateCode("16", code))
            {
                Alert("许可证号无效！", this.Page);
                return;
            }
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_16", code);
            // On first registration the payment row is created only in non-standard mode.
            if (!_blStandard)
            {
                EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("specialreg_16", strSpecialInfo);
                _bll.SaveRegInfo(GVar.LockKey, _strDBName, "16", strSpecialInfo);
                if (!_paybll.Exists("YZF", "0"))
                {
                    paymodel.pay_way = "YZF";
                    paymodel.pay_flag = "0";
                    paymodel.pay_name = "翼支付";
                    paymodel.rate = 1;
                    paymodel.default_amt = 0;
                    paymodel.jf_flag = "";
                    paymodel.acc_flag = "";
                    paymodel.pay_memo = "系统默认";
                    _paybll.Insert(paymodel);
                }
            }
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("19"))//员工员获取模式
        {
            // Same online pattern as function 2, with log lines around the store.
            Logger.Info("开始操作vafunc_19");
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("19", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            Logger.Info("开始增加vafunc_19");
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_19", code);
            Logger.Info("增加成功vafunc_19");
            Alert("注册成功！", this.Page);

        }
        else if (lockType.Equals("26"))//多层次分销增加
        {
            // Same online pattern as function 2.
            Logger.Info("开始操作vafunc_26");
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("26", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            Logger.Info("开始增加vafunc_26");
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_26", code);
            Logger.Info("增加成功vafunc_26");
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("17"))//银联商务
        {
            // Same online pattern as function 2, without logging.
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("17", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_17", code);
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("18"))//支付宝双扫码
        {
            // Unlike the other online ids, function 18 refuses re-registration once vafunc_18
            // holds a value.
            if (!string.IsNullOrEmpty(EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue("vafunc_18")))
            {
                Alert("该项目以往已正确注册，无需再重新注册！", this.Page);
                return;
            }
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            bool blSuccess = ValidateCode("18", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_18", code);
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("25"))//积分积分楼层
        {
            // Same online pattern as function 2.
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("25", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_25", code);
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("31"))//微商城模板
        {
            // Same online pattern as function 2.
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("31", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_31", code);
            Alert("注册成功！", this.Page);
        }
        else if (lockType.Equals("27"))//商码解码
        {
            // Same online pattern as function 2, with logging.
            Logger.Info("开始操作vafunc_27");
            bool blSuccess = false;
            string connection = GetConnection();
            string dbName = GetCurrentDbName(connection);
            string host = GetCurrentHost(connection);
            string errorJalvonor = string.Empty;
            blSuccess = ValidateCode("27", code, dbName, GVar.LoginBranchNo, GVar.OperId, host, ref errorJalvonor);
            if (!blSuccess)
            {
                if (!string.IsNullOrEmpty(errorJalvonor))
                {
                    Alert(errorJalvonor, this.Page);
                    return;
                }
                else
                {
                    Alert("许可证号无效！", this.Page);
                    return;
                }
            }
            Logger.Info("开始增加vafunc_27");
            EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue("vafunc_27", code);
            Logger.Info("增加成功vafunc_27");
            Alert("注册成功！", this.Page);
            return;

        }
        else
        {
            // Any ddlItem value without its own branch above ends here.
            Alert("注册失败！", this.Page);
        }
    }

    #endregion

    #region 函数
    /// <summary>
    /// Rebuilds the licence code expected for as_funcid from the 16-character lock serial number
    /// and compares it exactly with Code. With k = funcid + 2, the lead digit ls_a is (6 + k % 10)
    /// % 10 and the seed ls_c is (4 + k / 10) % 10. For funcid 16, k = 18, so ls_a = "4" and ls_c =
    /// "5".
    /// </summary>
    private bool ValidateCode(string as_funcid, string Code)
    {
        long ll_chk;
        long ll_a, ll_c;
        string ls_chk, ls_c, ls_a, ls_lockno, ls_sealno;
        int k;
        string lockSerialNo = "";
        // Without GVar the serial stays empty, so the length check below returns false.
        if (GVar != null)
        {
            lockSerialNo = GVar.LockSerialNo;
        }
        ls_lockno = lockSerialNo;
        ls_sealno = Code;
        if (ls_sealno.Length != 16 || ls_lockno.Length != 16)
        {
            return false;
        }
        k = Convert.ToInt32(as_funcid) + 2;
        ls_chk = "";
        ls_c = Convert.ToString((4 + Convert.ToInt32(k / 10)) % 10);
        ls_a = Convert.ToString((6 + k % 10) % 10);
        ll_a = Convert.ToInt32(ls_a);
        ll_c = Convert.ToInt32(ls_c);

        // Walks serial positions from 3 onward (1-based), two per pass. An odd position's digit is
        // multiplied by |ll_a + i - 5| and an even position's by |ll_c - i - 5|, where ll_c keeps
        // the seed. Each product is taken mod 8 and appended as one digit. Example for funcid 16:
        // digit 7 at position 3 gives 7×|4+3−5| = 14, and 14 % 8 = 6; digit 3 at position 4 gives
        // 3×|5−4−5| = 12, and 12 % 8 = 4.
        for (int i = 3; i <= ls_lockno.Length; i++)
        {
            ls_chk = ls_lockno.Substring(i - 1, 1);
            ll_chk = Convert.ToInt32(ls_chk) * (Math.Abs(ll_a + (i) - 5)) % 8;
            ls_c = ls_c + ll_chk.ToString();
            // This manual step plus the loop's own increment advance two positions per pass. The
            // break stops the loop when the serial ends on the odd step.
            i++;
            if (i > ls_lockno.Length)
            {
                break;
            }
            ls_chk = ls_lockno.Substring(i - 1, 1);
            ll_chk = Convert.ToInt32(ls_chk) * ((Math.Abs(ll_c - i - 5))) % 8;
            ls_c = ls_c + ll_chk.ToString();

        }
        // The expected code is the lead digit, then the seed with its appended digits, then the
        // first appended digit (ls_c[1]) repeated as a trailer.
        ls_c = ls_a + ls_c + ls_c.Substring(1, 1);
        return ls_sealno.Equals(ls_c);
    }

    /// <summary>
    /// Delegates to LockOper.ValueAddedFunV2 with the function id, the entered code and the login
    /// branch. Its result is returned as is, and errorJalvonor may receive text to show the user.
    /// </summary>
    private bool ValidateCode(string key, string registrationCode, string dbName, string branchNo, string operId, string host, ref string errorJalvonor)
    {
        return EVMETOR.ESHOP5.Common.LockOper.ValueAddedFunV2(key, registrationCode, branchNo, ref errorJalvonor);
    }

    /// <summary>
    /// 校验翼码是否符合要求
    /// </summary>
    /// <param name="Code">输入的翼码</param>
    /// <returns></returns>
    private bool Check96Code(string Code, ref string errJalvonor)
    {
        // Cleared first so that a true result leaves no stale message.
        errJalvonor = string.Empty;
        if (string.IsNullOrEmpty(Code.Trim()))
        {
            errJalvonor = "许可证号不能为空！";
            return false;
        }
        string connection = GetConnection();
        string lockKey = GVar.LockKey.Trim();
        string dbName = GetCurrentDbName(connection);
        // When the session has no lock key, grant info is fetched through GrantInfoSoftV2. The
        // lock number and user message are cached in GVar only when ret is 0, the code is Success
        // and data is present; otherwise lockKey stays empty.
        if (string.IsNullOrEmpty(lockKey))
        {
            string remsg = "";
            LockOperResult<LockGrantResultData> result = null;
            int ret = LockOper.GrantInfoSoftV2(GVar.OperId, GVar.LoginBranchNo, "", ref result, ref remsg);
            if (ret == 0 && result.Code == LockOperResultCode.Success && result.Data != null)
            {
                GVar.LockKey = result.Data.LockNo;
                lockKey = GVar.LockKey.Trim();
                // Eight tab-separated fields; the sixth is always empty.
                GVar.LockUserMessage = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}",
                                            result.Data.Customer,
                                            result.Data.Agent,
                                            result.Data.Area,
                                            result.Data.PurchaseDate,
                                            result.Data.RegisterDate,
                                            "",
                                            result.Data.ClientNumber,
                                            result.Data.BranchNumber
                );
            }
        }
        // The code must decrypt to at least three '|' fields. The first two are compared
        // case-insensitively with the lock key and the current database name, and the third is not
        // inspected. Example: "L123|shop1|x" passes for lock key "l123" and database "Shop1".
        string strdecoded = EVMETOR.Common.SIString.DESDecrypt(Code, "");
        if (string.IsNullOrEmpty(strdecoded))
        {
            errJalvonor = "不是有效的许可证号！";
            return false;
        }
        string[] valueList = strdecoded.Split('|');
        if (valueList.Length < 3)
        {
            errJalvonor = "不是有效的许可证号！";
            return false;
        }
        if (!lockKey.ToLower().Equals(valueList[0].ToLower()) || !dbName.ToLower().Equals(valueList[1].ToLower()))
        {
            errJalvonor = "许可证号不正确！";
            return false;
        }
        return true;
    }

    /// <summary>
    /// The SqlConnection constructor only parses the string without opening it, and Database
    /// returns its Database / Initial Catalog value.
    /// </summary>
    private string GetCurrentDbName(string connectionString)
    {
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            return string.Empty;
        }
        SqlConnection sqlConn = new SqlConnection(connectionString);
        return sqlConn.Database;
    }

    /// <summary>
    /// Reduces Data Source to a bare host by cutting at the first backslash and then at the first
    /// comma. Example: "myhost\SQLEXPRESS" gives "myhost", and "myhost,1433" gives "myhost".
    /// </summary>
    private string GetCurrentHost(string connectionString)
    {
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            return string.Empty;
        }
        SqlConnection sqlConn = new SqlConnection(connectionString);
        string dataSource = sqlConn.DataSource ?? string.Empty;
        string host = string.Empty;
        if (!string.IsNullOrWhiteSpace(dataSource))
        {
            var index = dataSource.IndexOf(@"\", StringComparison.Ordinal);
            host = index != -1 ? dataSource.Substring(0, index) : dataSource;
            index = host.IndexOf(",", StringComparison.Ordinal);
            host = index != -1 ? host.Substring(0, index) : host;
            // "." or a name equal to WorkstationId is mapped to the loopback address.
            // WorkstationId is the local machine name unless the connection string sets it.
            if (host == "." || host.ToUpper() == sqlConn.WorkstationId.ToUpper())
            {
                host = "127.0.0.1";
            }
        }
        return host;
    }

    /// <summary>
    /// Decodes the configured connection string again on every call, the same way Page_Load does.
    /// </summary>
    private string GetConnection()
    {
        return Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
    }
    #endregion
}
