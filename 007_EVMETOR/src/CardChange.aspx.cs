/*
 * Swaps a member's card for a new one at the counter: it looks up the old card by the entered
 * number, shows it, then moves the old card's balance onto a second card. Both lookups go through
 * getCardInfo, which scopes the search by the logged-in operator, branch and area from GVar and by
 * the area-management mode kept in ViewState. btnGetNewCard_Click checks both cards, adds the old
 * balance to the new one, and hands both records to RMVipInfoBll.GetNewCard to save. Balances are
 * stored encrypted, so every read goes through Decrypt and every write through Encrypt. ShowInfo
 * and ShowTip render the result as page fields and a browser alert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using EVMETOR.Web.PublicComponent;

public partial class ProCode_Vip_CardChange : BasePage
{
    /// <summary>
    /// Business-layer object used for the lookup, the encryption and decryption of balances, and
    /// the card swap.
    /// </summary>
    RMVipInfoBll _rmVipInfoBll = new RMVipInfoBll();
    /// <summary>
    /// Returns the value stored by Page_Load, or "0" when nothing has been stored yet. Because the
    /// value sits in ViewState it survives postbacks, so getCardInfo sees it even though it is
    /// loaded only on the first request.
    /// </summary>
    public string VipManageByArea//0正常 1区域管理 2总部管理
    {
        get
        {
            if (ViewState["vip_manage_by_area"] == null)
            {
                return "0";
            }
            else
            {
                return ViewState["vip_manage_by_area"].ToString();
            }
        }
    }
    /// <summary>
    /// 页面载入事件
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // This is read only on the first request; later postbacks reuse the copy round-tripped
            // in ViewState.
            ViewState["vip_manage_by_area"] = PubClass.GetSystemValue("vip_manage_by_area", "0");

            // When nameOrPhone_ShowType is "0", the name and phone boxes and their hidden twins
            // become read-only. Clicking one calls the client function showhidden_name with the
            // ids of the other pair.
            string ShowType = PubClass.GetSystemValue("nameOrPhone_ShowType", "0");
            // Any other value leaves the controls as declared in markup.
            if (ShowType.Equals("0"))
            {
                vip_name.Enabled = true;
                vip_name.Attributes.Add("readOnly", "true");
                vip_name.Attributes.Add("onclick", "showhidden_name('vip_name_hiddenshow','vip_name_show');");
                vip_name_hidden.Attributes.Add("readOnly", "true");
                vip_name_hidden.Attributes.Add("onclick", "showhidden_name('vip_name_show','vip_name_hiddenshow');");
                vip_tel.Enabled = true;
                vip_tel.Attributes.Add("readOnly", "true");
                vip_tel.Attributes.Add("onclick", "showhidden_name('vip_tel_hiddenshow','vip_tel_show');");
                vip_tel_hidden.Attributes.Add("readOnly", "true");
                vip_tel_hidden.Attributes.Add("onclick", "showhidden_name('vip_tel_show','vip_tel_hiddenshow');");
            }

        }
    }
    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The objNo box inside the txtVipInfoNO control holds the old card number typed by the
        // operator.
        t_rm_vip_info vipObj = getCardInfo(txtVipInfoNO.objNo.Text.Trim());
        if (vipObj == null)
        {
            ShowTip("原卡不存在");
            return;
        }
        ShowInfo(vipObj);
    }
    /// <summary>
    /// 换卡
    /// </summary>
    /// <param name="sender">被调用者</param>
    /// <param name="e">事件参数</param>
    protected void btnGetNewCard_Click(object sender, EventArgs e)
    {
        try
        {
            // The old card is read again on every swap, so the checks use current data rather than
            // what was displayed after the last query.
            t_rm_vip_info vip_info1 = getCardInfo(txtVipInfoNO.objNo.Text.Trim());
            if (vip_info1 == null) { ShowTip("原卡不存在"); return; }
            // The can_vip_card_change setting chooses the rule. With "1", the old card must
            // already be status 2 or 3 (lost or void). With any other value it must be status 0
            // (normal). A non-numeric status throws inside Convert.ToInt32 and ends in the catch
            // below.
            if (CommonBLL.GetSystemValue("can_vip_card_change", "0").Equals("1"))
            {
                {
                    //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单), 9(未激活)
                    if (Convert.ToInt32(vip_info1.card_status) != 2 && Convert.ToInt32(vip_info1.card_status) != 3)
                    {
                        ShowTip("原卡状态还未挂失或作废,不能换卡!");
                        return;
                    }
                }
            }
            else
            {
                //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单)
                if (Convert.ToInt32(vip_info1.card_status) != 0)
                {
                    ShowTip("原卡状态不正常,不能换卡!");
                    return;
                }
            }
            // The new card must be status 0 and not past vip_end_date; a null end date counts as
            // valid. Its card_type must equal the old card's after trimming, so "A " and "A"
            // match.
            t_rm_vip_info vip_info2 = getCardInfo(txtCondition2.Text.Trim());
            if (vip_info2 == null) { ShowTip("新卡不存在"); return; }
            //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单)
            if (Convert.ToInt32(vip_info2.card_status) != 0)
            {
                ShowTip("新卡状态不正常,不能换卡!");
                return;
            }
            if (vip_info2.vip_end_date != null && vip_info2.vip_end_date < DateTime.Now) 
            {
                ShowTip("新卡不在有效期,不能换卡!");
                return;
            }
            if (vip_info1.card_type.Trim() != vip_info2.card_type.Trim())
            {
                ShowTip("新旧卡的卡类型不一致，不能换卡!");
                return;
            }
            //换卡余额转移
            decimal old_residual_amt = 0, new_residual_amt = 0;
            // The stored balances are encrypted strings. If a decrypted value is not numeric,
            // Convert.ToDecimal throws and the catch reports it.
            old_residual_amt = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vip_info1.residual_amt));//解密
            new_residual_amt = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vip_info2.residual_amt));//解密
            // Example: an old balance of 50 and a new balance of 20 give 70 on the new card.
            new_residual_amt = old_residual_amt + new_residual_amt;
            vip_info2.residual_amt = _rmVipInfoBll.Encrypt(new_residual_amt.ToString());
            // The old card's memo is set to an encrypted "0" before it is passed to GetNewCard.
            vip_info1.memo = _rmVipInfoBll.Encrypt((0).ToString());
            // The old record carries the current operator and login branch into GetNewCard.
            vip_info1.oper_id = GVar.OperId;
            vip_info1.branch_no = GVar.LoginBranchNo;
            string message = "";
            // GetNewCard saves both records; on failure it fills message, which is shown as the
            // reason.
            if (_rmVipInfoBll.GetNewCard(vip_info1, vip_info2, ref message))
            {
                ShowTip("操作成功,新卡ID为[" + vip_info2.card_id+ @"]!");
            }
            else
            {
                ShowTip("操作失败," + message + @"！");
                return;
            }
            // These changes touch only the in-memory old-card object. They make the screen show a
            // zero balance, zero now_acc_num and the cancellation status after a successful swap,
            // without reading the card again.
            vip_info1.residual_amt = _rmVipInfoBll.Encrypt((0).ToString());
            vip_info1.now_acc_num = 0;
            //###_特别注意下卡状态的转换, 0(正常), 2(挂失), 3(作废), 4(黑名单)
            vip_info1.card_status = System.Convert.ToInt16(CardStatus.cancellation).ToString();
            ShowInfo(vip_info1);
        }
        catch (Exception ex)
        {
            // Any exception in the checks, decryption or save is turned into an alert with its
            // message rather than an error page.
            ShowTip("操作异常！\n" + ex.Message);
        }
    }
    /// <summary>
    /// 查询卡信息
    /// </summary>
    /// <param name="card_id">卡号</param>
    /// <returns>卡信息 可以为null</returns>
    private t_rm_vip_info getCardInfo(string card_id)
    {
        // Filter values for GetOldCardVipInfo. The card number goes under "condition", and
        // "condition2" is sent empty. The remaining keys scope the search to the session's
        // operator, branch, area and sale settings. Dictionary.Add would throw on a repeated key,
        // so each key appears once.
        Dictionary<string, string> htable = new Dictionary<string, string>();
        htable.Add("condition", card_id);
        htable.Add("condition2", "");
        htable.Add("isAreaLogin", GVar.IsAreaOper.ToString());
        htable.Add("vipManageByArea", VipManageByArea);
        htable.Add("isVipOnly", GVar.IsVipOnly);
        htable.Add("currentBranchTradeType", GVar.TradeType);
        htable.Add("loginBranchNo", GVar.LoginBranchNo);
        htable.Add("areaNo", GVar.CBranchAearNo);
        htable.Add("oper_id", GVar.OperId);
        htable.Add("sale_flag", GVar.Sale_flag.ToString());
        htable.Add("sale_id", GVar.Sale_id);
        // Only the first returned row is used; no rows or a null table gives null, which callers
        // report as a missing card.
        DataTable dt = _rmVipInfoBll.GetOldCardVipInfo(1, htable);
        if (dt == null || dt.Rows.Count < 1)
        {
            return null;
        }
        // The string columns are copied with ToString, so a DBNull becomes an empty string.
        t_rm_vip_info vipObj = new t_rm_vip_info();
        vipObj.card_id = dt.Rows[0]["card_id"].ToString();
        vipObj.card_no = dt.Rows[0]["card_no"].ToString();
        vipObj.vip_name = dt.Rows[0]["vip_name"].ToString();
        vipObj.vip_tel = dt.Rows[0]["mobile"].ToString();
        vipObj.residual_amt = dt.Rows[0]["residual_amt"].ToString();
        vipObj.card_status = dt.Rows[0]["card_status"].ToString();
        vipObj.card_type = dt.Rows[0]["card_type"].ToString();
        vipObj.vip_name_hidden = dt.Rows[0]["vip_name_hidden"].ToString();
        vipObj.mobile_hidden = dt.Rows[0]["mobile_hidden"].ToString();
        // The numeric and date columns are converted only when they are not DBNull; otherwise the
        // model's default value is kept.
        if (dt.Rows[0]["save_amt"] != DBNull.Value)
        {
            vipObj.save_amt = Convert.ToDecimal(dt.Rows[0]["save_amt"].ToString());
        }
        if (dt.Rows[0]["oper_date"] != DBNull.Value)
        {
            vipObj.oper_date = Convert.ToDateTime(dt.Rows[0]["oper_date"].ToString());
        }
        if (dt.Rows[0]["now_acc_num"] != DBNull.Value)
        {
            vipObj.now_acc_num = Convert.ToDecimal(dt.Rows[0]["now_acc_num"].ToString());
        }
        if (dt.Rows[0]["acc_num"] != DBNull.Value)
        {
            vipObj.acc_num = Convert.ToDecimal(dt.Rows[0]["acc_num"].ToString());
        }
        if (dt.Rows[0]["dec_num"] != DBNull.Value)
        {
            vipObj.dec_num = Convert.ToDecimal(dt.Rows[0]["dec_num"].ToString());
        }
        return vipObj;
    }
    /// <summary>
    /// 加载信息
    /// </summary>
    /// <param name="vipObj">会员实体</param>
    private void ShowInfo(t_rm_vip_info vipObj)
    {
        // Fills every display field from the model; the caller decides whether that is fresh data
        // or the locally adjusted old card.
        card_id.Text = vipObj.card_id;
        card_no.Text = vipObj.card_no;
        vip_name.Text = vipObj.vip_name;
        vip_tel.Text = vipObj.vip_tel;
        vip_name_hidden.Text = vipObj.vip_name_hidden;
        vip_tel_hidden.Text = vipObj.mobile_hidden;
        // The balance is decrypted for display and shown as a plain decimal, with no amount
        // formatting.
        residual_amt.Text = Convert.ToDecimal(_rmVipInfoBll.Decrypt(vipObj.residual_amt)).ToString();//余额解密  
        // The status string is parsed as Int16 and cast to CardStatus. Values matching no listed
        // member fall to the default label "无效".
        switch ((CardStatus)Convert.ToInt16(vipObj.card_status))
        {
            case CardStatus.normal:
                {
                    card_status.Text = "正常";
                    break;
                }
            case CardStatus.loseReport:
                {
                    card_status.Text = "挂失";
                    break;
                }
            case CardStatus.cancellation:
                {
                    card_status.Text = "作废";
                    break;
                }
            case CardStatus.blackList://黑名单
                {
                    card_status.Text = "黑名单";
                    break;
                }
            case CardStatus.notActive://未激活
                {
                    card_status.Text = "未激活";
                    break;
                }
            default:
                {
                    card_status.Text = "无效";
                    break;
                }
        }
        // The accumulated-points field shows now_acc_num through PubClass.FormatAmount.
        acc_num.Text = PubClass.FormatAmount(vipObj.now_acc_num);
    }
    /// <summary>
    /// 弹出提示
    /// </summary>
    /// <param name="mess">消息内容</param>
    private void ShowTip(string mess)
    {
        // JavaScriptStringEncode escapes quotes and line breaks, so messages that contain them,
        // such as the exception text with "\n", still form a valid JavaScript string inside
        // alert().
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript", "<script>alert('" + HttpUtility.JavaScriptStringEncode(mess) + "');</script>", false);
    }
}
