/*
 * Creates a stock-check setup sheet for one warehouse, or shows the login branch's sheet that is
 * still unapproved. On first load, BindData fills the warehouse list according to the operator's
 * scope and fills the check-range list. It then either loads the open sheet read-only or leaves
 * the form in new-entry mode. Saving validates category or brand codes for ranges "2" and "3",
 * pruning categories already covered by a listed parent, then inserts a t_im_check_init with a
 * fresh "PD" sheet number through Insert2. ControlState switches the controls between editable new
 * mode and locked view mode.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using EVMETOR.Common;

public partial class ProCode_Stm_CheckNoApply : BasePage
{
    #region Fields
    /// <summary>
    /// Used for the insert on save; BindData creates its own instance to look up the open sheet.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.IMCheckInitBll imCheckInitBll = new EVMETOR.ISHOP4.BLL.IMCheckInitBll();
    /// <summary>
    /// Checks category codes with Exists(code, "0") during save.
    /// </summary>
    private EVMETOR.ISHOP4.BLL.BDItemClsBll _itemClsBll = new EVMETOR.ISHOP4.BLL.BDItemClsBll();
    private EVMETOR.ISHOP4.BLL.BDItemBrandBll _itemBrandBll = new EVMETOR.ISHOP4.BLL.BDItemBrandBll();
    #endregion

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Runs only on first load, because BindData adds items to ddlOperRange and would
            // duplicate them on every postback.
            BindData();
        }
    }
    #endregion

    #region Methods
    private void BindData()
    {
        DataTable dtWareHouse = null;
        #region DataSource
        string sAeraNo = GVar.CBranchAearNo;
        if (GVar.IsAreaOper)
        {
            // Area operators at branch "0000" get the area's branches, filtered to rows whose
            // branch_header is '0000' and sorted by branch_no. Copy keeps the fetched table itself
            // unchanged.
            if (GVar.LoginBranchNo.Equals("0000"))
            {
                dtWareHouse = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll().GetBranchForGoodsCheckingByAreaNo(sAeraNo);
                dtWareHouse = new DataView(dtWareHouse.Copy(), "branch_header='0000' ", "branch_no", DataViewRowState.CurrentRows).ToTable();
            }
            else
            {
                dtWareHouse = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll().GetBranchForGoodsChecking(GVar.LoginBranchNo);
            }
        }
        else if (PubClass.GetSystemValue("isPDorZCbyHead", "0") == "1" && GVar.LoginBranchNo.Equals("0000"))
        {
            dtWareHouse = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll().GetALLBranchForGoodsChecking();
        }
        else
        {
            dtWareHouse = new EVMETOR.ISHOP4.BLL.BDBranchInfoBll().GetBranchForGoodsChecking(GVar.LoginBranchNo);
        }

        // Display text is built per row; for example, branch_no "0001 " and name "Main" give
        // "[0001]Main" after trimming.
        dtWareHouse.Columns.Add("no_name");

        foreach (DataRow dr in dtWareHouse.Rows)
        {
            dr["no_name"] = string.Format("[{0}]{1}", dr["branch_no"].ToString().Trim(), dr["branch_name"].ToString().Trim());
        }

        ddlWareHouse.DataSource = dtWareHouse;
        ddlWareHouse.DataValueField = "branch_no";
        ddlWareHouse.DataTextField = "no_name";
        ddlWareHouse.DataBind();
        // The "-1" placeholder is inserted at index 0 after binding, and btnSave_onClick rejects
        // it.
        ddlWareHouse.Items.Insert(0, new ListItem("--请选择--", "-1"));
        ddlWareHouse.SelectedIndex = 0;
        #endregion

        #region OpenDateType
        // These values are cast to CheckRange elsewhere, so "0" to "3" must keep matching that
        // enum's members.
        ddlOperRange.Items.Add(new ListItem("全场盘点", "0"));
        ddlOperRange.Items.Add(new ListItem("单品盘点", "1"));
        ddlOperRange.Items.Add(new ListItem("类别盘点", "2"));
        ddlOperRange.Items.Add(new ListItem("品牌盘点", "3"));
        ddlOperRange.Items.Insert(0, new ListItem("--请选择--", "-1"));
        ddlOperRange.SelectedIndex = 0;
        #endregion
        // The lookup uses the login branch, not the selected warehouse, and only the first
        // returned row is shown.
        DataTable dt = new EVMETOR.ISHOP4.BLL.IMCheckInitBll().GetExistsNotApproved(GVar.LoginBranchNo);
        if (dt != null && dt.Rows.Count > 0)
        {
            txtSheetNo.Text = dt.Rows[0]["sheet_no"].ToString().Trim();
            txtStatus.Text = "录入";
            ddlOperRange.SelectedValue = dt.Rows[0]["oper_range"].ToString();
            ddlWareHouse.SelectedValue = dt.Rows[0]["branch_no"].ToString();
            txtRemark.Text = dt.Rows[0]["memo"].ToString();
            // Uses the range just selected from the stored sheet to decide whether check_cls holds
            // category or brand codes to display.
            int iRange = Convert.ToInt16(ddlOperRange.SelectedValue);

            switch ((CheckRange)iRange)
            {
                case CheckRange.FullClean:
                case CheckRange.Single:
                    txtClsBrandNo.Text = "";
                    break;
                case CheckRange.Catalog:
                case CheckRange.Brand:
                    txtClsBrandNo.Text = dt.Rows[0]["check_cls"].ToString().Trim();
                    break;
            }
            // A loaded open sheet locks the form, so a new one can be started only through btnNew.
            this.ControlState(SheetState.ViewState);//控制按钮显示状态
        }
        else
        {
            ControlState(SheetState.NewState);//控制按钮显示状态
        }
    }
    #endregion

    #region Button Events
    protected void btnSave_onClick(object sender, EventArgs args)
    {
        // Code validation runs before the warehouse and range selections are checked. The "-1"
        // placeholder and ranges "0" and "1" skip it.
        switch (ddlOperRange.SelectedValue)
        {
            case "2":
                #region 判断类别
                string strCatalog = txtClsBrandNo.Text.Trim();
                // The text is wrapped in commas so every code, including the first and last, can
                // be matched as ",code," while pruning.
                string strCatalogTemp = "," + txtClsBrandNo.Text.Trim() + ",";

                string[] catalog = strCatalog.Split(',');

                // Only text containing a comma is validated item by item and pruned; a single code
                // is checked as a whole below.
                if (catalog.Length > 1)
                {
                    for (int j = 0; j < catalog.Length; j++)
                    {
                        // Blank entries, such as the middle one in "01,,02", skip the existence
                        // check.
                        if (catalog[j].Trim() != "")
                        {
                            if (!_itemClsBll.Exists(catalog[j].Trim(), "0"))
                            {
                                Alert("不存在对于的类别[" + catalog[j].Trim() + "]，请重新输入或选择！", this.Page);
                                return;
                            }
                        }
                        // Category codes grow two characters per level. A code of length 4, 6, 8,
                        // 10 or 12 is removed from the copy when any listed code equals one of its
                        // shorter two-character-step prefixes. For "01,0101,0203", the copy
                        // ",01,0101,0203," loses "0101" because "01" is present. "0203" stays
                        // because "02" is absent, leaving ",01,0203,".
                        if (catalog[j].Trim().Length > 2)
                        {
                            switch (catalog[j].Trim().Length)
                            {
                                case 4://判断同类
                                    if (strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 2) + ","))
                                    {
                                        strCatalogTemp = strCatalogTemp.Replace("," + catalog[j].Trim() + ",", ",");
                                    }
                                    break;
                                case 6://判断同类和同中类
                                    if (strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 2) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 4) + ","))
                                    {
                                        strCatalogTemp = strCatalogTemp.Replace("," + catalog[j].Trim() + ",", ",");
                                    }
                                    break;
                                case 8://判断同类和同中类和同小类
                                    if (strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 2) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 4) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 6) + ","))
                                    {
                                        strCatalogTemp = strCatalogTemp.Replace("," + catalog[j].Trim() + ",", ",");
                                    }
                                    break;
                                case 10://判断同类和同中类和同小类和门类
                                    if (strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 2) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 4) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 6) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 8) + ","))
                                    {
                                        strCatalogTemp = strCatalogTemp.Replace("," + catalog[j].Trim() + ",", ",");
                                    }
                                    break;
                                case 12://判断同类和同中类和同小类和门类和主类
                                    if (strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 2) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 4) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 6) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 8) + ",")
                                            || strCatalogTemp.Contains("," + catalog[j].Trim().Substring(0, 10) + ","))
                                    {
                                        strCatalogTemp = strCatalogTemp.Replace("," + catalog[j].Trim() + ",", ",");
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    if (!_itemClsBll.Exists(txtClsBrandNo.Text.Trim(), "0"))
                    {
                        Alert("不存在对应的类别[" + txtClsBrandNo.Text.Trim() + "]，请重新输入或选择！", this.Page);
                        return;
                    }
                }
                #endregion

                // Strips the wrapping commas, so the example above is saved as "01,0203", and a
                // single code comes back as its trimmed self.
                txtClsBrandNo.Text = strCatalogTemp.Substring(1, strCatalogTemp.Length - 2);
                break;
            case "3":
                #region 判断品牌
                // Every comma-separated piece must exist as a brand and is checked untrimmed. The
                // brand text is neither pruned nor rewritten.
                string[] strBrands = txtClsBrandNo.Text.Trim().Split(',');

                foreach (string strBrandNo in strBrands)
                {
                    if (!_itemBrandBll.Exists(strBrandNo))
                    {
                        Alert("不存在对应的品牌[" + strBrandNo + "]，请重新输入或选择！", this.Page);
                        return;
                    }
                }
                #endregion
                break;
        }
        #region Save
        if (ddlWareHouse.SelectedValue == "-1" || ddlOperRange.SelectedValue == "-1")
        {
            Alert("请选择仓库和盘点范围！", this.Page);
            return;
        }
        EVMETOR.ISHOP4.MODEL.t_im_check_init checkInitInfo = new EVMETOR.ISHOP4.MODEL.t_im_check_init();
        // A new sheet number is taken on every save.
        checkInitInfo.sheet_no = PubClass.GetSheetNo("PD");
        checkInitInfo.oper_range = ddlOperRange.SelectedValue;
        checkInitInfo.oper_id = GVar.OperId;
        checkInitInfo.oper_date = DateTime.Now;
        // branch_flag records the login branch, while branch_no is the warehouse chosen in the
        // list.
        checkInitInfo.branch_flag = GVar.LoginBranchNo;
        checkInitInfo.branch_no = ddlWareHouse.SelectedValue;
        checkInitInfo.check_cls = txtClsBrandNo.Text.Trim();//类别
        checkInitInfo.approve_flag = "0";//未审批
        checkInitInfo.start_time = DateTime.Now;
        checkInitInfo.com_flag = "0";//未结束
        checkInitInfo.print_num = 0;
        checkInitInfo.memo = txtRemark.Text.Trim();

        // The 255 limit counts characters of the pruned code list. A longer list fails with the
        // generic message before any insert.
        if (checkInitInfo.check_cls.Length > 255)
        {
            Alert("保存失败！", this.Page);
            return;
        }

        // Results below 1 count as failure, 9999 gets its own message, and any other value is
        // taken as success.
        int iResult = imCheckInitBll.Insert2(checkInitInfo);

        if (iResult < 1)
        {
            Alert("保存失败！", this.Page);
            return;
        }
        else if (iResult == 9999)
        {
            Alert("库存计算异常，保存失败！", this.Page);
            return;
        }

        txtSheetNo.Text = checkInitInfo.sheet_no;
        // Locks the form the same way a loaded open sheet does, so another save needs btnNew
        // first.
        ControlState(SheetState.ViewState);
        Alert("保存成功！", this.Page);
        txtStatus.Text = "录入";
        #endregion
    }

    /// <summary>
    /// Only resets the controls. The warehouse and range lists keep their items because BindData is
    /// not rerun.
    /// </summary>
    protected void btnNew_onClick(object sender, EventArgs args)
    {
        ControlState(SheetState.NewState);
    }
    #endregion

    #region OperRange SelectOn Event
    protected void ddlOperRange_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        int iRange = Convert.ToInt16(ddlOperRange.SelectedValue);

        // The "-1" placeholder disables and clears the code and name boxes.
        if (iRange < 0)
        {
            txtClsBrandNo.Enabled = false;
            txtClsBrandName.Enabled = false;
            imgBtnClsBrandNo.Enabled = false;
            txtClsBrandNo.Text = string.Empty;
            txtClsBrandName.Text = string.Empty;
        }

        // Full and single-item ranges need no codes, so both boxes are cleared and disabled.
        // Category and brand ranges enable them and clear only the code box, leaving any name
        // text.
        switch ((CheckRange)iRange)
        {
            case CheckRange.FullClean:
            case CheckRange.Single:
                txtClsBrandNo.Enabled = false;
                txtClsBrandName.Enabled = false;
                imgBtnClsBrandNo.Enabled = false;
                txtClsBrandNo.Text = string.Empty;
                txtClsBrandName.Text = string.Empty;
                break;
            case CheckRange.Catalog:
            case CheckRange.Brand:
                txtClsBrandNo.Enabled = true;
                txtClsBrandName.Enabled = true;
                imgBtnClsBrandNo.Enabled = true;
                txtClsBrandNo.Text = "";
                break;
        }
    }
    #endregion

    #region Read Button and Text State
    /// <summary>
    /// 控制页面内按钮的Enable是否可用
    /// </summary>
    /// <param name="sState">单据状态</param>
    private void ControlState(SheetState sState)
    {
        // bStatus is true only for NewState and drives the save button and the warehouse, range
        // and remark controls together. The code and name boxes stay disabled in both states until
        // a category or brand range is picked.
        bool bStatus = false;
        switch (sState)
        {
            case SheetState.NewState:
                bStatus = true;
                txtStatus.Text = "录入";
                txtSheetNo.Text = string.Empty;
                txtClsBrandNo.Text = string.Empty;
                txtClsBrandName.Text = string.Empty;
                txtRemark.Text = string.Empty;
                // Index -1 clears the selection, so each list shows its first item, the "-1"
                // placeholder.
                ddlWareHouse.SelectedIndex = -1;
                ddlOperRange.SelectedIndex = -1;
                txtClsBrandNo.Enabled = false;
                txtClsBrandName.Enabled = false;
                imgBtnClsBrandNo.Enabled = false;
                break;
            // View mode leaves the displayed values untouched and only disables input.
            case SheetState.ViewState:
                bStatus = false;
                txtClsBrandNo.Enabled = false;
                txtClsBrandName.Enabled = false;
                imgBtnClsBrandNo.Enabled = false;
                break;
        }
        btnSave.Disabled = !bStatus;

        ddlWareHouse.Enabled = bStatus;
        ddlOperRange.Enabled = bStatus;
        txtRemark.Enabled = bStatus;
    }
    #endregion
}
