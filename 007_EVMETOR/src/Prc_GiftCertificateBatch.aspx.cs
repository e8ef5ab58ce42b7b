/*
 * Runs a page that creates gift certificates in bulk, either unassigned or split across selected
 * members. It also lets staff find members by search or by importing member numbers from an Excel
 * file. On first load, InitInfo fills the form from the certificate's base settings. The browser
 * then calls CreateData through AjaxPro. CreateData checks the inputs and the number range for
 * clashes, then hands the same arguments to CreateData1. CreateData1 rebuilds the numbers,
 * rechecks them, applies the issue limits and writes the batch. The import flag and the imported
 * number list live in ViewState, so they carry from the upload postback to the grid bind.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using AjaxPro;
using System.Text;
using EVMETOR.Common;
using EVMETOR.WebControl;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Configuration;
using System.Security.Cryptography;

/// <summary>
/// 礼券批量生成
/// </summary>
public partial class ProCode_Prc_GiftCertificateBatch : BasePage
{
    /// <summary>
    /// One business-layer instance per page object; every query and write on this page goes through
    /// it.
    /// </summary>
    RMGiftCertificateBll _giftBll = new RMGiftCertificateBll();

    /// <summary>
    /// Shared by all requests because it is static; NextRandom draws from it for the random suffix
    /// of each certificate number.
    /// </summary>
    private static readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create();

    #region 属性
    /// <summary>
    /// 是否导入号码
    /// </summary>
    private bool _isImortNo
    {
        get
        {
            // Yields false unless a real bool was stored, so a missing or foreign ViewState value
            // reads as "not importing".
            return this.ViewState["is_import_no"] != null && this.ViewState["is_import_no"].GetType() == typeof(bool) ? Convert.ToBoolean(this.ViewState["is_import_no"]) : false;
        }
        set
        {
            // Set to true only after an upload yields numbers; gvVipInfo_Bind and
            // btnVipSearch_Click set it back to false.
            this.ViewState["is_import_no"] = value;
        }
    }
    /// <summary>
    /// 会员管理是否按照门店区域进行管理
    /// </summary>
    public string VipManageByArea
    {
        get
        {
            // The value is stored only on first load, so it reads as "0" if that step has not yet
            // run.
            if (this.ViewState["vip_manage_by_area"] == null)
            {
                return "0";
            }

            return this.ViewState["vip_manage_by_area"].ToString();
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        //txtVipSearch输入框灰色提示
        if (txtVipSearch.Text == "关键字可输入会员ID、姓名、手机进行查询")
        {
            // The placeholder text is shown grey so it is not taken for a typed keyword;
            // GetConditionsVip skips it for the same reason.
            txtVipSearch.ForeColor = System.Drawing.Color.Silver;
        }
        else
        {
            txtVipSearch.ForeColor = System.Drawing.Color.Black;
        }

        // Runs on every request, so the status list cannot be edited on any postback.
        this.ddlStatusAll.Enabled = false;//已发布禁用

        if (!IsPostBack)
        {
            //页面可用此脚本ajax
            Utility.RegisterTypeForAjax(typeof(ProCode_Prc_GiftCertificateBatch), Page);
            // Cached in ViewState so that later postbacks and searches read this setting without
            // querying the system settings again.
            this.ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            // A missing query value becomes an empty string, which is passed as-is to InitInfo and
            // echoed into hidGiftType.
            string giftType = (Request["giftType"] ?? "").Trim();
            this.hidGiftType.Text = giftType;
            InitInfo(giftType);
            //增加这个是因为导入时，要判断导入的卡号的类型和查询时的是否是一个类型
            //查询时没有CardType则gvVipInfo.ResetEmptyData()会报错的
            this.gvVipInfo.ResetEmptyData();
            //门店权限默认设置
            if (PubClass.GetSystemValue("send_tax_input", "0").Equals("0") || GVar.LoginBranchNo != "0000")
            {
                this.txtBranchAll.Visible = true;
                this.txtUcBranchNo.Visible = false;
                this.txtBranchAll.Text = "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName;
            }
            else
            {
                this.txtBranchAll.Visible = false;
                this.txtUcBranchNo.Visible = true;
                this.txtUcBranchNo.objNo.Text = GVar.LoginBranchNo;
                this.txtUcBranchNo.objName.Text = GVar.LoginBranchName;
                this.txtUcBranchNo.objTextShow.Text = "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName;
            }

        }
        // Registered on every request, including postbacks, unlike the AJAX registration above.
        RegisterJs2("COB", "TypeChangEven()", this.Page);
    }

    /// <summary>
    /// 初始化基本信息(礼券类型，局部 部分遵照设置)
    /// </summary>
    /// <param name="giftType"></param>
    public void InitInfo(string giftType)
    {
        // Fills the header fields from the base record returned for the gift type; date handling
        // depends on validity_type.
        t_rm_giftcert_baseinfo model = _giftBll.GetGiftCertModel(giftType);

        //礼券类型
        this.ddlCertTypeAll.SelectedValue = model.cert_type;
        //礼券代码
        this.txtCertCodeAll.Text = model.cert_code;
        //说明
        this.txtDescribleAll.Text = model.memo.ToString();
        //礼券值
        this.txtCertValAll.Text = PubClass.FormatAmount(model.cert_amt.ToString());

        //有效开始日期
        //判断领券起止时间类型
        if (model.validity_type.ToString().Trim() == "1")
        {
            // Type "1" means fixed dates taken straight from the base record.
            this.txtValidDateAll.Text = PubClass.FormatDate(model.begin_date);
            this.txtValidDateAll.Text2 = PubClass.FormatDate(model.end_date);
        }
        else
        {
            int startDay = Convert.ToInt32(model.start_day);
            int validityDay = Convert.ToInt32(model.validity_day);
            // Otherwise the dates are relative to today, e.g. start_day 2 and validity_day 30 give
            // today+2 through today+32.
            this.txtValidDateAll.Text = PubClass.FormatDate(DateTime.Now.AddDays(startDay));
            this.txtValidDateAll.Text2 = PubClass.FormatDate(DateTime.Now.AddDays(startDay + validityDay));
        }
        //发放门店
        this.txtBranchAll.Text = "[" + GVar.LoginBranchNo + "]" + GVar.LoginBranchName;
        //操作员
        this.txtOperIdAll.Text = GVar.OperName;
        //操作时间
        this.txtOperDateAll.Text = PubClass.FormatDate(DateTime.Now);
    }

    /// <summary>
    /// GetConditions
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, string> GetConditionsVip()
    {
        // Builds the filter set for both the member search and the imported-number bind.
        Dictionary<string, string> dic = new Dictionary<string, string>();

        if (this.txtVipSearch.Text != "关键字可输入会员ID、姓名、手机进行查询")
        {
            dic.Add("searchVal", this.txtVipSearch.Text.Trim());
        }

        // Passed by reference, so the base page can add to or replace the dictionary before the
        // operator and sales keys are added.
        GetDataGrantConditions(ref dic);
        dic.Add("oper_id", GVar.OperId);
        dic.Add("sale_flag", GVar.Sale_flag.ToString());
        dic.Add("sale_id", GVar.Sale_id);
        dic.Add("card_type", this.txtCardType.objNo.Text.ToString().Trim());
        return dic;
    }

    /// <summary>
    /// 礼券VIP信息
    /// </summary>
    protected void gvVipInfo_Bind()
    {
        // Does nothing unless an import has just stored a list, so ordinary grid binds leave the
        // grid as it is.
        if (_isImortNo)
        {
            string vip_manage_by_area = VipManageByArea;
            bool isAreaOper = GVar.IsAreaOper;
            string cBranchAreaNo = GVar.CBranchAearNo;
            // Applies the saved column layout for the menu in the query string; a missing menuId
            // makes Trim throw.
            ColumnsSetting.GetSettings(Request["menuId"].Trim(), 1, GVar.OperId, gvVipInfo);

            PagingBase p = ColumnsSetting.GetPagingModel(gvVipInfo);
            // Asks for all rows at once instead of one page.
            p.GeAllData = true;
            //获取查询参数
            Dictionary<string, string> condition = GetConditionsVip();

            //解析导入卡号
            condition.Add("vipno_list", this.ViewState["importCardId"].ToString());
            // Passes the quoted, comma-joined numbers stored by UploadAndImportFile under
            // "vipno_list", alongside the usual search conditions.
            _giftBll.GetVipInfoPage(p, condition, GVar.LoginBranchNo, GVar.IsVipOnly, vip_manage_by_area, isAreaOper, cBranchAreaNo, GVar.TradeType, _isImortNo);
            // Cleared right after use, so the imported list drives only one bind.
            _isImortNo = false;
            ColumnsSetting.SetPagingModel(p, gvVipInfo);
            RegisterJs("BtnTabClick('divVipInfo')", Page);
        }
    }

    /// <summary>
    /// 生成小于指定值的随机数
    /// </summary>
    private static int NextRandom(int maxValue)
    {
        // Returns 0 for 1 or less, since the only value below 1 is 0.
        if (maxValue <= 1)
        {
            return 0;
        }
        byte[] buffer = new byte[4];
        // Rejection sampling: limit is the largest multiple of maxValue that fits in a uint. Draws
        // at or above it are redrawn, so every remainder is equally likely. For maxValue 1000,
        // uint.MaxValue % 1000 is 295, so the limit is 4294967000.
        uint limit = uint.MaxValue - uint.MaxValue % (uint)maxValue;
        uint value;
        do
        {
            _rng.GetBytes(buffer);
            value = BitConverter.ToUInt32(buffer, 0);
        } while (value >= limit);
        // The result lies in 0..maxValue-1; the cast to int is safe because maxValue is an int.
        return (int)(value % (uint)maxValue);
    }

    /// <summary>
    /// ajax创建数据第一步
    /// </summary>
    /// <param name="certCode"></param>
    /// <param name="certAmt"></param>
    /// <param name="certDescirbe"></param>
    /// <param name="strPre"></param>
    /// <param name="strBeginNo"></param>
    /// <param name="selCardIDs"></param>
    /// <param name="strStep"></param>
    /// <param name="strQty"></param>
    /// <param name="strRandom"></param>
    /// <param name="strbeginDt"></param>
    /// <param name="strendDt"></param>
    /// <param name="giftStatus"></param>
    /// <param name="giftType"></param>
    /// <param name="perVipNums"></param>
    [AjaxMethod]
    public string CreateData(string certCode, string certAmt, string certDescirbe, string strPre, string strBeginNo, string selCardIDs, string strStep, string strQty, string strRandom, string strbeginDt, string strendDt, string giftStatus, string giftType, string perVipNums, string ucBranchNo)
    {
        //礼券金额
        decimal certmonery = SIString.TryDec(certAmt);
        // Unparsable dates fall back to now and to one month from now.
        DateTime beingin = SIString.TryDateTime(strbeginDt, DateTime.Now);
        DateTime endin = SIString.TryDateTime(strendDt, DateTime.Now.AddMonths(1));

        if (certmonery <= 0)
        {
            // The validation failures come back as short numeric codes; the messages in
            // CreateData1 come back as text instead.
            return "6";
        }
        //开始号码
        int beginNo = SIString.TryInt(strBeginNo);
        //递增量
        int step = SIString.TryInt(strStep);
        //生成数量
        int qty = SIString.TryInt(strQty);
        //随机数位数
        int random = SIString.TryInt(strRandom);
        //前缀码
        strPre = SIString.TryStr( strPre).Trim();
        // The typed length of the start number sets the zero padding, so "0001" pads every number
        // to four digits.
        int beginNoLen = strBeginNo.Length;

        if (strBeginNo == string.Empty)
        {
            return "1";
        }
        if (step == 0)
        {
            return "2";
        }
        if (qty == 0)
        {
            return "3";
        }
        if (selCardIDs != "" && perVipNums == "")
        {
            return "7";
        }

        //最后一个号码
        int lastNo = beginNo + step * (qty - 1);
        int Len = 0;

        if (lastNo.ToString().Length >= beginNoLen)
        {
            Len = lastNo.ToString().Length;
        }
        else
        {
            Len = strBeginNo.Trim().Length;
        }
        Len = Len + strPre.Length + random;

        // Rejects numbers that would be longer than 20 characters overall.
        if (Len > 20)
        {
            return "4";
        }

        //修改成 预先占有卡号  先把所有要创建的号码 经过批量生成SQL语句去检验 是否有重复的号码 然后 执行第二个方法CreateData1 先检验数据或发券数是否超过0然后执行插入操作
        if (selCardIDs != "")
        {
            //会员ID
            int selvips = selCardIDs.Split(',').Length;

            // Together the two tests demand an exact match: 3 selected members at 2 each require a
            // quantity of exactly 6.
            if (qty > selvips * SIString.TryInt(perVipNums) || qty < selvips * SIString.TryInt(perVipNums))
            {
                return "9";
            }
        }

        List<t_rm_gift_certificate> listT_gift = new List<t_rm_gift_certificate>();

        //礼券ID
        string id = string.Empty;
        string strrandom = string.Empty;
        //礼券ID
        int no = 0;
        int count = 0;

        // This loop only checks for duplicates and builds no records. CreateData1 draws the numbers
        // again (new random suffixes) and checks those before inserting.
        for (int i = 0; i < qty; i++)
        {
            strrandom = "";

            //随机数
            if (random > 0)
            {
                // The suffix is a uniform value below 10^random, zero-padded to the full width;
                // for random 3 a draw of 7 becomes "007".
                strrandom = NextRandom(int.Parse(Math.Pow(10, random).ToString())).ToString();

                if (strrandom.Length >= random)
                {
                    strrandom = strrandom.Substring(0, random);
                }
                else
                {
                    strrandom = strrandom.PadLeft(random, '0');
                }
            }

            no = beginNo + i * step;
            // Numbers shorter than the start width are zero-padded, e.g. 12 becomes "0012". Longer
            // ones, e.g. 10000, are used unpadded.
            if (no.ToString().Length >= beginNoLen)//增加了生成的号超出预设长度的处理
            {
                // Builds a SQL-style list of quoted numbers, with any apostrophe in the prefix
                // doubled.
                id = id + (id == "" ? "" : ",") + "'" + strPre.Replace("'", "''") + no.ToString() + strrandom + "'";
            }
            else
            {
                id = id + (id == "" ? "" : ",") + "'" + strPre.Replace("'", "''") + no.ToString().PadLeft(beginNoLen, '0') + strrandom + "'";
            }

            count++;

            //验证库里号码是否存在，如有则提示不能生成
            if (count >= 2000 || i == qty - 1)
            {
                // Checks once the batch reaches 2000 numbers and once more for the final partial
                // batch, so each query gets at most 2000 numbers. Code "5" means a clash on an
                // unassigned run, "8" a clash on a run for members.
                if (_giftBll.BatchCheckGiftNo(id))
                {
                    if (selCardIDs == "")
                    {
                        return "5";
                    }
                    else
                    {
                        return "8";
                    }
                }
                count = 0;
                id = "";
            }
        }

        // CreateData1 receives the original string arguments, not the parsed values, so it parses
        // everything again.
        return CreateData1(certCode, certAmt, certDescirbe, strPre, strBeginNo, selCardIDs, strStep, strQty, strRandom, strbeginDt, strendDt, giftStatus, giftType, perVipNums, ucBranchNo);
    }


    /// <summary>
    /// ajax创建数据
    /// </summary>
    [AjaxMethod]
    public string CreateData1(string certCode, string certAmt, string certDescirbe, string strPre, string strBeginNo, string selCardIDs, string strStep, string strQty, string strRandom, string strbeginDt, string strendDt, string giftStatus, string giftType, string perVipNums, string ucBranchNo)
    {        
        //礼券金额
        decimal certmonery = SIString.TryDec(certAmt);
        // Repeats CreateData's parsing but not its validation, so any call that bypasses
        // CreateData relies on the checks made there.
        DateTime beingin = SIString.TryDateTime(strbeginDt, DateTime.Now);
        DateTime endin = SIString.TryDateTime(strendDt, DateTime.Now.AddMonths(1));

        //开始号码
        int beginNo = SIString.TryInt(strBeginNo);
        //递增量
        int step = SIString.TryInt(strStep);
        //生成数量
        int qty = SIString.TryInt(strQty);
        //随机数位数
        int random = SIString.TryInt(strRandom);
        //前缀码
        strPre = SIString.TryStr(strPre).Trim();
        //开始卡号长度，用以计算前缀码,增加导入大门店以前录入卡最少8位,编号不够前缀为0
        int beginNoLen = strBeginNo.Length;

        //卡员列
        string[] vipIDs = selCardIDs.Split(',');
        
        //存储可用的卡号列
        string saveIDs = "";
        int saveIDslen = 0;
        //最后一个号码
        int lastNo = beginNo + step * (qty - 1);
        //会员ID
        int Len = 0;

        if (lastNo.ToString().Length >= beginNoLen)
        {
            Len = lastNo.ToString().Length;
        }
        else
        {
            Len = strBeginNo.Trim().Length;
        }
        Len = Len + strPre.Length + random;

        //生成礼券列表
        List<t_rm_gift_certificate> listT_gift = new List<t_rm_gift_certificate>();

        //礼券ID
        string id = string.Empty;
        string strrandom = string.Empty;
        //礼券ID
        int no = 0;
        int count = 0;

        //会员卡号
        string vipID = string.Empty;

        // Index into vipIDs of the member now receiving certificates.
        int isCreate = 0;

        //待校验的礼券号码
        string checkNos = "";
        int checkCount = 0;

        //礼券号码列
        string giftNos = "";

        // Each pass makes one certificate. Every perVipNums certificates, the member pointer moves
        // on and the finished member is appended to saveIDs.
        for (int i = 0; i < qty; i++)
        {
            strrandom = "";

            //随机数
            if (random > 0)
            {
                strrandom = NextRandom(int.Parse(Math.Pow(10, random).ToString())).ToString();

                if (strrandom.Length >= random)
                {
                    strrandom = strrandom.Substring(0, random);
                }
                else
                {
                    strrandom = strrandom.PadLeft(random, '0');
                }
            }

            no = beginNo + i * step;
            if (no.ToString().Length >= beginNoLen)//增加了生成的号超出预设长度的处理
            {
                id = strPre + no.ToString() + strrandom;
            }
            else
            {
                id = strPre + no.ToString().PadLeft(beginNoLen, '0') + strrandom;
            }

            vipID = "";

            if (selCardIDs != "")
            {
                // Trace with 3 members (A, B, C) and 2 each: i=1 completes A, i=3 completes B, and
                // i=5 completes C. Its count, 2, is first copied into saveIDslen, leaving saveIDs
                // "A,B,C".
                vipID = vipIDs[isCreate];
                //已经处理发卡的行数
                count++;
                // saveIDslen keeps how many certificates the last member got, which can be fewer
                // than perVipNums when the quantity does not divide evenly.
                if (i == qty - 1)
                {
                    saveIDslen = count;
                }

                //最后一行之前的处理都是接成逗号分隔用以检验警告规则
                if (count >= SIString.TryInt(perVipNums))
                {
                    count = 0;
                    isCreate++;
                    saveIDs = saveIDs + (saveIDs == "" ? "" : ",") + vipID;
                }
                else if (i == qty - 1)
                {
                    saveIDs = saveIDs + (saveIDs == "" ? "" : ",") + vipID;
                }
            }

            t_rm_gift_certificate item = new t_rm_gift_certificate();

            item.card_id = vipID;//会员卡号
            item.cert_code = certCode;//礼券代码，外键
            item.giftcert_no = id;//礼券号码
            item.status = giftStatus == string.Empty ? "1" : giftStatus;//状态
            item.gift_money = certmonery;//礼券金额
            item.begin_date = beingin;//开始时间
            item.end_date = endin;//结束时间
            item.send_branch = GVar.LoginBranchNo;//发放门店
            //门店权限默认设置
            if (!PubClass.GetSystemValue("send_tax_input", "0").Equals("0") || GVar.LoginBranchNo != "0000")
            {
                //如果控件选择不为空，使用控件门店信息
                string strOutBranch = ucBranchNo;
                if (strOutBranch.Contains("]"))
                {
                    // Parses the branch number out of "[no]name" text: "[0001]Main" splits into
                    // "[0001", and Substring(1) leaves "0001".
                    string[] strams = strOutBranch.Split(']');
                    item.send_branch = strams[0].Substring(1, strams[0].Length - 1);
                    //发券设置限定门店
                    t_rm_giftcert_baseinfo model = _giftBll.GetGiftCertModel(certCode);
                    // When the certificate limits issuing branches, the chosen branch must appear
                    // in the allowed list. Otherwise the method returns before any record is
                    // written.
                    if (model.limit_sendbranch == "1")
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("cert_code", certCode);
                        DataTable dtLimit = _giftBll.GetLimitSendBranchList(dic);
                        bool isInclude = IsIncludeData(dtLimit, "branch_no", item.send_branch);
                        if (!isInclude)
                            return "当前发放门店不在设置发券门店中";
                    }
                }
            }
            item.oper_id = GVar.OperId;//操作员
            item.oper_date = DateTime.Now;//操作日期
            // Empty status and gift type default to "1".
            item.gift_type = giftType == string.Empty ? "1" : giftType;//1表示通用礼券,2表示抵货券,3吉祥卡

            listT_gift.Add(item);

            // Collects every number of the run in one quoted list for the pre-issue count query
            // below.
            giftNos = giftNos + (giftNos == "" ? "" : ",") + "'" + item.giftcert_no.ToString().Trim().Replace("'", "''") + "'";

            //验证库里号码是否存在，如有则提示不能生成
            checkNos = checkNos + (checkNos == "" ? "" : ",") + "'" + id.Replace("'", "''") + "'";
            checkCount++;
            // Same 2000-number batching as in CreateData, but on the freshly drawn random
            // suffixes.
            if (checkCount >= 2000 || i == qty - 1)
            {
                if (_giftBll.BatchCheckGiftNo(checkNos))
                {
                    return selCardIDs == "" ? "5" : "8";
                }
                checkCount = 0;
                checkNos = "";
            }
        }

        //礼券活动预发数量
        int nosendNums = _giftBll.GetNoSendGiftNoNums(giftNos, listT_gift.Count);

        //礼券活动预发数量
        if (_giftBll.IsOutPreNums(certCode, nosendNums))
        {
            return "批量生成礼券数量与以往已发布的礼券数总和已超出设定的预发数量，无法批量生成新的礼券！";
        }

        //限制发卡控制，选择基础会员时起作用
        if (selCardIDs.ToString().Trim() != "")
        {
            string[] insertvips = saveIDs.Split(',');

            // Each member is checked against the daily and lifetime limits. The last member is
            // checked with saveIDslen and the others with perVipNums, and the first failure names
            // that member.
            for (int k = 0; k < insertvips.Length; k++)
            {
                //礼券活动预发数量
                if (_giftBll.IsOutMemberDayGet(certCode, insertvips[k], "", k == insertvips.Length - 1 ? saveIDslen : SIString.TryInt(perVipNums)))
                {
                    return "当前会员[" + insertvips[k] + "]批量生成礼券数量与以往已发布的礼券数总和已超出预设每日会员限领礼券张数，请重新选择！";
                }

                if (_giftBll.IsOutMemberAllGet(certCode, insertvips[k], "", k == insertvips.Length - 1 ? saveIDslen : SIString.TryInt(perVipNums)))
                {
                    return "当前会员[" + insertvips[k] + "]批量生成礼券数量与以往已发布的礼券数总和已超出预设会员限领礼券总张数，请重新选择！";
                }
            }
        }

        //批量生成
        _giftBll.BatchUpdate(listT_gift);

        return "生成成功！";
    }

    /// <summary>
    /// 判断列是否有数据
    /// </summary>
    private bool IsIncludeData(DataTable dt, string columnName, string fieldData)
    {
        // A null table counts as "not found", so an absent limit list rejects the branch.
        if (dt == null)
        {
            return false;
        }
        // Builds a DataTable.Select filter with apostrophes doubled. A null value is compared as
        // an empty string.
        if (dt.Select(columnName + "='" + (fieldData ?? string.Empty).Replace("'", "''") + "'").Length > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// vip查询
    /// </summary>
    protected void btnVipSearch_Click(object sender, EventArgs e)
    {
        string vip_manage_by_area = VipManageByArea;
        bool isAreaOper = GVar.IsAreaOper;
        string cBranchAreaNo = GVar.CBranchAearNo;
        // Starts at the first page and clears the import flag, so the grid shows this search
        // instead of an imported list.
        gvVipInfo.CurrentPageIndex = 0;

        //获取分页数据
        DataTable dt = _giftBll.GetVipInfoList(GetConditionsVip(), GVar.LoginBranchNo, GVar.IsVipOnly, vip_manage_by_area, isAreaOper, cBranchAreaNo, GVar.TradeType);

        gvVipInfo.DtSource = dt;
        _isImortNo = false;
        gvVipInfo.DataTableBing();
        RegisterJs("BtnTabClick('divVipInfo')", Page);
    }

    /// <summary>
    /// 导入Excel实现method
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Registers the AJAX type on this postback too, since Page_Load does so only on first
        // load.
        Utility.RegisterTypeForAjax(typeof(ProCode_Prc_GiftCertificateBatch), Page);
        string filename = hideFileName.Value.Trim();

        if (string.IsNullOrEmpty(filename))
        {
            // 检测是否已经选择文件了
            BasePage.Alert("请先选择要导入的文件，然后再导入!", this.Page);
            return;
        }

        UploadAndImportFile(filename, "fileUploadItemNo");
        RegisterJs("BtnTabClick('divVipInfo')", Page);
    }

    /// <summary>
    /// 从Excel中导入会员号
    /// </summary>
    private void UploadAndImportFile(string fileName, string strUploadType)
    {
        try
        {
            string itemNos = string.Empty;

            string savePath = string.Empty;
            try
            {
                // The upload folder comes from the third ';'-separated part of the
                // ChartImageHandler app setting with its first four characters dropped. A part
                // "dir=~/Upload/" yields "~/Upload/".
                savePath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["ChartImageHandler"].Split(
                      ';')[2].Substring(4));
            }
            catch
            {
                BasePage.Alert("Web.config配置文件中上传路径ChartImageHandler未配置正确!", this.Page);
                return;
            }

            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
            string fileExtension = Path.GetExtension(fileName);
            // A timestamp is appended to the file name, so repeated uploads of the same file get
            // distinct paths.
            string saveFileName = string.Format("{0}{1}{2}", fileNameWithoutExt, DateTime.Now.ToString("yyyyMMddhhmmss"), fileExtension);
            string path = Path.Combine(savePath, saveFileName);

            if (File.Exists(path))
            {
                File.Delete(path);
            }


            // Only .xls and .xlsx pass this check.
            if (!fileExtension.ToUpper().Equals(".XLS") && !fileExtension.ToUpper().Equals(".XLSX"))
            {
                BasePage.Alert("导入的格式不正确，只能导入xls文件", this.Page);
                return;
            }

            if (strUploadType.Equals("fileUploadItemNo"))
            {
                // The file is written to disk only for the "fileUploadItemNo" upload type; the
                // readers below open it from that path.
                fileUploadItemNo.SaveAs(path);
            }

            if (fileExtension.ToUpper().Equals(".TXT"))
            {
                // 调用 StreamReader 类的构造函数。 
                using (StreamReader sr =
                    new StreamReader(path, System.Text.Encoding.GetEncoding("GB2312")))
                {
                    string txtLine = sr.ReadLine();
                    while (txtLine != null)
                    {
                        itemNos = itemNos + "'" + txtLine.Replace("'", "''") + "',";
                        txtLine = sr.ReadLine();
                    }

                    itemNos = itemNos.TrimEnd(',');
                }
            }


            if (fileExtension.ToUpper().Equals(".XLS"))
            {
                System.Data.DataTable dtExcel = new System.Data.DataTable();

                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    NPOI.HSSF.UserModel.HSSFWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
                    NPOI.SS.UserModel.ISheet sheet = wk.GetSheetAt(0);

                    // Reads column A of the first sheet, skipping missing rows and cells. Cells
                    // "1001" and "O'Neil" become "'1001','O''Neil'".
                    for (int rowidx = sheet.FirstRowNum; rowidx <= sheet.LastRowNum; rowidx++)
                    {
                        if (sheet.GetRow(rowidx) != null && sheet.GetRow(rowidx).GetCell(0) != null)
                        {
                            //default sheet

                            string itemNo = "" + sheet.GetRow(rowidx).GetCell(0);
                            itemNos = itemNos + "'" + itemNo.Replace("'", "''") + "',";
                        }
                    }

                    itemNos = itemNos.TrimEnd(',');
                }
            }

            if (fileExtension.ToUpper().Equals(".XLSX"))
            {
                System.Data.DataTable dtExcel = new System.Data.DataTable();

                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // Same reader as the .xls branch, but using NPOI's XSSF workbook for the newer
                    // format.
                    NPOI.XSSF.UserModel.XSSFWorkbook wk = new NPOI.XSSF.UserModel.XSSFWorkbook(fs);
                    NPOI.SS.UserModel.ISheet sheet = wk.GetSheetAt(0);

                    for (int rowidx = sheet.FirstRowNum; rowidx <= sheet.LastRowNum; rowidx++)
                    {
                        if (sheet.GetRow(rowidx) != null && sheet.GetRow(rowidx).GetCell(0) != null)
                        {
                            //default sheet

                            string itemNo = "" + sheet.GetRow(rowidx).GetCell(0);
                            itemNos = itemNos + "'" + itemNo.Replace("'", "''") + "',";
                        }
                    }

                    itemNos = itemNos.TrimEnd(',');
                }
            }

            //加载 导入数据
            if (string.IsNullOrEmpty(itemNos))
            {
                BasePage.Alert("导入失败,文件第一列没有数据", this.Page);
                return;
            }
            // The flag and the list are stored together before the grid binds, so that
            // gvVipInfo_Bind reads this import.
            _isImortNo = true;
            this.ViewState["importCardId"] = itemNos;
            gvVipInfo.DataTableBing();

            //导入完成后，删除

            if (File.Exists(path))
            {
                // The saved copy is removed once its numbers are stored in ViewState.
                File.Delete(path);
            }
            BasePage.Alert("导入完成,无效的会员号会自动舍弃", this.Page);
        }
        catch (Exception ex)
        {
            // Any failure during the import is shown to the user as the full exception text.
            BasePage.Alert(ex.ToString(), this.Page);
            return;
        }
    }
}
