/*
 * Serves a page that lists VIP recharge-bonus settings (t_rm_vip_saveset rows) in a paged grid,
 * and exposes AjaxPro methods that add, update, delete and fetch single settings. Page_Load
 * registers the class for AjaxPro, hides the send-count input and grid column on first load when
 * TradeVersions is "A", then binds the grid; gvVipRecharge_Bind sizes the page and fills the
 * grid's paging model through RMVipSaveSetBll. Each Ajax method returns "0" on success and
 * otherwise a message string, which can also be a caught exception's message. Branch access is
 * checked against the GVar login values (branch, trade type, area flag, operator), and stored rows
 * whose branch_no is "ALL" can be changed or read only from login branch "0000".
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Net.Mime;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;
using EVMETOR.WebControlNew;

public partial class ProCode_Vip_VipRechargePresent : BasePage
{
    #region private variable define
    /// <summary>
    /// vip充值优惠业务类
    /// </summary>
    RMVipSaveSetBll bll = new RMVipSaveSetBll();
    /// 获取本地分店信息的
    BDBranchInfoBll _dbBranchInfoBll = new BDBranchInfoBll();
    /// <summary>
    /// Checks that gift-certificate type codes and cert-bag ids exist, for AddRecharegBranch and
    /// UpRecharegBranch.
    /// </summary>
    RMGiftCertificateBll _rmgiftcertificatebll = new RMGiftCertificateBll();
    /// <summary>
    /// Set and read only inside Page_Load's first-load block; no other member of this class uses
    /// it.
    /// </summary>
    private string tradeVersion = "";
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the client script proxies for the
        // AjaxMethod members are registered each time the page renders.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Vip_VipRechargePresent), this.Page);
        // Setup runs only on the first GET; on a postback the grid is refreshed through
        // btnGetData_Click instead.
        if (!IsPostBack)
        {   
            //获取系统参数
            tradeVersion = PubClass.GetSystemValue("TradeVersions", "");
            // When TradeVersions is "A", the send-count label, its text box and the send_cnt grid
            // column are hidden; any other value leaves all three visible.
            if (tradeVersion == "A")
            {
                flCnt.Visible = false;
                txtSendCnt.Style.Add("display", "none");
                DataControlFieldCollection dcs = gvVipRecharge.Columns;
                foreach (DataControlField d in dcs)
                {
                    // The as-cast yields null for columns that are not BoundFieldEx, so those are
                    // skipped; only a BoundFieldEx bound to send_cnt is hidden.
                    BoundFieldEx bfe = d as BoundFieldEx;
                    if (bfe != null)
                    {
                        if (bfe.DataField == "send_cnt")
                        {
                            bfe.ColVisible = false;
                        }
                    }
                }
                
            }

            BindData();
        }
    }

    #region private function list
    private void BindData()
    {
        // Both first load and btnGetData_Click reach the grid binding through this one call.
        gvVipRecharge.DataTableBing();
    }

    /// <summary>
    /// Sets the page size from the screen height, then lets bll.GetData fill the paging model. Rows
    /// are limited by the login branch, trade type, area flag and operator.
    /// </summary>
    protected void gvVipRecharge_Bind()
    {
        //根据页面高度设置分页行数
        int nHeight = Request.Browser.ScreenPixelsHeight * 2 - 250;
        // nHeight / 22 is integer division, done before the result becomes a double. Example: a
        // height of 768 gives 768*2-250 = 1286, and 1286/22 = 58, so PageSize is 58.
        double RowHeight = nHeight / 22;
        double row = Math.Floor(RowHeight);
        gvVipRecharge.PageSize = (int)row;

        // The model is taken from the grid after PageSize is set, filled by GetData, then written
        // back to the grid.
        PagingBase pagingModel = ColumnsSetting.GetPagingModel(this.gvVipRecharge);
        string strBranchNo = "";
        strBranchNo = GVar.LoginBranchNo.Trim();
        bll.GetData(pagingModel, strBranchNo, GVar.TradeType, GVar.IsAreaOper, GVar.OperId);
        ColumnsSetting.SetPagingModel(pagingModel, this.gvVipRecharge);
    }

    /// <summary>
    /// 添加充值优惠设置
    /// </summary>
    /// <param name="start_amt"></param>
    /// <param name="end_amt"></param>
    /// <param name="begin_date"></param>
    /// <param name="end_date"></param>
    /// <param name="send_amt"></param>
    /// <param name="send_acc"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string AddRechareg(string start_amt, string end_amt, string begin_date, string end_date,
        string send_amt, string send_acc)
    {
        // Callers must compare the result with "0". Each validation failure returns a message, and
        // any exception is returned as its Message instead of being thrown.
        try
        {
            ///验证日期格式
            DateTime dtTempBeginDate;
            // TryParse fails on null, empty or unparseable text, so the DateTime.Parse calls
            // further down cannot throw for these same strings.
            if (!DateTime.TryParse(begin_date, out dtTempBeginDate))
            {
                return "开始日期为空或格式不正确，请重新选择";
            }

            DateTime dtTempEndDate;
            if (!DateTime.TryParse(end_date, out dtTempEndDate))
            {
                return "结束日期为空或格式不正确，请重新选择";
            }
            DateTime dtTempNow;
            // Round-trips today through ToShortDateString to drop the time of day. At 15:30, an
            // end date of today (00:00) is not less than today and is accepted, while yesterday is
            // rejected.
            DateTime.TryParse(DateTime.Now.ToShortDateString(), out dtTempNow);
            if (dtTempEndDate < dtTempNow)
            {
                return "结束日期不能小于当前日期";
            }
            //限制开始日期必须小于结束日期
            if (dtTempBeginDate > dtTempEndDate)
            {
                return "开始日期不能大于结束日期";
            }

            if (dtTempEndDate < dtTempBeginDate)
            {
                return "开始日期必须小于结束日期";
            }

            t_rm_vip_saveset tvs = new t_rm_vip_saveset();
            // The amount strings go straight to SIString.TryDec; this method does not compare
            // start_amt with end_amt.
            tvs.start_amt = SIString.TryDec(start_amt);
            tvs.end_amt = SIString.TryDec(end_amt);
            tvs.begin_date = DateTime.Parse(begin_date);
            tvs.end_date = DateTime.Parse(end_date);
            tvs.send_amt = SIString.TryDec(send_amt);
            tvs.card_type = "";
            tvs.memo = "";
            // When IsVipOnly is "1" the row belongs to the login branch; otherwise it is stored
            // under "ALL".
            tvs.branch_no = GVar.IsVipOnly == "1" ? GVar.LoginBranchNo : "ALL";
            // Blank or whitespace send_acc stores 0. A null send_acc throws on Trim, and the catch
            // returns that exception's message.
            tvs.send_acc = string.IsNullOrEmpty(send_acc.Trim()) ? 0 : SIString.TryDec(send_acc.Trim());
            // HFlowID is cleared only when Insert returns more than zero and the control field is
            // set; "0" is returned whatever Insert returns.
            if (bll.Insert(tvs) > 0 && this.HFlowID != null)
            { 
                this.HFlowID.Value = "";
            }
            return "0";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }


    /// <summary>
    /// 添加充值优惠设置
    /// </summary>
    /// <param name="start_amt"></param>
    /// <param name="end_amt"></param>
    /// <param name="begin_date"></param>
    /// <param name="end_date"></param>
    /// <param name="send_amt"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string AddRecharegBranch(string start_amt, string end_amt, string begin_date, string end_date,
        string send_amt, string branch_no, string send_acc, string send_cnt, string GiftCert, string send_gift_qty, string send_gift_cnt, string cert_type, string certbags_id, string certbags_sale_num)
    {
        // Same date rules as AddRechareg. It adds a branch choice, a send count, either a gift
        // certificate or a cert bag, and a duplicate check before inserting.
        try
        {
            ///验证日期格式
            DateTime dtTempBeginDate;
            if (!DateTime.TryParse(begin_date, out dtTempBeginDate))
            {
                return "开始日期为空或格式不正确，请重新选择";
            }

            DateTime dtTempEndDate;
            if (!DateTime.TryParse(end_date, out dtTempEndDate))
            {
                return "结束日期为空或格式不正确，请重新选择";
            }
            DateTime dtTempNow;
            DateTime.TryParse(DateTime.Now.ToShortDateString(), out dtTempNow);
            if (dtTempEndDate < dtTempNow)
            {
                return "结束日期不能小于当前日期";
            }
            //限制开始日期必须小于结束日期
            if (dtTempBeginDate > dtTempEndDate)
            {
                return "开始日期不能大于结束日期";
            }

            if (dtTempEndDate < dtTempBeginDate)
            {
                return "开始日期必须小于结束日期";
            }

            //检查礼券
            if (GiftCert != string.Empty && !_rmgiftcertificatebll.CertInfoExists(GiftCert))
            {
                return "输入的礼券类型不存在";
            }
            //检查券包
            if (certbags_id != string.Empty && !_rmgiftcertificatebll.CertbagsInfoExists(certbags_id))
            {
                return "输入的券包编号不存在";
            }

            t_rm_vip_saveset tvs = new t_rm_vip_saveset();
            tvs.start_amt = SIString.TryDec(start_amt);
            tvs.end_amt = SIString.TryDec(end_amt);
            tvs.begin_date = DateTime.Parse(begin_date);
            tvs.end_date = DateTime.Parse(end_date);
            tvs.send_amt = SIString.TryDec(send_amt);
            tvs.card_type = "";
            tvs.memo = "";
            // With IsVipOnly "1" the posted branch_no is ignored and the login branch is used.
            tvs.branch_no = GVar.IsVipOnly == "1" ? GVar.LoginBranchNo : branch_no;  // 分总版本
            tvs.send_acc = string.IsNullOrEmpty(send_acc.Trim()) ? 0 : SIString.TryDec(send_acc.Trim());
            // An empty send_cnt defaults to 1.
            tvs.send_cnt = string.IsNullOrEmpty(send_cnt) ? 1 : SIString.TryInt(send_cnt);

            tvs.cert_type = cert_type;
            //输入的礼券类型存在时
            if (cert_type == "0")    //除了购物送礼券，还可以送券包
            {
                tvs.Send_Cert_code = string.IsNullOrEmpty(GiftCert) ? "" : GiftCert.Trim();
                // The per-issue quantity becomes 0 and the issue count becomes 1 whenever either
                // its own text or GiftCert is empty.
                tvs.Send_cert_perqty = string.IsNullOrEmpty(send_gift_qty) || string.IsNullOrEmpty(GiftCert) ? 0 : SIString.TryInt(send_gift_qty);
                tvs.Send_cert_cnt = string.IsNullOrEmpty(send_gift_cnt) || string.IsNullOrEmpty(GiftCert) ? 1 : SIString.TryInt(send_gift_cnt);
                tvs.certbags_id = "";
                tvs.certbags_sale_num = 1;
            }
            else    //送券包的时候
            {
                tvs.Send_Cert_code = "";
                tvs.Send_cert_perqty = 0;
                tvs.Send_cert_cnt = 1;
                tvs.certbags_id = string.IsNullOrEmpty(certbags_id) ? "" : certbags_id.Trim();
                // The sale count defaults to 1 when either its text or certbags_id is empty.
                tvs.certbags_sale_num = string.IsNullOrEmpty(certbags_sale_num) || string.IsNullOrEmpty(certbags_id) ? 1 : SIString.TryInt(certbags_sale_num);
            }


            // A branch_no that contains "ALL" anywhere skips the branch lookup. Any other value
            // must exist within the login's branch scope.
            if (tvs.branch_no.IndexOf("ALL") == -1)
            {
                if (!_dbBranchInfoBll.Exists(tvs.branch_no, GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper,
                        GVar.OperId))
                {
                    return tvs.branch_no + " 分店不存在！";
                }
            }

            // The duplicate check runs after all field validation and before Insert. Insert's
            // return value is not checked; reaching Insert returns "0".
            bool bExists = bll.ExistsNoFlowId(tvs);
            if (bExists)
            {
                return " 该充值优惠已存在，请无需再添加！";
            }
            bll.Insert(tvs);
            return "0";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }


    /// <summary>
    /// 修改充值优惠设置
    /// </summary>
    /// <param name="start_amt"></param>
    /// <param name="end_amt"></param>
    /// <param name="begin_date"></param>
    /// <param name="end_date"></param>
    /// <param name="send_amt"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string UpRecharegBranch(string start_amt, string end_amt, string begin_date, string end_date,
        string send_amt, string flow_id, string branch_no, string send_acc, string send_cnt, string GiftCert, string send_gift_qty, string send_gift_cnt, string cert_type, string certbags_id, string certbags_sale_num)
    {
        // Validates the same way as AddRecharegBranch. It then checks that the login may edit the
        // stored row, checks the new branch, and updates by flow_id. Unlike adding, the posted
        // branch_no is used as given, whatever IsVipOnly is.
        try
        {
            ///验证日期格式
            DateTime dtTempBeginDate;
            if (!DateTime.TryParse(begin_date, out dtTempBeginDate))
            {
                return "开始日期为空或格式不正确，请重新选择";
            }

            DateTime dtTempEndDate;
            if (!DateTime.TryParse(end_date, out dtTempEndDate))
            {
                return "结束日期为空或格式不正确，请重新选择";
            }
            DateTime dtTempNow;
            DateTime.TryParse(DateTime.Now.ToShortDateString(), out dtTempNow);
            if (dtTempEndDate < dtTempNow)
            {
                return "结束日期不能小于当前日期";
            }
            //限制开始日期必须小于结束日期
            if (dtTempBeginDate > dtTempEndDate)
            {
                return "开始日期不能大于结束日期";
            }

            //输入的礼券号不存在
            if (GiftCert != string.Empty && !_rmgiftcertificatebll.CertInfoExists(GiftCert))
            {
                return "输入的礼券号不存在";
            }
            //检查券包
            if (certbags_id != string.Empty && !_rmgiftcertificatebll.CertbagsInfoExists(certbags_id))
            {
                return "输入的券包编号不存在";
            }

            t_rm_vip_saveset tvs = new t_rm_vip_saveset();
            // The parsed id goes on the update object, but the stored-row lookup below uses the
            // raw flow_id string.
            tvs.flow_id = SIString.TryInt(flow_id);
            tvs.start_amt = SIString.TryDec(start_amt);
            tvs.end_amt = SIString.TryDec(end_amt);
            tvs.begin_date = DateTime.Parse(begin_date);
            tvs.end_date = DateTime.Parse(end_date);
            tvs.send_amt = SIString.TryDec(send_amt);
            tvs.card_type = "";
            tvs.memo = "";
            tvs.branch_no = branch_no;
            tvs.send_acc = string.IsNullOrEmpty(send_acc.Trim()) ? 0 : SIString.TryDec(send_acc.Trim());
            tvs.send_cnt = string.IsNullOrEmpty(send_cnt) ? 1 : SIString.TryInt(send_cnt);

            tvs.cert_type = cert_type;
            //输入的礼券类型存在时
            if (cert_type == "0")    //除了购物送礼券，还可以送券包
            {
                tvs.Send_Cert_code = string.IsNullOrEmpty(GiftCert) ? "" : GiftCert.Trim();
                tvs.Send_cert_perqty = string.IsNullOrEmpty(send_gift_qty) || string.IsNullOrEmpty(GiftCert) ? 0 : SIString.TryInt(send_gift_qty);
                tvs.Send_cert_cnt = string.IsNullOrEmpty(send_gift_cnt) || string.IsNullOrEmpty(GiftCert) ? 1 : SIString.TryInt(send_gift_cnt);
                tvs.certbags_id = "";
                tvs.certbags_sale_num = 1;
            }
            else    //送券包的时候
            {
                tvs.Send_Cert_code = "";
                tvs.Send_cert_perqty = 0;
                tvs.Send_cert_cnt = 1;
                tvs.certbags_id = string.IsNullOrEmpty(certbags_id) ? "" : certbags_id.Trim();
                tvs.certbags_sale_num = string.IsNullOrEmpty(certbags_sale_num) || string.IsNullOrEmpty(certbags_id) ? 1 : SIString.TryInt(certbags_sale_num);
            }


            //限制开始日期必须小于结束日期
            if (tvs.end_date < tvs.begin_date)
            {
                return "开始日期必须小于结束日期";
            }

            //判断分店是否有权限修改该充值优惠
            t_rm_vip_saveset tvsData = bll.GetData(flow_id);
            if (tvsData != null)
            {
                if (tvsData.branch_no == "ALL")
                {
                    if (GVar.LoginBranchNo.Trim() != "0000")
                        return "分店无权限修改该充值优惠!";
                }
                else if (!_dbBranchInfoBll.Exists(tvsData.branch_no, GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper,
                        GVar.OperId))
                {
                    return "分店无权限修改该充值优惠!";
                }
            }
            // An empty branch_no, or one containing "ALL", skips the lookup; any other value must
            // exist for the login context.
            if (!string.IsNullOrEmpty(tvs.branch_no) && tvs.branch_no.IndexOf("ALL") == -1
                && !_dbBranchInfoBll.Exists(tvs.branch_no, GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper,
                        GVar.OperId))
            {
                return tvs.branch_no + " 分店不存在！";
            }

            bll.Update(tvs);
            return "0";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    /// <summary>
    /// 删除充值优惠
    /// </summary>
    /// <param name="flow_id"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string DelRechareg(string flow_id)
    {
        //判断分店是否有权限删除总部添加的充值优惠的
        t_rm_vip_saveset tvsData = bll.GetData(flow_id);
        // Only stored "ALL" rows are limited to login branch "0000". Rows of a named branch, and
        // ids with no stored row, go straight to Delete without a branch check. GetData sits
        // outside the try, so an exception it throws is not turned into a message.
        if (tvsData != null && tvsData.branch_no == "ALL")
        {
            if (GVar.LoginBranchNo.Trim() == "0000")
            {
                try
                {
                    t_rm_vip_saveset tvs = new t_rm_vip_saveset();
                    // Only flow_id is set on the object passed to Delete.
                    tvs.flow_id = SIString.TryInt(flow_id);
                    bll.Delete(tvs);
                    return "0";
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            else
                return "分店无权限删除该充值优惠!";
        }
        else
        {
            try
            {
                t_rm_vip_saveset tvs = new t_rm_vip_saveset();
                tvs.flow_id = SIString.TryInt(flow_id);
                bll.Delete(tvs);
                return "0";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
    /// <summary>
    /// 获取充值优惠详情
    /// </summary>
    /// <param name="flow_id"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetRechareg(string flow_id)
    {
        //判断分店是否有权限修改总部添加的充值优惠的
        t_rm_vip_saveset tvsData = bll.GetData(flow_id);
        // Returns "-100" when the stored row is "ALL" and the login branch is not "0000". It
        // returns "" when no row is found, and otherwise an object literal in text with
        // single-quoted values.
        if (tvsData != null && tvsData.branch_no == "ALL")
        {
            if (GVar.LoginBranchNo.Trim() == "0000")
            {
                if (tvsData != null)
                {
                    //获取分店名称
                    BaseType bt = (BaseType)Enum.Parse(typeof(BaseType), "Branch");
                    string strBranchName = PubClass.GetBaseName(tvsData.branch_no, bt);

                    // Holds 21 placeholders, {0} to {20}, in the order of the arguments below.
                    // Amounts use "#0.00", so 5 becomes "5.00" and 0.5 becomes "0.50", and dates
                    // use yyyy-MM-dd.
                    return String.Format("{{flow_id:'{0}',start_amt:'{1}',end_amt:'{2}',begin_date:'{3}',end_date:'{4}',send_amt:'{5}',branch_no:'{6}',branch_name:'{7}',send_acc:'{8}',send_cnt:'{9}',Send_Cert_code:'{10}',Send_Cert_Name:'{11}',Send_Cert_Amt:'{12}',Send_cert_perqty:'{13}',Send_cert_cnt:'{14}',cert_type:'{15}',certbags_id:'{16}',certbags_name:'{17}',certbags_price:'{18}',certbags_sale_num:'{19}',certbags_amt:'{20}'}}",
                                                tvsData.flow_id,
                                                tvsData.start_amt.ToString("#0.00"),
                                                tvsData.end_amt.ToString("#0.00"),
                                                tvsData.begin_date.ToString("yyyy-MM-dd"),
                                                tvsData.end_date.ToString("yyyy-MM-dd"),
                                                tvsData.send_amt.ToString("#0.00"), tvsData.branch_no, strBranchName,
                                                tvsData.send_acc.ToString("#0.00"),
                                                tvsData.send_cnt,
                                                tvsData.Send_Cert_code,
                                                tvsData.Send_Cert_Name,
                                                tvsData.Send_Cert_Amt.ToString("#0.00"),
                                                tvsData.Send_cert_perqty,
                                                tvsData.Send_cert_cnt,
                                                tvsData.cert_type,
                                                tvsData.certbags_id,
                                                tvsData.certbags_name,
                                                tvsData.certbags_price.ToString("#0.00"),
                                                tvsData.certbags_sale_num,
                                                tvsData.certbags_amt.ToString("#0.00")
                            );
                }
                return "";
            }
            else
                return "-100";
        }
        else
        {
            if (tvsData != null)
            {
                //获取分店名称
                BaseType bt = (BaseType)Enum.Parse(typeof(BaseType), "Branch");
                string strBranchName = PubClass.GetBaseName(tvsData.branch_no, bt);

                // Takes the same arguments in the same order, with the same formats, as the "0000"
                // case above.
                return String.Format("{{flow_id:'{0}',start_amt:'{1}',end_amt:'{2}',begin_date:'{3}',end_date:'{4}',send_amt:'{5}',branch_no:'{6}',branch_name:'{7}',send_acc:'{8}',send_cnt:'{9}',Send_Cert_code:'{10}',Send_Cert_Name:'{11}',Send_Cert_Amt:'{12}',Send_cert_perqty:'{13}',Send_cert_cnt:'{14}',Send_cert_cnt:'{14}',cert_type:'{15}',certbags_id:'{16}',certbags_name:'{17}',certbags_price:'{18}',certbags_sale_num:'{19}',certbags_amt:'{20}'}}",
                                                tvsData.flow_id,
                                                tvsData.start_amt.ToString("#0.00"),
                                                tvsData.end_amt.ToString("#0.00"),
                                                tvsData.begin_date.ToString("yyyy-MM-dd"),
                                                tvsData.end_date.ToString("yyyy-MM-dd"),
                                                tvsData.send_amt.ToString("#0.00"), tvsData.branch_no, strBranchName,
                                                tvsData.send_acc.ToString("#0.00"),
                                                tvsData.send_cnt,
                                                tvsData.Send_Cert_code,
                                                tvsData.Send_Cert_Name,
                                                tvsData.Send_Cert_Amt.ToString("#0.00"),
                                                tvsData.Send_cert_perqty,
                                                tvsData.Send_cert_cnt,
                                                tvsData.cert_type,
                                                tvsData.certbags_id,
                                                tvsData.certbags_name,
                                                tvsData.certbags_price.ToString("#0.00"),
                                                tvsData.certbags_sale_num,
                                                tvsData.certbags_amt.ToString("#0.00")
                            );
            }
            // Reached when flow_id matches no stored row.
            return "";
        }
    }
    #endregion

    protected void btnGetData_Click(object sender, EventArgs e)
    {
        // Rebinds the grid. btnSet_Click passes this button's ClientID to the column-settings
        // window.
        BindData();
    }

    protected void btnSet_Click(object sender, EventArgs e)
    {
        // If menuId is missing from the query string, ToString on the null value throws a
        // NullReferenceException.
        string menuId = Request.QueryString["menuId"].ToString();
        int WindowStyle = 1;
        BasePage.OpenColumnsSettingWindow(menuId, WindowStyle, GVar.OperId, gvVipRecharge, this.Page, btnGetData.ClientID, "VipRechargePresent");
    }
}
