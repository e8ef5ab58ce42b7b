/*
 * Drives an ASP.NET Web Forms page for editing a VIP marketing plan. InitPlan loads a stored plan,
 * a copy of one, or defaults into the form, and the checkbox and dropdown handlers keep the filter
 * inputs enabled, cleared and defaulted together. btnSave_Click rebuilds the plan through
 * GetSheetEntity and GetConditions, then inserts or updates it. The plan model persists between
 * postbacks in ViewState and is mirrored into Session for the gift certificate step. Filter values
 * are saved as flat JSON in find_cond and read back by GetFindCondToControls, so the key names in
 * both methods must match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using EVMETOR.ISHOP4.MODEL.Vip;
using EVMETOR.ISHOP4.BLL.Vip;
using EVMETOR.ESHOP5.Domain.Vip.Implement;
using EVMETOR.ESHOP5.Domain.Vip.Implement.VipMkPlan.Plan5;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using EVMETOR.ESHOP5.PublicComponent;

public partial class ProCode_Vip_VipMarkPlanInfo : BasePage
{
    /// <summary>
    /// Quoted, comma-joined list of imported card ids for the current request; GetConditions
    /// rebuilds it from ViewState["importCardId"] because page fields start empty on every
    /// postback.
    /// </summary>
    string importCardId = "";
    /// <summary>
    /// True once a spreadsheet import has run and no new member query has replaced it; kept in
    /// ViewState["isImport"] and copied back here by GetConditions before it decides how to fill
    /// the cardID condition.
    /// </summary>
    private bool isImport;
    /// <summary>
    /// Business object behind every plan read and write on this page: loading, inserting and
    /// updating masters, member and gift-goods queries, baby section lookups and group lists.
    /// </summary>
    RmVipMkPlanBll _planMasterBll = new RmVipMkPlanBll();
    RMGiftCertificateBll _certificateBll = new RMGiftCertificateBll();
    /// <summary>
    /// Plan being edited, kept in ViewState so it survives postbacks. InitPlan sets it on first
    /// load, GetSheetEntity clones it when saving an existing plan, and InitGiftCheck writes
    /// send_type into it.
    /// </summary>
    public EVMETOR.ISHOP4.MODEL.Vip.t_vip_mk_plan_master MasterModel
    {
        get
        {
            return (t_vip_mk_plan_master)ViewState["MasterModel"];
        }
        set
        {
            ViewState["MasterModel"] = value;
        }
    }

    /// <summary>
    /// Returns the system setting that Page_Load caches in ViewState on first load, or "0" when
    /// nothing was cached; GetConditions and gvVipInfo_Bind pass it on as vipManageByArea.
    /// </summary>
    public String VipManageByArea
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
    /// A stored "1" makes this false; a stored "0", or no value, makes it true. InitPlan stores "1"
    /// only when an existing plan is opened for editing, so a copy or a blank plan is saved with
    /// Insert and an opened plan with Update.
    /// </summary>
    public bool IsNew
    {
        get
        {
            if (SIString.TryStr(ViewState["IsNew"], "0") == "1")
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Exposed to client script through AjaxPro and also called on first load to fill
    /// pageTradeVersion; returns the trimmed "TradeVersions" system value.
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string GetTradeVersion()
    {
        var vTradeVersions = PubClass.GetSystemValue("TradeVersions").Trim();
        return vTradeVersions;
    }

    /// <summary>
    /// On the first request only, this registers the AjaxPro proxy, caches settings, loads the plan
    /// from the query string and locks the form when needed. Later postbacks rely on ViewState and
    /// Session to carry the same state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Vip_VipMarkPlanInfo), this.Page);

            // Cached once here so later postbacks read the setting from ViewState through
            // VipManageByArea instead of reading it again.
            ViewState["vip_manage_by_area"] =PubClass.GetSystemValue("vip_manage_by_area", "0");

            // Both grids are reset to their empty state before InitPlan may rebind them with a
            // saved plan's members or items.
            this.gvVipInfo.ResetEmptyData();
            this.gvItemCls.ResetEmptyData();

            this.pageTradeVersion.Value = GetTradeVersion();

            // Runs the client functions after the partial page update so the navigation bar and
            // member-check state match the freshly loaded plan.
            ScriptManager.RegisterStartupScript(up_nav, up_nav.GetType(), "func_NavigationStatus", "func_CheckedByVip();func_NavigationStatus(-1);", true);

            // plan_no chooses which plan to load. operType "2" asks for a copy of that plan. Any
            // other value, including the "3" that GetUrl produces after saving, opens the plan for
            // editing.
            string planNo = Request.QueryString["plan_no"];
            string operType = Request.QueryString["operType"];
            InitPlan(planNo, operType);

            // Seeds the Session copy of the plan and clears the certificate flag. GetSheetEntity
            // reads the Session model's certificates only when this flag later holds true.
            Session["MasterModel_VipMarkPlanCertInfo"] = this.MasterModel;
            Session["MasterModel_Cert_Flag"] = false;

            //如果审核通过那么所有输入框变灰
            bool isAccessible = false;
            // The check reads as approve_flag "1" or "2", or (no access and not demo mode). So an
            // approved or stopped plan is locked even in demo mode, and a user without access is
            // locked only outside demo mode.
            AccessAuthorization authorization = new AccessAuthorization();
            isAccessible = authorization.IsAccessible();
            if (MasterModel.approve_flag == "1" || MasterModel.approve_flag == "2" || !isAccessible&&!GVar.IsDemo)
            {

                // The reflection walk disables everything, so the navigation buttons and the gift
                // certificate button are switched back on afterwards, leaving the form readable
                // and the tabs usable.
                DisableControls(this.Page);

                btnClose.Enabled = true;
                btnBack.Enabled = true;
                btnForward.Enabled = true;
                this.btnGiftCert.Enabled = true;
                // The upload input is an HTML control that exposes Disabled rather than Enabled,
                // so DisableControls does not reach it and it is turned off here.
                this.fileUploadItemNo.Disabled = true;
            }
        }
    }

    /// <summary>
    /// Recursively sets Enabled to false on every descendant whose type has a public Enabled
    /// property, found through reflection. Types without one are skipped but their children are
    /// still visited, so a plain container's inner TextBox is disabled too.
    /// </summary>
    private void DisableControls(Control control)
    {
        foreach (Control childControl in control.Controls)
        {
            // 获取控件的类型
            Type controlType = childControl.GetType();

            // 获取控件的 Enabled 属性
            PropertyInfo enabledProperty = controlType.GetProperty("Enabled");

            // 检查控件是否有 Enabled 属性
            if (enabledProperty != null)
            {
                // 将 Enabled 属性设置为 false
                enabledProperty.SetValue(childControl, false, null);
            }

            // 遍历子控件
            if (childControl.Controls.Count > 0)
            {
                DisableControls(childControl);
            }
        }
    }
    /// <summary>
    /// Fills the whole form from one plan. It decides new, copy or edit; creates defaults when
    /// nothing was loaded; copies fields into the controls; replays the plan-type handler; restores
    /// filters from find_cond; then rebinds grids and serialises the model into hidden fields for
    /// client script.
    /// </summary>
    private void InitPlan(string planNo, string operType)
    {
        // An empty planNo means a blank plan, and the IsNew marker "0" makes IsNew true.
        if (!string.IsNullOrEmpty(planNo))
        {
            MasterModel = this._planMasterBll.GetMaster(planNo);
            // Copy mode: the loaded plan is reset to an unapproved draft owned by the current
            // operator with no number, so GetSheetEntity and btnSave_Click treat it as new and
            // assign a fresh number.
            if (MasterModel != null && operType == "2")
            {
                MasterModel.plan_no = string.Empty;
                MasterModel.approve_flag = "0";
                MasterModel.oper_date = DateTime.Now;
                MasterModel.oper_man = GVar.OperId;
                MasterModel.oper_name = GVar.OperName;
                MasterModel.branch_flag = GVar.LoginBranchNo;
                MasterModel.confirm_man = "";
                MasterModel.confirm_date = null;
                MasterModel.confirm_name = "";
                // Prefixes the memo with the source number; for example, plan "MK01" with memo
                // "abc" becomes "复制(MK01)|abc".
                MasterModel.plan_memo = string.Format("复制({0})|{1}", planNo, MasterModel.plan_memo);
                // pagePlanNo keeps the source plan number, so the grids, with pagePlanFlag "1",
                // list the source plan's saved members and items for the copy.
                this.pagePlanNo.Value = planNo;
                this.ViewState["IsNew"] = "0";
                this.pageSaveFlag.Value = "True";
            }
            else
            {
                // Editing an existing plan: the marker "1" makes IsNew false, so saving goes to
                // Update.
                this.pagePlanNo.Value = planNo;
                this.ViewState["IsNew"] = "1";
            }
        }
        else
        {
            this.ViewState["IsNew"] = "0";
        }

        // Reached for a blank plan and also when planNo was given but GetMaster returned nothing;
        // in the second case the IsNew marker set above stays in force.
        if (MasterModel == null)
        {
            MasterModel = new EVMETOR.ISHOP4.MODEL.Vip.t_vip_mk_plan_master();
            MasterModel.plan_no = string.Empty;
            MasterModel.approve_flag = "0";
            MasterModel.oper_date = DateTime.Now;
            MasterModel.oper_man = GVar.OperId;
            MasterModel.oper_name = GVar.OperName;
            MasterModel.branch_flag = GVar.LoginBranchNo;
            MasterModel.Plan_type = "1";
            MasterModel.send_type = "1000";
            // Formatting and parsing again drops the time of day, so the default gift window runs
            // from midnight today to midnight 30 days later.
            MasterModel.Send_begin_date = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
            MasterModel.Send_end_date = DateTime.Parse(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd"));
            MasterModel.Cert_code = "";
            MasterModel.send_num = 0;
            MasterModel.send_amt = 0;
            MasterModel.find_cond = "";
        }
        else if (MasterModel.approve_flag == "1")
        {
            // Approved plans flag the client page through pageApproveFlag.
            this.pageApproveFlag.Value = "1";
        }

        // Plan fields are copied into the text controls; dates are shown as yyyy-MM-dd, and a
        // missing confirm or stop date shows as empty.
        this.plan_no.Text = SIFunctions.FormatSheetNo(MasterModel.plan_no);
        this.plan_name.Text = MasterModel.plan_name;
        this.plan_memo.Text = MasterModel.plan_memo;
        this.oper_name.Text = MasterModel.oper_name;
        this.approve_oper.Text = MasterModel.confirm_name;
        this.oper_date.Text = (MasterModel.oper_date ?? DateTime.Now).ToString("yyyy-MM-dd");
        this.approve_date.Text = MasterModel.confirm_date == null ? "" : MasterModel.confirm_date.Value.ToString("yyyy-MM-dd");
        this.stop_man.Text = MasterModel.stop_manname;
        this.stop_date.Text = MasterModel.stop_date == null ? "" : MasterModel.stop_date.Value.ToString("yyyy-MM-dd");

        // Checks the matching plan-type radio and runs its handler directly. The handler resets
        // every filter control and switches on the conditions for that type, so the saved filter
        // values restored later in GetFindCondToControls land on controls that are already
        // enabled. Unknown types fall back to "1".
        switch (MasterModel.Plan_type)
        {
            case "2":
                this.market_life.Checked = true;
                this.market_life_ServerChange(market_life, null);
                break;
            case "3":
                this.market_birthday.Checked = true;
                this.market_birthday_ServerChange(market_birthday, null);
                break;
            case "4":
                this.market_dormant.Checked = true;
                this.market_dormant_ServerChange(market_dormant, null);
                break;
            case "5":
                this.market_group.Checked = true;
                this.market_group_ServerChange(market_group, null);
                break;
            case "9":
                this.market_custom.Checked = true;
                this.market_custom_ServerChange(market_custom, null);
                break;
            case "1":
            default:
                this.market_new.Checked = true;
                this.market_new_ServerChange(market_new, null);
                break;
        }

        // send_type is read as four flag characters in the order goods, certificate, amount and
        // text; "1010", for example, checks goods and amount. A string shorter than four
        // characters would make Substring throw here.
        if (MasterModel.send_type.Substring(0, 1) == "1")
        {
            this.rdo_gift_item.Checked = true;
            txtNumGiftValidDay.Text = (MasterModel.send_num ?? 0).ToString();
        }
        if (MasterModel.send_type.Substring(1, 1) == "1")
        {
            this.rdo_gift_cert.Checked = true;
        }
        if (MasterModel.send_type.Substring(2, 1) == "1")
        {
            this.rdo_gift_amt.Checked = true;
            this.txtGiftAmt.Text = (MasterModel.send_amt ?? 0).ToString();
        }
        if (MasterModel.send_type.Substring(3, 1) == "1")
        {
            this.rdo_gift_content.Checked = true;
        }
        // Re-enables the inputs that belong to the checked gift kinds and writes the recomputed
        // send_type back into MasterModel.
        this.InitGiftCheck();

        if (this.rdo_gift_cert.Checked)
        {
            var certsModels = new List<t_vip_mk_plan_cert>();

            string _jsonMasterModelCert = string.Empty;

            _jsonMasterModelCert = JsonConvert.SerializeObject(MasterModel);

            this.hidMkPlanInfo.Value = _jsonMasterModelCert;
        }

        // Refreshes the Session copy after the model has been normalised above.
        Session["MasterModel_VipMarkPlanCertInfo"] = this.MasterModel;

        // A missing send date shows as 1900-01-01, the same value GetSheetEntity uses when a date
        // fails to parse.
        this.txtGiftValidDayBegin.Text = (MasterModel.Send_begin_date ?? DateTime.Parse("1900-01-01")).ToString("yyyy-MM-dd");
        this.txtGiftValidDayEnd.Text = (MasterModel.Send_end_date ?? DateTime.Parse("1900-01-01")).ToString("yyyy-MM-dd");

        //加载宝宝生日
        DataTable dtSection = this._planMasterBll.GetBabySectionList();

        // The baby section list is bound before filters are restored; the first section is
        // selected and its handler fills the section fields, and GetFindCondToControls may then
        // override them.
        dropSectionBe.DataSource = dtSection.DefaultView;
        dropSectionBe.DataTextField = "section_name";
        dropSectionBe.DataValueField = "section_id";
        dropSectionBe.DataBind();
        dropSectionBe.SelectedIndex = 0;
        dropSectionBe_SelectedIndexChanged(dropSectionBe, null);

        // Group plans (type "5") keep a comma list in find_cond, which is handed to client script
        // through hidMkGroups; the other types keep a JSON object of filter values.
        string find_cond = MasterModel.find_cond;

        if("5".Equals(MasterModel.Plan_type)){
            hidMkGroups.Value = find_cond;
        }else{
            this.GetFindCondToControls(find_cond);
        }

        // With saved members, their card ids go to pageSelectVip and pagePlanFlag "1" makes
        // gvVipInfo_Bind load the saved list by plan number instead of running the filters.
        if (MasterModel.vips != null && MasterModel.vips.Count > 0)
        {
            string vipids = string.Empty;
            vipids = string.Join(",", MasterModel.vips.Select(row => row.card_id).ToArray());
            this.pageSelectVip.Value = vipids;
            pagePlanFlag.Value = "1";
            this.gvVipInfo.DataTableBing();
        }

        // Saved gift items are handled the same way for gvItemCls: their item numbers go to
        // pageSelectItem and the grid binds from the plan number.
        if (MasterModel.items != null && MasterModel.items.Count > 0)
        {
            string itemnos = string.Empty;
            itemnos = string.Join(",", MasterModel.items.Select(row => row.item_no).ToArray());
            this.pageSelectItem.Value = itemnos;
            pagePlanFlag.Value = "1";
            this.gvItemCls.DataTableBing();
        }

        string jsonMasterModel = string.Empty;

        // The full model, then its certificate list, are serialised into hidden fields for the
        // client-side gift certificate editor; hidMkPlanInfo is overwritten here with the current
        // model.
        jsonMasterModel = JsonConvert.SerializeObject(MasterModel);

        this.hidMkPlanInfo.Value = jsonMasterModel;

        var certs = MasterModel.certs;
        jsonMasterModel = JsonConvert.SerializeObject(certs);
        this.hidGiftCertList.Value = jsonMasterModel;

        txtSendContent.Text = MasterModel.send_content;

        // Each UpdatePanel is refreshed so a partial postback returns the newly filled controls.
        this.upBaseInfo.Update();
        this.upMarkType.Update();
        this.upSearch.Update();
        this.upVipInfo.Update();
        this.upQuery.Update();
        this.upGift.Update();
        this.up_nav.Update();
    }

    /// <summary>
    /// Reverse of GetConditions: parses find_cond JSON into a name-to-string map and puts each
    /// saved value back into its control, using "" or a stated default when a key is absent. Any
    /// exception stops restoring at that point and is shown through Alert, leaving later controls
    /// at their earlier values.
    /// </summary>
    private void GetFindCondToControls(string sFind)
    {
        try
        {
            // Null or empty find_cond leaves the controls exactly as the plan-type handler set
            // them.
            if (sFind == null || sFind == string.Empty)
            {
                return;
            }

            JObject jsonObj = new JObject();
            jsonObj = JObject.Parse(sFind);

            // Dictionary.Add would throw on a repeated key, but JSON property names within one
            // JObject are distinct.
            Dictionary<string, string> conditions = new Dictionary<string, string>();

            if (jsonObj != null && jsonObj.Count > 0)
            {
                foreach (JProperty jp in jsonObj.Properties())
                {
                    conditions.Add(jp.Name, SIString.TryStr(jp.Value));
                }
            }

            string sCardType = (conditions.ContainsKey("cardType")) ? conditions["cardType"] : "";
            this.txtCardType.objNo.Text = sCardType;
            // Names are looked up from the code so the picker shows both the number and its
            // description.
            this.txtCardType.objName.Text=  PubClass.GetBaseName(sCardType,BaseType.会员类型);

            string sCardId = (conditions.ContainsKey("cardID")) ? conditions["cardID"] : "";
            this.txtCardId.objNo.Text = sCardId;
            this.txtCardId.objName.Text = PubClass.GetBaseName(sCardId, BaseType.卡主姓名);

            string scard_status = (conditions.ContainsKey("card_status")) ? conditions["card_status"] : "";
            this.txtCardStatus.SelectedValue = scard_status;

            string scard_tag = (conditions.ContainsKey("card_tag")) ? conditions["card_tag"] : "";
            this.txtCardTag.objNo.Text = scard_tag;

            string sbranch_no = (conditions.ContainsKey("branch_no")) ? conditions["branch_no"] : "";
            this.txtBranchNo.objNo.Text= sbranch_no;
            this.txtBranchNo.objName.Text = PubClass.GetBaseName(sbranch_no, BaseType.商场);

            string ssale_man = (conditions.ContainsKey("sale_man")) ? conditions["sale_man"] : "";
            this.txtSaleMan.objNo.Text = ssale_man;
            this.txtSaleMan.objName.Text = PubClass.GetBaseName(ssale_man, BaseType.柜组);
            
            string svip_tel = (conditions.ContainsKey("vip_tel")) ? conditions["vip_tel"] : "";
            this.txtVipTel.Text = svip_tel;

            string ckSaleDay = (conditions.ContainsKey("ckSaleDay")) ? conditions["ckSaleDay"] : "";
            // Checkbox states were saved as "1" or "0"; anything other than "1" unchecks. The
            // dependent handlers are not called here, so enabled states stay as the plan-type
            // handler left them.
            this.ckSaleDay.Checked = (ckSaleDay == "1") ? true : false;

            string dropSaleDayType = (conditions.ContainsKey("dropSaleDayType")) ? conditions["dropSaleDayType"] : "";
            this.dropSaleDayType.SelectedValue = dropSaleDayType;

            string txtNumSaleDay = (conditions.ContainsKey("txtNumSaleDay")) ? conditions["txtNumSaleDay"] : "";
            this.txtNumSaleDay.Text = txtNumSaleDay;

            string txtBeginAndEnd = (conditions.ContainsKey("txtBeginAndEnd")) ? conditions["txtBeginAndEnd"] : "";
            // Date ranges were saved as "begin|end". Split on an empty or pipe-less value yields
            // one element, so index 1 throws and restoring stops there.
            this.txtBeginAndEnd.Text = txtBeginAndEnd.Split('|')[0];
            this.txtBeginAndEnd.Text2 = txtBeginAndEnd.Split('|')[1];

            string txtNumSaleCnt = (conditions.ContainsKey("txtNumSaleCnt")) ? conditions["txtNumSaleCnt"] : "";
            this.txtNumSaleCnt.Text = txtNumSaleCnt;

            string ckSaleAmtLessOrEqualTo = (conditions.ContainsKey("ckSaleAmtLessOrEqualTo")) ? conditions["ckSaleAmtLessOrEqualTo"] : "";
            this.ckSaleAmtLessOrEqualTo.Checked = (ckSaleAmtLessOrEqualTo == "1") ? true : false;

            string txtSaleAmtLess = (conditions.ContainsKey("txtSaleAmtLess")) ? conditions["txtSaleAmtLess"] : "";
            this.txtSaleAmtLess.Text = txtSaleAmtLess;

            string ckSaleAmtGreatOrEqualTo = (conditions.ContainsKey("ckSaleAmtGreatOrEqualTo")) ? conditions["ckSaleAmtGreatOrEqualTo"] : "";
            this.ckSaleAmtGreatOrEqualTo.Checked = (ckSaleAmtGreatOrEqualTo == "1") ? true : false;

            string txtSaleAmtGreat = (conditions.ContainsKey("txtSaleAmtGreat")) ? conditions["txtSaleAmtGreat"] : "";
            this.txtSaleAmtGreat.Text = txtSaleAmtGreat;

            string ckSaleItem = (conditions.ContainsKey("ckSaleItem")) ? conditions["ckSaleItem"] : "";
            this.ckSaleItem.Checked = (ckSaleItem == "1") ? true : false;

            string dropItemClass = (conditions.ContainsKey("dropItemClass")) ? conditions["dropItemClass"] : "";
            this.dropItemClass.SelectedValue = dropItemClass;

            string ucItemInfo = (conditions.ContainsKey("ucItemInfo")) ? conditions["ucItemInfo"] : "";
            // The saved item code goes into the picker that matches the saved class; an unknown or
            // empty class falls back to the goods picker.
            switch (dropItemClass)
            {
                case "商品":
                default:
                    this.ucItemInfo.objNo.Text = ucItemInfo;
                    this.ucItemInfo.objName.Text = PubClass.GetBaseName(ucItemInfo, BaseType.商品编码);
                    break;
                case "品牌":
                    this.ucBrand.objNo.Text = ucItemInfo;
                    this.ucBrand.objName.Text = PubClass.GetBaseName(ucItemInfo, BaseType.品牌);
                    break;
                case "类别":
                    this.ucItemCls.objNo.Text = ucItemInfo;
                    this.ucItemCls.objName.Text = PubClass.GetBaseName(ucItemInfo, BaseType.商品类别);
                    break;
            }

            string dropNotOrSaleItem = (conditions.ContainsKey("dropNotOrSaleItem")) ? conditions["dropNotOrSaleItem"] : "";
            this.dropNotOrSaleItem.SelectedValue = dropNotOrSaleItem;

            string dropItemClass_a = (conditions.ContainsKey("dropItemClass_a")) ? conditions["dropItemClass_a"] : "";
            this.dropItemClass_a.Text = dropItemClass_a;

            string ucItemInfo_a = (conditions.ContainsKey("ucItemInfo_a")) ? conditions["ucItemInfo_a"] : "";
            switch (dropItemClass_a)
            {
                case "商品":
                default:
                    this.ucItemInfo_a.objNo.Text = ucItemInfo_a;
                    this.ucItemInfo_a.objName.Text = PubClass.GetBaseName(ucItemInfo_a,BaseType.商品编码);
                    break;
                case "品牌":
                    this.ucBrand_a.objNo.Text = ucItemInfo_a;
                    this.ucBrand_a.objName.Text = PubClass.GetBaseName(ucItemInfo_a, BaseType.品牌);
                    break;
                case "类别":
                    this.ucItemCls_a.objNo.Text = ucItemInfo_a;
                    this.ucItemCls_a.objName.Text = PubClass.GetBaseName(ucItemInfo_a, BaseType.商品类别);
                    break;
            }

            string ckNotSaleDay = (conditions.ContainsKey("ckNotSaleDay")) ? conditions["ckNotSaleDay"] : "";
            this.ckNotSaleDay.Checked = (ckNotSaleDay == "1") ? true : false;

            string dropNotSaleDayType = (conditions.ContainsKey("dropNotSaleDayType")) ? conditions["dropNotSaleDayType"] : "";
            this.dropNotSaleDayType.SelectedValue = dropNotSaleDayType;

            string txtNumNotSaleDay = (conditions.ContainsKey("txtNumNotSaleDay")) ? conditions["txtNumNotSaleDay"] : "";
            this.txtNumNotSaleDay.Text = txtNumNotSaleDay;
            
            string ucBeginAndEnd_NotSaleDay = (conditions.ContainsKey("ucBeginAndEnd_NotSaleDay")) ? conditions["ucBeginAndEnd_NotSaleDay"] : "";
            this.ucBeginAndEnd_NotSaleDay.Text = ucBeginAndEnd_NotSaleDay.Split('|')[0];
            this.ucBeginAndEnd_NotSaleDay.Text2 = ucBeginAndEnd_NotSaleDay.Split('|')[1];

            string ckFirstSaleDay = (conditions.ContainsKey("ckFirstSaleDay")) ? conditions["ckFirstSaleDay"] : "";
            this.ckFirstSaleDay.Checked = (ckFirstSaleDay == "1") ? true : false;

            string dropFirstSaleDayType = (conditions.ContainsKey("dropFirstSaleDayType")) ? conditions["dropFirstSaleDayType"] : "";
            this.dropFirstSaleDayType.SelectedValue = dropFirstSaleDayType;

            string txtNumFirstSaleDay = (conditions.ContainsKey("txtNumFirstSaleDay")) ? conditions["txtNumFirstSaleDay"] : "";
            this.txtNumFirstSaleDay.Text = txtNumFirstSaleDay;

            string ucBeginAndEnd_FirstSaleDay = (conditions.ContainsKey("ucBeginAndEnd_FirstSaleDay")) ? conditions["ucBeginAndEnd_FirstSaleDay"] : "";
            this.ucBeginAndEnd_FirstSaleDay.Text = ucBeginAndEnd_FirstSaleDay.Split('|')[0];
            this.ucBeginAndEnd_FirstSaleDay.Text2 = ucBeginAndEnd_FirstSaleDay.Split('|')[1];

            string ucbranchNo_FirstSaleDay = (conditions.ContainsKey("ucbranchNo_FirstSaleDay")) ? conditions["ucbranchNo_FirstSaleDay"] : "";
            this.ucbranchNo_FirstSaleDay.objNo.Text = ucbranchNo_FirstSaleDay;
            this.ucbranchNo_FirstSaleDay.objName.Text = PubClass.GetBaseName(ucbranchNo_FirstSaleDay, BaseType.商场);

            string ckLastSaleDay = (conditions.ContainsKey("ckLastSaleDay")) ? conditions["ckLastSaleDay"] : "";
            this.ckLastSaleDay.Checked = (ckLastSaleDay == "1") ? true : false;

            string dropLastSaleDayType = (conditions.ContainsKey("dropLastSaleDayType")) ? conditions["dropLastSaleDayType"] : "";
            this.dropLastSaleDayType.SelectedValue = dropLastSaleDayType;

            string txtNumLastSaleDay = (conditions.ContainsKey("txtNumLastSaleDay")) ? conditions["txtNumLastSaleDay"] : "";
            this.txtNumLastSaleDay.Text = txtNumLastSaleDay;

            string ucBeginAndEnd_LastSaleDay = (conditions.ContainsKey("ucBeginAndEnd_LastSaleDay")) ? conditions["ucBeginAndEnd_LastSaleDay"] : "";
            this.ucBeginAndEnd_LastSaleDay.Text = ucBeginAndEnd_LastSaleDay.Split('|')[0];
            this.ucBeginAndEnd_LastSaleDay.Text2 = ucBeginAndEnd_LastSaleDay.Split('|')[1];

            string ucbranchNo_LastSaleDay = (conditions.ContainsKey("ucbranchNo_LastSaleDay")) ? conditions["ucbranchNo_LastSaleDay"] : "";
            this.ucbranchNo_LastSaleDay.objNo.Text = ucbranchNo_LastSaleDay;
            this.ucbranchNo_LastSaleDay.objName.Text = PubClass.GetBaseName(ucbranchNo_LastSaleDay, BaseType.商场);


            string ckRegisterDay = (conditions.ContainsKey("ckRegisterDay")) ? conditions["ckRegisterDay"] : "";
            this.ckRegisterDay.Checked = (ckRegisterDay == "1") ? true : false;

            string dropRegisterDayType = (conditions.ContainsKey("dropRegisterDayType")) ? conditions["dropRegisterDayType"] : "";
            this.dropRegisterDayType.SelectedValue = dropRegisterDayType;

            string txtNumRegisterDay = (conditions.ContainsKey("txtNumRegisterDay")) ? conditions["txtNumRegisterDay"] : "";
            this.txtNumRegisterDay.Text = txtNumRegisterDay;

            string ucBeginAndEnd_RegisterDay = (conditions.ContainsKey("ucBeginAndEnd_RegisterDay")) ? conditions["ucBeginAndEnd_RegisterDay"] : "";
            this.ucBeginAndEnd_RegisterDay.Text = ucBeginAndEnd_RegisterDay.Split('|')[0];
            this.ucBeginAndEnd_RegisterDay.Text2 = ucBeginAndEnd_RegisterDay.Split('|')[1];

            string ckBirthDay = (conditions.ContainsKey("ckBirthDay")) ? conditions["ckBirthDay"] : "";
            this.ckBirthDay.Checked = (ckBirthDay == "1") ? true : false;

            string dropBirthDayType = (conditions.ContainsKey("dropBirthDayType")) ? conditions["dropBirthDayType"] : "";
            this.dropBirthDayType.SelectedValue = dropBirthDayType;

            string txtNumBirthDay = (conditions.ContainsKey("txtNumBirthDay")) ? conditions["txtNumBirthDay"] : "";
            this.txtNumBirthDay.Text = txtNumBirthDay;

            string ucBeginAndEnd_BirthDay = (conditions.ContainsKey("ucBeginAndEnd_BirthDay")) ? conditions["ucBeginAndEnd_BirthDay"] : "";
            this.ucBeginAndEnd_BirthDay.Text = ucBeginAndEnd_BirthDay.Split('|')[0];
            this.ucBeginAndEnd_BirthDay.Text2 = ucBeginAndEnd_BirthDay.Split('|')[1];

            string ckBabyBirthDay = (conditions.ContainsKey("ckBabyBirthDay")) ? conditions["ckBabyBirthDay"] : "";
            this.ckBabyBirthDay.Checked = (ckBabyBirthDay == "1") ? true : false;
            // The handler runs before the saved baby values are assigned because it resets the
            // baby date type, range and related inputs; assigning first would let the handler
            // overwrite them.
            ckBabyBirthDay_CheckedChanged(this.ckBabyBirthDay, null);

            string dropBabyBirthDayType = (conditions.ContainsKey("dropBabyBirthDayType")) ? conditions["dropBabyBirthDayType"] : "";
            this.dropBabyBirthDayType.SelectedValue = dropBabyBirthDayType;

            string txtNumBabyBirthDay = (conditions.ContainsKey("txtNumBabyBirthDay")) ? conditions["txtNumBabyBirthDay"] : "";
            this.txtNumBabyBirthDay.Text = txtNumBabyBirthDay;

            string ucBeginAndEnd_BabyBirthDay = (conditions.ContainsKey("ucBeginAndEnd_BabyBirthDay")) ? conditions["ucBeginAndEnd_BabyBirthDay"] : "";
            this.ucBeginAndEnd_BabyBirthDay.Text = ucBeginAndEnd_BabyBirthDay.Split('|')[0];
            this.ucBeginAndEnd_BabyBirthDay.Text2 = ucBeginAndEnd_BabyBirthDay.Split('|')[1];

            string dropBabySexType = (conditions.ContainsKey("dropBabySexType")) ? conditions["dropBabySexType"] : "";
            this.dropBabySexType.SelectedValue = dropBabySexType;

            // A missing value defaults to "指定日期"; the handler then shows the matching panel of the
            // two.
            string dropSectionOrDay = (conditions.ContainsKey("dropSectionOrDay")) ? conditions["dropSectionOrDay"] : "指定日期";
            this.dropSectionOrDay.SelectedValue = dropSectionOrDay;
            this.dropSectionOrDay_SelectedIndexChanged(this.dropSectionOrDay, null);

            try
            {
                // An id not present in the bound section list makes SelectedValue throw; the inner
                // catch keeps that from ending the whole restore.
                string sdropSectionBe = (conditions.ContainsKey("dropSectionBe")) ? conditions["dropSectionBe"] : "";
                this.dropSectionBe.SelectedValue = sdropSectionBe;
                this.dropSectionBe_SelectedIndexChanged(this.dropSectionBe, null);
            }
            catch (Exception)
            {
            }

            // Restored after the section handler, which also sets dropPregType, so the saved value
            // wins; its handler may fix the baby sex dropdown to "全部".
            string sdropPregType = (conditions.ContainsKey("dropPregType")) ? conditions["dropPregType"] : "0";
            this.dropPregType.SelectedValue = sdropPregType;
            this.dropPregType_SelectedIndexChanged(this.dropPregType, null);

            
            // The saved timer type is converted with GetBabyTimerType(true) for display, the same
            // call dropSectionBe_SelectedIndexChanged uses; GetConditions converts back with
            // false.
            string strTimerType = SIString.TryStr((conditions.ContainsKey("txtTimerType")) ? conditions["txtTimerType"] : "");
            txtTimerType.Text = _planMasterBll.GetBabyTimerType(strTimerType, true);

            string txtSection_start = SIString.TryStr((conditions.ContainsKey("txtSection_start")) ? conditions["txtSection_start"] : "");
            string txtSection_end = SIString.TryStr((conditions.ContainsKey("txtSection_end")) ? conditions["txtSection_end"] : "");
            this.txtSection_start.Text = txtSection_start;
            this.txtSection_end.Text = txtSection_end;

            string ckBabyGreaterThan = (conditions.ContainsKey("ckBabyGreaterThan")) ? conditions["ckBabyGreaterThan"] : "";
            this.ckBabyGreaterThan.Checked = (ckBabyGreaterThan == "1") ? true : false;
            // The checkbox handler only toggles the textbox; the saved count, defaulting to "1",
            // is then passed through the same validation as a typed value.
            ckBabyGreaterThan_CheckedChanged(this.ckBabyGreaterThan, null);


            string txtBabyGreaterThan = (conditions.ContainsKey("txtBabyGreaterThan")) ? conditions["txtBabyGreaterThan"] : "1";
            this.txtBabyGreaterThan.Text = txtBabyGreaterThan;

            txtBabyGreaterThan_TextChanged(this.txtBabyGreaterThan, null);

            string ckIntegralLess = (conditions.ContainsKey("ckIntegralLess")) ? conditions["ckIntegralLess"] : "";
            this.ckIntegralLess.Checked = (ckIntegralLess == "1") ? true : false;

            string txtIntegralLess = (conditions.ContainsKey("txtIntegralLess")) ? conditions["txtIntegralLess"] : "";
            this.txtIntegralLess.Text = txtIntegralLess;

            string ckIntegralGreat = (conditions.ContainsKey("ckIntegralGreat")) ? conditions["ckIntegralGreat"] : "";
            this.ckIntegralGreat.Checked = (ckIntegralGreat == "1") ? true : false;

            string txtIntegralGreat = (conditions.ContainsKey("txtIntegralGreat")) ? conditions["txtIntegralGreat"] : "";
            this.txtIntegralGreat.Text = txtIntegralGreat;

            // Accumulated amount and count bounds are copied back as saved, already formatted by
            // their TextChanged handlers when entered.
            txtVipSumAmtBegin.Text = SIString.TryStr((conditions.ContainsKey("txtVipSumAmtBegin")) ? conditions["txtVipSumAmtBegin"] : "");
            txtVipSumAmtEnd.Text = SIString.TryStr((conditions.ContainsKey("txtVipSumAmtEnd")) ? conditions["txtVipSumAmtEnd"] : "");
            txtVipSumCntBegin.Text = SIString.TryStr((conditions.ContainsKey("txtVipSumCntBegin")) ? conditions["txtVipSumCntBegin"] : "");
            txtVipSumCntEnd.Text = SIString.TryStr((conditions.ContainsKey("txtVipSumCntEnd")) ? conditions["txtVipSumCntEnd"] : "");

            // Gift-goods search fields come from GetConditionsItem's keys, which GetSheetEntity
            // merged into the same find_cond object.
            string strItemNo = (conditions.ContainsKey("strItemNo")) ? conditions["strItemNo"] : "";
            this.ucGiftItemNo.objNo.Text = strItemNo;
            this.ucGiftItemNo.objName.Text = PubClass.GetBaseName(strItemNo, BaseType.商品编码);

            string sItemSubNo = (conditions.ContainsKey("txtItemSubNo")) ? conditions["txtItemSubNo"] : "";
            this.txtItemSubNo.Text = sItemSubNo;

            string sGiftItemCls = (conditions.ContainsKey("ucGiftItemCls")) ? conditions["ucGiftItemCls"] : "";
            this.ucGiftItemCls.objNo.Text = sGiftItemCls;
            this.ucGiftItemCls.objName.Text= PubClass.GetBaseName(sGiftItemCls,BaseType.商品类别);

            string sGiftBrand = (conditions.ContainsKey("ucGiftBrand")) ? conditions["ucGiftBrand"] : "";
            this.ucGiftBrand.objNo.Text = sGiftBrand;
            this.ucGiftBrand.objName.Text = PubClass.GetBaseName(sGiftBrand, BaseType.品牌);

        }
        catch (Exception ex)
        {
            Alert(ex.Message, this.Page);
        }
    }

    /// <summary>
    /// 初始化 
    /// </summary>
    protected void MarketCtrlInitAll(object sender, EventArgs e)
    {
        // Baseline for every plan type: each condition checkbox is unchecked and its handler run
        // so dependent inputs are cleared and disabled. The amount and item checkboxes are also
        // disabled because ckSaleDay_CheckedChanged enables them only while sale-day filtering is
        // on.
        ckSaleDay.Enabled = true;
        ckSaleDay.Checked = false;
        ckSaleDay_CheckedChanged(sender, e);

        ckSaleAmtLessOrEqualTo.Enabled = false;
        ckSaleAmtLessOrEqualTo.Checked = false;
        ckSaleAmtLessOrEqualTo_CheckedChanged(sender, e);

        ckSaleAmtGreatOrEqualTo.Enabled = false;
        ckSaleAmtGreatOrEqualTo.Checked = false;
        ckSaleAmtGreatOrEqualTo_CheckedChanged(sender, e);

        ckSaleItem.Enabled = false;
        ckSaleItem.Checked = false;
        ckSaleItem_CheckedChanged(sender, e);

        ckNotSaleDay.Enabled = true;
        ckNotSaleDay.Checked = false;
        ckNotSaleDay_CheckedChanged(sender, e);

        ckFirstSaleDay.Enabled = true;
        ckFirstSaleDay.Checked = false;
        ckFirstSaleDay_CheckedChanged(sender, e);

        ckLastSaleDay.Enabled = true;
        ckLastSaleDay.Checked = false;
        ckLastSaleDay_CheckedChanged(sender, e);

        ckRegisterDay.Enabled = true;
        ckRegisterDay.Checked = false;
        ckRegisterDay_CheckedChanged(sender, e);

        ckBirthDay.Enabled = true;
        ckBirthDay.Checked = false;
        ckBirthDay_CheckedChanged(sender, e);

        ckBabyBirthDay.Enabled = true;
        ckBabyBirthDay.Checked = false;
        ckBabyBirthDay_CheckedChanged(sender, e);

        ckIntegralLess.Enabled = true;
        ckIntegralLess.Checked = false;
        ckIntegralLess_CheckedChanged(sender, e);

        ckIntegralGreat.Enabled = true;
        ckIntegralGreat.Checked = false;
        ckIntegralGreat_CheckedChanged(sender, e);
    }

    /// <summary>
    /// New-member plans preselect the registration date condition and lock the sale-day and
    /// not-sold conditions off.
    /// </summary>
    protected void market_new_ServerChange(object sender, EventArgs e)
    {
        this.MarketCtrlInitAll(sender, e);

        // The Checked test lets the same handler run for a radio being unchecked, which then
        // leaves only the baseline reset.
        if (market_new.Checked)
        {
            ckRegisterDay.Enabled = true;
            ckRegisterDay.Checked = true;
            ckRegisterDay_CheckedChanged(sender, e);

            ckSaleDay.Enabled = false;
            ckSaleDay.Checked = false;
            ckSaleDay_CheckedChanged(sender, e);

            ckSaleAmtLessOrEqualTo.Enabled = false;
            ckSaleAmtLessOrEqualTo.Checked = false;
            ckSaleAmtLessOrEqualTo_CheckedChanged(sender, e);

            ckSaleAmtGreatOrEqualTo.Enabled = false;
            ckSaleAmtGreatOrEqualTo.Checked = false;
            ckSaleAmtGreatOrEqualTo_CheckedChanged(sender, e);

            ckSaleItem.Enabled = false;
            ckSaleItem.Checked = false;
            ckSaleItem_CheckedChanged(sender, e);

            ckNotSaleDay.Enabled = false;
            ckNotSaleDay.Checked = false;
            ckNotSaleDay_CheckedChanged(sender, e);
        }

        this.upQuery.Update();
    }

    /// <summary>
    /// Lifecycle plans start with both the sale-day and first-sale-day conditions checked, each
    /// with its default range.
    /// </summary>
    protected void market_life_ServerChange(object sender, EventArgs e)
    {

        this.MarketCtrlInitAll(sender, e);

        if (market_life.Checked)
        {
            ckSaleDay.Enabled = true;
            ckSaleDay.Checked = true;
            ckSaleDay_CheckedChanged(sender, e);

            ckFirstSaleDay.Enabled = true;
            ckFirstSaleDay.Checked = true;
            ckFirstSaleDay_CheckedChanged(sender, e);
        }

        this.upQuery.Update();
    }

    /// <summary>
    /// Birthday plans preselect the member birthday condition and lock the sale-related conditions
    /// off, in the same way as new-member plans.
    /// </summary>
    protected void market_birthday_ServerChange(object sender, EventArgs e)
    {
        this.MarketCtrlInitAll(sender, e);

        if (market_birthday.Checked)
        {
            ckBirthDay.Enabled = true;
            ckBirthDay.Checked = true;
            ckBirthDay_CheckedChanged(sender, e);

            ckSaleDay.Enabled = false;
            ckSaleDay.Checked = false;
            ckSaleDay_CheckedChanged(sender, e);

            ckSaleAmtLessOrEqualTo.Enabled = false;
            ckSaleAmtLessOrEqualTo.Checked = false;
            ckSaleAmtLessOrEqualTo_CheckedChanged(sender, e);

            ckSaleAmtGreatOrEqualTo.Enabled = false;
            ckSaleAmtGreatOrEqualTo.Checked = false;
            ckSaleAmtGreatOrEqualTo_CheckedChanged(sender, e);

            ckSaleItem.Enabled = false;
            ckSaleItem.Checked = false;
            ckSaleItem_CheckedChanged(sender, e);

            ckNotSaleDay.Enabled = false;
            ckNotSaleDay.Checked = false;
            ckNotSaleDay_CheckedChanged(sender, e);
        }

        this.upQuery.Update();
    }

    /// <summary>
    /// Dormant plans preselect the not-sold-within-a-period condition.
    /// </summary>
    protected void market_dormant_ServerChange(object sender, EventArgs e)
    {
        this.MarketCtrlInitAll(sender, e);

        if (market_dormant.Checked)
        {
            ckNotSaleDay.Enabled = true;
            ckNotSaleDay.Checked = true;
            ckNotSaleDay_CheckedChanged(sender, e);
        }

        this.upQuery.Update();
    }

    /// <summary>
    /// Custom plans keep the baseline: every condition unchecked but available.
    /// </summary>
    protected void market_custom_ServerChange(object sender, EventArgs e)
    {
        this.MarketCtrlInitAll(sender, e);

        this.upQuery.Update();
    }

    /// <summary>
    /// Group plans keep the baseline too; their member source is the group list in hidMkGroups
    /// rather than these filters.
    /// </summary>
    protected void market_group_ServerChange(object sender, EventArgs e)
    {
        this.MarketCtrlInitAll(sender, e);
        
        this.upQuery.Update();
    }
    /// <summary>
    /// 获取所有的群
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public List<VipMarketingGroupDTO> GetAllGroups(){
        // AjaxPro endpoint listing marketing groups for the client. Only flow_id, group_name and
        // brief_desc are filled from each row; a null or empty table returns an empty list, and an
        // error is reported through Alert with the list built so far.
        List<VipMarketingGroupDTO> list = new List<VipMarketingGroupDTO>();
        try
        {
            DataTable dt = this._planMasterBll.GetVipMarketingGroups();
            if (dt != null && dt.Rows.Count>0)
            {
                VipMarketingGroupDTO dto;
                foreach (DataRow row in dt.Rows)
                {
                    dto = new VipMarketingGroupDTO();
                    dto.flow_id = SIString.TryDec(row["flow_id"]);
                    dto.group_name = SIString.TryStr(row["group_name"]);
                    dto.brief_desc = SIString.TryStr(row["brief_desc"]);
                    list.Add(dto);
                }
            }
        }
        catch (Exception e1)
        {
            Alert(e1.Message,Page);
        }
        return list;
    }
    /// <summary>
    /// Row shape sent to client script by GetAllGroups; the properties not filled there keep their
    /// default values.
    /// </summary>
    public class VipMarketingGroupDTO:BaseEntityDTO{
        public decimal flow_id { get; set; }

        public string group_name { get; set; }

        public string brief_desc { get; set; }

        public string english_name { get; set; }

        public string group_type { get; set; }

        public int vip_count { get; set; }

        public DateTime? modify_date { get; set; }

        public string modify_id { get; set; }

        public string modify_name { get; set; }
    }

    #region 多种消费条件
    /// <summary>
    /// Sale-day filter. Checking it unchecks the not-sold filter and enables the three
    /// sub-conditions unchecked. Unchecking disables and clears them. In both cases the range is
    /// reset to the 90 days ending today.
    /// </summary>
    protected void ckSaleDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ckSaleDay.Checked)
        {
            // The two handlers exclude each other without looping: each calls the other only after
            // unchecking the other box, so the call goes down the unchecked branch, which does not
            // call back.
            ckNotSaleDay.Enabled = true;
            ckNotSaleDay.Checked = false;
            ckNotSaleDay_CheckedChanged(sender, e);

            ckSaleAmtLessOrEqualTo.Enabled = true;
            ckSaleAmtGreatOrEqualTo.Enabled = true;
            ckSaleItem.Enabled = true;

            ckSaleAmtLessOrEqualTo.Checked = false;
            ckSaleAmtGreatOrEqualTo.Checked = false;
            ckSaleItem.Checked = false;
            ckSaleAmtLessOrEqualTo_CheckedChanged(sender, e);
            ckSaleAmtGreatOrEqualTo_CheckedChanged(sender, e);
            ckSaleItem_CheckedChanged(sender, e);

            // Starts in date-range mode, so the day count is cleared and disabled and the minimum
            // sale count defaults to "10".
            dropSaleDayType.Enabled = true;
            dropSaleDayType.SelectedValue = "指定日期";
            this.txtNumSaleDay.Enabled = false;
            this.txtNumSaleDay.Text = "";


            this.txtBeginAndEnd.ctlEnabled = true;
            this.txtNumSaleCnt.Enabled = true;
            this.txtNumSaleCnt.Text = "10";
        }
        else
        {
            ckSaleAmtLessOrEqualTo.Enabled = false;
            ckSaleAmtGreatOrEqualTo.Enabled = false;
            ckSaleItem.Enabled = false;
            ckSaleAmtLessOrEqualTo.Checked = false;
            ckSaleAmtGreatOrEqualTo.Checked = false;
            ckSaleItem.Checked = false;
            ckSaleAmtLessOrEqualTo_CheckedChanged(sender, e);
            ckSaleAmtGreatOrEqualTo_CheckedChanged(sender, e);
            ckSaleItem_CheckedChanged(sender, e);


            dropSaleDayType.Enabled = false;
            dropSaleDayType.SelectedValue = "指定日期";

            this.txtNumSaleDay.Text = "";
            this.txtNumSaleDay.Enabled = false;

            this.txtBeginAndEnd.ctlEnabled = false;
            this.txtNumSaleCnt.Enabled = false;
            this.txtNumSaleCnt.Text = "";
        }
        // Runs after both branches so a disabled range still holds sensible dates when serialised
        // into find_cond.
        DateTime dt = DateTime.Now;
        this.txtBeginAndEnd.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
        this.txtBeginAndEnd.Text2 = dt.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Switches between a date range (days cleared, range set to the last 90 days) and a day count
    /// (default "30", range cleared and disabled).
    /// </summary>
    protected void dropSaleDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if ("指定日期" == dropSaleDayType.SelectedValue)
        {
            this.txtNumSaleDay.Text = "";
            this.txtNumSaleDay.Enabled = false;

            this.txtBeginAndEnd.ctlEnabled = true;

            DateTime dt = DateTime.Now;
            txtBeginAndEnd.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
            txtBeginAndEnd.Text2 = dt.ToString("yyyy-MM-dd");
        }
        else
        {
            this.txtNumSaleDay.Text = "30";
            this.txtNumSaleDay.Enabled = true;

            this.txtBeginAndEnd.ctlEnabled = false;
            this.txtBeginAndEnd.Text = "";
            this.txtBeginAndEnd.Text2 = "";
        }
    }

    /// <summary>
    /// Checking a bound seeds its textbox with "0"; unchecking empties and disables it, so a blank
    /// value is saved whenever the bound is off.
    /// </summary>
    protected void ckSaleAmtLessOrEqualTo_CheckedChanged(object sender, EventArgs e)
    {
        if (ckSaleAmtLessOrEqualTo.Checked)
        {
            this.txtSaleAmtLess.Text = "0";
            this.txtSaleAmtLess.Enabled = true;
        }
        else
        {
            this.txtSaleAmtLess.Text = "";
            this.txtSaleAmtLess.Enabled = false;
        }
    }

    protected void ckSaleAmtGreatOrEqualTo_CheckedChanged(object sender, EventArgs e)
    {
        if (ckSaleAmtGreatOrEqualTo.Checked)
        {
            this.txtSaleAmtGreat.Text = "0";
            this.txtSaleAmtGreat.Enabled = true;
        }
        else
        {
            this.txtSaleAmtGreat.Text = "";
            this.txtSaleAmtGreat.Enabled = false;
        }
    }

    /// <summary>
    /// Enables or disables both item pickers with their class dropdowns, then resets each class to
    /// "商品" and shows only the goods picker, so a class from an earlier selection never remains
    /// visible.
    /// </summary>
    protected void ckSaleItem_CheckedChanged(object sender, EventArgs e)
    {
        if (ckSaleItem.Checked)
        {
            this.dropItemClass.Enabled = true;
            this.ucItemInfo.ctlEnabled = true;
            this.dropNotOrSaleItem.Enabled = true;

            this.dropItemClass_a.Enabled = true;
            this.ucItemInfo_a.ctlEnabled = true;
        }
        else
        {

            // Hiding the brand and category panels here is repeated unconditionally below for both
            // pickers.
            this.dropItemClass.Enabled = false;
            this.ucItemInfo.ctlEnabled = false;
            this.dropNotOrSaleItem.Enabled = false;
             
            this.dv_ucBrand.Visible = false;
            this.dv_ucItemCls.Visible = false;

            this.dropItemClass_a.Enabled = false;
            this.ucItemInfo_a.ctlEnabled = false;

            this.dv_ucBrand_a.Visible = false;
            this.dv_ucItemCls_a.Visible = false;

        }
        dropItemClass.SelectedValue = "商品";
        this.dv_ucItemInfo.Visible = true;
        this.dv_ucBrand.Visible = false;
        this.dv_ucItemCls.Visible = false;

        dropItemClass_a.SelectedValue = "商品";
        this.dv_ucItemInfo_a.Visible = true;
        this.dv_ucBrand_a.Visible = false;
        this.dv_ucItemCls_a.Visible = false;
    }

    /// <summary>
    /// Shows the picker matching the chosen class and clears all three pickers' number, name and
    /// display text, so a code from another class cannot be saved. An unknown class shows the goods
    /// picker.
    /// </summary>
    protected void dropItemClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        string itemClass = String.Empty;
        itemClass = dropItemClass.SelectedValue;
        switch (itemClass)
        {
            case "商品":
                this.dv_ucItemInfo.Visible = true;
                this.dv_ucItemCls.Visible = false;
                this.dv_ucBrand.Visible = false;
                break;
            case "类别":
                this.dv_ucItemInfo.Visible = false;
                this.dv_ucItemCls.Visible = true;
                this.dv_ucBrand.Visible = false;
                break;
            case "品牌":
                this.dv_ucItemInfo.Visible = false;
                this.dv_ucItemCls.Visible = false;
                this.dv_ucBrand.Visible = true;
                break;
            default:
                this.dv_ucItemInfo.Visible = true;
                this.dv_ucItemCls.Visible = false;
                this.dv_ucBrand.Visible = false;
                break;
        }
        this.ucItemInfo.objNo.Text = "";
        this.ucItemInfo.objName.Text = "";
        this.ucItemInfo.objTextShow.Text = "";
        this.ucItemCls.objNo.Text = "";
        this.ucItemCls.objName.Text = "";
        this.ucItemCls.objTextShow.Text = "";
        this.ucBrand.objNo.Text = "";
        this.ucBrand.objName.Text = "";
        this.ucBrand.objTextShow.Text = "";
        // Changing the class also resets the buy or not-buy choice to "并且购买".
        this.dropNotOrSaleItem.SelectedValue = "并且购买";
    }

    protected void dropNotOrSaleItem_SelectedIndexChanged(object sender, EventArgs e)
    {
        string _itemClassCond = String.Empty;
        _itemClassCond = dropNotOrSaleItem.SelectedValue;
        switch (_itemClassCond)
        {
            case "并且购买":
                break;
            case "并未购买":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same switching and clearing for the second item condition; unlike the first, it has no buy
    /// or not-buy dropdown to reset.
    /// </summary>
    protected void dropItemClass_a_SelectedIndexChanged(object sender, EventArgs e)
    {
        string itemClass = String.Empty;
        itemClass = dropItemClass_a.SelectedValue;
        switch (itemClass)
        {
            case "商品":
                this.dv_ucItemInfo_a.Visible = true;
                this.dv_ucItemCls_a.Visible = false;
                this.dv_ucBrand_a.Visible = false;
                break;
            case "类别":
                this.dv_ucItemInfo_a.Visible = false;
                this.dv_ucItemCls_a.Visible = true;
                this.dv_ucBrand_a.Visible = false;
                break;
            case "品牌":
                this.dv_ucItemInfo_a.Visible = false;
                this.dv_ucItemCls_a.Visible = false;
                this.dv_ucBrand_a.Visible = true;
                break;
            default:
                this.dv_ucItemInfo_a.Visible = true;
                this.dv_ucItemCls_a.Visible = false;
                this.dv_ucBrand_a.Visible = false;
                break;
        }
        this.ucItemInfo_a.objNo.Text = "";
        this.ucItemInfo_a.objName.Text = "";
        this.ucItemInfo_a.objTextShow.Text = "";
        this.ucItemCls_a.objNo.Text = "";
        this.ucItemCls_a.objName.Text = "";
        this.ucItemCls_a.objTextShow.Text = "";
        this.ucBrand_a.objNo.Text = "";
        this.ucBrand_a.objName.Text = "";
        this.ucBrand_a.objTextShow.Text = "";
    }
    #endregion

    #region 多种未消费条件
    /// <summary>
    /// Not-sold filter. Checking it unchecks the sale-day filter through its handler, turns on
    /// date-range mode and enables the range. Unchecking disables everything. Both paths reset the
    /// range to the last 90 days.
    /// </summary>
    protected void ckNotSaleDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ckNotSaleDay.Checked)
        {
            ckSaleDay.Enabled = true;
            ckSaleDay.Checked = false;
            ckSaleDay_CheckedChanged(sender, e);

            dropNotSaleDayType.Enabled = true;
            dropNotSaleDayType.SelectedValue = "指定日期";
            this.txtNumNotSaleDay.Enabled = false;
            this.txtNumNotSaleDay.Text = "";

            this.ucBeginAndEnd_NotSaleDay.ctlEnabled = true;
        }
        else
        {
            dropNotSaleDayType.Enabled = false;
            dropNotSaleDayType.SelectedValue = "指定日期";

            this.txtNumNotSaleDay.Text = "";
            this.txtNumNotSaleDay.Enabled = false;

            this.ucBeginAndEnd_NotSaleDay.ctlEnabled = false;
        }
        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_NotSaleDay.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
        this.ucBeginAndEnd_NotSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Range mode: day count cleared, range set to the last 90 days. Any other mode: day count "30"
    /// enabled, range cleared and disabled.
    /// </summary>
    protected void dropNotSaleDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if ("指定日期" == dropNotSaleDayType.SelectedValue)
        {
            this.txtNumNotSaleDay.Text = "";
            this.txtNumNotSaleDay.Enabled = false;

            this.ucBeginAndEnd_NotSaleDay.ctlEnabled = true;

            DateTime dt = DateTime.Now;
            this.ucBeginAndEnd_NotSaleDay.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
            this.ucBeginAndEnd_NotSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
        }
        else
        {
            this.txtNumNotSaleDay.Text = "30";
            this.txtNumNotSaleDay.Enabled = true;

            this.ucBeginAndEnd_NotSaleDay.ctlEnabled = false;
            this.ucBeginAndEnd_NotSaleDay.Text = "";
            this.ucBeginAndEnd_NotSaleDay.Text2 = "";
        }
    }
    #endregion

    #region 多种首次消费条件
    /// <summary>
    /// First-sale filter: toggles the type dropdown, range and branch picker together and resets
    /// the range to the last 90 days; the day count starts empty in range mode.
    /// </summary>
    protected void ckFirstSaleDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ckFirstSaleDay.Checked)
        {
            dropFirstSaleDayType.Enabled = true;
            dropFirstSaleDayType.SelectedValue = "指定日期";
            this.txtNumFirstSaleDay.Enabled = false;
            this.txtNumFirstSaleDay.Text = "";
            this.ucBeginAndEnd_FirstSaleDay.ctlEnabled = true;
            this.ucbranchNo_FirstSaleDay.ctlEnabled = true;
        }
        else
        {
            dropFirstSaleDayType.Enabled = false;
            dropFirstSaleDayType.SelectedValue = "指定日期";

            this.txtNumFirstSaleDay.Text = "";
            this.txtNumFirstSaleDay.Enabled = false;

            this.ucBeginAndEnd_FirstSaleDay.ctlEnabled = false;
            this.ucbranchNo_FirstSaleDay.ctlEnabled = false;

        }
        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_FirstSaleDay.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
        this.ucBeginAndEnd_FirstSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Same range-or-count switch as the sale-day filter, with the 90-day range or a 30-day count.
    /// </summary>
    protected void dropFirstSaleDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if ("指定日期" == dropFirstSaleDayType.SelectedValue)
        {
            this.txtNumFirstSaleDay.Text = "";
            this.txtNumFirstSaleDay.Enabled = false;

            this.ucBeginAndEnd_FirstSaleDay.ctlEnabled = true;

            DateTime dt = DateTime.Now;
            ucBeginAndEnd_FirstSaleDay.Text = dt.AddDays(-90).ToString("yyyy-MM-dd");
            ucBeginAndEnd_FirstSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
        }
        else
        {
            this.txtNumFirstSaleDay.Text = "30";
            this.txtNumFirstSaleDay.Enabled = true;

            this.ucBeginAndEnd_FirstSaleDay.ctlEnabled = false;
            this.ucBeginAndEnd_FirstSaleDay.Text = "";
            this.ucBeginAndEnd_FirstSaleDay.Text2 = "";
        }
    }
    #endregion

    #region 多种最后消费条件
    /// <summary>
    /// Last-sale filter, shaped like the first-sale one but with a 30-day default range.
    /// </summary>
    protected void ckLastSaleDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ckLastSaleDay.Checked)
        {
            dropLastSaleDayType.Enabled = true;
            dropLastSaleDayType.SelectedValue = "指定日期";
            this.txtNumLastSaleDay.Enabled = false;
            this.txtNumLastSaleDay.Text = "";
            this.ucBeginAndEnd_LastSaleDay.ctlEnabled = true;
            this.ucbranchNo_LastSaleDay.ctlEnabled = true;

        }
        else
        {
            dropLastSaleDayType.Enabled = false;
            dropLastSaleDayType.SelectedValue = "指定日期";

            this.txtNumLastSaleDay.Text = "";
            this.txtNumLastSaleDay.Enabled = false;

            this.ucBeginAndEnd_LastSaleDay.ctlEnabled = false;
            this.ucbranchNo_LastSaleDay.ctlEnabled = false;

        }

        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_LastSaleDay.Text = dt.AddDays(-30).ToString("yyyy-MM-dd");
        this.ucBeginAndEnd_LastSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Range mode resets to the last 30 days; count mode enables the day count with "30".
    /// </summary>
    protected void dropLastSaleDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if ("指定日期" == dropLastSaleDayType.SelectedValue)
        {
            this.txtNumLastSaleDay.Text = "";
            this.txtNumLastSaleDay.Enabled = false;

            this.ucBeginAndEnd_LastSaleDay.ctlEnabled = true;

            DateTime dt = DateTime.Now;
            ucBeginAndEnd_LastSaleDay.Text = dt.AddDays(-30).ToString("yyyy-MM-dd");
            ucBeginAndEnd_LastSaleDay.Text2 = dt.ToString("yyyy-MM-dd");
        }
        else
        {
            this.txtNumLastSaleDay.Text = "30";
            this.txtNumLastSaleDay.Enabled = true;

            this.ucBeginAndEnd_LastSaleDay.ctlEnabled = false;
            this.ucBeginAndEnd_LastSaleDay.Text = "";
            this.ucBeginAndEnd_LastSaleDay.Text2 = "";
        }
    }
    #endregion

    #region 多种注册条件
    /// <summary>
    /// Registration filter: toggles the type dropdown and range and resets the range to the last 30
    /// days.
    /// </summary>
    protected void ckRegisterDay_CheckedChanged(object sender, EventArgs e)
    {
        if (ckRegisterDay.Checked)
        {
            dropRegisterDayType.Enabled = true;
            dropRegisterDayType.SelectedValue = "指定日期";
            this.txtNumRegisterDay.Enabled = false;
            this.txtNumRegisterDay.Text = "";

            this.ucBeginAndEnd_RegisterDay.ctlEnabled = true;
        }
        else
        {
            dropRegisterDayType.Enabled = false;
            dropRegisterDayType.SelectedValue = "指定日期";

            this.txtNumRegisterDay.Text = "";
            this.txtNumRegisterDay.Enabled = false;

            this.ucBeginAndEnd_RegisterDay.ctlEnabled = false;

        }
        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_RegisterDay.Text = dt.AddDays(-30).ToString("yyyy-MM-dd");
        this.ucBeginAndEnd_RegisterDay.Text2 = dt.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Same switch for registration date: the last 30 days as a range, or a count of 30.
    /// </summary>
    protected void dropRegisterDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if ("指定日期" == dropRegisterDayType.SelectedValue)
        {
            this.txtNumRegisterDay.Text = "";
            this.txtNumRegisterDay.Enabled = false;

            this.ucBeginAndEnd_RegisterDay.ctlEnabled = true;

            DateTime dt = DateTime.Now;
            ucBeginAndEnd_RegisterDay.Text = dt.AddDays(-30).ToString("yyyy-MM-dd");
            ucBeginAndEnd_RegisterDay.Text2 = dt.ToString("yyyy-MM-dd");

        }
        else
        {
            this.txtNumRegisterDay.Text = "30";
            this.txtNumRegisterDay.Enabled = true;

            this.ucBeginAndEnd_RegisterDay.ctlEnabled = false;
            this.ucBeginAndEnd_RegisterDay.Text = "";
            this.ucBeginAndEnd_RegisterDay.Text2 = "";
        }
    }
    #endregion

    #region 多种生日条件
    /// <summary>
    /// Member birthday filter. The range always restarts at "01-01" through today's month-day. A
    /// format string goes to func_ckBirthDayFormat: "%M-%D" when checked, "" when unchecked, so the
    /// client pickers know which parts to accept.
    /// </summary>
    protected void ckBirthDay_CheckedChanged(object sender, EventArgs e)
    {
        string strBirthDayFormat = String.Empty;
        if (ckBirthDay.Checked)
        {
            dropBirthDayType.Enabled = true;
            dropBirthDayType.SelectedValue = "指定月日";
            this.txtNumBirthDay.Enabled = false;
            this.txtNumBirthDay.Text = "";

            this.ucBeginAndEnd_BirthDay.ctlEnabled = true;

            strBirthDayFormat = "%M-%D";

        }
        else
        {
            dropBirthDayType.Enabled = false;
            dropBirthDayType.SelectedValue = "指定月日";

            this.txtNumBirthDay.Text = "";
            this.txtNumBirthDay.Enabled = false;

            this.ucBeginAndEnd_BirthDay.ctlEnabled = false;

            strBirthDayFormat = "%M-%D";

        }

        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_BirthDay.Text = "01-01";
        this.ucBeginAndEnd_BirthDay.Text2 = dt.ToString("MM-dd");

        if (!ckBirthDay.Checked)
        {
            strBirthDayFormat = "";
        }
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_ckBirthDayFormat", string.Format("func_ckBirthDayFormat('{0}');", strBirthDayFormat), true);
    }

    /// <summary>
    /// Three modes: "指定天数" uses a 30-day count with the range cleared; "指定月日" uses a month-day
    /// range from "01-01" to today; any other value uses a full-date range from "2000-01-01" to
    /// today. Each mode sends its picker format to client script.
    /// </summary>
    protected void dropBirthDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strBirthDayFormat = String.Empty;
        string dropBirthDayTypeStr = dropBirthDayType.SelectedValue;
        if ("指定天数" == dropBirthDayTypeStr)
        {
            this.txtNumBirthDay.Text = "30";
            this.txtNumBirthDay.Enabled = true;

            this.ucBeginAndEnd_BirthDay.ctlEnabled = false;
            this.ucBeginAndEnd_BirthDay.Text = "";
            this.ucBeginAndEnd_BirthDay.Text2 = "";

            strBirthDayFormat = "%Y-%M-%D";

        }
        else
        {
            this.txtNumBirthDay.Text = "";
            this.txtNumBirthDay.Enabled = false;

            this.ucBeginAndEnd_BirthDay.ctlEnabled = true;
            DateTime dt = DateTime.Now;

            if ("指定月日" == dropBirthDayTypeStr)
            {
                this.ucBeginAndEnd_BirthDay.Text = "01-01";
                this.ucBeginAndEnd_BirthDay.Text2 = dt.ToString("MM-dd");
                strBirthDayFormat = "%M-%D";
            }
            else
            {
                this.ucBeginAndEnd_BirthDay.Text = "2000-01-01";
                this.ucBeginAndEnd_BirthDay.Text2 = dt.ToString("yyyy-MM-dd");
                strBirthDayFormat = "%Y-%M-%D";
            }
        }

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_ckBirthDayFormat", string.Format("func_ckBirthDayFormat('{0}');", strBirthDayFormat), true);
    }
    #endregion

    #region 多种宝宝生日条件
    /// <summary>
    /// Baby birthday filter: toggles the type, sex, section mode, section list and section bounds
    /// together, and resets the range to the month-days from today through 30 days ahead. The
    /// client format is "%M-%D" when checked and "" when unchecked.
    /// </summary>
    protected void ckBabyBirthDay_CheckedChanged(object sender, EventArgs e)
    {
        string strBirthDayFormat = String.Empty;
        if (ckBabyBirthDay.Checked)
        {
            dropBabyBirthDayType.Enabled = true;
            dropBabyBirthDayType.SelectedValue = "指定月日";
            this.txtNumBabyBirthDay.Enabled = false;
            this.txtNumBabyBirthDay.Text = "";
            this.ucBeginAndEnd_BabyBirthDay.ctlEnabled = true;
            this.dropBabySexType.Enabled = true;

            strBirthDayFormat = "%M-%D";

            this.dropSectionOrDay.Enabled = true;
            this.dropSectionBe.Enabled = true;

            this.txtSection_start.Enabled = true;
            this.txtSection_end.Enabled = true;
        }
        else
        {
            dropBabyBirthDayType.Enabled = false;
            dropBabyBirthDayType.SelectedValue = "指定月日";

            this.txtNumBabyBirthDay.Text = "";
            this.txtNumBabyBirthDay.Enabled = false;

            this.ucBeginAndEnd_BabyBirthDay.ctlEnabled = false;
            this.dropBabySexType.Enabled = false;

            strBirthDayFormat = "%M-%D";

            this.dropSectionOrDay.Enabled = false;
            this.dropSectionBe.Enabled = false;

            this.txtSection_start.Enabled = false;
            this.txtSection_end.Enabled = false;

        }

        DateTime dt = DateTime.Now;
        this.ucBeginAndEnd_BabyBirthDay.Text = dt.ToString("MM-dd");
        this.ucBeginAndEnd_BabyBirthDay.Text2 = dt.AddDays(30).ToString("MM-dd");

        if (!ckBabyBirthDay.Checked)
        {
            strBirthDayFormat = "";
        }
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_ckBabyBirthDayFormat", string.Format("func_ckBabyBirthDayFormat('{0}');", strBirthDayFormat), true);
    }

    /// <summary>
    /// The age-exclusion count is editable only while its checkbox is checked.
    /// </summary>
    protected void ckBabyGreaterThan_CheckedChanged(object sender, EventArgs e)
    {
        if (ckBabyGreaterThan.Checked)
        {
            txtBabyGreaterThan.Enabled = true;
        }
        else {
            txtBabyGreaterThan.Enabled = false;
        }
    }

    /// <summary>
    /// Normalises the exclusion age to a whole number of at least 1. "abc" becomes 1 with no
    /// message, "0" or "-2" becomes 1 with an alert, and "5" stays 5. GetFindCondToControls also
    /// calls it to check restored values.
    /// </summary>
    protected void txtBabyGreaterThan_TextChanged(object sender,EventArgs e) {
        TextBox t = sender as TextBox;
        int result = 0;
        string strValue = t.Text.Trim();
        if (!int.TryParse(strValue,out result))
        {
            result = 1;
        }
        if (result <= 0)
        {
            result = 1;
            Alert("排除N岁以上宝宝，仅能输入大于等于1的正整数！", this.Page);
        }
        txtBabyGreaterThan.Text = result.ToString();
    }

    protected void dropBabyBirthDayType_SelectedIndexChanged(object sender, EventArgs e)
    {
        string strBirthDayFormat = string.Empty;
        string dropBabyBirthDayTypeStr = string.Empty;
        dropBabyBirthDayTypeStr = dropBabyBirthDayType.SelectedValue;
        if ("指定天数" == dropBabyBirthDayType.SelectedValue)
        {
            this.txtNumBabyBirthDay.Text = "30";
            this.txtNumBabyBirthDay.Enabled = true;

            this.ucBeginAndEnd_BabyBirthDay.ctlEnabled = false;
            this.ucBeginAndEnd_BabyBirthDay.Text = "";
            this.ucBeginAndEnd_BabyBirthDay.Text2 = "";

            strBirthDayFormat = "%Y-%M-%D";

        }
        else
        {
            this.txtNumBabyBirthDay.Text = "";
            this.txtNumBabyBirthDay.Enabled = false;

            this.ucBeginAndEnd_BabyBirthDay.ctlEnabled = true;
            DateTime dt = DateTime.Now;

            if ("指定月日" == dropBabyBirthDayTypeStr)
            {
                this.ucBeginAndEnd_BabyBirthDay.Text = dt.ToString("MM-dd");
                this.ucBeginAndEnd_BabyBirthDay.Text2 = dt.AddDays(-30).ToString("MM-dd");

                strBirthDayFormat = "%M-%D";
            }
            else
            {
                this.ucBeginAndEnd_BabyBirthDay.Text = dt.ToString("yyyy-MM-dd");
                this.ucBeginAndEnd_BabyBirthDay.Text2 = dt.AddDays(-30).ToString("yyyy-MM-dd");

                strBirthDayFormat = "%Y-%M-%D";
            }

        }

        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_ckBabyBirthDayFormat", string.Format("func_ckBabyBirthDayFormat('{0}');", strBirthDayFormat), true);
    }
    #endregion

    /// <summary>
    /// 消费次数
    /// </summary>
    protected void txtVipSumCntBegin_TextChanged(object sender, EventArgs e)
    {
        // Normalises the accumulated count start to two decimals. Non-numeric text becomes 0.00
        // with an alert and focus, a negative becomes 0.00 with an alert, and "12.5" becomes
        // "12.50". Begin-versus-end ordering is checked later in GetConditions.
        TextBox t = sender as TextBox;
        decimal result = 0.00m;
        string strValue = t.Text.Trim();
        if (!decimal.TryParse(strValue, out result))
        {
            result = 0.00m;
            Alert("累计消费次数起始条件，请输入正确的数值！", upQuery.Page);
            txtVipSumCntBegin.Focus();
        }
        if (result < 0)
        {
            result = 0.00m;
            Alert("累计消费次数起始条件，仅能输入大于等于1的数值！", this.Page);
        }
        txtVipSumCntBegin.Text = result.ToString("f2");
        this.upQuery.Update();
    }

    /// <summary>
    /// Same normalisation for the accumulated count end.
    /// </summary>
    protected void txtVipSumCntEnd_TextChanged(object sender, EventArgs e)
    {
        TextBox t = sender as TextBox;
        decimal result = 0.00m;
        string strValue = t.Text.Trim();
        if (!decimal.TryParse(strValue, out result))
        {
            result = 0.00m;
            Alert("累计消费次数结束条件，请输入正确的数值！", this.Page);
            txtVipSumCntEnd.Focus();
        }
        if (result < 0)
        {
            result = 0.00m;
            Alert("累计消费次数结束条件，仅能输入大于等于1的数值！", this.Page);
        }
        txtVipSumCntEnd.Text = result.ToString("f2");
        this.upQuery.Update();
    }

    /// <summary>
    /// 消费金额
    /// </summary>
    protected void txtVipSumAmtBegin_TextChanged(object sender, EventArgs e)
    {
        // Same normalisation for the accumulated amount start.
        TextBox t = sender as TextBox;
        decimal result = 0.00m;
        string strValue = t.Text.Trim();
        if (!decimal.TryParse(strValue, out result))
        {
            result = 0.00m;
            Alert("累计消费金额起始条件，请输入正确的数值！", this.Page);
            txtVipSumAmtBegin.Focus();
        }
        if (result < 0)
        {
            result = 0.00m;
            Alert("累计消费金额起始条件，仅能输入大于等于1的数值！", this.Page);
        }
        txtVipSumAmtBegin.Text = result.ToString("f2");
        this.upQuery.Update();
    }

    /// <summary>
    /// Same normalisation for the accumulated amount end; its alerts reuse the start field's
    /// wording.
    /// </summary>
    protected void txtVipSumAmtEnd_TextChanged(object sender, EventArgs e)
    {
        TextBox t = sender as TextBox;
        decimal result = 0.00m;
        string strValue = t.Text.Trim();
        if (!decimal.TryParse(strValue, out result))
        {
            result = 0.00m;
            Alert("累计消费金额起始条件，请输入正确的数值！", this.Page);
            txtVipSumAmtEnd.Focus();
        }
        if (result < 0)
        {
            result = 0.00m;
            Alert("累计消费金额起始条件，仅能输入大于等于1的数值！", this.Page);
        }
        txtVipSumAmtEnd.Text = result.ToString("f2");
        this.upQuery.Update();
    }

    #region 多种会员积分条件
    /// <summary>
    /// Lower and upper points bounds behave like the sale amount bounds: "0" when checked, blank
    /// and disabled when not.
    /// </summary>
    protected void ckIntegralLess_CheckedChanged(object sender, EventArgs e)
    {
        if (ckIntegralLess.Checked)
        {
            this.txtIntegralLess.Text = "0";
            this.txtIntegralLess.Enabled = true;
        }
        else
        {
            this.txtIntegralLess.Text = "";
            this.txtIntegralLess.Enabled = false;
        }
    }

    protected void ckIntegralGreat_CheckedChanged(object sender, EventArgs e)
    {
        if (ckIntegralGreat.Checked)
        {
            this.txtIntegralGreat.Text = "0";
            this.txtIntegralGreat.Enabled = true;
        }
        else
        {
            this.txtIntegralGreat.Text = "";
            this.txtIntegralGreat.Enabled = false;
        }
    }
    #endregion

    #region 多种条件获取
    /// <summary>
    /// Collects every filter into a name-to-string map for member queries and for find_cond. It
    /// also validates ranges and throws with a message when a begin date or bound exceeds its end,
    /// so callers must catch. isvase picks what cardID carries during an import: true gives the
    /// typed card id, false the quoted import list.
    /// </summary>
    protected Dictionary<string, string> GetConditions(bool isvase)
    {
        Dictionary<string, string> conditions = new Dictionary<string, string>();

        string cardType = this.txtCardType.objNo.Text.Trim();
        string cardID = this.txtCardId.objNo.Text.Trim();
        var loginBranchNo = GVar.LoginBranchNo;
        var isAreaLogin = GVar.IsAreaOper;
        var vipManageByArea = VipManageByArea;
        var isVipOnly = GVar.IsVipOnly;
        var tradetype = GVar.TradeType;
        // Operator and branch context go first; gvVipInfo_Bind and GetSheetEntity add sale and
        // operator keys afterwards, so names used here must not repeat theirs or Dictionary.Add
        // throws.
        conditions.Add("loginBranchNo", loginBranchNo);
        conditions.Add("isAreaLogin", isAreaLogin.ToString());
        conditions.Add("vipManageByArea", vipManageByArea);
        conditions.Add("isVipOnly", isVipOnly);
        conditions.Add("currentBranchTradeType", tradetype);

        // Restores import state saved by UploadAndImportFile. Until both ViewState entries exist
        // the fields keep their defaults, and cardID is not added at all.
        if (this.ViewState["isImport"] != null && this.ViewState["importCardId"] != null)
        {
            isImport = (bool)this.ViewState["isImport"];
            string[] storedCardIds = this.ViewState["importCardId"] as string[];
            importCardId = storedCardIds != null ? ToQuotedList(storedCardIds) : "";
        }

        conditions.Add("cardType", cardType);
        // cardID is present only after an import. For example, with imported ids A1 and B2, a
        // false argument gives "'A1','B2'" and a true argument gives the card picker text.
        if (isImport)
        {
            if (isvase)
            {
                conditions.Add("cardID", cardID);
            }
            else
            {
                conditions.Add("cardID", importCardId);
            }
        }
        conditions.Add("card_status", this.txtCardStatus.Text.Trim());
        conditions.Add("card_tag", this.txtCardTag.objNo.Text.Trim());

        conditions.Add("branch_no", this.txtBranchNo.objNo.Text.Trim());
        conditions.Add("sale_man", this.txtSaleMan.objNo.Text.Trim());
        conditions.Add("vip_tel", this.txtVipTel.Text.Trim());

        // The delegate is reassigned below to pick the item code from whichever picker matches
        // each class dropdown.
        Func<string> NullCatch = () =>
        {
            return "";
        };

        //消费数据
        conditions.Add("ckSaleDay", (this.ckSaleDay.Checked) ? "1" : "0");
        conditions.Add("dropSaleDayType", this.dropSaleDayType.SelectedValue);
        conditions.Add("txtNumSaleDay", this.txtNumSaleDay.Text);
        // Ranges are stored as "begin|end", the form GetFindCondToControls splits on the pipe.
        conditions.Add("txtBeginAndEnd", string.Format("{0}|{1}", this.txtBeginAndEnd.Text, this.txtBeginAndEnd.Text2));

        // Validated only when the filter is on and in range mode; unparsable dates make
        // DateTime.Parse throw, which also reaches the caller.
        if (ckSaleDay.Checked && dropSaleDayType.SelectedValue == "指定日期")
        {
            DateTime beginDay = DateTime.Parse(this.txtBeginAndEnd.Text);
            DateTime endDay = DateTime.Parse(this.txtBeginAndEnd.Text2);
            if (beginDay > endDay)
            {
                throw new Exception("消费日期开始时间不能大于结束时间！");
            }
        }

        conditions.Add("txtNumSaleCnt", this.txtNumSaleCnt.Text);

        conditions.Add("ckSaleAmtLessOrEqualTo", (this.ckSaleAmtLessOrEqualTo.Checked) ? "1" : "0");
        conditions.Add("txtSaleAmtLess", this.txtSaleAmtLess.Text);

        conditions.Add("ckSaleAmtGreatOrEqualTo", (this.ckSaleAmtGreatOrEqualTo.Checked) ? "1" : "0");
        conditions.Add("txtSaleAmtGreat", this.txtSaleAmtGreat.Text);

        conditions.Add("ckSaleItem", (this.ckSaleItem.Checked) ? "1" : "0");

        conditions.Add("dropItemClass", this.dropItemClass.SelectedValue);
        NullCatch = () =>
        {
            string strItemSearch = string.Empty;
            switch (this.dropItemClass.SelectedValue)
            {
                case "商品":
                    strItemSearch = this.ucItemInfo.objNo.Text.Trim();
                    break;
                case "类别":
                    strItemSearch = this.ucItemCls.objNo.Text.Trim();
                    break;
                case "品牌":
                    strItemSearch = this.ucBrand.objNo.Text.Trim();
                    break;
                default:
                    strItemSearch = this.ucItemInfo.objNo.Text.Trim();
                    break;
            }
            return strItemSearch;
        };
        // The stored code comes from the visible picker; an unknown class reads the goods picker,
        // matching the restore side.
        conditions.Add("ucItemInfo", NullCatch.Invoke());
        conditions.Add("dropNotOrSaleItem", this.dropNotOrSaleItem.SelectedValue);

        conditions.Add("dropItemClass_a", this.dropItemClass_a.SelectedValue);
        NullCatch = () =>
        {
            string strItemSearch = string.Empty;
            switch (this.dropItemClass_a.SelectedValue)
            {
                case "商品":
                    strItemSearch = this.ucItemInfo_a.objNo.Text.Trim();
                    break;
                case "类别":
                    strItemSearch = this.ucItemCls_a.objNo.Text.Trim();
                    break;
                case "品牌":
                    strItemSearch = this.ucBrand_a.objNo.Text.Trim();
                    break;
                default:
                    strItemSearch = this.ucItemInfo_a.objNo.Text.Trim();
                    break;
            }
            return strItemSearch;
        };
        conditions.Add("ucItemInfo_a", NullCatch.Invoke());

        //未消费数据
        conditions.Add("ckNotSaleDay", (this.ckNotSaleDay.Checked) ? "1" : "0");
        // Not-sold values are stored even while unchecked, so the saved JSON always carries the
        // full key set.
        conditions.Add("dropNotSaleDayType", this.dropNotSaleDayType.SelectedValue);
        conditions.Add("txtNumNotSaleDay", this.txtNumNotSaleDay.Text);

        conditions.Add("ucBeginAndEnd_NotSaleDay", string.Format("{0}|{1}", this.ucBeginAndEnd_NotSaleDay.Text, this.ucBeginAndEnd_NotSaleDay.Text2));
        if (ckNotSaleDay.Checked && dropNotSaleDayType.SelectedValue == "指定日期")
        {
            DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_NotSaleDay.Text);
            DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_NotSaleDay.Text2);
            if (beginDay > endDay)
            {
                throw new Exception("未消费日期开始时间不能大于结束时间！");
            }
        }

        //首次消费
        conditions.Add("ckFirstSaleDay", (this.ckFirstSaleDay.Checked) ? "1" : "0");
        conditions.Add("dropFirstSaleDayType", this.dropFirstSaleDayType.SelectedValue);
        conditions.Add("txtNumFirstSaleDay", this.txtNumFirstSaleDay.Text);

        // First- and last-sale filters also save their branch picker codes next to the range.
        conditions.Add("ucBeginAndEnd_FirstSaleDay", string.Format("{0}|{1}", this.ucBeginAndEnd_FirstSaleDay.Text, this.ucBeginAndEnd_FirstSaleDay.Text2));
        conditions.Add("ucbranchNo_FirstSaleDay", this.ucbranchNo_FirstSaleDay.objNo.Text.Trim());
        if (ckFirstSaleDay.Checked && dropFirstSaleDayType.SelectedValue == "指定日期")
        {
            DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_FirstSaleDay.Text);
            DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_FirstSaleDay.Text2);
            if (beginDay > endDay)
            {
                throw new Exception("首次消费日期开始时间不能大于结束时间！");
            }
        }

        //最后消费
        conditions.Add("ckLastSaleDay", (this.ckLastSaleDay.Checked) ? "1" : "0");
        conditions.Add("dropLastSaleDayType", this.dropLastSaleDayType.SelectedValue);
        conditions.Add("txtNumLastSaleDay", this.txtNumLastSaleDay.Text);

        conditions.Add("ucBeginAndEnd_LastSaleDay", string.Format("{0}|{1}", this.ucBeginAndEnd_LastSaleDay.Text, this.ucBeginAndEnd_LastSaleDay.Text2));
        conditions.Add("ucbranchNo_LastSaleDay", this.ucbranchNo_LastSaleDay.objNo.Text.Trim());
        if (ckLastSaleDay.Checked && dropLastSaleDayType.SelectedValue == "指定日期")
        {
            DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_LastSaleDay.Text);
            DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_LastSaleDay.Text2);
            if (beginDay > endDay)
            {
                throw new Exception("最后消费日期开始时间不能大于结束时间！");
            }
        }

        //会员注册数据
        conditions.Add("ckRegisterDay", (this.ckRegisterDay.Checked) ? "1" : "0");
        conditions.Add("dropRegisterDayType", this.dropRegisterDayType.SelectedValue);
        conditions.Add("txtNumRegisterDay", this.txtNumRegisterDay.Text);
        conditions.Add("ucBeginAndEnd_RegisterDay", string.Format("{0}|{1}", this.ucBeginAndEnd_RegisterDay.Text, this.ucBeginAndEnd_RegisterDay.Text2));
        if (ckRegisterDay.Checked && dropRegisterDayType.SelectedValue == "指定日期")
        {
            DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_RegisterDay.Text);
            DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_RegisterDay.Text2);
            if (beginDay > endDay)
            {
                throw new Exception("注册时间日期开始时间不能大于结束时间！");
            }
        }

        //生日
        conditions.Add("ckBirthDay", (this.ckBirthDay.Checked) ? "1" : "0");
        conditions.Add("dropBirthDayType", this.dropBirthDayType.SelectedValue);
        conditions.Add("txtNumBirthDay", this.txtNumBirthDay.Text);
        conditions.Add("ucBeginAndEnd_BirthDay", string.Format("{0}|{1}", this.ucBeginAndEnd_BirthDay.Text, this.ucBeginAndEnd_BirthDay.Text2));
        // Birthday ranges are checked only in the two range modes; count mode has no range to
        // compare.
        if (ckBirthDay.Checked)
        {
            if (dropBirthDayType.SelectedValue == "指定年月日" || dropBirthDayType.SelectedValue == "指定月日")
            {
                DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_BirthDay.Text);
                DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_BirthDay.Text2);
                if (beginDay > endDay)
                {
                    throw new Exception("会员生日日期开始时间不能大于结束时间！");
                }
            }
        }

        //宝宝生日
        conditions.Add("ckBabyBirthDay", (this.ckBabyBirthDay.Checked) ? "1" : "0");
        conditions.Add("dropSectionOrDay", this.dropSectionOrDay.SelectedValue);
        conditions.Add("dropBabyBirthDayType", this.dropBabyBirthDayType.SelectedValue);
        conditions.Add("txtNumBabyBirthDay", this.txtNumBabyBirthDay.Text);
        conditions.Add("ucBeginAndEnd_BabyBirthDay", string.Format("{0}|{1}", this.ucBeginAndEnd_BabyBirthDay.Text, this.ucBeginAndEnd_BabyBirthDay.Text2));
        conditions.Add("dropBabySexType", this.dropBabySexType.SelectedValue);

        // Baby ranges are compared only when the section mode is the date choice and a range mode
        // is selected.
        if (ckBabyBirthDay.Checked && this.dropSectionOrDay.SelectedValue == "指定日期")
        {
            if (dropBabyBirthDayType.SelectedValue == "指定年月日" || dropBabyBirthDayType.SelectedValue == "指定月日")
            {
                DateTime beginDay = DateTime.Parse(this.ucBeginAndEnd_BabyBirthDay.Text);
                DateTime endDay = DateTime.Parse(this.ucBeginAndEnd_BabyBirthDay.Text2);
                if (beginDay > endDay)
                {
                    throw new Exception("宝宝生日日期开始时间不能大于结束时间！");
                }
            }
        }

        conditions.Add("dropSectionBe", this.dropSectionBe.SelectedValue);
        conditions.Add("dropPregType", this.dropPregType.SelectedValue);

        // The displayed timer type is converted back with GetBabyTimerType(false) before saving.
        string txtTimerType = this.txtTimerType.Text;
        txtTimerType = _planMasterBll.GetBabyTimerType(txtTimerType, false);
        conditions.Add("txtTimerType", txtTimerType);
        conditions.Add("txtSection_start", this.txtSection_start.Text);
        conditions.Add("txtSection_end", this.txtSection_end.Text);

        conditions.Add("ckBabyGreaterThan", (this.ckBabyGreaterThan.Checked) ? "1" : "0");
        conditions.Add("txtBabyGreaterThan", this.txtBabyGreaterThan.Text.Trim());

        //会员积分数据
        conditions.Add("ckIntegralLess", (this.ckIntegralLess.Checked) ? "1" : "0");
        conditions.Add("txtIntegralLess", this.txtIntegralLess.Text);

        conditions.Add("ckIntegralGreat", (this.ckIntegralGreat.Checked) ? "1" : "0");
        conditions.Add("txtIntegralGreat", this.txtIntegralGreat.Text);

        //会员消费数据
        if (SIString.TryDec(txtVipSumAmtBegin.Text) > 0 && SIString.TryDec(txtVipSumAmtEnd.Text) > 0 && SIString.TryDec(txtVipSumAmtEnd.Text) < SIString.TryDec(txtVipSumAmtBegin.Text))
        {
            // Bounds are compared only when both are above zero; for example, 100 and 50 throws,
            // while 0 and 50 passes as an open start. The count bounds follow the same rule.
            txtVipSumAmtEnd.Focus();
            throw new Exception("累计消费金额，起始条件不应该大于结束条件！");
        }
        if (SIString.TryDec(txtVipSumCntBegin.Text) > 0 && SIString.TryDec(txtVipSumCntEnd.Text) > 0 && SIString.TryDec(txtVipSumCntEnd.Text) < SIString.TryDec(txtVipSumCntBegin.Text))
        {
            txtVipSumCntEnd.Focus();
            throw new Exception("累计消费次数，起始条件不应该大于结束条件！");
        }

        conditions.Add("txtVipSumAmtBegin", txtVipSumAmtBegin.Text);
        conditions.Add("txtVipSumAmtEnd", txtVipSumAmtEnd.Text);
        conditions.Add("txtVipSumCntBegin", txtVipSumCntBegin.Text);
        conditions.Add("txtVipSumCntEnd", txtVipSumCntEnd.Text);

        // The returned map holds plain strings; checkbox states appear as "1" or "0".
        return conditions;
    }
    #endregion
    /// <summary>
    /// Uses the CSS display style rather than Visible, so both section panels stay rendered and
    /// post back their values. "指定区间" shows panel b; anything else shows panel a.
    /// </summary>
    protected void dropSectionOrDay_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = sender as DropDownList;
        if (d.SelectedValue == "指定区间")
        {
            dv_baby_sect_b.Style["display"] = "block";
            dv_baby_sect_a.Style["display"] = "none";
        }
        else
        {
            dv_baby_sect_a.Style["display"] = "block";
            dv_baby_sect_b.Style["display"] = "none";
        }
    }

    /// <summary>
    /// Preg type "1" fixes the baby sex to "全部" and disables the choice; other values re-enable it
    /// without changing the selection.
    /// </summary>
    protected void dropPregType_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = sender as DropDownList;
        if (d.SelectedValue == "1")
        {
            this.dropBabySexType.Enabled = false;
            this.dropBabySexType.SelectedValue = "全部";
        }
        else
        {
            this.dropBabySexType.Enabled = true;
        }
    }

    /// <summary>
    /// Loads the selected section's row and copies its bounds, converted timer type and preg type
    /// into the controls, then runs the preg handler so the sex dropdown follows. No row leaves the
    /// fields unchanged.
    /// </summary>
    protected void dropSectionBe_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList d = sender as DropDownList;
        var section_id = d.SelectedValue;
        DataTable dtSection = this._planMasterBll.GetBabySectionById(section_id);
        if (dtSection != null && dtSection.Rows.Count > 0)
        {
            DataRow rows = dtSection.Rows[0];

            string section_start = string.Empty;
            string section_end = string.Empty;
            string time_type = string.Empty;
            string preg_type = string.Empty;

            section_start = SIString.TryStr(rows["section_start"]);
            section_end = SIString.TryStr(rows["section_end"]);
            time_type = SIString.TryStr(rows["time_type"]);
            // A missing preg type defaults to "0", which keeps the sex choice enabled.
            preg_type = SIString.TryStr(rows["preg_type"],"0");

            this.txtSection_start.Text = section_start;
            this.txtSection_end.Text = section_end;
            this.txtTimerType.Text = this._planMasterBll.GetBabyTimerType(time_type, true);

            this.dropPregType.SelectedValue = preg_type;
            this.dropPregType_SelectedIndexChanged(this.dropPregType, null);

        }
    }
    /// <summary>
    /// Moves the client tabs one step back from the index posted in tabsIndex; non-numeric input
    /// counts as 0 and the result never drops below 0, so "abc" or "0" both select tab 0.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        string idx = this.tabsIndex.Value;
        int iIndex = 0;
        if (!int.TryParse(idx, out iIndex))
        {
            iIndex = 0;
        }
        iIndex--;
        if (iIndex < 0)
        {
            iIndex = 0;
        }
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_TabsSelect", string.Format("func_TabsSelect({0});", iIndex), true);
    }

    /// <summary>
    /// Moves one step forward, capped at 3; for example, "3" stays 3 and "1" becomes 2.
    /// </summary>
    protected void btnForward_Click(object sender, EventArgs e)
    {
        string idx = this.tabsIndex.Value;
        int iIndex = 0;
        if (!int.TryParse(idx, out iIndex))
        {
            iIndex = 0;
        }
        iIndex++;
        if (iIndex > 3)
        {
            iIndex = 3;
        }
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "func_TabsSelect", string.Format("func_TabsSelect({0});", iIndex), true);
    }

    /// <summary>
    /// Builds and validates the plan, then inserts or updates it. A new plan gets a number from
    /// GetSheetNo("MK"), copied into its members, items and certificates before Insert. Success
    /// alerts and redirects to the saved plan; any thrown message is shown instead.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            var master = new t_vip_mk_plan_master();
            master = GetSheetEntity();

            if (IsNew)
            {
                master.plan_no = PubClass.GetSheetNo("MK");

                if (master.vips != null)
                {
                    // Child rows were built before the number existed, so the new number is pushed
                    // into each list here.
                    master.vips.ForEach(v => v.plan_no = master.plan_no);
                }
                if (master.items != null)
                {
                    master.items.ForEach(v => v.plan_no = master.plan_no);
                }
                if (master.certs != null)
                {
                    master.certs.ForEach(v => v.plan_no = master.plan_no);
                }
                _planMasterBll.Insert(master);
            }
            else
            {
                _planMasterBll.Update(master);
            }
            // GetUrl opens the saved plan in edit mode; InitPlan then marks it not new.
            Alert("保存成功！", GetUrl(master.plan_no), this.Page);
        }
        catch (Exception e1)
        {

            Alert(e1.Message, this.Page);
        }
    }
    /// <summary>
    /// Turns the form into a plan master, throwing an exception with a message for the first rule
    /// broken. It takes a clone of MasterModel for an existing plan and a fresh model for a new
    /// one, then fills the type, members, gift settings, items, certificates and find_cond.
    /// btnSave_Click is its caller.
    /// </summary>
    protected t_vip_mk_plan_master GetSheetEntity()
    {
        Func<string> markPlanType;
        Dictionary<string, string> conds;
        Dictionary<string, string> conditionGiftItem;
        string vipIDs;
        Dictionary<string, string> vipConds;
        List<string> vipIds;
        Action<string> vipAction;
        DateTime sendBeginTime;
        DateTime sendEndTime;

        var master = new t_vip_mk_plan_master();
        try
        {
            markPlanType = () =>
            {
                return "";
            };

            conds = new Dictionary<string, string>();
            conditionGiftItem = new Dictionary<string, string>();
            try
            {
                // The true argument makes an import contribute the typed card id rather than the
                // imported list to the saved filters.
                conds = GetConditions(true);
                conditionGiftItem = GetConditionsItem();
            }
            catch (Exception e1)
            {
                throw e1;
            }

            if (!IsNew)
            {
                // Cloning keeps fields the form does not show, such as plan_no and approve_flag,
                // without changing the ViewState model.
                master = MasterModel.Clone() as t_vip_mk_plan_master;
            }
            else
            {
                master.branch_flag = GVar.LoginBranchNo;
            }
            // The plan name is trimmed and must not be empty.
            master.plan_name = this.plan_name.Text.Trim();
            if (master.plan_name == string.Empty)
            {
                throw new Exception("方案名称不能为空！");
            }

            master.plan_memo = this.plan_memo.Text.Trim();
            master.oper_date = DateTime.Now;
            master.oper_man = GVar.OperId;

            #region get plan_type
            // Radios are tested in a fixed order and the first checked wins: life "2", birthday
            // "3", dormant "4", group "5", custom "9", otherwise "1". This mirrors the switch in
            // InitPlan.
            markPlanType = new Func<string>(() =>
            {
                switch (true)
                {
                    case true:
                        if (market_life.Checked)
                        {
                            return "2";
                        }
                        if (market_birthday.Checked)
                        {
                            return "3";
                        }
                        if (market_dormant.Checked)
                        {
                            return "4";
                        }
                        if (market_group.Checked)
                        {
                            return "5";
                        }
                        if (market_custom.Checked)
                        {
                            return "9";
                        }
                        return "1";

                    default:
                        return "1";
                }
            });//获取方案类别

            #endregion

            master.Plan_type = markPlanType.Invoke();

            #region getVips
            master.vips = new List<t_vip_mk_plan_vip>();

            if (true)
            {
                vipIDs = string.Empty;
                List<t_vip_mk_plan_vip> lstVips = new List<t_vip_mk_plan_vip>();
                // With select-all set to "true" in any letter case, members come from a live query
                // with the current filters and operator context. Otherwise they come from the
                // comma list of card ids kept in pageSelectVip.
                if (pageCheckAllVip.Value.ToLower() == bool.TrueString.ToLower())
                {
                    vipConds = new Dictionary<string, string>();
                    // The false argument puts the imported card list into the query when an import
                    // is active.
                    vipConds = GetConditions(false);
                    vipConds.Add("sale_flag",GVar.Sale_flag.ToString());
                    vipConds.Add("sale_id",GVar.Sale_id);
                    vipConds.Add("oper_id",GVar.OperId);
                    lstVips = _planMasterBll.GetGiftVipInfo(vipConds);
                    if (lstVips != null)
                    {
                        lstVips.ForEach(v => v.plan_no = master.plan_no);
                    }
                    GetConditions(true);
                }
                else
                {
                    // Each comma-separated id becomes one member row; empty segments, as in
                    // "A1,,B2", become rows with an empty card_id.
                    vipIDs = this.pageSelectVip.Value.Trim();
                    if (vipIDs != string.Empty)
                    {
                        vipIds = new List<string>();
                        vipIds.AddRange(vipIDs.Split(','));

                        if (vipIds.Count() > 0)
                        {
                            vipAction = (id) =>
                            {
                                lstVips.Add(
                                    new t_vip_mk_plan_vip
                                    {
                                        plan_no = master.plan_no,
                                        card_id = id
                                    }
                                );
                            };

                            vipIds.ForEach(vipAction);
                        }
                    }
                }
                master.vips = lstVips;
            }
           
            // Group plans need members only once approve_flag is "1"; every other type needs at
            // least one member.
            if ("5".Equals(master.Plan_type))
            {
                if (!string.IsNullOrEmpty(master.approve_flag) && "1".Equals(master.approve_flag) && (master.vips == null || master.vips.Count <= 0))
                {
                    throw new Exception("筛选会员中的会员选择不能为空！");
                }
            }
            else
            {
                if (master.vips == null || master.vips.Count <= 0)
                {
                    throw new Exception("筛选会员中的会员选择不能为空！");
                }
            }
            #endregion

            // send_type is recomputed from the four gift radios, independent of the value held in
            // MasterModel.
            markPlanType = new Func<string>(() =>
            {
                return this.getSendTpye();
            });
            master.send_type = markPlanType.Invoke();

            // Unparsable gift dates become 1900-01-01; the ordering check below runs only for
            // goods gifts.
            if (!DateTime.TryParse(this.txtGiftValidDayBegin.Text, out sendBeginTime))
            {
                sendBeginTime = new DateTime(1900, 1, 1);
            }
            if (!DateTime.TryParse(this.txtGiftValidDayEnd.Text, out sendEndTime))
            {
                sendEndTime = new DateTime(1900, 1, 1);
            }
            master.Send_begin_date = sendBeginTime;
            master.Send_end_date = sendEndTime;

            master.certs = new List<t_vip_mk_plan_cert>();
            master.Cert_code = "";

            var certssel = new List<t_vip_mk_plan_cert>();

            // Certificates come from the ViewState model unless the Session flag is true, in which
            // case the Session model's list is used.
            certssel = this.MasterModel.certs;
            if (Session["MasterModel_Cert_Flag"] != null && Convert.ToBoolean(Session["MasterModel_Cert_Flag"]))
            {
                var MasterModelCert = Session["MasterModel_VipMarkPlanCertInfo"] as t_vip_mk_plan_master;
                certssel = MasterModelCert.certs;
            }
            master.certs = certssel;

            // Blank or invalid amount and quantity text become 0, so the gift checks below catch
            // them.
            master.send_amt = SIString.TryDec(this.txtGiftAmt.Text.Trim(), 0.00M);
            master.send_num = SIString.TryInt(txtNumGiftValidDay.Text.Trim(), 0);
            master.send_content = SIString.TryStr(this.txtSendContent.Text);

            master.items = new List<t_vip_mk_plan_item>();

            Action<string> addItemAction = null;

            var strItems = String.Empty;
            if (true)
            {
                List<t_vip_mk_plan_item> lstItems = new List<t_vip_mk_plan_item>();
                strItems = this.pageSelectItem.Value.Trim();
                // Items are taken only while the goods gift is checked; otherwise the list stays
                // empty. Each item carries the plan's send_num as its quantity.
                if (this.rdo_gift_item.Checked && strItems != string.Empty)
                {
                    var items = new List<string>();
                    items.AddRange(strItems.Split(','));
                    addItemAction = (item) =>
                    {
                        lstItems.Add(
                            new t_vip_mk_plan_item
                            {
                                item_no = item,
                                plan_no = master.plan_no,
                                send_num = master.send_num
                            }
                        );
                    };
                    items.ForEach(addItemAction);
                }
                master.items = lstItems;
            }
            // Goods gifts need items, an ordered date window and a positive quantity.
            if (master.send_type.Substring(0, 1) == "1")
            {
                if (master.items == null || master.items.Count <= 0)
                {
                    throw new Exception("赠送商品时，单据选择的赠品不能为空！");
                }
                if (master.Send_begin_date > master.Send_end_date)
                {
                    throw new Exception("赠品有效日期的开始日期不能大于结束日期！");
                }
                // A null quantity passes this test; zero or negative throws.
                if (!(master.send_num > 0) && master.send_num != null)
                {
                    throw new Exception("赠送商品时，必须输入赠品数量！");
                }
            }
            if (master.send_type.Substring(1, 1) == "1")
            {
                if (master.certs == null || master.certs.Count <= 0)
                {
                    throw new Exception("赠送礼券时，必须选择礼券类型！");
                }
                // Each certificate receives the plan number when one exists; a null count passes,
                // while zero or negative throws.
                master.certs.ForEach(v =>
                {
                    if (master.plan_no != string.Empty)
                    {
                        v.plan_no = master.plan_no;
                    }
                    if (!(v.send_num > 0) && v.send_num != null)
                    {
                        throw new Exception("赠送礼券时，送券数量不能为0！");
                    }
                });
            }
            // An amount gift needs a positive amount; a null amount is not rejected.
            if (master.send_type.Substring(2, 1) == "1")
            {
                if (!(master.send_amt > 0) && master.send_amt != null)
                {
                    throw new Exception("赠送金额不能为0！");
                }
            }
            if (master.send_type.Substring(3, 1) == "1")
            {
                if (String.IsNullOrWhiteSpace(master.send_content))
                {
                    throw new Exception("营销文本不能为空！");
                }
                // Length is measured with GetByteLength, the same measure
                // txtSendContent_TextChanged shows next to the box.
                if (master.send_content.GetByteLength() > 500)
                {
                    throw new Exception("营销文本长度不能大于500！");
                }
            }
            // Group plans save the group list from hidMkGroups with leading and trailing commas
            // stripped, so ",3,7," becomes "3,7".
            if("5".Equals(master.Plan_type)){
                master.find_cond = hidMkGroups.Value;
                if (!string.IsNullOrEmpty(master.find_cond) && master.find_cond.IndexOf(",") > -1)
                {
                    master.find_cond = master.find_cond.Trim(new char[] { ',' });
                }
            }else{
                #region filter_cond
                // Other types save filters and gift-goods search fields as one flat JSON object.
                // The two key sets do not overlap, so JObject.Add does not meet a duplicate name.
                JObject jFilter = new JObject();

                foreach (var s1 in conds.Keys)
                {
                    jFilter.Add(s1, conds[s1]);
                }

                foreach (var s2 in conditionGiftItem.Keys)
                {
                    jFilter.Add(s2, conditionGiftItem[s2]);
                }

                string sFindCond = string.Empty;
                sFindCond = JsonConvert.SerializeObject(jFilter);
                master.find_cond = sFindCond;
                #endregion
            }
            // At least one gift kind must be chosen; "0000" means none.
            if (string.IsNullOrEmpty(master.send_type) || "0000".Equals(master.send_type.Trim()))
            {
                throw new Exception("请勾选赠送信息！");
            }
        }
        catch (Exception e)
        {

            throw e;
        }


        return master;
    }
    /// <summary>
    /// Leaves closing to the client: the parent window closes only if func_ClosePage returns true.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        var isSave = pageSaveFlag.Value == "True";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "page_close", "if(func_ClosePage()){parent.close();}", true);
    }

    #region 礼品页面调查询的方法
    /// <summary>
    /// Gift-goods search fields for gvItemCls_Bind, also merged into find_cond;
    /// GetFindCondToControls reads back the same four keys.
    /// </summary>
    protected Dictionary<string, string> GetConditionsItem()
    {
        Dictionary<string, string> conditionItem = new Dictionary<string, string>();

        conditionItem.Add("strItemNo", this.ucGiftItemNo.objNo.Text.Trim());
        conditionItem.Add("txtItemSubNo", this.txtItemSubNo.Text.Trim());
        conditionItem.Add("ucGiftItemCls", this.ucGiftItemCls.objNo.Text.Trim());
        conditionItem.Add("ucGiftBrand", this.ucGiftBrand.objNo.Text.Trim());

        return conditionItem;
    }
    #endregion

    /// <summary>
    /// A fresh member query ends import mode and drops earlier selections. The grid then binds from
    /// the filters, because pagePlanFlag "0" stops it loading the saved plan list.
    /// </summary>
    protected void btnVipQuery_Click(object sender, EventArgs e)
    {
        try
        {
            this.isImport = false;
            this.ViewState["isImport"] = this.isImport;
            this.pagePlanFlag.Value = "0";
            this.pageSelectVip.Value = ""; //若是会员确定查询视图的话，那么要清空retain数据
            this.gvVipInfo.DataTableBing();
            // The client-side hidden fields are also reset through hard-coded ids, which must
            // match the ids the controls render with.
            RegisterJs("$('#ctl00_MPContent_pagePlanFlag').val('0');$('#ctl00_MPContent_pageSelectVip').val(''),$('#ctl00_MPContent_pageCheckAllVip').val(false)", this.Page);
        }
        catch (Exception e1)
        {
            Alert(e1.Message, upSearch.Page);
        }
    }

    /// <summary>
    /// Same reset for the gift-goods grid: the saved list is replaced by a live search.
    /// </summary>
    protected void btnItemQuery_Click(object sender, EventArgs e)
    {
        try
        {
            this.pagePlanFlag.Value = "0";
            this.pageSelectItem.Value = "";
            this.gvItemCls.DataTableBing();
            RegisterJs("$('#ctl00_MPContent_pagePlanFlag').val('0');$('#ctl00_MPContent_pageSelectItem').val('')", this.Page);
        }
        catch (Exception e1)
        {
            Alert(e1.Message, upGift.Page);
        }
    }

    /// <summary>
    /// Binds the member grid with stored-procedure paging at 50 rows. pagePlanFlag "1" loads the
    /// members saved under pagePlanNo; otherwise the live filters with the import list are used.
    /// The menuId query value must be present for the column settings call.
    /// </summary>
    protected void gvVipInfo_Bind()
    {
        EVMETOR.WebControl.ColumnsSetting.GetSettings(Request["menuId"].Trim(), (int)MenuType.页面方式, BasePage.GVar.OperId, this.gvVipInfo);
        PagingBase pb = EVMETOR.WebControl.ColumnsSetting.GetPagingModel(this.gvVipInfo);

        string loginBranchNo = GVar.LoginBranchNo;
        bool isAreaLogin = GVar.IsAreaOper;
        string vipManageByArea = VipManageByArea;
        string areaBranchNo = GVar.CBranchAearNo;
        Dictionary<string, string> conds = new Dictionary<string, string>();
        try
        {
            string pageFlag = this.pagePlanFlag.Value.Trim();
            if (pageFlag == "1")
            {
                conds = new Dictionary<string, string>();
                conds.Add("plan_no", this.pagePlanNo.Value);
                conds.Add("PlanFlag", "1");
            }
            else
            {
                // Validation exceptions from GetConditions land in the catch below and are shown
                // as alerts.
                conds = GetConditions(false);
            }
            conds.Add("sale_flag", GVar.Sale_flag.ToString());
            conds.Add("sale_id", GVar.Sale_id);
            conds.Add("oper_id", GVar.OperId);
            pb.PageSize =50;
            pb.PagingMethod = PagnationMethod.StoreProce;

            pb = _planMasterBll.GetGiftVipInfo(pb, conds);
            ((GridView)gvVipInfo).PageSize = 50;

            EVMETOR.WebControl.ColumnsSetting.SetPagingModel(pb, this.gvVipInfo); this.upVipInfo.Update();
        }
        catch (Exception e)
        {
            Alert(e.Message, this.Page);
        }
    }

    /// <summary>
    /// Binds the gift-goods grid with 10 rows per page, from the saved plan list or from the gift
    /// search fields. A failure while building conditions alerts and skips the query.
    /// </summary>
    protected void gvItemCls_Bind()
    {
        EVMETOR.WebControl.ColumnsSetting.GetSettings(Request["menuId"].Trim(), (int)MenuType.页面方式, BasePage.GVar.OperId, this.gvItemCls);
        PagingBase pb = EVMETOR.WebControl.ColumnsSetting.GetPagingModel(this.gvItemCls);
        Dictionary<string, string> conds = new Dictionary<string, string>();
        try
        {
            string pageFlag = this.pagePlanFlag.Value.Trim();
            if (pageFlag == "1")
            {
                conds = new Dictionary<string, string>();
                conds.Add("plan_no", this.pagePlanNo.Value);
                conds.Add("PlanFlag", "1");
            }
            else
            {
                conds = GetConditionsItem();
            }
        }
        catch (Exception e)
        {
            Alert(e.Message, this.Page);
            return;
        }

        pb.PageSize =10;
        pb.PagingMethod = PagnationMethod.StoreProce;

        pb = _planMasterBll.GetGiftGoodsInfo(pb, conds);
        ((GridView)gvItemCls).PageSize = 10;

        EVMETOR.WebControl.ColumnsSetting.SetPagingModel(pb, this.gvItemCls); this.upGift.Update();
    }

    /// <summary>
    /// Builds the edit URL for a saved plan from the current address without its query string. The
    /// tick count makes each URL distinct. menuId must be in the current query string.
    /// </summary>
    protected string GetUrl(string planNo)
    {
        string add_url = Request.Url.ToString();
        add_url = add_url.Split('?')[0];
        add_url = add_url + "?operType=3&filter=" + DateTime.Now.Ticks.ToString() + "&menuId=" + Request.QueryString["menuId"].ToString() + "&plan_no=" + planNo;
        return add_url;
    }

    protected void rdo_gift_item_CheckedChanged(object sender, EventArgs e)
    {
        this.InitGiftCheck();
    }

    /// <summary>
    /// Besides updating gift inputs, this refreshes the model JSON and the Session copy so the
    /// certificate editor sees the current send_type.
    /// </summary>
    protected void rdo_gift_cert_CheckedChanged(object sender, EventArgs e)
    {
        this.InitGiftCheck();


        var certsModels = new List<t_vip_mk_plan_cert>();

        string _jsonMasterModelCert = string.Empty;

        _jsonMasterModelCert = JsonConvert.SerializeObject(MasterModel);

        this.hidMkPlanInfo.Value = _jsonMasterModelCert;

        Session["MasterModel_VipMarkPlanCertInfo"] = this.MasterModel;
    }

    protected void rdo_gift_amt_CheckedChanged(object sender, EventArgs e)
    {
        this.InitGiftCheck();
    }

    protected void rdo_gift_content_CheckedChanged(object sender, EventArgs e)
    {
        this.InitGiftCheck();
    }

    /// <summary>
    /// Enables the certificate button, amount box and text box to match their radios, then stores
    /// the recomputed send_type in MasterModel. The goods radio has no input toggled here.
    /// </summary>
    private void InitGiftCheck()
    {
        if (rdo_gift_cert.Checked)
        {
            this.btnGiftCert.Enabled = true;
        }
        else
        {
            this.btnGiftCert.Enabled = false;
        }

        if (rdo_gift_amt.Checked)
        {
            this.txtGiftAmt.Enabled = true;
        }
        else
        {
            this.txtGiftAmt.Enabled = false;
        }

        if (rdo_gift_content.Checked)
        {
            this.txtSendContent.Enabled = true;
        }
        else
        {
            this.txtSendContent.Enabled = false;
        }

        Func<string> defOper = new Func<string>(() =>
        {
            return "1000";
        });
        defOper = new Func<string>(() =>
        {
            return this.getSendTpye();
        });

        this.MasterModel.send_type = defOper.Invoke();
    }

    /// <summary>
    /// Shows the byte length that GetSheetEntity compares against 500.
    /// </summary>
    protected void txtSendContent_TextChanged(object sender, EventArgs e)
    {
        this.labContentCount.Text = string.Format("输入字符数量({0})", this.txtSendContent.Text.GetByteLength());
    }
    /// <summary>
    /// Builds send_type from the four gift radios in the order goods, certificate, amount and text;
    /// for example, goods and text checked give "1001".
    /// </summary>
    private string getSendTpye()
    {
        string result = "0000";
        if (rdo_gift_item.Checked)
        {
            result = "1";
        }
        else
        {
            result = "0";
        }

        if (rdo_gift_cert.Checked)
        {
            result += "1";
        }
        else
        {
            result += "0";
        }

        if (rdo_gift_amt.Checked)
        {
            result += "1";
        }
        else
        {
            result += "0";
        }
        if (rdo_gift_content.Checked)
        {
            result += "1";
        }
        else
        {
            result += "0";
        }

        return result;
    }
    /// <summary>
    /// Import needs a file name first; the actual file comes from the fileUploadItemNo control.
    /// </summary>
    protected void btnImport_Click(object sender, EventArgs e)
    {
        string filename = this.hideFileName.Value.Trim();
        if (string.IsNullOrEmpty(filename))
        {
            Alert("请先选择要导入的文件，然后再导入!", this.Page);
            return;
        }
        UploadAndImportFile(filename, "fileUploadItemNo");
    }

    /// <summary>
    /// 上传并导入Excel文件
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="strUploadType"></param>
    private void UploadAndImportFile(string fileName, string strUploadType)
    {
        // Saves the uploaded spreadsheet to a folder, reads card ids from column A of its first
        // sheet, then stores them for GetConditions and rebinds the member grid. The saved file is
        // deleted afterwards. Errors are shown in full through Alert.
        try
        {
            string fileFolder;
            try
            {
                // The folder is the third semicolon-separated part of the ChartImageHandler
                // setting with its first four characters removed, mapped to a server path. A
                // missing or malformed setting alerts and stops.
                fileFolder = Server.MapPath(ConfigurationManager.AppSettings["ChartImageHandler"].Split(';')[2].Substring(4));
            }
            catch
            {
                Alert("Web.config配置文件中上传路径ChartImageHandler未配置正确!", this.Page);
                return;
            }
            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }
            string strFileName = Path.GetFileNameWithoutExtension(fileName);
            string strFileType = Path.GetExtension(fileName);
            // A timestamp is added to the name, so "cards.xlsx" is saved as "cards" followed by 14
            // digits and ".xlsx".
            string strNewFileName = string.Format("{0}{1}{2}", strFileName, DateTime.Now.ToString("yyyyMMddhhmmss"), strFileType);
            var fullFileName = Path.Combine(fileFolder, strNewFileName);
            if (File.Exists(fullFileName))
            {
                File.Delete(fullFileName);
            }
            // Only .xls and .xlsx pass this check.
            if (!strFileType.ToUpper().Equals(".XLS") && !strFileType.ToUpper().Equals(".XLSX"))
            {
                Alert("导入的格式不正确，只能导入xls文件", this.Page);
                return;
            }
            if (strUploadType.Equals("fileUploadItemNo"))
            {
                this.fileUploadItemNo.PostedFile.SaveAs(fullFileName);
            }

            List<string> cardIds = new List<string>();

            //txt文件
            if (strFileType.ToUpper().Equals(".TXT"))
            {
                using (StreamReader sr = new StreamReader(fullFileName, System.Text.Encoding.GetEncoding("GB2312")))
                {
                    String line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        cardIds.Add(line);
                    }
                }
            }

            //excel2003文件
            if (strFileType.ToUpper().Equals(".XLS"))
            {
                DataTable dsExcel = new DataTable();

                using (FileStream file = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
                {

                    // HSSF reads the older binary .xls format; XSSF below reads .xlsx.
                    NPOI.HSSF.UserModel.HSSFWorkbook hssfworkbook = new NPOI.HSSF.UserModel.HSSFWorkbook(file);

                    NPOI.SS.UserModel.ISheet sheet = hssfworkbook.GetSheetAt(0);
                    // Every row of the first sheet is read, including any header row. Missing rows
                    // and empty first cells are skipped, and cell text is taken as ToString
                    // returns it.
                    for (int j = sheet.FirstRowNum; j <= sheet.LastRowNum; j++)
                    {
                        NPOI.SS.UserModel.IRow excelRow = sheet.GetRow(j);
                        if (excelRow == null)
                        {
                            continue;
                        }
                        if (excelRow.GetCell(0) == null)
                        {
                            continue;
                        }
                        string cardId = excelRow.GetCell(0).ToString();
                        cardIds.Add(cardId);
                    }
                }


            }
            if (strFileType.ToUpper().Equals(".XLSX"))
            {
                DataTable dsExcel = new DataTable();

                using (FileStream file = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
                {

                    NPOI.XSSF.UserModel.XSSFWorkbook xssfworkbook = new NPOI.XSSF.UserModel.XSSFWorkbook(file);

                    NPOI.SS.UserModel.ISheet sheet = xssfworkbook.GetSheetAt(0);
                    for (int j = sheet.FirstRowNum; j <= sheet.LastRowNum; j++)
                    {
                        NPOI.SS.UserModel.IRow excelRow = sheet.GetRow(j);
                        if (excelRow == null)
                        {
                            continue;
                        }
                        if (excelRow.GetCell(0) == null)
                        {
                            continue;
                        }
                        string cardId = sheet.GetRow(j).GetCell(0).ToString();
                        cardIds.Add(cardId);
                    }
                }


            }
            // The quoted list serves this request; the raw array in ViewState lets GetConditions
            // rebuild the list on later postbacks.
            this.importCardId = ToQuotedList(cardIds);
            this.isImport = true;
            this.ViewState["isImport"] = this.isImport;
            this.ViewState["importCardId"] = cardIds.ToArray();
            this.gvVipInfo.DataTableBing();

            if (File.Exists(fullFileName))
            {
                File.Delete(fullFileName);
            }

            Alert("导入完成,无效的会员号会自动舍弃", this.Page);
        }
        catch (Exception ex)
        {
            Alert(ex.ToString(), this.Page);
        }
    }

    /// <summary>
    /// Wraps each id in single quotes, doubling quotes inside it, and joins with commas; null
    /// becomes empty. For example, A1 and O'B give "'A1','O''B'".
    /// </summary>
    private static string ToQuotedList(IEnumerable<string> ids)
    {
        return string.Join(",", ids.Select(id => "'" + (id ?? "").Replace("'", "''") + "'"));
    }
}
