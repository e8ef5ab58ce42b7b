/*
 * Runs the promotion plan editing page: on the first request it loads a plan named by the query
 * string or builds a default one, decides whether the user may edit it, and binds its header,
 * detail grids and client-side mode script. The plan header lives in ViewState through
 * MasterModel, while edit and change flags live in hidden text boxes so they travel with each
 * postback. Page_Load binds the season list, resolves the plan, sets grid edit rights, then binds
 * the fields and grids, and only after that applies copy mode and the default branch list.
 * EditItemBarcode validates a barcode typed into the item grid in a fixed order: duplicate checks,
 * lookup in the first listed branch, data-grant, status and weighing checks, then it fills the
 * row.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using System.Collections.Generic;
public partial class ProCode_Prc_PromotionGuide : BasePage
{
    /// <summary>
    /// Alert text telling the user a discount must be greater than 0 and less than 1.
    /// </summary>
    private readonly string disBetweenZeroAndOneAlert = "折扣值必须大于0且小于1！";
    /// <summary>
    /// Static, yet stored per request: it reaches the page now handling the request and keeps the
    /// flag in that page's ViewState, so it persists across postbacks of that page.
    /// </summary>
    public static bool isJump
    {
        get
        {
            ProCode_Prc_PromotionGuide page = CurrentGuidePage();
            // Reads false when no guide page is handling the request, when the key is absent, or
            // when the stored value is not the boolean true.
            return page != null && true.Equals(page.ViewState["isJump"]);
        }
        set
        {
            // Writes are silently dropped when the current handler is not this page, such as
            // outside a request.
            ProCode_Prc_PromotionGuide page = CurrentGuidePage();
            if (page != null)
                page.ViewState["isJump"] = value;
        }
    }

    private static ProCode_Prc_PromotionGuide CurrentGuidePage()
    {
        // Yields null when there is no HttpContext or when the request is served by some other
        // handler type.
        return HttpContext.Current == null ? null : HttpContext.Current.Handler as ProCode_Prc_PromotionGuide;
    }

    /// <summary>
    /// Protected fields for the server controls; the hid* text boxes carry page state such as
    /// "1"/"0" flags through each round trip.
    /// </summary>
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.HiddenField HIsClose;
    protected System.Web.UI.WebControls.Label lbInfo;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnSelectRow;
    protected System.Web.UI.WebControls.Button hidbtnSelects;
    protected System.Web.UI.WebControls.Button hidbtnResetDetail;
    protected System.Web.UI.WebControls.Button hidBtnPubCLSBrand;
    protected System.Web.UI.WebControls.Button btnCloseSave;
    protected System.Web.UI.WebControls.TextBox hidtxtSelects;
    protected System.Web.UI.WebControls.TextBox hidtxtSelectsRowID;
    protected System.Web.UI.WebControls.TextBox hidtxtSelectsGvlistRowID;
    protected System.Web.UI.WebControls.TextBox hidtxtRuleNo;
    protected System.Web.UI.WebControls.TextBox hidtxtRangeFlag;
    protected System.Web.UI.WebControls.TextBox hidtxtIsModeChange;
    protected System.Web.UI.WebControls.TextBox hidCurrentPage;
    protected System.Web.UI.WebControls.TextBox hidRightToUpdate;
    protected System.Web.UI.WebControls.TextBox hidDetailDataChange;
    protected System.Web.UI.WebControls.TextBox hidDetailDataExist;
    protected System.Web.UI.WebControls.TextBox hidPubDataChange;
    protected System.Web.UI.WebControls.TextBox hidPubDataExist;
    protected System.Web.UI.WebControls.TextBox hidBranchNoList;
    protected System.Web.UI.WebControls.TextBox hidCurMode;
    protected System.Web.UI.WebControls.TextBox hidIsDeleteRow;
    protected System.Web.UI.WebControls.TextBox hidCurrSelectedRowId;
    protected System.Web.UI.WebControls.TextBox hidCurrSelectedSendRowId;
    protected System.Web.UI.WebControls.TextBox hidCurrSelectedbrandRowId;
    protected System.Web.UI.WebControls.TextBox hidCurrSelectedBClsRowId;
    protected System.Web.UI.WebControls.TextBox hidSelectItemOrSend;
    protected System.Web.UI.WebControls.TextBox hidSelectBrandOrCls;
    protected System.Web.UI.WebControls.TextBox hidIsSave;
    protected System.Web.UI.HtmlControls.HtmlInputText hideFileName;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidUserRole;
    protected System.Web.UI.WebControls.TextBox hidPubtxtRuleNo;
    protected System.Web.UI.WebControls.TextBox hidPubtxtRangeFlag;
    protected System.Web.UI.WebControls.TextBox txtPlanNo;
    protected System.Web.UI.WebControls.TextBox txtYearSeaonJalvonor;
    protected System.Web.UI.WebControls.TextBox txtOperName;
    protected System.Web.UI.WebControls.TextBox txtPlanName;
    protected System.Web.UI.WebControls.TextBox txtOperDate;
    protected System.Web.UI.WebControls.TextBox txtYear;
    protected System.Web.UI.WebControls.DropDownList ddlSeason;
    protected System.Web.UI.WebControls.TextBox txtPlanMemo;
    protected Controls_UCCalendar txtBeginAndEnd;
    protected System.Web.UI.WebControls.TextBox txtConfirmName;
    protected System.Web.UI.WebControls.TextBox txtStart;
    protected System.Web.UI.WebControls.TextBox txtEnd;
    protected System.Web.UI.WebControls.TextBox txtConfirmDate;
    protected System.Web.UI.WebControls.CheckBoxList cblWeek;
    protected System.Web.UI.WebControls.TextBox txtStopName;
    protected Controls_UCBaseCode txtVipType;
    protected System.Web.UI.WebControls.TextBox txtStopDate;
    protected System.Web.UI.WebControls.TextBox txtBranchList;
    protected System.Web.UI.WebControls.RadioButton rdoD;
    protected System.Web.UI.WebControls.RadioButton rdoP;
    protected System.Web.UI.WebControls.RadioButton rdoF;
    protected System.Web.UI.WebControls.CheckBox chkM;
    protected System.Web.UI.WebControls.RadioButton rdoSalePrice;
    protected System.Web.UI.WebControls.RadioButton rdoTagsPrice;
    protected System.Web.UI.WebControls.RadioButton rdoALL;
    protected System.Web.UI.WebControls.RadioButton rdoCLS;
    protected System.Web.UI.WebControls.RadioButton rdoBRAND;
    protected System.Web.UI.WebControls.RadioButton rdoITEM;
    protected System.Web.UI.WebControls.RadioButton rdoAnd;
    protected System.Web.UI.WebControls.RadioButton rdoOr;
    protected System.Web.UI.WebControls.RadioButton rdoDD;
    protected System.Web.UI.WebControls.RadioButton rdoDA;
    protected System.Web.UI.WebControls.RadioButton rdoDQ;
    protected System.Web.UI.WebControls.RadioButton rdoDM;
    protected System.Web.UI.WebControls.RadioButton rdoMD;
    protected System.Web.UI.WebControls.RadioButton rdoMA;
    protected System.Web.UI.WebControls.RadioButton rdoMQ;
    protected System.Web.UI.WebControls.RadioButton rdoPS;
    protected System.Web.UI.WebControls.CheckBox chkSubcode;
    protected System.Web.UI.WebControls.RadioButton rdoPQ;
    protected System.Web.UI.WebControls.RadioButton rdoPE;
    protected System.Web.UI.WebControls.RadioButton rdoPG;
    protected System.Web.UI.WebControls.RadioButton rdoMS;
    protected System.Web.UI.WebControls.RadioButton rdoMSWO;
    protected System.Web.UI.WebControls.RadioButton rdoMTWO;
    protected System.Web.UI.WebControls.RadioButton rdoPV;
    protected System.Web.UI.WebControls.Label PVText;
    protected System.Web.UI.WebControls.RadioButton rdoFS;
    protected System.Web.UI.WebControls.RadioButton rdoFR;
    protected System.Web.UI.WebControls.RadioButton rdoFI;
    protected System.Web.UI.WebControls.RadioButton rdoFG;
    protected System.Web.UI.WebControls.CheckBox cbxDouble;
    protected System.Web.UI.WebControls.Label lblMms;
    protected System.Web.UI.WebControls.RadioButton rdoMP;
    protected System.Web.UI.WebControls.RadioButton rdoFT;
    protected System.Web.UI.WebControls.RadioButton rdoFH;
    protected System.Web.UI.WebControls.RadioButton rdoFSWO;
    protected System.Web.UI.WebControls.RadioButton rdoFRWO;
    protected System.Web.UI.WebControls.RadioButton rdoFIWO;
    protected System.Web.UI.WebControls.RadioButton rdoFGWO;
    protected System.Web.UI.WebControls.CheckBox cbxDoubleWO;
    protected System.Web.UI.WebControls.Label lblMmsWO;
    protected System.Web.UI.WebControls.RadioButton rdoMPWO;
    protected System.Web.UI.WebControls.RadioButton rdoFVWO;
    protected System.Web.UI.WebControls.RadioButton rdoFTWO;
    protected System.Web.UI.WebControls.RadioButton rdoFHWO;
    protected System.Web.UI.WebControls.Image Image6;
    protected System.Web.UI.WebControls.ImageButton ImageButton2;
    protected System.Web.UI.WebControls.Button Button3;
    protected System.Web.UI.WebControls.Button Button4;
    protected EVMETOR.WebControl.GridViewEx gvPubCLS;
    protected System.Web.UI.WebControls.Image Image3;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.Button Button2;
    protected EVMETOR.WebControl.GridViewEx gvPubBrand;
    protected EVMETOR.WebControl.GridViewEx gvPubBrandOther;
    protected System.Web.UI.WebControls.Image Image4;
    protected System.Web.UI.HtmlControls.HtmlInputFile fileUploadItemNo;
    protected System.Web.UI.WebControls.ImageButton ImgGridMore;
    protected System.Web.UI.WebControls.Button btnUploadItemNo;
    protected System.Web.UI.WebControls.Button ImgGridInsert;
    protected System.Web.UI.WebControls.Button ImgGridDelete;
    protected EVMETOR.WebControl.GridViewEx gvList;
    protected System.Web.UI.WebControls.Image Image5;
    protected System.Web.UI.WebControls.ImageButton ImgGridMoreBrand;
    protected System.Web.UI.WebControls.Button ImgGridBrandInsert;
    protected System.Web.UI.WebControls.Button ImgGridBrandDelete;
    protected EVMETOR.WebControl.GridViewEx gvBrand;
    protected EVMETOR.WebControl.GridViewEx gvBrandOther;
    protected System.Web.UI.WebControls.Image Image2;
    protected System.Web.UI.WebControls.Button ImgSetInsert;
    protected System.Web.UI.WebControls.Button ImgSetDelete;
    protected EVMETOR.WebControl.GridViewEx gvSetBCls;
    protected System.Web.UI.WebControls.Image Image7;
    protected System.Web.UI.WebControls.Button Button6;
    protected System.Web.UI.WebControls.Button Button7;
    protected EVMETOR.WebControl.GridViewEx GR1;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.HtmlControls.HtmlInputFile fileUploadSendItemNo;
    protected System.Web.UI.WebControls.Button btnUploadSendItemNo;
    protected System.Web.UI.WebControls.ImageButton ImgSendMore;
    protected System.Web.UI.WebControls.Button ImgSendInsert;
    protected System.Web.UI.WebControls.Button ImgSendDelete;
    protected EVMETOR.WebControl.GridViewEx gvGiftCert;
    protected EVMETOR.WebControl.GridViewEx gvGiftCertOther;
    protected EVMETOR.WebControl.GridViewEx gvSend;
    protected EVMETOR.WebControl.GridViewEx gvSendOther;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.WebControls.RadioButton rboCheckSale;
    protected System.Web.UI.HtmlControls.HtmlInputText proSale;
    protected System.Web.UI.WebControls.RadioButton rboCheckJH;
    protected System.Web.UI.HtmlControls.HtmlInputText proJH;
    protected System.Web.UI.WebControls.RadioButton rboCheckJXC;
    protected System.Web.UI.HtmlControls.HtmlInputText proJXC;
    protected System.Web.UI.WebControls.RadioButton rboCheckVip;
    protected System.Web.UI.WebControls.DropDownList ddlVip;
    protected System.Web.UI.HtmlControls.HtmlInputText proVip;
    protected System.Web.UI.WebControls.RadioButton rboCheckZJTJ;
    protected System.Web.UI.HtmlControls.HtmlInputText proZJTJ;
    protected System.Web.UI.WebControls.TextBox proNumLen;
    protected System.Web.UI.WebControls.Button btnGetData;
    protected System.Web.UI.UpdatePanel UpdatePanel3;
    protected System.Web.UI.HtmlControls.HtmlInputText txtDis;
    protected System.Web.UI.WebControls.Button btnDisOK;
    protected System.Web.UI.UpdatePanel UpdatePanel4;
    protected System.Web.UI.HtmlControls.HtmlInputText txtNum;
    protected System.Web.UI.WebControls.Button btnBatchNumOK;


    #region 基础模式

    /// <summary>
    /// Keeps the plan header across postbacks; reads null until Page_Load assigns it, because the
    /// as cast turns a missing entry into null.
    /// </summary>
    public EVMETOR.ISHOP4.MODEL.t_rm_plan_master MasterModel
    {
        get
        {
            return this.ViewState["MasterModel"] as EVMETOR.ISHOP4.MODEL.t_rm_plan_master;
        }
        set
        {
            this.ViewState["MasterModel"] = value;
        }
    }

    /// <summary>
    /// 获取或设置明细数据是否被修改过
    /// </summary>
    public bool IsDetailDataChange
    {
        get
        {
            // Any text other than exactly "1", including an empty box, reads as unchanged.
            if (this.hidDetailDataChange.Text == "1")
                return true;
            else
                return false;
        }
        set
        {
            this.hidDetailDataChange.Text = (value ? "1" : "0");
        }
    }

    /// <summary>
    /// 此用户是否拥有编辑权限（审核通过或停用将被禁止编辑）
    /// </summary>
    public bool IsRightToUpdate
    {
        get
        {

            // Only the text "1" grants editing; Page_Load writes "1" or "0" through the setter.
            if (this.hidRightToUpdate.Text == "1")
                return true;
            else
                return false;
        }
        set
        {
            this.hidRightToUpdate.Text = (value ? "1" : "0");
        }
    }

    /// <summary>
    /// 是否新增单据
    /// </summary>
    public bool IsNew
    {
        get
        {
            // Inverted flag: Page_Load stores "1" only when a plan_no query value was given, so
            // IsNew is false for an opened plan and true otherwise.
            if ("1" == this.ViewState["IsNew"] as string)
                return false;
            else
                return true;
        }
    }
    #endregion 基础模式


    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup runs on the first request only; postbacks rely on ViewState and the hidden
        // fields written here.
        if (!IsPostBack)
        {
            hidUserRole.Value = GVar.IsProjectRole ? "1" : "0";           
            this.txtYearSeaonJalvonor.Text = PubClass.GetSystemValue("bi_year_seaon_jalvonor", "1");

            //如果开启了商场总部模式，那么从中间才开始
            if (PubClass.GetSystemValue("enable_hq_pos", "0") == "1")
            {
                // _BranchDis is set from the headquarters-POS system switch: "Branch" when it is
                // "1", "BranchNoZB" otherwise.
                _BranchDis = "Branch";
            }
            else
            {
                _BranchDis = "BranchNoZB";
            }

            // The branch list is made read-only on the client, so it is changed only by code such
            // as the default fill at the end of this method.
            this.txtBranchList.Attributes.Add("readonly", "readonly");
            this.BindSeasonData();
            string strPlanNo = Request.QueryString["plan_no"];
            string operType = Request.QueryString["operType"];

            string str_Jump = Request.QueryString["jump"];
            // Cleared first so that only a non-empty jump query value turns the flag on.
            ProCode_Prc_PromotionGuide.isJump = false;
            //如果存在，则属于从模板跳转过来
            if (!string.IsNullOrEmpty(str_Jump))
            {
                ProCode_Prc_PromotionGuide.isJump = true;
            }

            if (!string.IsNullOrEmpty(strPlanNo))
            {

                // Marks the page as editing a stored plan whenever plan_no was supplied, before
                // knowing whether the lookup found one.
                this.MasterModel = _masterBll.GetMaster(strPlanNo);
                this.ViewState["IsNew"] = "1";
            }

            // Both a new page and a plan_no that GetMaster cannot find end up here with a default
            // plan: rule DD, range A, not approved, week "1111111", price option 0, VIP type ALL.
            if (null == this.MasterModel)
            {
                this.MasterModel = new t_rm_plan_master();
                this.MasterModel.plan_no = string.Empty;
                this.MasterModel.rule_no = "DD";
                this.MasterModel.range_flag = "A";
                this.MasterModel.approve_flag = "0";
                this.MasterModel.week = "1111111";
                // The default window runs from today at 00:00:00 to the day 30 days later at
                // 23:59:59, built by formatting the date and appending the time.
                this.MasterModel.begin_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                this.MasterModel.end_date = Convert.ToDateTime(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd") + " 23:59:59");
                this.MasterModel.oper_date = DateTime.Now;
                this.MasterModel.oper_man = GVar.OperId;
                this.MasterModel.vip_type = "ALL";
                this.MasterModel.price_option = 0;
                this.MasterModel.oper_branch = GVar.LoginBranchNo;
            }
            else
            {
                // Logins other than branch "0000" may be limited to browsing: in trade type "1"
                // the business layer decides, otherwise the plan must have been entered by the
                // login branch.
                if (!GVar.LoginBranchNo.Equals("0000"))
                {
                    if (GVar.TradeType == "1")
                    {
                        if (!_masterBll.IsOperBranch_jiamengzongbu(MasterModel.plan_no, GVar.LoginBranchNo, false))
                        {
                            // Only the in-memory model is changed; marking it approved sends it
                            // through the approved-plan branch below, and lbInfo tells the user
                            // that only headquarters can edit this multi-branch plan.
                            MasterModel.approve_flag = "1";
                            lbInfo.Text = "本促销涉及多个分店，必须由总部进行编辑，分店只有浏览权限！";
                        }
                    }
                    else
                    {
                        if (MasterModel.oper_branch != GVar.LoginBranchNo)
                        {
                            MasterModel.approve_flag = "1";
                            lbInfo.Text = "本促销涉及多个分店，必须由总部进行编辑，分店只有浏览权限！";
                        }
                    }
                }

            }

            // A plan without a rule or range cannot be shown, so the page stops with an exception
            // instead of binding partial data.
            if (MasterModel.rule_no.Trim() == string.Empty || MasterModel.range_flag.Trim() == string.Empty)
            {
                throw new Exception("方案数据残缺！");
            }

            // Approved ("1") or stopped ("2") plans become read-only only when operType is "3";
            // for any other operType they stay fully editable.
            if (MasterModel.approve_flag == "1" || MasterModel.approve_flag == "2")
            {
                if (operType == "3")
                {
                    // Read-only path: editing is turned off for the item, send, gift certificate
                    // and public class/brand grids and for the header fields, and
                    // window.approveStatus=1 is set on the client.
                    IsRightToUpdate = false;
                    gvList.IsEidt = false;
                    gvSend.IsEidt = false;
                    gvGiftCert.IsEidt = false;
                    // Set to true here, unlike the editable paths, which set it to false.
                    IsDetailDataChange = true;
                    gvPubCLS.IsEidt = false;
                    gvPubBrand.IsEidt = false;
                    txtPlanName.Enabled = false;
                    txtOperDate.Enabled = false;
                    txtEnd.Enabled = false;
                    txtStart.Enabled = false;
                    txtPlanMemo.Enabled = false;
                    txtBeginAndEnd.ctlEnabled = false;
                    txtVipType.ctlEnabled = false;
                    cblWeek.Enabled = false;

                    txtYear.Enabled = false;
                    ddlSeason.Enabled = false;

                    RegisterJs2("approvesttt", "window.approveStatus=1;", this.Page);
                }
                else
                {
                    IsRightToUpdate = true;
                    gvList.IsEidt = true;
                    gvSend.IsEidt = true;
                    gvGiftCert.IsEidt = true;
                    gvBrand.IsEidt = true;
                    // Chained assignment: both gvSetBCls and GR1 receive true.
                    gvSetBCls.IsEidt =
                    GR1.IsEidt = true;
                    IsDetailDataChange = false;
                    gvPubCLS.IsEidt = true;
                    gvPubBrand.IsEidt = true;
                }
            }
            else
            {
                IsRightToUpdate = true;
                gvList.IsEidt = true;
                gvSend.IsEidt = true;
                gvGiftCert.IsEidt = true;
                gvBrand.IsEidt = true;
                gvSetBCls.IsEidt =
                GR1.IsEidt = true;
                IsDetailDataChange = false;
                gvPubCLS.IsEidt = true;
                gvPubBrand.IsEidt = true;
            }
            // Header fields are bound before the detail grids are reset, and both run before copy
            // mode rewrites the model further down.
            ModelToBaseInfo(this.MasterModel);
            ResetPromoteDetail(this.MasterModel.plan_no, this.MasterModel.rule_no, this.MasterModel.range_flag);
            // IndexOf on slash-joined strings is a substring test. Example: rule FS with range W
            // checks chkM through the second group; rule FS with range A matches no group and
            // leaves it unchecked; rule MA checks it for any range.
            if ("MA/MQ/DM/MD".IndexOf(this.MasterModel.rule_no) >= 0 ||
                ((("FS/FR/FI/FG/FT/FH/MS/MP".IndexOf(this.MasterModel.rule_no) >= 0 && "W/O".IndexOf(this.MasterModel.range_flag) >= 0) ||
                ("MP".IndexOf(this.MasterModel.rule_no) >= 0 && "I".IndexOf(this.MasterModel.range_flag) >= 0) || (MasterModel.rule_no == "FV" && MasterModel.range_flag == "I") || ("MT".IndexOf(this.MasterModel.rule_no) >= 0 && (this.MasterModel.range_flag == "B" || this.MasterModel.range_flag == "C" || this.MasterModel.range_flag == "I")))))
            {
                chkM.Checked = true;
            }
            ResetPubCLSBrand(this.MasterModel.plan_no, this.MasterModel.rule_no, this.MasterModel.range_flag);

            // Ranges W and O use the WO checkbox, every other range uses the plain one; both read
            // the same IsDoubleSend result for the plan.
            if ("W/O".IndexOf(this.MasterModel.range_flag) >= 0)
            {
                cbxDoubleWO.Checked = IsDoubleSend(this.MasterModel.plan_no);
            }
            else
            {
                cbxDouble.Checked = IsDoubleSend(this.MasterModel.plan_no);
            }

            // Without edit rights every grid, including gvBrand, gvSetBCls and GR1 that the
            // read-only path above skips, loses editing and sorting.
            if (!IsRightToUpdate)
            {
                gvList.IsEidt = false;
                gvList.AllowSorting = false;
                gvSend.IsEidt = false;
                gvSend.AllowSorting = false;
                gvGiftCert.IsEidt = false;
                gvGiftCert.AllowSorting = false;
                gvBrand.IsEidt = false;
                gvBrand.AllowSorting = false;
                gvSetBCls.IsEidt = false;
                gvSetBCls.AllowSorting = false;
                GR1.IsEidt = false;
                GR1.AllowSorting = false;
                gvPubCLS.IsEidt = false;
                gvPubCLS.AllowSorting = false;
                gvPubBrand.IsEidt = false;
                gvPubBrand.AllowSorting = false;
            }

            //如果有编辑权限，并且是复制操作，修改时间为当前日期
            if (IsRightToUpdate && operType == "2")
            {
                // Copy mode reuses the loaded plan as a new draft and binds the header a second
                // time so the cleared fields show.
                this.MasterModel = CopySetControls(this.MasterModel);
                ModelToBaseInfo(this.MasterModel);
            }

            // The client script receives a radio button client ID and the range flag. Example:
            // rule FS, range O gives "ctl00_MPContent_rdoFSWO" and "O"; rule DD, range A gives
            // "ctl00_MPContent_rdoDD" and "A".
            string _jscomm = "initFileds();ShowModeByRule('{0}','{1}');";
            // Same grouping as the chkM test minus its first group; a match selects the WO radio
            // set, such as rdoFSWO, rdoMTWO or rdoFVWO.
            if ((("FS/FR/FI/FT/FH/FG/MS/MP".IndexOf(this.MasterModel.rule_no) >= 0 && "W/O".IndexOf(this.MasterModel.range_flag) >= 0) ||
                                                        ("MP".IndexOf(this.MasterModel.rule_no) >= 0 && "I".IndexOf(this.MasterModel.range_flag) >= 0) || (MasterModel.rule_no == "FV" && MasterModel.range_flag == "I") || ("MT".IndexOf(this.MasterModel.rule_no) >= 0 && (this.MasterModel.range_flag == "B" || this.MasterModel.range_flag == "C" || this.MasterModel.range_flag == "I"))))
            {
                RegisterJs(string.Format(_jscomm, "ctl00_MPContent_rdo" + this.MasterModel.rule_no.Trim() + "WO", this.MasterModel.range_flag.Trim()), this.Page);
            }
            else
                RegisterJs(string.Format(_jscomm, "ctl00_MPContent_rdo" + this.MasterModel.rule_no.Trim(), this.MasterModel.range_flag.Trim()), this.Page);


            // Both double-send checkboxes follow one system setting, so both labels can take their
            // visibility from cbxDouble.
            cbxDouble.Visible = PubClass.GetSystemValue("ps_all_send_double", "0").Equals("1");
            cbxDoubleWO.Visible = PubClass.GetSystemValue("ps_all_send_double", "0").Equals("1");
            this.lblMms.Visible = cbxDouble.Visible;
            this.lblMmsWO.Visible = cbxDouble.Visible;
            // The rdoPV option and its label show only when the ps_plan_vippv setting is "1".
            rdoPV.Visible = PubClass.GetSystemValue("ps_plan_vippv", "0").Equals("1");
            PVText.Visible = rdoPV.Visible;

            //如果为新增模式则自动为明细框中添加所有的分店信息
            if (this.MasterModel.plan_no.ToString().Trim() == "" && this.txtBranchList.Text.Trim() == "")
            {
                Dictionary<string, string> dicUDG = new Dictionary<string, string>();
                GetDataGrantConditions(ref dicUDG);
                DataTable dtAllBranchNo = _detailBll.GetAllBranchInfo(dicUDG);
                string strAllBranchNo = "";
                foreach (DataRow row in dtAllBranchNo.Rows)
                {
                    // Branch numbers are joined with "|": rows A01 and A02 give "A01|A02".
                    strAllBranchNo += (strAllBranchNo == "" ? "" : "|") + row["branch_no"].ToString().Trim();
                }
                //开启商场总部时需要添加上总部
                if (PubClass.GetSystemValue("enable_hq_pos", "0") == "1")
                {
                    // With headquarters POS on, "0000" is put in front: "0000|A01|A02", or just
                    // "0000" when no branch row is returned.
                    txtBranchList.Text = "0000" + (strAllBranchNo == "" ? "" : "|") + strAllBranchNo;
                }
                else
                {
                    txtBranchList.Text = strAllBranchNo;
                }
            }
        }
    }

    #region 方法
    /// <summary>
    /// 绑定年份
    /// </summary>
    private void BindSeasonData()
    {
        // Fills the season drop-down, using the id column as value and name as display text.
        EVMETOR.ISHOP4.BLL.BDItemClsBll bll = new EVMETOR.ISHOP4.BLL.BDItemClsBll();
        DataTable dt = bll.GetSeasonData(true, "");

        this.ddlSeason.DataValueField = "id";
        this.ddlSeason.DataTextField = "name";
        this.ddlSeason.DataSource = dt;
        this.ddlSeason.DataBind();

    }

    /// <summary>
    /// Cell-edit handler for the item barcode column; it reads and fills the edited row, and on
    /// rejection sets Cancel on the event arguments and usually ends the cell edit.
    /// </summary>
    private void EditItemBarcode(object sender, GridViewCellEventArgs e)
    {
        int spid = -1;
        #region 检查输入的条码是否正确
        string itembarcode = SIString.TryStr(e.CurrentRow["item_barcode"]).Trim();
        // An empty barcode clears the name, item number and both prices (formatted zeros), then
        // ends the edit without canceling.
        if (string.IsNullOrEmpty(itembarcode))
        {
            e.CurrentRow["item_name"] = string.Empty;
            e.CurrentRow["item_no"] = string.Empty;
            e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
            e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
            this.CellEnd();
            return;
        }

        // Rules FR, MS, DQ, DA, FI, FS and FG allow one barcode on several rows, so they skip both
        // duplicate checks.
        if (this.MasterModel.rule_no != "FR" && this.MasterModel.rule_no != "MS" && this.MasterModel.rule_no != "DQ"
            && this.MasterModel.rule_no != "DA" && this.MasterModel.rule_no != "FI" && this.MasterModel.rule_no != "FS" && this.MasterModel.rule_no != "FG") // 指定赠送、满数 不需要遍历gv
        {
            DataTable dt = ((DataTable)this.gvList.DtSource).Copy();

            IEnumerable<DataRow> row = from r in dt.Rows.Cast<DataRow>()
                                       where string.Equals(r["item_barcode"].ToString().Trim(), itembarcode)
                                       select r;
            // The test is count above one rather than zero, so a single matching row, which may be
            // the edited row itself, does not count as a duplicate.
            int count = row.Count();
            if (count > 1)
            {
                Alert("该子码[" + itembarcode + "]已存在，请重新输入！", this.Page);
                this.CellEnd();
                e.Cancel = true;
                return;
            }
        }

        EVMETOR.ISHOP4.BLL.BDItemInfoBll bllItemInfo = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
        EVMETOR.ISHOP4.BLL.BDItemInfoBll bll = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
        // The lookup uses only the first branch of the list; with an empty list Split gives one
        // empty string, which the check further down rejects.
        string branchNo = this.txtBranchList.Text.Split('|')[0];
        DataTable dtItemInfo = bll.GetItemBarcodeForPromote(itembarcode, branchNo);
        if (dtItemInfo == null || dtItemInfo.Rows.Count == 0)
        {
            // The alert is deferred 200 ms through setTimeout, then focusBack(4) runs; the barcode
            // is JavaScript-encoded before it is put into the script.
            RegisterJs2("focubk2", "setTimeout(function(){alert('该子码[" + HttpUtility.JavaScriptStringEncode(itembarcode) + "]不存在！');focusBack(4);},200);", this.Page);
            e.CurrentRow["item_no"] = string.Empty;
            e.CurrentRow["item_name"] = string.Empty;
            e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
            e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
            // For FG and FI rows, a positive row_id links to send data, which is deleted before
            // row_id is reset to 0 so the row no longer points at it.
            if (this.MasterModel.rule_no == "FG" | this.MasterModel.rule_no == "FI")
            {
                spid = SIString.TryInt(e.CurrentRow["row_id"]);
                if (spid > 0)
                {
                    DelDetailSendData(spid);
                }
                e.CurrentRow["row_id"] = 0;
            }

            this.SetColNumber(e.CurrentRow);
            this.CellEnd();
            return;
        }
        else
        {
            string url = "../../CommonPage/ItemSelect.aspx?mutilFlag=0";
            // Several matches for one barcode open the item selection dialog aimed at the edited
            // cell's text box, and the method returns without filling the row or canceling.
            if (dtItemInfo != null && dtItemInfo.Rows.Count > 1)
            {
                TextBox tbox = ((GridViewEx)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Controls[0] as TextBox;
                RegisterJs2("OpenPreQty", "setTimeout(function(){PopWindow('" + url + "&item_no='+ escape('" + HttpUtility.JavaScriptStringEncode(itembarcode.Trim()) + "')+'&freQty=1','dialogHeight=450px;dialogWidth=774px; center=yes; scroll=no; resizable=no; status=no','" + tbox.ClientID + "')},0);", this.Page);
                return;
            }
            else
            {
                if (this.MasterModel.rule_no != "FR" && this.MasterModel.rule_no != "MS" && this.MasterModel.rule_no != "DQ"
                    && this.MasterModel.rule_no != "DA" && this.MasterModel.rule_no != "FI" && this.MasterModel.rule_no != "FS" && this.MasterModel.rule_no != "FG")
                {
                    // Single match: any row already carrying this barcode and a non-empty
                    // item_name rejects the entry; quotes are doubled so the barcode cannot break
                    // the Select filter.
                    DataRow[] drowitembarcode = ((DataTable)gvList.DtSource).Select(" item_barcode = '" + itembarcode.Trim().Replace("'", "''") + "' and item_name <>'' ");
                    if (drowitembarcode.Length >= 1)
                    {
                        Alert("页面已经存在[" + itembarcode.Trim() + "]商品，请重新输入！", this.Page);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }
        #endregion 检查输入的条码是否正确

        #region 查询子码是否可以通过
        // Reached only after the lookup; a blank first branch means no promotion branch has been
        // chosen yet.
        if (string.IsNullOrEmpty(branchNo))
        {
            Alert("请先在促销基本信息中选择好促销分店！", this.Page);
            this.CellEnd();
            e.Cancel = true;
            return;
        }
        // Later checks use the item number from the lookup, not the typed barcode.
        string itemNo = dtItemInfo.Rows[0]["item_no"].ToString().Trim();

        // Data-grant check for the item's class and brand in this branch under the "PS" code; the
        // alert text comes from _SMBll.AlterMessage.
        if (!_SMBll.GetItemDataGrantBranch(itemNo, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, "PS"))
        {
            Alert(_SMBll.AlterMessage, this.Page);
            this.CellEnd();
            e.Cancel = true;
            return;
        }

        // A true result rejects the item, with an alert saying it is retired or stopped from sale
        // in that branch.
        if (bllItemInfo.GetItemStatusByBranch(itemNo, branchNo))
        {
            Alert("该商品已淘汰或停售！", this.Page);
            this.CellEnd();
            e.Cancel = true;
            return;
        }

        if (!bllItemInfo.Exists(itemNo))
        {
            Alert("该商品不存在！", this.Page);
            this.CellEnd();
            e.Cancel = true;
            return;
        }
        //控制赠送商品是否是称重商品
        string promotion_itemselect = PubClass.GetSystemValue("promotion_itemselect").Trim();
        // Rules PQ and DQ reject weighed items, but only when the promotion_itemselect setting is
        // "1"; the weighing flag is looked up by barcode.
        if (this.MasterModel.rule_no == "PQ" || this.MasterModel.rule_no == "DQ")
        {

            if (promotion_itemselect == "1" && bllItemInfo.getMeasureFlag(itembarcode) == "1")
            {
                Alert("该商品为称重商品！", this.Page);
                this.CellEnd();
                e.Cancel = true;
                return;
            }
        }
        #endregion 查询子码是否可以通过

        //开始赋值区域

        DataRow row1 = dtItemInfo.Rows[0];
        // The row is filled from the first lookup row: item number upper-cased, prices formatted
        // with GVar.PriceFormat, and in_price taken from the price column.
        if (row1 != null)
        {
            e.CurrentRow["item_no"] = itemNo.ToUpper().Trim();
            e.CurrentRow["item_name"] = row1["item_name"];
            e.CurrentRow["item_subno"] = row1["item_subno"];
            e.CurrentRow["color_name"] = row1["color_name"];
            e.CurrentRow["size_name"] = row1["size_name"];
            e.CurrentRow["sale_price"] = Convert.ToDecimal(row1["sale_price"]).ToString(GVar.PriceFormat);
            e.CurrentRow["in_price"] = Convert.ToDecimal(row1["price"]).ToString(GVar.PriceFormat);
        }
        this.SetColNumber(e.CurrentRow);
    }

    /// <summary>
    /// 如果有编辑权限，并且是复制操作，修改时间为当前日期
    /// </summary>
    /// <param name="MasterModel"></param>
    /// <returns></returns>
    private t_rm_plan_master CopySetControls(t_rm_plan_master MasterModel)
    {
        // Alters and returns the same object it was given, which Page_Load holds in ViewState, so
        // the loaded plan itself becomes the unsaved copy.
        MasterModel.plan_no = string.Empty;
        // The copy gets no plan number and is not approved, so it is later handled as a new plan.
        MasterModel.approve_flag = "0";
        string ptime = " 00:00:00";
        string pstime = " 23:59:59";
        if (null != MasterModel)
        {
            // A non-default time of day is kept: a begin time of 08:30:00 gives today at 08:30:00,
            // while midnight keeps the " 00:00:00" default.
            if (MasterModel.begin_date.ToString("HH:mm:ss") != "00:00:00")
            {
                ptime = " " + MasterModel.begin_date.ToString("HH:mm:ss");
            }
            if (MasterModel.end_date.ToString("HH:mm:ss") != "23:59:59")
            {
                pstime = " " + MasterModel.end_date.ToString("HH:mm:ss");
            }
        }
        // Only the dates move: begin becomes today and end becomes 30 days from today, each with
        // the time chosen above.
        MasterModel.begin_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + ptime);
        MasterModel.end_date = Convert.ToDateTime(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd") + pstime);
        MasterModel.oper_date = DateTime.Now;
        MasterModel.oper_man = GVar.OperId;
        MasterModel.oper_branch = GVar.LoginBranchNo;
        // Confirm and stop details are cleared, and the current operator and login branch are
        // recorded, so the copy carries no approval history.
        MasterModel.confirm_man = "";
        MasterModel.confirm_date = null;
        MasterModel.stop_man = "";
        MasterModel.stop_date = null;
        return MasterModel;
    }
    #endregion
}
