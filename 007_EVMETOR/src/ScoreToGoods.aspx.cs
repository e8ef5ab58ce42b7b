/*
 * Backs a page where an operator looks up a member card, then either deducts a typed number of
 * points or redeems selected gift items for points. A query postback loads the card through a
 * condition dictionary built from the login context, checks its type, points flag and validity
 * dates, fills the read-only fields and binds the gift grid. The grid is bound to the list
 * returned for the login branch and the displayed balance. Deduction runs either as the
 * btnScore_Click postback, which reports through page alerts, or as the AjaxPro method DoScoreDec,
 * which returns a status object. Both paths parse the gift list, check stock under system
 * settings, look the card up again, validate password and balance, and call ScoreDec. The query
 * box and the hidden SelItem text carry the card ID and the chosen gifts between these steps.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.BLL;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.DAL;
using System.Resources;
using System.Web.Script.Serialization;
using AjaxPro;
using EVMETOR.Common;
using EVMETOR.WebControl;
using System.Linq;
using EVMETOR.Web.PublicComponent;

/// <summary>
/// 会员积分冲减/积分礼品兑换
/// </summary>
public partial class ProCode_Vip_ScoreToGoods : BasePage
{
    /// <summary>
    /// Serves the gift-list queries for the grid and the batch lookup used when a barcode cell is
    /// edited.
    /// </summary>
    RMVipGoodBll _rmVipGoodBll = new RMVipGoodBll();
    /// <summary>
    /// Runs the deduction itself through ScoreDec; card lookups go through _objVipInfoBll instead.
    /// </summary>
    RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();
    RMVipInfoBll _objVipInfoBll = new RMVipInfoBll();
    RMVipTypeBll _objVipTypeBll = new RMVipTypeBll();
    /// <summary>
    /// Used only for the check that an area operator's area contains the head-office branch.
    /// </summary>
    BDBranchInfoBll _objBranchBll = new BDBranchInfoBll();
    /// <summary>
    /// Supplies the main-code conversion map and per-barcode stock quantities during gift
    /// redemption.
    /// </summary>
    PCPriceFlowMasterBll _pcBll = new PCPriceFlowMasterBll();

    /// <summary>
    /// Reads the area-management setting cached in ViewState on the first load; when ViewState
    /// holds nothing it reads the system setting directly, default "0", so the lookups always get a
    /// value.
    /// </summary>
    public string VipManageByArea
    {
        get
        {
            if (this.ViewState["vip_manage_by_area"] == null) return PubClass.GetSystemValue("vip_manage_by_area", "0");
            return this.ViewState["vip_manage_by_area"].ToString();
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, not only the first, so the AjaxPro client proxies for
        // CheckSaveValue and DoScoreDec are emitted with each rendering of the page.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Vip_ScoreToGoods), Page);
        if (!IsPostBack)
        {
            // Enter in the query box clicks the query button and returns false so the browser does
            // not also submit the form on its own.
            this.txtCondition.Attributes.Add("onkeydown", "if(event.keyCode == 13){document.getElementById('" + this.btnQuery.ClientID + "').click(); return false;}");
            string vip_name_showType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");
            // Cached here so later postbacks read the same value from ViewState through
            // VipManageByArea.
            this.ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");
            // With setting "0" both name boxes become read-only, and a click on either one
            // switches to the other through the client function showhidden_name.
            if (vip_name_showType.Equals("0"))
            {
                this.vip_name.Enabled = true;
                this.vip_name.Attributes.Add("readOnly", "true");
                this.vip_name.Attributes.Add("onclick", "showhidden_name('vip_name_hiddenshow','vip_name_show');");
                this.vip_name_hidden.Attributes.Add("readOnly", "true");
                this.vip_name_hidden.Attributes.Add("onclick", "showhidden_name('vip_name_show','vip_name_hiddenshow');");
            }
        }//isPostBack
    }

    #region 前台代码
    /// <summary>
    /// 绑定ShowDataToUI
    /// </summary>
    /// <param name="model"></param>
    void ShowDataToUI(t_rm_vip_info model)
    {
        // Copies a looked-up card into the read-only fields and empties the entry boxes; later
        // steps read these fields back, and SetDataList in particular parses now_acc_num.
        this.card_id.Text = model.card_id;
        this.card_no.Text = model.card_no;

        this.vip_name.Text = model.vip_name;

        this.cardtype.Text = model.Type_Name;
        this.vip_name_hidden.Text = model.vip_name_hidden;

        score.Text = string.Empty;
        memo.Text = string.Empty;
        // The available balance is accumulated minus deducted, with nulls counted as zero: 500
        // accumulated and 120 deducted show 380.
        now_acc_num.Text = PubClass.FormatAmount((model.acc_num ?? 0) - (model.dec_num ?? 0));
        acc_num.Text = PubClass.FormatAmount(model.acc_num);

        card_pwd.Text = "";


        // card_status is text holding a number; it is converted to the CardStatus enum, and a
        // value with no case shows the invalid label.
        switch ((CardStatus)(Convert.ToInt16(model.card_status)))
        {
            case CardStatus.Normal:
                card_status.Text = "正常";
                break;
            case CardStatus.Reporting_loss:
                card_status.Text = "挂失";
                break;
            case CardStatus.Invalid:
                card_status.Text = "作废";
                break;
            case CardStatus.Blacklist:
                card_status.Text = "黑名单";
                break;
            case CardStatus.Noactivated:
                card_status.Text = "未激活";
                break;
            default:
                card_status.Text = "无效";
                break;
        }
    }

    /// <summary>
    /// Empties the card fields, the gift checkbox and both point boxes; memo and the password box
    /// are left as they are.
    /// </summary>
    void ClearUI()
    {
        card_id.Text = "";
        card_no.Text = "";
        vip_name.Text = "";
        vip_name_hidden.Text = "";
        now_acc_num.Text = "";
        now_acc_num_2.Text = "";
        acc_num.Text = "";
        card_status.Text = "";
        this.tbStatus.Text = "";

        this.cardtype.Text = "";

        this.cbGoods.Checked = false;

        this.tbScore.Text = "";
        score.Text = "";
    }

    /// <summary>
    /// 让数据表格绑定出来
    /// </summary>
    private void SetDataList()
    {

        // Takes the balance from the display box, so this must run after ShowDataToUI has filled
        // it.
        decimal nowScore = SIString.TryDec(now_acc_num.Text.ToString().Trim());
        System.Data.DataTable dt = null;

        #region 积分兑换

        // TradeVersions "A" selects the weighing variant of the gift query, which handles one code
        // with several prices.
        bool weightVersion = PubClass.GetSystemValue("TradeVersions").Trim() == "A";//兼容单码多价
        if (weightVersion)
        {
            dt = _rmVipGoodBll.GetScoreGoodsForWeight(GVar.LoginBranchNo, nowScore);
        }
        else
        {
            dt = _rmVipGoodBll.GetScoreGoods(GVar.LoginBranchNo, nowScore);
        }

        // An empty result is bound as a single blank row instead of zero rows.
        if (dt.Rows.Count <= 0)
        {
            System.Data.DataRow r = dt.NewRow();
            dt.Rows.Add(r);
            gvList.DtSource = dt;
            gvList.DataTableBing();
        }
        else
        {
            gvList.DtSource = dt;
            gvList.DataTableBing();
        }

        #endregion
    }


    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The box text is the card ID for the lookup; empty text only warns and moves focus back
        // to the box.
        string strVipQuery = txtCondition.Text.Trim();
        if (!string.IsNullOrEmpty(strVipQuery))
        {
            bool isAreaLogin = GVar.IsAreaOper;
            string loginAreaNo = GVar.CBranchAearNo;
            Dictionary<string, string> condi = new Dictionary<string, string>();
            condi.Add("card_id", strVipQuery);
            condi.Add("isAreaLogin", GVar.IsAreaOper.ToString());
            condi.Add("vipManageByArea", this.VipManageByArea);
            condi.Add("isVipOnly", GVar.IsVipOnly);
            condi.Add("currentBranchTradeType", GVar.TradeType);
            condi.Add("loginBranchNo", GVar.LoginBranchNo);
            condi.Add("areaNo", GVar.CBranchAearNo);
            condi.Add("oper_id", GVar.OperId);
            condi.Add("sale_flag", GVar.Sale_flag.ToString());
            condi.Add("sale_id", GVar.Sale_id);
            // The condition dictionary carries the operator, branch, area and sale context so the
            // lookup is done for this login.
            t_rm_vip_info model = _objVipInfoBll.GetVipInfo(condi);
            if (null != model)
            {
                // Checks run in order: the card type must exist, the points flag must be "1", and
                // now must lie between the start and end dates; each failure alerts and stops
                // before any field is filled.
                if (string.IsNullOrEmpty(model.Type_Name))
                {
                    RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
                    txtCondition.Focus();
                    return;
                }
                if (model.AccingFlag != "1")
                {
                    RegisterJs2("SHOW", "alert('此卡不是积分卡！')", this.Page);
                    txtCondition.Focus();
                    return;
                }
                if (model.vip_start_date > DateTime.Now || model.vip_end_date < DateTime.Now)
                {
                    RegisterJs2("SHOW", "alert('会员卡积分已过期！')", this.Page);
                    txtCondition.Focus();
                    return;
                }
                {
                    // Clearing first keeps fields of a previous card from remaining, then the new
                    // card is shown and the grid is bound from its balance.
                    ClearUI();
                    #region 数据显示在界面
                    ShowDataToUI(model);

                    SetDataList();
                    #endregion

                    model = null;

                    score.Focus();
                    // Any jf_change_zero value other than "0" or empty sets hidOpenZeroChange to
                    // "1" for the page script, marking zero-point gift exchange as allowed.
                    if (CommonBLL.GetSystemValue("jf_change_zero") != "0" && CommonBLL.GetSystemValue("jf_change_zero") != "")
                    {
                        hidOpenZeroChange.Value = "1";
                    }
                }
            }
            else
            {
                // No card found: opens the member selection popup with the client IDs of the query
                // button, the condition box and btnZero, and the typed text escaped by
                // JavaScriptStringEncode so quotes cannot end the script string.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>PopWindow('../../CommonPage/VipSelect.aspx?HidButtonID=" + btnQuery.ClientID + "&txtShow=" + txtCondition.ClientID + "&txtNO=" + txtCondition.ClientID + "&txtName=&txtQuery=" + HttpUtility.JavaScriptStringEncode(strVipQuery) + "&zero=" + btnZero.ClientID + "','dialogHeight=452px;dialogWidth=581px;title=会员选择;center=yes; scroll=no; resizable=no; status=no','')</script>",false);
                txtCondition.Focus();
                ClearUI();
            }
        }
        else
        {
            txtCondition.Focus();
            RegisterJs2("SHOW2", "alert('请输入会员ID！')", this.Page);
        }
    }

    /// <summary>
    /// 积分冲减
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnScore_Click(object sender, EventArgs e)
    {
        // vipGoods stays null for a plain deduction and is filled only on the gift path; thisScore
        // is the total to deduct in either case.
        List<t_rm_vip_good> vipGoods = null;
        Dictionary<string, string> mainItems = new Dictionary<string, string>();
        decimal thisScore = 0;

        try
        {
            if (cbGoods.Checked)
            {
                // With jf_change_zero "0" a gift total of exactly 0 is refused; an empty tbScore
                // makes Convert.ToDecimal throw, which ends in the catch alert.
                if (CommonBLL.GetSystemValue("jf_change_zero") == "0" && Convert.ToDecimal(tbScore.Text) == 0)
                {
                    Alert("没有设置允许0积分兑换礼品,礼品兑换积分为0，不允许兑换！", this.Page);
                    return;
                }
                if (SelItem.Text.Trim() == "")
                {
                    Alert("没有选择礼品，不允许兑换！", this.Page);
                    return;
                }
                string stockPrompt = "";
                thisScore = Convert.ToDecimal(tbScore.Text);

                // SelItem holds records split by "|", each "item_no,barcode,count,vg_vip_num";
                // "A1,B1,2,50|A2,B2,1,30|" loses its trailing pipe and yields two records.
                string Item = SelItem.Text.Trim().TrimEnd('|');
                string[] Items = Item.Split('|');
                vipGoods = new List<t_rm_vip_good>();

                #region 是否转换为主码
                // Counts keyed by item_no for the main-code conversion; the same item_no appearing
                // twice makes Add throw, which the catch reports as a failed operation.
                Dictionary<string, int> dicCountDetail = new Dictionary<string, int>();
                #region 先把兑换数量转换成字典
                foreach (string strR in Items)
                {
                    string[] vgSplit = strR.Split(',');
                    dicCountDetail.Add(vgSplit[0], SIString.TryInt(vgSplit[2]));
                }
                #endregion          
                // The returned map holds item_no to main item_no entries, plus "item#main" keys
                // whose value is the conversion ratio.
                mainItems = _pcBll.GetAutoConvertMainItems(dicCountDetail.Keys.ToArray());
                #endregion

                foreach (string strR in Items)
                {
                    string[] vgSplit = strR.Split(',');
                    decimal stockquty = 0;
                    t_rm_vip_good vipGood = new t_rm_vip_good();
                    vipGood.item_no = vgSplit[0];
                    vipGood.vg_num = Convert.ToInt32(vgSplit[2]);
                    vipGood.vg_vip_num = Convert.ToDecimal(vgSplit[3]);
                    vipGood.item_barcode = vgSplit[1];

                    //取得库存数量
                    stockquty = _pcBll.GetItemBarcodeStockQty(vgSplit[0], vgSplit[1], GVar.LoginBranchNo);

                    //校正兑换数量
                    decimal trueCountTo = (decimal)Convert.ToInt32(vgSplit[2]);//兑换数量
                    #region 转换为主码
                    // For an item with a main item, the stock need is the summed count of every
                    // requested item sharing that main item, plus the main item itself, divided by
                    // this item's ratio (1 when none is given): children C1 x3 and C2 x2 of main P
                    // with ratio 5 for C1 give C1 a need of (3+2)/5 = 1.
                    if (mainItems.ContainsKey(vipGood.item_no))
                    {
                        string pItem = mainItems[vipGood.item_no];//获取主商品
                        List<string> cItems = mainItems.Where(i => i.Value == pItem).Select(i => i.Key).ToList();//获取子商品
                        string convertKeyTo = vipGood.item_no + "#" + pItem;
                        decimal convertRatio = mainItems.ContainsKey(convertKeyTo) ? mainItems[convertKeyTo].TryDec(1) : 1;//获取当前换算比例
                        trueCountTo = dicCountDetail.Where(i => cItems.Any(c => c == i.Key) || i.Key == pItem).Sum(i => i.Value);//计算总兑换数量
                        trueCountTo = trueCountTo / convertRatio;//计算当前的兑换数量
                    }
                    #endregion

                    // Stock is compared only for items GetItemStock reports true for; each short
                    // item adds "item_no-barcode," to the prompt.
                    EVMETOR.ISHOP4.BLL.BDItemInfoBll bll = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
                    var isStock = bll.GetItemStock(vgSplit[0]);
                    if (isStock)
                    {
                        if (trueCountTo > stockquty)
                        {
                            stockPrompt += vgSplit[0] + "-" + vgSplit[1] + ",";
                        }
                    }

                    vipGoods.Add(vipGood);
                }

                // Checked after the whole list is built and before any stock decision.
                if (vipGoods.Any(g => g.vg_num < 0 || g.vg_vip_num < 0))
                {
                    Alert("礼品兑换数量和积分不能小于0，请校正！", this.Page);
                    return;
                }

                // pos_non_stock_sale "0" blocks any shortage outright and resets the gift inputs.
                if (!string.IsNullOrEmpty(stockPrompt))
                {
                    if (PubClass.GetSystemValue("pos_non_stock_sale", "1") == "0")
                    {
                        cbGoods.Checked = false;
                        tbScore.Text = "";
                        score.Text = "";
                        Alert("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!", this.Page);
                        return;
                    }
                }

                // When the shortage was not already blocked, prompt_zero decides: "1" only warns
                // and goes on, "2" blocks when prompt_zero_OnlyHQ is "0" and otherwise blocks only
                // when the stock number starts with "0000"; any other value goes on silently.
                var promptZero = PubClass.GetSystemValue("prompt_zero", "0");

                if (!string.IsNullOrEmpty(stockPrompt) && (promptZero == "1" || promptZero == "2"))
                {
                    if (promptZero == "1")
                    {
                        Alert("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足!", this.Page);
                    }
                    else if (promptZero == "2")
                    {
                        string promptZeroOnlyHQ = PubClass.GetSystemValue("prompt_zero_OnlyHQ", "0");
                        if (promptZeroOnlyHQ == "0")
                        {
                            cbGoods.Checked = false;
                            tbScore.Text = "";
                            score.Text = "";
                            Alert("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!", this.Page);
                            return;
                        }

                        if (GVar.StockNo.StartsWith("0000"))
                        {
                            cbGoods.Checked = false;
                            tbScore.Text = "";
                            score.Text = "";
                            Alert("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!", this.Page);
                            return;
                        }
                    }
                }
            }
            else
            {
                // A plain deduction takes the typed amount; empty or non-numeric text throws and
                // lands in the catch alert.
                thisScore = Convert.ToDecimal(score.Text);
            }

            // Zero passes this check; only negative totals are refused.
            if (thisScore < 0)
            {
                Alert("冲减积分不能为空，也不能小于0，请校正", this.Page);
                return;
            }

            string ret = "";//操作状态返回信息
            // The card is looked up again from the query box instead of reusing the displayed
            // fields, so password, status and balance are checked against current data.
            t_rm_vip_info model = GetVipInfo(this.txtCondition.Text.Trim());
            if (null != model)
            {
                if (!ValidVipInfo(model, thisScore)) { return; }

                model.card_id = this.txtCondition.Text;
                model.branch_no = GVar.LoginBranchNo;
                model.oper_id = GVar.OperId;
                model.memo = memo.Text;
                model.acc_num = model.acc_num;
                // The model's now_acc_num is lowered by the deduction before it goes to ScoreDec,
                // which returns 0 on success and puts its failure text into ret.
                model.now_acc_num = model.now_acc_num - thisScore;
                int val = _rmVipInfoBll.ScoreDec(model, vipGoods, thisScore, ref ret, 0, null, null, GVar.OperGuid);
                if (val == 0)
                {
                    // On success the inputs are cleared and the card is reloaded so the fields
                    // show the new balance.
                    cbGoods.Checked = false;
                    score.Text = "";
                    memo.Text = "";
                    ClearUI();
                    model = GetVipInfo(this.txtCondition.Text.Trim());
                    ShowDataToUI(model);
                    Alert("操作成功！", this.Page);

                }
                else
                {
                    Alert(string.Format("操作失败,{0}!", ret), this.Page);
                }
                // Runs on both outcomes; after a failure it redisplays the card as read before the
                // attempt.
                ShowDataToUI(model);
                model = null;

                score.Focus();
            }
            else
            {
                // Same member selection popup as the query path, here without the btnZero ID.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>PopWindow('../../CommonPage/VipSelect.aspx?HidButtonID=" + btnQuery.ClientID + "&txtShow=" + txtCondition.ClientID + "&txtNO=" + txtCondition.ClientID + "&txtName=&txtQuery=" + HttpUtility.JavaScriptStringEncode(txtCondition.Text.Trim()) + "','dialogHeight=452px;dialogWidth=581px;title=会员选择;center=yes; scroll=no; resizable=no; status=no','')</script>",false);
                txtCondition.Focus();
                ClearUI();
            }
        }
        catch (Exception ex)
        {
            // Any exception from parsing, lookups or the deduction ends here as a single alert
            // with its message.
            Alert(string.Format("操作失败：{0}", ex.Message), this.Page);
        }
    }

    /// <summary>
    /// Builds the same condition dictionary as btnQuery_Click so the deduction paths look cards up
    /// in the same login context; the default empty cardid is passed through as given.
    /// </summary>
    private t_rm_vip_info GetVipInfo(string cardid = "")
    {
        Dictionary<string, string> condi = new Dictionary<string, string>();
        condi.Add("card_id", cardid);
        condi.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        condi.Add("vipManageByArea", this.VipManageByArea);
        condi.Add("isVipOnly", GVar.IsVipOnly);
        condi.Add("currentBranchTradeType", GVar.TradeType);
        condi.Add("loginBranchNo", GVar.LoginBranchNo);
        condi.Add("areaNo", GVar.CBranchAearNo);
        condi.Add("oper_id", GVar.OperId);
        condi.Add("sale_flag", GVar.Sale_flag.ToString());
        condi.Add("sale_id", GVar.Sale_id);
        t_rm_vip_info model = _objVipInfoBll.GetVipInfo(condi);
        return model;
    }

    /// <summary>
    /// AjaxPro counterpart of ValidVipInfo with the same checks in the same order, but it records a
    /// code and message on ret instead of alerting: -2 wrong password, -5 missing type, non-points
    /// card or status other than "0", 5 short balance, 2 area without head office.
    /// </summary>
    private bool ValidVip(EVMETOR.ISHOP4.MODEL.t_rm_vip_info model, decimal thisScore, DoScoreDecParam prm, DoScoreDecReturn ret)
    {
        // The stored password is trimmed; prm.VipPwd is compared exactly as sent.
        if (model.pass.ToString().Trim() != prm.VipPwd)
        {
            ret.Statues = -2;
            ret.Message = "输入的密码不正确，请重新输入！";

            return false;
        }
        if (string.IsNullOrEmpty(model.Type_Name))
        {
            ret.Statues = -5;
            ret.Message = "此卡卡类别不存在！";
            return false;
        }
        if (model.AccingFlag != "1")
        {
            ret.Statues = -5;
            ret.Message = "此卡不是积分卡！";
            return false;
        }

        string message = "当前会员卡的状态为：{0}，不能冲减积分！";
        decimal thissocre;

        CardStatus cardStatus = (CardStatus)(Convert.ToInt16(model.card_status));
        switch (cardStatus)
        {
            case CardStatus.Reporting_loss:
                message = string.Format(message, "挂失");
                break;
            case CardStatus.Invalid:
                message = string.Format(message, "作废");
                break;
            case CardStatus.Blacklist:
                message = string.Format(message, "黑名单");
                break;
            case CardStatus.UnInvalid:
                message = string.Format(message, "无效");
                break;
            case CardStatus.Noactivated:
                message = string.Format(message, "未激活");
                break;
        }
        // Only status "0" may be charged; the switch above just picks the label for the message.
        if (model.card_status != "0")
        {
            ret.Statues = -5;
            ret.Message = message;
            return false;
        }
        // Balance example: 300 accumulated and 50 deducted leave 250, so a request of 260 fails
        // with status 5.
        thissocre = Convert.ToDecimal((model.acc_num ?? 0) - (model.dec_num ?? 0));

        if (thissocre < thisScore)
        {
            ret.Statues = 5;
            ret.Message = "当前积分不足冲减！";
            return false;
        }

        // Blocks an area operator logged in at branch "0000" when ExistBranchArear is false for
        // the operator's area.
        if (GVar.IsAreaOper && !_objBranchBll.ExistBranchArear(GVar.CBranchAearNo) && GVar.LoginBranchNo.Trim().Equals("0000"))
        {
            ret.Statues = 2;
            ret.Message = "当前区域不包含总部，请选择分店登录！";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Postback validation before deduction; each failure shows a message, moves focus where useful
    /// and returns false so btnScore_Click stops.
    /// </summary>
    private bool ValidVipInfo(t_rm_vip_info model, decimal thisScore)
    {
        // The password comes from txtPwd, and both sides are trimmed.
        if (model.pass.ToString().Trim() != txtPwd.Text.Trim())
        {
            Alert("输入的密码不正确，请重新输入！", this.Page);
            txtPwd.Focus();
            return false;
        }

        if (string.IsNullOrEmpty(model.Type_Name))
        {
            RegisterJs2("SHOW", "alert('此卡卡类别不存在！')", this.Page);
            txtCondition.Focus();
            return false;
        }

        if (model.AccingFlag != "1")
        {
            RegisterJs2("SHOW", "alert('此卡不是积分卡！')", this.Page);
            txtCondition.Focus();
            return false;
        }

        string message = "当前会员卡的状态为：{0}，不能冲减积分！";
        decimal thissocre;
        //w_Vip_CardStatus
        CardStatus cardStatus = (CardStatus)(Convert.ToInt16(model.card_status));
        switch (cardStatus)
        {
            case CardStatus.Reporting_loss:
                message = string.Format(message, "挂失");
                break;
            case CardStatus.Invalid:
                message = string.Format(message, "作废");
                break;
            case CardStatus.Blacklist:
                message = string.Format(message, "黑名单");
                break;
            case CardStatus.UnInvalid:
                message = string.Format(message, "无效");
                break;
            case CardStatus.Noactivated:
                message = string.Format(message, "未激活");
                break;
        }
        // Same rule as in ValidVip: any status other than "0" stops the deduction with the
        // labelled message.
        if (model.card_status != "0")
        {
            RegisterJs2("SHOW", string.Format("alert('{0}')",message), this.Page);
            return false;
        }
        thissocre = Convert.ToDecimal((model.acc_num ?? 0) - (model.dec_num ?? 0));

        if (thissocre < thisScore)
        {
            RegisterJs2("SHOW", "alert('当前积分不足冲减！')", this.Page);
            return false;
        }

        // Same area and head-office rule as in ValidVip, reported as an alert.
        if (GVar.IsAreaOper && !_objBranchBll.ExistBranchArear(GVar.CBranchAearNo) && GVar.LoginBranchNo.Trim().Equals("0000"))
        {
            RegisterJs2("SHOW1", "alert('当前区域不包含总部，请选择分店登录！')", this.Page);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adjusts each data row column by column: hides stock_type, wires the barcode picker button,
    /// and hides the batch date columns when item batches are off.
    /// </summary>
    protected void gvList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        GridViewEx gvl = (GridViewEx)gvList;
        // Read once for each bound row; "0" hides the produce and valid date columns.
        string item_batch = PubClass.GetSystemValue("item_batch").Trim();

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // Cells beyond the declared columns end the handler for this row.
                if (i >= gvl.Columns.Count) return;
                if (gvl.Columns[i] is IDataField)
                {
                    IDataField colField = gvl.Columns[i] as IDataField;
                    if (colField != null)
                    {
                        //数据库字段
                        string colname = colField.ColName;
                        // stock_type is hidden through the CSS class but stays in the row data,
                        // where gvList_CellEdit reads it.
                        if (colname.ToLower() == "stock_type")
                        {
                            (colField as TemplateFieldEx).HeaderStyle.CssClass = "hideCol";
                            (colField as TemplateFieldEx).ItemStyle.CssClass = "hideCol";
                        }
                        // The barcode editor's button is the first control of cell 1 in row 0 of
                        // the Table inside the cell; its click opens the picker with the item
                        // number from cell 1 of the row, the row's client ID and the grid's client
                        // ID.
                        if ((colname.ToLower() == "item_barcode") && (gvl.Columns[i] is EditClickReadonlyCellField))
                        {
                            string ItemNo = e.Row.Cells[1].Text;
                            string ClientID = e.Row.ClientID;
                            string GridID = gvl.ClientID;
                            //Attributes对应页面前台呈现出来的设置控件选择的方法OpenSelectItemBarcode；
                            (((Table)e.Row.Cells[i].Controls[0]).Rows[0].Cells[1].Controls[0] as Button).Attributes.Add("onclick", "OpenSelectItemBarcode('" + ItemNo + "','" + ClientID + "','" + GridID + "');");
                        }

                        if (colname.ToLower() == "produce_date" || colname.ToLower() == "valid_date")
                        {
                            if (item_batch == "0")
                            {
                                (colField as EditCellField).HeaderStyle.CssClass = "hideCol";
                                (colField as EditCellField).ItemStyle.CssClass = "hideCol";
                            }
                        }
                    }
                }
            }//for (int i = 0; i < e.Row.Cells.Count; i++)
        }
    }

    public void gvListCheck(GridViewCellEventArgs e)
    { }

     protected void gvList_CellEdit(object sender, GridViewCellEventArgs e)
     {
         // Only rows whose stock_type is "P" go on, and only an edit of item_barcode does
         // anything.
         DataRow rowToEdit = e.CurrentRow;
         string colValue = rowToEdit[e.ColumnName].ToString();

         // 如果stock_type不等于P表示此商品为普通码, 直接退出，不需要做多价处理。
         if (rowToEdit["stock_type"].ToString() != "P")
         {
             return;
         }

         string branch_no_use;
         switch (e.ColumnName.ToLower())
         {
             case "item_barcode":
                 // Batch lookup branch: "ALL" rows use the login branch plus "01", others their
                 // own branch plus "01", so branch "0003" becomes "000301".
                 branch_no_use = rowToEdit["branch_no"].ToString() == "ALL" ? GVar.LoginBranchNo + "01" : rowToEdit["branch_no"].ToString() + "01";
                 //判断条码是否存在
                 //判断数量可否兑换
                 //查出现行售价

                 if (rowToEdit["item_barcode"].ToString().Trim() == string.Empty)
                 {
                     // An emptied barcode also clears both batch dates before asking for a batch.
                     rowToEdit.SetField("produce_date", "");
                     rowToEdit.SetField("valid_date", "");
                     Alert("该商品为管理批次商品,请输入批次！", this.Page);
                     return;
                 }
                 DataTable dtItemBarCode;

                 // The first matching batch row replaces the typed barcode and fills both dates.
                 dtItemBarCode = _rmVipGoodBll.GetBatchItemForWeight(branch_no_use.Trim(), rowToEdit["item_no"].ToString().Trim(), rowToEdit["item_barcode"].ToString().Trim());
                 if (dtItemBarCode.Rows.Count > 0)
                 {
                     rowToEdit["item_barcode"] = dtItemBarCode.Rows[0]["item_barcode"].ToString().Trim();
                     rowToEdit["produce_date"] = dtItemBarCode.Rows[0]["produce_date"].ToString().Trim();
                     rowToEdit["valid_date"] = dtItemBarCode.Rows[0]["valid_date"].ToString().Trim();

                     decimal stockquty;
                     stockquty = dtItemBarCode.Rows[0]["stock_qty"].ToString().TryDec();
                     // When the batch holds fewer than the row's vg_num, the warning shows the
                     // stock count, or 0 when it is negative; the row keeps the new batch values.
                     if (stockquty < rowToEdit["vg_num"].TryDec())
                     {
                         Alert("该商品批次不够，最多只可以兑换【" + (dtItemBarCode.Rows[0]["stock_qty"].ToString().TryDec() > 0 ? dtItemBarCode.Rows[0]["stock_qty"].ToString().TryDec() : 0) + "】个", this.Page);
                         return;
                     }
                 }
                 else
                 {
                     Alert("商品批次不正确，请重新输入！", this.Page);
                 }
                 break;
         }
     }



     /// <summary>
     /// AjaxPro pre-check before saving: returns "1" when no check stops it, otherwise a message or
     /// an alert(...) script string, and the failure prefix plus the exception text when parsing or
     /// lookup throws.
     /// </summary>
     [AjaxPro.AjaxMethodAttribute]
    public string CheckSaveValue(string cardid, string score,string password)
    {
        decimal thisScore = 0;
        try
        {
            thisScore = 0;
            // A non-numeric score throws here and is returned as a failure string.
            thisScore = Convert.ToDecimal(score.Trim());

            string messageStr = "1";//操作状态返回信息
            bool isAreaLogin = GVar.IsAreaOper;
            string loginAreaNo = GVar.CBranchAearNo;
            Dictionary<string, string> condi = new Dictionary<string, string>();
            condi.Add("card_id", cardid.Trim());
            condi.Add("isAreaLogin", GVar.IsAreaOper.ToString());
            condi.Add("vipManageByArea", this.VipManageByArea);
            condi.Add("isVipOnly", GVar.IsVipOnly);
            condi.Add("currentBranchTradeType", GVar.TradeType);
            condi.Add("loginBranchNo", GVar.LoginBranchNo);
            condi.Add("areaNo", GVar.CBranchAearNo);
            condi.Add("oper_id", GVar.OperId);
            condi.Add("sale_flag", GVar.Sale_flag.ToString());
            condi.Add("sale_id", GVar.Sale_id);
            t_rm_vip_info model = _objVipInfoBll.GetVipInfo(condi);
            if (null != model)
            {

                //指定你要检查的密码
                if (model.pass.ToString().Trim() != password.Trim())
                {
                    // A password mismatch returns plain text, while the type, points-flag and area
                    // checks return alert(...) scripts.
                    messageStr = "输入的密码不正确，请重新输入！";
                    return messageStr;
                }
                if (string.IsNullOrEmpty(model.Type_Name))
                {
                    messageStr = "alert('此卡卡类别不存在！')";
                    return messageStr;
                }
                if (model.AccingFlag != "1")
                {
                    messageStr = "alert('此卡不是积分卡！')";
                    return messageStr;
                }

                string message = "当前会员卡的状态为：{0}，不能冲减积分！";
                decimal thissocre;
                CardStatus cardStatus = (CardStatus)(Convert.ToInt16(model.card_status));
                switch (cardStatus)
                {
                    case CardStatus.Reporting_loss:
                        message = string.Format(message, "挂失");
                        break;
                    case CardStatus.Invalid:
                        message = string.Format(message, "作废");
                        break;
                    case CardStatus.Blacklist:
                        message = string.Format(message, "黑名单");
                        break;
                    case CardStatus.UnInvalid:
                        message = string.Format(message, "无效");
                        break;
                }
                if (model.card_status != "0")
                {
                    RegisterJs2("SHOW", string.Format("alert('{0}')", message), this.Page);
                }
                thissocre = Convert.ToDecimal((model.acc_num ?? 0) - (model.dec_num ?? 0));

                if (thissocre < thisScore)
                {
                    RegisterJs2("SHOW", "alert('当前积分不足冲减！')", this.Page);
                }

                // Same area and head-office rule as the validators.
                if (GVar.IsAreaOper && !_objBranchBll.ExistBranchArear(GVar.CBranchAearNo) && GVar.LoginBranchNo.Trim().Equals("0000"))
                {
                    messageStr = "alert('当前区域不包含总部，请选择分店登录！')";
                    return messageStr;
                }
            }
            else
            {
                // No card exists for the given ID in this login context.
                messageStr = "当前会员ID无效！";
                return messageStr;
            }
            messageStr = "1";
            return messageStr;
        }
        catch (Exception ex)
        {
            return string.Format("操作失败：{0}", ex.Message);
        }
    }
    #endregion
    /// <summary>
    /// Its client ID is passed to the member selection popup by btnQuery_Click; clicking it only
    /// reports that no valid member was found.
    /// </summary>
    protected void btnZero_Click(object sender, EventArgs e)
    {
        Alert("未查询到有效会员", this.Page);
    }



    /// <summary>
    /// AjaxPro version of btnScore_Click that takes its inputs from prm instead of controls.
    /// Statues starts at 1 and stays 1 on success; a missing card returns -4 and a failed ValidVip
    /// returns its own code, while every thrown exception ends in the catch, which sets Statues to
    /// -1 and the message.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public DoScoreDecReturn DoScoreDec(DoScoreDecParam prm)
    {
        DoScoreDecReturn ht = new DoScoreDecReturn();
        ht.Statues = 1;
        List<t_rm_vip_good> vipGoods = null;
        Dictionary<string, string> mainItems = new Dictionary<string, string>();
        decimal thisScore = 0;

        try
        {
            if (String.IsNullOrWhiteSpace(prm.VipNo))
            {
                ht.Statues = -3;
                throw new Exception("请先输入会员ID！");
            }

            // IsCbGood is text; only "true" in any letter case selects gift redemption.
            if (prm.IsCbGood != null && prm.IsCbGood.ToLower() == "true")
            {
                if (String.IsNullOrWhiteSpace(prm.ItemStr))
                {
                    ht.Statues = 2;
                    throw new Exception("没有选择礼品，不允许兑换！");
                }
                string stockPrompt = "";
                thisScore = Convert.ToDecimal(prm.UseScore);

                // ItemStr uses the same record format as SelItem in the postback path.
                string Item = prm.ItemStr.Trim().TrimEnd('|');
                string[] Items = Item.Split('|');

                // Here any total of zero or less is refused when jf_change_zero is "0".
                if (CommonBLL.GetSystemValue("jf_change_zero") == "0" && thisScore <= 0)
                {
                    ht.Statues = 2;
                    throw new Exception("没有设置允许0积分兑换礼品,礼品兑换积分为0，不允许兑换！");
                }

                vipGoods = new List<t_rm_vip_good>();

                #region 是否转换为主码
                Dictionary<string, int> dicCountDetail = new Dictionary<string, int>();
                #region 先把兑换数量转换成字典
                foreach (string strR in Items)
                {
                    string[] vgSplit = strR.Split(',');
                    dicCountDetail.Add(vgSplit[0], SIString.TryInt(vgSplit[2]));
                }
                #endregion          
                mainItems = _pcBll.GetAutoConvertMainItems(dicCountDetail.Keys.ToArray());
                #endregion

                foreach (string strR in Items)
                {
                    string[] vgSplit = strR.Split(',');
                    decimal stockquty = 0;
                    t_rm_vip_good vipGood = new t_rm_vip_good();
                    vipGood.item_no = vgSplit[0];
                    vipGood.vg_num = Convert.ToInt32(vgSplit[2]);
                    vipGood.vg_vip_num = Convert.ToDecimal(vgSplit[3]);
                    vipGood.item_barcode = vgSplit[1];

                    //取得库存数量
                    stockquty = _pcBll.GetItemBarcodeStockQty(vgSplit[0], vgSplit[1], GVar.LoginBranchNo);

                    //校正兑换数量
                    decimal trueCountTo = (decimal)Convert.ToInt32(vgSplit[2]);//兑换数量
                    #region 转换为主码
                    if (mainItems.ContainsKey(vipGood.item_no))
                    {
                        string pItem = mainItems[vipGood.item_no];//获取主商品
                        List<string> cItems = mainItems.Where(i => i.Value == pItem).Select(i => i.Key).ToList();//获取子商品
                        string convertKeyTo = vipGood.item_no + "#" + pItem;
                        decimal convertRatio = mainItems.ContainsKey(convertKeyTo) ? mainItems[convertKeyTo].TryDec(1) : 1;//获取当前换算比例
                        trueCountTo = dicCountDetail.Where(i => cItems.Any(c => c == i.Key) || i.Key == pItem).Sum(i => i.Value);//计算总兑换数量
                        trueCountTo = trueCountTo / convertRatio;//计算当前的兑换数量
                    }
                    #endregion

                    EVMETOR.ISHOP4.BLL.BDItemInfoBll bll = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
                    var isStock = bll.GetItemStock(vgSplit[0]);
                    if (isStock)
                    {
                        if (trueCountTo > stockquty)
                        {
                            stockPrompt += vgSplit[0] + "-" + vgSplit[1] + ",";
                        }
                    }

                    vipGoods.Add(vipGood);
                }

                if (vipGoods.Any(g => g.vg_num < 0 || g.vg_vip_num < 0))
                {
                    ht.Statues = 2;
                    throw new Exception("礼品兑换数量和积分不能小于0，请校正！");
                }

                if (!string.IsNullOrEmpty(stockPrompt))
                {
                    if (PubClass.GetSystemValue("pos_non_stock_sale", "1") == "0")
                    {
                        ht.Statues = 3;
                        throw new Exception("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!");
                    }
                }

                var promptZero = PubClass.GetSystemValue("prompt_zero", "0");

                // Unlike the postback handler, prompt_zero "1" also stops the redemption here by
                // throwing.
                if (!string.IsNullOrEmpty(stockPrompt) && (promptZero == "1" || promptZero == "2"))
                {
                    if (promptZero == "1")
                    {
                        ht.Statues = 3;
                        throw new Exception("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足!");
                    }
                    else if (promptZero == "2")
                    {
                        string promptZeroOnlyHQ = PubClass.GetSystemValue("prompt_zero_OnlyHQ", "0");
                        if (promptZeroOnlyHQ == "0")
                        {
                            ht.Statues = 3;
                            throw new Exception("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!");
                        }

                        if (GVar.StockNo.StartsWith("0000"))
                        {
                            ht.Statues = 3;
                            throw new Exception("以下礼品[" + stockPrompt.TrimEnd(',') + "]当前库存不足不允许兑换!");
                        }
                    }
                }
            }
            else
            {
                // An empty amount is refused before conversion.
                if (String.IsNullOrWhiteSpace(prm.UseScore))
                {
                    ht.Statues = 5;
                    throw new Exception("冲减积分不能为空，也不能小于0，请校正");

                }

                thisScore = Convert.ToDecimal(prm.UseScore);
            }

            if (thisScore < 0)
            {
                ht.Statues = 5;
                throw new Exception("冲减积分不能为空，也不能小于0，请校正");
            }


            string ret = "";//操作状态返回信息
            t_rm_vip_info model = GetVipInfo(prm.VipNo);
            if (null != model)
            {

                // ValidVip fills ht with its code and message when it fails.
                if (!ValidVip(model, thisScore, prm, ht)) { return ht; }

                model.card_id = prm.VipNo;
                model.branch_no = GVar.LoginBranchNo;
                model.oper_id = GVar.OperId;
                model.memo = prm.Memo;
                model.acc_num = model.acc_num;
                model.now_acc_num = model.now_acc_num - thisScore;
                // Same deduction call as the postback path; a nonzero result throws with
                // ScoreDec's message.
                int val = _rmVipInfoBll.ScoreDec(model, vipGoods, thisScore, ref ret, 0, null, null, GVar.OperGuid);
                if (val == 0)
                {
                    return ht;
                    
                }
                else
                {
                    ht.Statues = -1;
                    throw new Exception(string.Format("操作失败,{0}!", ret));
                   
                }

            }
            else
            {
                ht.Statues = -4;
                ht.Message = "输入的会员ID有误，查找不到相关信息";
                return ht;
            }
        }
        catch (Exception ex)
        {
            // An inner exception's message is used when present, without the failure prefix.
            if (ex.InnerException != null && !String.IsNullOrWhiteSpace(ex.InnerException.Message))
            {
                ht.Statues = -1;
                ht.Message = ex.InnerException.Message;
            }
            else
            {
                ht.Statues = -1;
                ht.Message = string.Format("操作失败：{0}", ex.Message);
            }
        }
        return ht;
    }
}
