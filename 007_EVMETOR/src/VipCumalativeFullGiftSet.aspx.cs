/*
 * Edits one VIP cumulative buy-and-gift sheet: a header held in MasterModel, a range grid (gvList)
 * whose code column follows range_flag (item, brand or class), and a gift item grid (gvListSend).
 * The first request loads or defaults the header, decides from approve_flag, operType and the
 * login branch whether the sheet is editable, then builds the grid columns and binds the detail
 * tables. Postbacks add and delete rows, merge picker selections and look up each typed code. Save
 * validates, flattens both grids into one detail table (var_value "0" for range rows, "2" for gift
 * rows), assigns a sheet number and calls the business layer. Hidden text fields and hfEnableEdit
 * carry edit state between requests and to the page script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EVMETOR.ISHOP4.BLL;
using System.Collections.Generic;
using EVMETOR.WebControl;
using EVMETOR.ISHOP4.MODEL;

public partial class ProCode_Vip_VipCumalativeFullGiftSet : BasePage
{
    /// <summary>
    /// Business object used to load the header and details, check them and save them; one instance
    /// per request.
    /// </summary>
    private RmVipCumalativeFullGiftBll _masterBll = new RmVipCumalativeFullGiftBll();
    /// <summary>
    /// Used only during cell edits, for the per-branch item data-grant check; its AlterMessage is
    /// what the user sees when that check fails.
    /// </summary>
    private SheetManageBLL _SMBll = new SheetManageBLL();
    /// <summary>
    /// Filled by DetailValid during save and shown as the alert text when the grids fail
    /// validation.
    /// </summary>
    private string _message = string.Empty;

    /// <summary>
    /// Kept in ViewState so the header survives postbacks. Any change made to this object during a
    /// request is persisted with the page, so the model type must be serializable.
    /// </summary>
    public t_rm_vipcumalativefullgift_master MasterModel
    {
        get { return ViewState["MasterModel"] as t_rm_vipcumalativefullgift_master; }
        set { ViewState["MasterModel"] = value; }
    }

    /// <summary>
    /// Backed by a hidden text box, so the value lasts across postbacks and page script can read
    /// it. Any text other than "1" reads as false. Cell edits and picker merges set it to true; a
    /// range-type reset clears it.
    /// </summary>
    public bool IsDetailDataChange
    {
        get
        {
            if (hidDetailDataChange.Text == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value)
            {
                hidDetailDataChange.Text = "1";
            }
            else
            {
                hidDetailDataChange.Text = "0";
            }
        }
    }
    /// <summary>
    /// Stored in a hidden text box so client script and later postbacks share it. It gates full
    /// editing of both grids, although the gift grid also honours hfEnableEdit. Any text other than
    /// "1" reads as false.
    /// </summary>
    public bool IsRightToUpdate
    {
        get
        {
            if (hidRightToUpdate.Text == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value)
            {
                hidRightToUpdate.Text = "1";
            }
            else
            {
                hidRightToUpdate.Text = "0";
            }
        }
    }
    /// <summary>
    /// On the first request Page_Load stores "1" when the sheet was asked for by number, and that
    /// case returns false; a sheet started from defaults returns true. GetDetailData relies on this
    /// to decide whether to append a blank starter row.
    /// </summary>
    public bool IsNew
    {
        get
        {
            if (ViewState["IsNew"] == "1")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// All setup runs only on the first request. Postbacks rely on ViewState and the hidden fields
    /// written here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The branch list is made read-only in the browser. Later code splits its text on '|'
            // into branch numbers and uses the first one for price lookups.
            txtBranchList.Attributes.Add("readonly", "readonly");

            string sheetNo = Request.QueryString["sheet_no"];
            string operType = Request.QueryString["operType"]; //操作类型（2 为主单复制，3 为修改赠送商品范围）

            if (!string.IsNullOrEmpty(sheetNo))
            {
                // The "1" written next marks the sheet as loaded by number, which makes IsNew
                // false.
                MasterModel = this._masterBll.GetMaster(sheetNo);
                ViewState["IsNew"] = "1";
            }

            // Reached when no sheet number was given or the lookup returned null. The defaults
            // give an unapproved item-range draft valid from today at 00:00:00 to thirty days
            // later at 23:59:59. For example, opening the page on day D gives the window D
            // 00:00:00 through D+30 23:59:59.
            if (MasterModel == null)
            {
                MasterModel = new t_rm_vipcumalativefullgift_master();
                MasterModel.sheet_no = string.Empty;
                MasterModel.range_flag = "I";
                MasterModel.approve_flag = "0";
                // Formatting as yyyy-MM-dd and appending a fixed time drops the current time of
                // day before parsing the value back.
                MasterModel.begin_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
                MasterModel.end_date = Convert.ToDateTime(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd") + " 23:59:59");
                MasterModel.oper_date = DateTime.Now;
                MasterModel.oper_man = GVar.OperId;
                MasterModel.vip_type = "Y";
                MasterModel.buy_qty = 0;
                MasterModel.gift_qty = 0;
                MasterModel.oper_branch = GVar.LoginBranchNo;
            }
            else if (!GVar.LoginBranchNo.Equals("0000") && MasterModel.oper_branch != GVar.LoginBranchNo)
            {//不等于当前操作分店
                // The model is changed only in memory, so the approved branch below makes the page
                // read-only for a login branch other than the owner. A login branch of "0000"
                // skips this step.
                MasterModel.approve_flag = "1";
                lbInfo.Text = "本会员累积买满赠单据涉及多个分店，必须由总部进行编辑，分店只有浏览权限！";
            }

            //处理范围类型值为空的情况
            if (MasterModel.range_flag.Trim() == string.Empty)
            {
                // A sheet without a range type cannot choose grid columns, so loading stops with
                // an exception rather than showing a broken page.
                throw new Exception("单据数据残缺！");
            }

            //判断单据的编辑状态
            if ((MasterModel.approve_flag == "1" || MasterModel.approve_flag == "2") && operType != "2")//已审核、终审，且非主单复制
            {
                // Only a sheet with approve_flag "1" (not "2"), opened with operType 3 and with
                // the system value set to "1", keeps its gift grid editable. Every other approved
                // or final sheet becomes fully read-only.
                var isAppEd = MasterModel.approve_flag == "1" && operType == "3" && PubClass.GetSystemValue("vip_buy_full_gift_add") == "1";
                if (isAppEd)//如果参数vip_buy_full_gift_add为1表示允许编辑累计买满赠
                {
                    // Later postback handlers treat this "1" as permission to add, delete and
                    // select gift rows even though IsRightToUpdate is false.
                    hfEnableEdit.Value = "1";
                }

                IsRightToUpdate = false;
                gvList.IsEidt = false;

                #region btnBaseInfo Controls
                IsDetailDataChange = true;
                txtOperDate.Enabled = false;
                txtMemo.Enabled = false;
                txtBeginAndEnd.ctlEnabled = false;
                txtVipType.ctlEnabled = false;
                txtBuyQty.Enabled = false;
                txtGiftQty.Enabled = false;
                btnNO.Enabled = false;
                rdoItem.Enabled = false;
                rdoBrand.Enabled = false;
                rdoCls.Enabled = false;
                #endregion

                #region btnPromoteDetail Controls
                // The range grid toolbar is always hidden in this branch. The gift grid toolbar
                // stays visible only when isAppEd allows gift edits.
                ImgGridMore.Visible = false;
                ImgGridInsert.Visible = false;
                ImgGridDelete.Visible = false;
                if (!isAppEd)
                {
                    gvListSend.IsEidt = false;

                    ImageButton1.Visible = false;
                    ImgGridInsertSend.Visible = false;
                    btnDeleteSend.Visible = false;
                }
                #endregion
            }
            else
            {
                // Drafts land here, and so do approved sheets opened for copying (operType 2),
                // which become an editable new sheet below.
                IsRightToUpdate = true;
                gvList.IsEidt = true;
                gvListSend.IsEidt = true;//是否能编辑赠送商品范围
                IsDetailDataChange = false;
            }

            // The order matters. IsRightToUpdate must already be set, because ResetPromoteDetail
            // uses it to mark loaded gift rows as approved, and GetDetailData uses it to decide
            // whether to append a blank row.
            MasterToBaseInfo(MasterModel);
            ResetPromoteDetail(MasterModel.sheet_no, MasterModel.range_flag);

            // This repeats the read-only state after binding and also turns off sorting on the
            // range grid.
            if (!IsRightToUpdate)
            {
                gvList.IsEidt = false;
                gvList.AllowSorting = false;
            }

            // The copy runs after binding, so both grids keep the detail rows of the source sheet
            // while the header is reset. An empty sheet_no makes save request a new number.
            if (IsRightToUpdate && operType == "2")//Copy
            {
                MasterModel = CopySetControls(MasterModel);
                MasterToBaseInfo(MasterModel);
            }

            // The client functions initialise the fields and controls and open the base-info tab
            // on first display.
            String js = "initFileds();ShowMainDivByRadio('btnBaseInfo');initControls();";

            RegisterJs(js, Page);
        }
    }

    /// <summary>
    /// Runs on every request after the event handlers, so the hidden fields and the sheet number
    /// box reflect whatever the handlers changed.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        if (string.IsNullOrEmpty(MasterModel.range_flag))
        {
            hidtxtRangeFlag.Text = string.Empty;
        }
        else
        {
            // Page script reads the trimmed range type from this hidden field.
            hidtxtRangeFlag.Text = MasterModel.range_flag.Trim();
        }

        //合理赋值单据编号
        if (!string.IsNullOrEmpty(MasterModel.sheet_no))
        {
            // This overwrites the raw sheet number that MasterToBaseInfo put into the same box
            // with its formatted form.
            txtPlanNo.Text = EVMETOR.Common.SIFunctions.FormatSheetNo(MasterModel.sheet_no);
        }
        else
        {
            txtPlanNo.Text = string.Empty;
        }

        //判定促销范围明细中是否存在有效记录
        bool dataExist = false;
        // dataExist becomes true if any row has a non-empty value in whichever code columns the
        // current table has. Blank rows made by NewRow hold DBNull, which does not satisfy "<>
        // ''", so they are not counted.
        if (gvList.DtSource != null)
        {
            if (gvList.DtSource.Columns.Contains("item_no"))
            {
                if (gvList.DtSource.Select(@" item_no <> '' ").Length > 0)
                {
                    dataExist = true;
                }
            }

            if (gvList.DtSource.Columns.Contains("cls_no"))
            {
                if (gvList.DtSource.Select(@" cls_no <> '' ").Length > 0)
                {
                    dataExist = true;
                }
            }

            if (gvList.DtSource.Columns.Contains("brand_no"))
            {
                if (gvList.DtSource.Select(@" brand_no <> '' ").Length > 0)
                {
                    dataExist = true;
                }
            }
        }
        hidDetailDataExist.Text = dataExist ? "1" : "0";


        //由Javascript控制,客户端显示Div，如果服务器端注释掉，客户端要用Javascript时即使blur,focus,load中得到的页面内容也不完整。
        if (hidCurrentPage.Text == "2")
        {
            // Both branches register under the key "MyDivDetail", so only one tab-switch script is
            // emitted. A value of "2" reopens the detail tab after postbacks that set it.
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnPromoteDetail');", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyDivDetail", "ShowMainDivByRadio('btnBaseInfo');", true);
        }

        base.OnPreRender(e);
    }

    /// <summary>
    /// Copies the header into the form controls. It can change the model: an empty vip_type becomes
    /// "Y". The radio choice reads the MasterModel property rather than the parameter; every call
    /// here passes that same object. The method always returns true.
    /// </summary>
    private bool MasterToBaseInfo(t_rm_vipcumalativefullgift_master master)
    {
        txtPlanNo.Text = master.sheet_no;
        txtMemo.Text = master.sheet_memo;

        txtBeginAndEnd.Text = master.begin_date.ToString("yyyy-MM-dd");
        txtBeginAndEnd.Text2 = master.end_date.ToString("yyyy-MM-dd");

        if (master.vip_type == string.Empty)
        {
            master.vip_type = "Y";
        }
        txtVipType.objNo.Text = master.vip_type;
        txtBranchList.Text = master.branch_list;

        txtBuyQty.Text = master.buy_qty.ToString();
        txtGiftQty.Text = master.gift_qty.ToString();

        txtOperName.Text = CommonBLL.GetOperName(master.oper_man);
        txtOperDate.Text = PubClass.FormatDate(master.oper_date);

        txtConfirmName.Text = CommonBLL.GetOperName(master.confirm_man);
        txtConfirmDate.Text = PubClass.FormatDate(master.confirm_date);

        txtStopName.Text = CommonBLL.GetOperName(master.stop_man);
        // stop_date is nullable, so a sheet that was never stopped shows an empty date instead of
        // a default one.
        txtStopDate.Text = master.stop_date == null ?
            string.Empty :
            Convert.ToDateTime(master.stop_date).ToString("yyyy-MM-dd");

        // Range "A" or any unknown flag checks no radio button, which leaves the radios as the
        // markup set them.
        if (MasterModel.range_flag == "I")
        {
            rdoItem.Checked = true;
        }
        else if (MasterModel.range_flag == "B")
        {
            rdoBrand.Checked = true;
        }
        else if (MasterModel.range_flag == "C")
        {
            rdoCls.Checked = true;
        }

        return true;
    }

    /// <summary>
    /// Rebuilds both grids from scratch. The range grid is rebuilt only when its flag yields
    /// columns, so a null or empty flag leaves it untouched. The gift grid is always rebuilt,
    /// because its columns do not depend on the flag.
    /// </summary>
    public void ResetPromoteDetail(string planNo, string rangeFlag)
    {
        List<DataControlField> tmpFields = GetGridViewColumns(rangeFlag);

        if (tmpFields.Count > 0)
        {
            this.gvList.Columns.Clear();
            foreach (DataControlField field in tmpFields)
            {
                this.gvList.Columns.Add(field);
            }
            ColumnsSetting.SetGeneralColunms(gvList);

            // planNo selects the sheet's stored rows. GetDetailData may append one blank starter
            // row for an editable new sheet.
            DataTable tmpDt = GetDetailData(planNo, rangeFlag,false);

            this.gvList.DtSource = tmpDt;
            this.gvList.DataTableBing();
        }

        List<DataControlField> tmpFields2 = GetGridSendViewColumns();

        if (tmpFields2.Count > 0)
        {
            this.gvListSend.Columns.Clear();
            foreach (DataControlField field in tmpFields2)
            {
                this.gvListSend.Columns.Add(field);
            }
            ColumnsSetting.SetGeneralColunms(gvListSend);

            DataTable tmpDt = GetDetailData(planNo, rangeFlag,true);
            // Every gift row gets an "approved" column. When the sheet is not editable, each
            // loaded row is marked "1", and row delete and item_no edits then refuse those rows.
            // Rows added later through hfEnableEdit stay unmarked and can still be removed.
            tmpDt.Columns.Add("approved");
            if (!IsRightToUpdate)
            {
                foreach (DataRow row in tmpDt.Rows)
                {
                    row["approved"] = "1";
                }
            }

            this.gvListSend.DtSource = tmpDt;
            this.gvListSend.DataTableBing();
        }
    }

    /// <summary>
    /// Turns a loaded sheet into a new draft in place: the number, approval, confirm and stop
    /// details are cleared, the thirty-day window restarts today, and operator and branch become
    /// the current login. The same object is returned, so the caller's property and its ViewState
    /// entry hold the changes.
    /// </summary>
    private t_rm_vipcumalativefullgift_master CopySetControls(t_rm_vipcumalativefullgift_master MasterModel)
    {
        MasterModel.sheet_no = string.Empty;

        MasterModel.approve_flag = "0";
        MasterModel.begin_date = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
        MasterModel.end_date = Convert.ToDateTime(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd") + " 23:59:59");
        MasterModel.oper_date = DateTime.Now;
        MasterModel.oper_man = GVar.OperId;
        MasterModel.oper_branch = GVar.LoginBranchNo;
        MasterModel.confirm_man = "";
        MasterModel.confirm_date = null;
        MasterModel.stop_man = "";
        MasterModel.stop_date = null;

        return MasterModel;
    }

    /// <summary>
    /// 得到界面的条数据
    /// </summary>
    /// <param name="ruleRange">范围类型</param>
    private List<DataControlField> GetGridViewColumns(string ruleRange)
    {
        #region 设置界面的GridView的首两列
        // A null or empty range type returns an empty list, which makes ResetPromoteDetail skip
        // the range grid. Any other value gets the row-number column first.
        List<DataControlField> returnFields = new List<DataControlField>();

        if (string.IsNullOrEmpty(ruleRange))
        {
            return returnFields;
        }

        //添加单元格错误提示区域
        TemplateFieldEx rowNumberCol = new TemplateFieldEx();
        rowNumberCol.ColName = "row_number";
        rowNumberCol.HeaderText = "行号";
        rowNumberCol.ColFlag = 1;
        rowNumberCol.HeaderStyle.Width = Unit.Pixel(35);
        returnFields.Add(rowNumberCol);

        //添加款号列
        EditCellField item_noCol = new EditCellField();
        item_noCol.ColName = "item_no";
        item_noCol.DataField = "item_no";
        item_noCol.HeaderText = "款号";
        item_noCol.HeaderStyle.Width = Unit.Pixel(90);

        BoundFieldEx item_nameCol = new BoundFieldEx();
        item_nameCol.ColName = "item_name";
        item_nameCol.DataField = "item_name";
        item_nameCol.HeaderText = "品名";
        item_nameCol.HeaderStyle.Width = Unit.Pixel(130);
        #endregion

        #region 设置界面的GridView的第三列,以及增加列
        //添加品牌列

        EditCellField brandNoCol = new EditCellField();
        brandNoCol.ColName = "brand_no";
        brandNoCol.DataField = "brand_no";
        brandNoCol.HeaderText = "品牌编码";
        brandNoCol.HeaderStyle.Width = Unit.Pixel(90);
        brandNoCol.ByteCount = 6;

        BoundFieldEx brandNameCol = new BoundFieldEx();
        brandNameCol.ColName = "brand_name";
        brandNameCol.DataField = "brand_name";
        brandNameCol.HeaderText = "品牌名称";
        brandNameCol.HeaderStyle.Width = Unit.Pixel(130);

        //添加类别列
        EditCellField cls_noCol = new EditCellField();
        cls_noCol.ColName = "cls_no";
        cls_noCol.DataField = "cls_no";
        cls_noCol.HeaderText = "类别编码";
        cls_noCol.HeaderStyle.Width = Unit.Pixel(90);

        BoundFieldEx clsNameCol = new BoundFieldEx();
        clsNameCol.ColName = "cls_name";
        clsNameCol.DataField = "cls_name";
        clsNameCol.HeaderText = "类别名称";
        clsNameCol.HeaderStyle.Width = Unit.Pixel(130);

        // ToUpper makes the match case-insensitive; "b" gives row_number, brand_no and brand_name.
        // "A" and unknown flags get only the row-number column, so the grid has no code column to
        // edit.
        switch (ruleRange.ToUpper())
        {
            case "A"://所有款
                break;
            case "B"://品牌
                returnFields.Add(brandNoCol);
                returnFields.Add(brandNameCol);
                break;
            case "C"://类别
                returnFields.Add(cls_noCol);
                returnFields.Add(clsNameCol);
                break;
            case "I"://款号
                returnFields.Add(item_noCol);
                returnFields.Add(item_nameCol);
                break;

            default: break;
        }
        #endregion

        return returnFields;
    }

    /// <summary>
    /// The gift grid always shows row number, item code and item name, whatever the range type.
    /// </summary>
    private List<DataControlField> GetGridSendViewColumns()
    {
        #region 设置界面的GridView的头两列
        List<DataControlField> returnFields = new List<DataControlField>();

        //添加单元格错误提示区域
        TemplateFieldEx rowNumberCol = new TemplateFieldEx();
        rowNumberCol.ColName = "row_number";
        rowNumberCol.HeaderText = "行号";
        rowNumberCol.ColFlag = 1;
        rowNumberCol.HeaderStyle.Width = Unit.Pixel(35);
        returnFields.Add(rowNumberCol);

        //添加款号列
        EditCellField item_noCol = new EditCellField();
        item_noCol.ColName = "item_no";
        item_noCol.DataField = "item_no";
        item_noCol.HeaderText = "款号";
        item_noCol.HeaderStyle.Width = Unit.Pixel(90);

        BoundFieldEx item_nameCol = new BoundFieldEx();
        item_nameCol.ColName = "item_name";
        item_nameCol.DataField = "item_name";
        item_nameCol.HeaderText = "品名";
        item_nameCol.HeaderStyle.Width = Unit.Pixel(130);

        returnFields.Add(item_noCol);
        returnFields.Add(item_nameCol);

        return returnFields;
        #endregion
    }

    /// <summary>
    /// Loads the stored rows for one grid; iSend picks the gift rows over the range rows. Because
    /// IsRightToUpdate reads a hidden field, callers must set it before calling this method.
    /// </summary>
    public DataTable GetDetailData(string sheetNo, string rangeFlag, bool iSend)
    {
        DataTable dt = _masterBll.GetDetail(sheetNo, rangeFlag, iSend);

        // An editable new sheet gets one blank row with zeroed numeric columns, so the user has a
        // row to type into.
        if (IsRightToUpdate && IsNew)
        {
            dt.Rows.Add(SetColNumber(dt.NewRow()));
        }

        return dt;
    }

    /// <summary>
    /// Fills zero values for whichever of the listed numeric columns exist, choosing the format
    /// from the column name. The tests run in order: "amt", then "qty", then "price", then "num".
    /// So full_amt uses AmountFormat, limit_qty uses NumberFormat, spec_price uses PriceFormat, and
    /// vip_num falls through to "num" and uses AmountFormat. The same row is returned so callers
    /// can pass the result straight to Rows.Add.
    /// </summary>
    public DataRow SetColNumber(DataRow row)
    {
        List<string> list = new List<string>();//Colname
        list.Add("full_amt");
        list.Add("full_qty");
        list.Add("send_amt");
        list.Add("reduce_amt");
        list.Add("spec_price");
        list.Add("add_amt");
        list.Add("limit_qty");
        list.Add("vip_num");
        list.Add("qty");

        foreach (string str in list)
        {
            if (row.Table.Columns.Contains(str))
            {
                if (str.Contains("amt"))
                {
                    row[str] = Convert.ToDecimal(0).ToString(GVar.AmountFormat);
                }
                else if (str.Contains("qty"))
                {
                    row[str] = Convert.ToDecimal(0).ToString(GVar.NumberFormat);
                }
                else if (str.Contains("price"))
                {
                    row[str] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                }
                else if (str.Contains("num"))
                {
                    row[str] = Convert.ToDecimal(0).ToString(GVar.AmountFormat);
                }
            }

            // This sits inside the loop, so var_value is written once per listed name, always with
            // the same "1". Any value set before this call, such as the zero written during brand
            // or class edits, ends up as "1".
            if (row.Table.Columns.Contains("var_value"))
            {
                row["var_value"] = "1";
            }
        }
        return row;
    }

    /// <summary>
    /// Runs when the range radio changes. It rebuilds both grids with an empty sheet number, which
    /// replaces the rows currently on the page, gift rows included. If no radio is checked, the
    /// range type defaults to "A".
    /// </summary>
    protected void hidbtnResetDetail_Click(object sender, EventArgs e)
    {
        string newRangeFlag = "A";
        if (rdoItem.Checked)
        {
            newRangeFlag = "I";
        }
        else if (rdoCls.Checked)
        {
            newRangeFlag = "C";
        }
        else if (rdoBrand.Checked)
        {
            newRangeFlag = "B";
        }

        // The grids are built from the new local flag before MasterModel.range_flag is updated,
        // and later edits and picker merges use that updated value.
        ResetPromoteDetail(string.Empty, newRangeFlag);

        IsDetailDataChange = false;
        MasterModel.range_flag = newRangeFlag;

        hidCurrentPage.Text = "2";
    }

    /// <summary>
    /// The button's CommandName picks the target grid. The range grid needs full edit rights. The
    /// gift grid also accepts the hfEnableEdit permission granted to approved sheets.
    /// </summary>
    protected void btnRowAdd_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        if (btn.CommandName == "gvList")
        {
            if (IsRightToUpdate)
            {
                // IsAdd looks only at the last row, so at most one blank trailing row can exist at
                // a time.
                if (!IsAdd(btn.CommandName))
                {
                    Alert("已存在空行！", Page);
                    return;
                }
                gvList.DtSource.Rows.Add(SetColNumber(gvList.DtSource.NewRow()));
                gvList.DataTableBing();
            }
            else
            {
                Alert("当前状态下不能编辑累积买满范围明细！", Page);
                return;
            }
        }
        else if (btn.CommandName == "gvListSend")
        {
            if (IsRightToUpdate || hfEnableEdit.Value == "1")
            {
                if (!IsAdd(btn.CommandName))
                {
                    Alert("已存在空行！", Page);
                    return;
                }
                gvListSend.DtSource.Rows.Add(SetColNumber(gvListSend.DtSource.NewRow()));
                gvListSend.DataTableBing();
            }
            else
            {
                Alert("当前状态下不能编辑赠送商品范围明细！", Page);
            }
        }
    }

    /// <summary>
    /// Decides whether the last row of the named grid is filled. The columns are tried in array
    /// order, and only the first one present in the table is tested, because the loop breaks after
    /// it. For an item table without cls_no, only item_no is checked: a blank value returns false
    /// and any text returns true. Numeric columns count as empty when SIString.TryDec yields zero.
    /// </summary>
    private bool IsAdd(string lable)
    {
        string[] columns = new string[] { "cls_no", "item_no", "brand_no", "full_amt", "var_value" };
        DataRow curRow = null;
        if (lable.ToLower().Equals("gvlist"))
        {
            curRow = gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1];
        }
        if (lable.ToLower().Equals("gvlistsend"))
        {
            curRow = gvListSend.DtSource.Rows[gvListSend.DtSource.Rows.Count - 1];
        }
        foreach (string column in columns)
        {
            if (curRow.Table.Columns.IndexOf(column) >= 0)
            {
                var tmpValue = curRow[curRow.Table.Columns.IndexOf(column)].ToString().Trim();

                if (column == "full_amt")
                {
                    if (SIString.TryDec(tmpValue) == 0)
                    {
                        return false;
                    }
                }
                else if (column == "full_qty")
                {
                    if (SIString.TryDec(tmpValue) == 0)
                    {
                        return false;
                    }
                }
                else if (column == "var_value")
                {
                    if (SIString.TryDec(tmpValue) == 0)
                    {
                        return false;
                    }
                }
                else if (string.IsNullOrEmpty(tmpValue))
                {
                    return false;
                }
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// The selected row arrives 1-based in a hidden field and is converted to an index. Values
    /// below 1 give a negative index and a prompt to select a row. An index past the end is ignored
    /// without a message.
    /// </summary>
    protected void btnRowDelete_Click(object sender, EventArgs e)
    {
        Button btn = sender as Button;
        if (btn.CommandName == "gvList")
        {
            if (IsRightToUpdate)
            {
                int currentLine = SIString.TryInt(this.hidIsDeleteRow.Text) - 1;
                if (currentLine < 0)
                {
                    Alert("请先选择要删除的行!", Page);
                    return;
                }
                else if (gvList.DtSource.Rows.Count == 1)
                {
                    // The range grid always keeps at least one row, so the user still has a row to
                    // type into.
                    Alert("最后一行不能刪除!", Page);
                    return;
                }
                else if (gvList.DtSource.Rows.Count > currentLine)
                {
                    gvList.DtSource.Rows.RemoveAt(currentLine);
                    gvList.DataTableBing();
                    this.hidIsDeleteRow.Text = string.Empty;
                }
            }
            else
            {
                Alert("当前状态下不能编辑累积买满范围明细！", Page);
                return;
            }
        }
        else if (btn.CommandName == "gvListSend")
        {
            if (IsRightToUpdate || hfEnableEdit.Value == "1")
            {
                // The gift grid reads its selected row from hidSelectItemOrSend, the same field
                // hidbtnSelects_Click tests for "1".
                int currentLine = SIString.TryInt(this.hidSelectItemOrSend.Text) - 1;
                if (currentLine < 0)
                {
                    Alert("请先选择要删除的行!", Page);
                    return;
                }
                else if (gvListSend.DtSource.Rows.Count > currentLine)
                {
                    // The approved check runs before the last-row check, so an approved row is
                    // reported as approved even when it is the only row.
                    var approved = gvListSend.DtSource.Rows[currentLine]["approved"].ToString();
                    if (approved == "1")
                    {
                        Alert("当前行属于已审核数据不能删除!", Page);
                        return;
                    }

                    if (gvListSend.DtSource.Rows.Count == 1)
                    {
                        Alert("最后一行不能刪除!", Page);
                        return;
                    }

                    gvListSend.DtSource.Rows.RemoveAt(currentLine);
                    gvListSend.DataTableBing();
                    this.hidSelectItemOrSend.Text = string.Empty;
                }
            }
            else
            {
                Alert("当前状态下不能编辑赠送商品范围明细！", Page);
            }
        }
    }

    /// <summary>
    /// Merges picker selections from hidtxtSelects into a grid. hidSelectItemOrSend "1" targets the
    /// gift grid; otherwise the range grid is chosen by range_flag. For each target, a blank
    /// trailing row is dropped, each selected code is appended unless it is blocked or already
    /// present, and a fresh blank row is added at the end. Items are separated by ',' and brands
    /// and classes by '|'.
    /// </summary>
    protected void hidbtnSelects_Click(object sender, EventArgs e)
    {
        if (!IsRightToUpdate && hfEnableEdit.Value != "1")
        {
            Alert("当前状态下不能编辑明细！", Page);
            return;
        }

        string strSelects = hidtxtSelects.Text.Trim();

        if (strSelects == string.Empty)
        {
            return;
        }

        // For example, "A01,A02," splits into "A01", "A02" and an empty entry, which the loop
        // skips.
        string[] selectNos = strSelects.Split(',');

        BDItemInfoBll BIBll = new BDItemInfoBll();

        #region Select Goods
        if (hidSelectItemOrSend.Text == "1")
        {
            if (gvListSend.DtSource == null) { return; }

            // Only an empty trailing row is removed, so the new codes are inserted before the
            // blank row that is added back later.
            if (selectNos.Length > 0 &&
                gvListSend.DtSource.Rows.Count > 0 &&
                SIString.TryStr(gvListSend.DtSource.Rows[gvListSend.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
            {
                gvListSend.DtSource.Rows.RemoveAt(gvListSend.DtSource.Rows.Count - 1);
            }

            foreach (string str in selectNos)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    // Items for which GetItemStatusN returns true are skipped silently. The user
                    // gets no message for them.
                    if (BIBll.GetItemStatusN(str)) { continue; } //检查是否允许组织进销项行为

                    //防止重复的款
                    DataRow[] existedItems = gvListSend.DtSource.Select(" item_no = '" + str.Trim() + "'");
                    if (existedItems.Length > 0) { continue; }

                    DataRow newRow = gvListSend.DtSource.NewRow();
                    newRow["item_no"] = str;

                    // Names are looked up for the first branch in the list only. For example,
                    // "001|002" looks up prices for "001".
                    string branchNoFromMaster = this.txtBranchList.Text.Split('|')[0];
                    DataRow itemInfo = BIBll.GetItemInfoForPromote(str, branchNoFromMaster);
                    if (itemInfo != null)
                    {
                        newRow["item_name"] = itemInfo["item_name"];
                    }
                    SetColNumber(newRow);
                    gvListSend.DtSource.Rows.Add(newRow);
                }
            }

            // Split always returns at least one element, so a blank row is appended whenever the
            // table has rows. This blank row skips SetColNumber and holds DBNull in its numeric
            // columns.
            if (selectNos.Length > 0 && gvListSend.DtSource.Rows.Count > 0)
            {
                gvListSend.DtSource.Rows.Add(gvListSend.DtSource.NewRow());
            }
            gvListSend.DataTableBing();
        }
        #endregion

        #region Select Item
        else
        {
            if (gvList.DtSource == null) { return; }

            if (MasterModel.range_flag == "I")
            {
                if (selectNos.Length > 0 &&
                    gvList.DtSource.Rows.Count > 0 &&
                    SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["item_no"]).Trim() == string.Empty)
                {
                    gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                }

                foreach (string str in selectNos)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (BIBll.GetItemStatusN(str)) { continue; } //检查是否允许组织进销项行为

                        //防止重复的款
                        DataRow[] existedItems = gvList.DtSource.Select(" item_no = '" + str.Trim() + "'");
                        if (existedItems.Length > 0)
                        {
                            continue;
                        }

                        DataRow newRow = gvList.DtSource.NewRow();
                        newRow["item_no"] = str;

                        string branchNoFromMaster = this.txtBranchList.Text.Split('|')[0];
                        DataRow itemInfo = BIBll.GetItemInfoForPromote(str, branchNoFromMaster);
                        if (itemInfo != null)
                        {
                            newRow["item_name"] = itemInfo["item_name"];
                            // Range item rows also carry sale and purchase prices. The gift rows
                            // above store only the name.
                            newRow["sale_price"] = Convert.ToDecimal(itemInfo["sale_price"]).ToString(GVar.PriceFormat);
                            newRow["in_price"] = Convert.ToDecimal(itemInfo["price"]).ToString(GVar.PriceFormat);
                        }
                        SetColNumber(newRow);
                        gvList.DtSource.Rows.Add(newRow);
                    }
                }

                if (selectNos.Length > 0 && gvList.DtSource.Rows.Count > 0)
                {
                    gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
                }
            }
            #region Select Brand
            else if (MasterModel.range_flag == "B")
            {
                // Brand codes are split again on '|', replacing the comma split made above.
                selectNos = strSelects.Split('|');

                if (selectNos.Length > 0 &&
                    gvList.DtSource.Rows.Count > 0 &&
                    SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["brand_no"]).Trim() == string.Empty)
                {
                    gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                }

                foreach (string str in selectNos)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        //防止重复的品牌
                        DataRow[] existedItems = gvList.DtSource.Select(" brand_no = '" + str.Trim() + "'");
                        if (existedItems.Length > 0) { continue; }

                        DataRow newRow = gvList.DtSource.NewRow();
                        newRow["brand_no"] = str;

                        // A new business object is created for each brand. A brand with no info
                        // row is still added, with an empty name.
                        BDItemBrandBll brandBll = new EVMETOR.ISHOP4.BLL.BDItemBrandBll();
                        DataTable brandinfo = brandBll.getBrandInfo(str);
                        if (brandinfo != null && brandinfo.Rows.Count > 0)
                        {
                            newRow["brand_name"] = brandinfo.Rows[0]["item_brandname"];
                        }
                        SetColNumber(newRow);
                        gvList.DtSource.Rows.Add(newRow);
                    }
                }

                if (selectNos.Length > 0 && gvList.DtSource.Rows.Count > 0)
                {
                    gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
                }
            }
            #endregion

            #region Select Class
            else if (MasterModel.range_flag == "C")
            {
                // Class codes are also split on '|' rather than ','.
                selectNos = strSelects.Split('|');

                if (selectNos.Length > 0 &&
                    gvList.DtSource.Rows.Count > 0 &&
                    SIString.TryStr(gvList.DtSource.Rows[gvList.DtSource.Rows.Count - 1]["cls_no"]).Trim() == string.Empty)
                {
                    gvList.DtSource.Rows.RemoveAt(gvList.DtSource.Rows.Count - 1);
                }

                foreach (string str in selectNos)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        //防止重复的类别
                        DataRow[] existedItems = gvList.DtSource.Select(" cls_no = '" + str.Trim() + "'");
                        if (existedItems.Length > 0) { continue; }

                        DataRow newRow = gvList.DtSource.NewRow();
                        newRow["cls_no"] = str;

                        BDItemClsBll itemClsBll = new EVMETOR.ISHOP4.BLL.BDItemClsBll();
                        DataTable itemClsInfo = itemClsBll.GetClsInfo(str);
                        if (itemClsInfo != null && itemClsInfo.Rows.Count > 0)
                        {
                            // The class name comes from the first returned row; without one, the
                            // code is added with no name.
                            newRow["cls_name"] = itemClsInfo.Rows[0]["item_clsname"];
                        }
                        SetColNumber(newRow);
                        gvList.DtSource.Rows.Add(newRow);
                    }
                }

                if (selectNos.Length > 0 && gvList.DtSource.Rows.Count > 0)
                {
                    gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
                }
            }
            #endregion

            gvList.DataTableBing();
        }
        #endregion
        // Resetting hidSelectBrandOrCls to "0" clears the picker mode for the next selection.
        IsDetailDataChange = true;
        hidSelectBrandOrCls.Text = "0";
        hidCurrentPage.Text = "2";//让焦点回到促销范围明细的gvlist上,用前本意隐藏赠送范围明细
    }

    /// <summary>
    /// Returns the largest positive row_id in the range grid, or 0 when the table is empty, lacks
    /// the column or has no positive values. For row_id values 3, 7 and 5 it returns 7.
    /// </summary>
    protected int Get_gvlistCol()
    {
        if (gvList.DtSource.Rows.Count > 0)
        {
            int tmpRowId = 0;
            int max = 0;

            string rowIdColName = "row_id";

            foreach (DataRow row in gvList.DtSource.Rows)
            {
                int index = row.Table.Columns.IndexOf(rowIdColName);
                if (index >= 0)
                {
                    string tmpValue = row[index].ToString().Trim();

                    tmpRowId = SIString.TryInt(tmpValue);
                    if (tmpRowId > max) { max = tmpRowId; }
                }
            }

            if (max > 0) { return max; }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 保存主数据
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // The initial values are overwritten by TryParse; the two variables only carry the parsed
        // dates for the order check.
        DateTime a = DateTime.Now;
        DateTime c = DateTime.Now;
        if (!DateTime.TryParse(txtBeginAndEnd.Text, out a))
        {
            Alert("有效开始日期有误,请重新输入！", Page);
            return;
        }
        if (!DateTime.TryParse(txtBeginAndEnd.Text2, out c))
        {
            Alert("有效结束日期有误,请重新输入！", Page);
            return;
        }
        if (a > c)
        {
            Alert("有效开始日期不能大于有效结束日期,请重新输入！", Page);
            return;
        }
        // The end date is parsed again from the text and compared with today at midnight, so an
        // end date of today is accepted.
        if (Convert.ToDateTime(txtBeginAndEnd.Text2.Trim()) < DateTime.Today)
        {
            Alert("有效结束日期必须是今天或今天之后,请重新输入！", Page);
            return;
        }

        if (txtVipType.objNo.Text.Trim() == string.Empty)
        {
            Alert("会员等级不能为空！", Page);
            return;
        }

        // "ALL" and "N" are refused, "Y" passes without a lookup, and every other code must exist
        // in the VIP type table.
        if (txtVipType.objNo.Text.Trim().ToUpper() == "ALL" || txtVipType.objNo.Text.Trim().ToUpper() == "N")
        {
            Alert("所选会员等级不能为不做限制、非会员，只能为具体会员等级或所有会员！请重新输入", Page);
            return;
        }

        if (txtVipType.objNo.Text.Trim().ToUpper() != "ALL" && txtVipType.objNo.Text.Trim().ToUpper() != "N" && txtVipType.objNo.Text.Trim().ToUpper() != "Y")
        {
            RMVipTypeBll rmvipBll = new RMVipTypeBll();
            if (!rmvipBll.Exists(txtVipType.objNo.Text.Trim()))
            {
                Alert("输入会员等级不存在！请重新输入", Page);
                return;
            }
        }
        //判断不能为空
        if (txtBranchList.Text.Trim() == string.Empty)
        {
            Alert("分店选择不能为空！", Page);
            return;
        }

        // This rejects empty quantities, and the next two checks reject zero and negative ones.
        // Convert.ToDecimal parses the text with the current culture.
        if (txtBuyQty.Text.Trim() == "" || txtGiftQty.Text.Trim() == "")
        {
            Alert("买满数量、赠送数量项不能为空！", Page);
            return;
        }
        if (Convert.ToDecimal(txtBuyQty.Text.Trim()) <= 0)
        {
            Alert("买满数量需大于零！", Page);
            return;
        }
        if (Convert.ToDecimal(txtGiftQty.Text.Trim()) <= 0)
        {
            Alert("赠送数量需大于零！", Page);
            return;
        }

        // Set before detail validation, so any failure from here on leaves the detail tab open for
        // correction.
        hidCurrentPage.Text = "2";
        if (!DetailValid(ref _message))
        {
            Alert(_message, Page);
            return;
        }

        //装配主单数据
        BaseInfoToModel(MasterModel);

        //装配明细数据
        DataTable detailData = _masterBll.GetDetail(string.Empty); //主要是得到字段而已
        // BaseInfoToModel has just copied the form into MasterModel. GetDetail with an empty
        // number supplies only the column layout, and its rows are cleared before the grids are
        // flattened into it.
        detailData.Rows.Clear();

        string tmpvarcode = string.Empty;

        #region gvList.DtSource.Rows
        // Each filled range row becomes one detail row with var_code set to the code and var_value
        // "0". A blank code in a present column skips the rest of that grid row through continue.
        // The row's own var_value column is not copied.
        for (int i = 0; i < gvList.DtSource.Rows.Count; i++)
        {
            var gvRow = gvList.DtSource.Rows[i];
            if (gvList.DtSource.Columns.Contains("brand_no"))
            {
                tmpvarcode = SIString.TryStr(gvRow["brand_no"]).Trim();
                if (tmpvarcode == string.Empty)
                {
                    continue;
                }

                DataRow row1 = detailData.NewRow();
                row1["var_code"] = tmpvarcode;
                row1["var_value"] = "0";
                detailData.Rows.Add(row1);
            }

            if (gvList.DtSource.Columns.Contains("cls_no"))
            {
                tmpvarcode = SIString.TryStr(gvRow["cls_no"]).Trim();
                if (tmpvarcode == string.Empty)
                {
                    continue;
                }

                DataRow row1 = detailData.NewRow();
                row1["var_code"] = tmpvarcode;
                row1["var_value"] = "0";
                detailData.Rows.Add(row1);
            }

            if (gvList.DtSource.Columns.Contains("item_no"))
            {
                tmpvarcode = SIString.TryStr(gvRow["item_no"]).Trim();
                if (tmpvarcode == string.Empty)
                {
                    continue;
                }

                DataRow row1 = detailData.NewRow();
                row1["var_code"] = tmpvarcode;
                row1["var_value"] = "0";
                detailData.Rows.Add(row1);
            }
        }
        #endregion
        #region gvListSend.DtSource.Rows
        // Gift rows are written with var_value "2", which keeps them apart from range rows ("0")
        // in the single detail table passed to the business layer.
        for (int i = 0; i < gvListSend.DtSource.Rows.Count; i++)
        {
            var gvRow = gvListSend.DtSource.Rows[i];
            if (gvListSend.DtSource.Columns.Contains("item_no"))
            {
                tmpvarcode = SIString.TryStr(gvRow["item_no"]).Trim();
                if (tmpvarcode == string.Empty)
                {
                    continue;
                }

                DataRow row1 = detailData.NewRow();
                row1["var_code"] = tmpvarcode;
                row1["var_value"] = "2";
                detailData.Rows.Add(row1);
            }
        }

        #endregion

        if (detailData.Rows.Count <= 0) { Alert("明细解析数据为空，异常！", Page); return; }

        // Only new and copied sheets get a number, generated with the "LJ" prefix. The number is
        // written into the ViewState model before checking, so if the check or save fails, the
        // next attempt reuses it.
        if (string.IsNullOrEmpty(MasterModel.sheet_no))
        {
            MasterModel.sheet_no = PubClass.GetSheetNo("LJ");
        }

        string message = "";
        // CheckData reports problems only through message; any non-empty text stops the save.
        this._masterBll.CheckData(MasterModel, detailData, ref message);
        if (message != "")
        {
            Alert(message, Page);
            return;
        }

        string outInfo = string.Empty;
        // SavaData returns success and puts its user message in outInfo. On success both grids are
        // reloaded straight from GetDetail, without the blank starter row that GetDetailData would
        // add.
        if (this._masterBll.SavaData(MasterModel, detailData, ref outInfo))
        {
            hidIsSave.Text = "1";
            //保存后刷新界面
            DataTable dt = this._masterBll.GetDetail(MasterModel.sheet_no, MasterModel.range_flag, false);
            gvList.DtSource = dt;
            gvList.DataTableBing();
            DataTable dt2 = this._masterBll.GetDetail(MasterModel.sheet_no, MasterModel.range_flag, true);
            gvListSend.DtSource = dt2;
            gvListSend.DataTableBing();

            // When HIsClose is "1", the script closes the parent window instead of showing the
            // save message.
            if (HIsClose.Value.Equals("1"))
            {
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "close", "parent.close();", true);
            }
            else
            {
                Alert(outInfo, Page);
            }
        }
        else
        {
            hidIsSave.Text = "0";
            Alert(outInfo, Page);
        }
    }

    /// <summary>
    /// Counts filled rows in both grids and checks var_value in range rows. A row whose present
    /// code column is blank is skipped before the var_value test. Both grids must have at least one
    /// filled row, and the range grid is checked first. The message prefix carries the 1-based row
    /// number; index 1 gives "第2行中，", followed by the code's name.
    /// </summary>
    public bool DetailValid(ref string retMessage)
    {
        retMessage = string.Empty;

        #region Variable Defining
        string messageHead = string.Empty;
        int detailCount = 0;
        int detailCount2 = 0;
        #endregion

        for (int i = 0; i < gvList.DtSource.Rows.Count; i++)
        {
            var gvRow = gvList.DtSource.Rows[i];

            messageHead = "第" + Convert.ToString(i + 1) + "行中，";

            // Both the code and the name column must exist for a row to be counted. A table with
            // only a code column counts no rows and fails as empty.
            if (gvList.DtSource.Columns.Contains("brand_no") &&
               gvList.DtSource.Columns.Contains("brand_name"))
            {
                if (SIString.TryStr(gvRow["brand_no"]).Trim() == string.Empty)
                {
                    continue;
                }
                messageHead = messageHead + "品牌[" + SIString.TryStr(gvRow["brand_name"]).Trim() + "]的";
                detailCount++;
            }

            if (gvList.DtSource.Columns.Contains("cls_no") &&
               gvList.DtSource.Columns.Contains("cls_name"))
            {
                if (SIString.TryStr(gvRow["cls_no"]).Trim() == string.Empty)
                {
                    continue;
                }
                messageHead = messageHead + "类别[" + SIString.TryStr(gvRow["cls_name"]).Trim() + "]的";
                detailCount++;
            }

            if (gvList.DtSource.Columns.Contains("item_no") &&
                gvList.DtSource.Columns.Contains("item_name"))
            {
                if (SIString.TryStr(gvRow["item_no"]).Trim() == string.Empty)
                {
                    continue;
                }
                messageHead = messageHead + "商品[" + SIString.TryStr(gvRow["item_name"]).Trim() + "]的";
                detailCount++;
            }

            //检验是否非法的是否属于赠送范围项
            if (gvList.DtSource.Columns.Contains("var_value") && gvRow["var_value"].ToString().Trim() != "0" && gvRow["var_value"].ToString().Trim() != "1")
            {
                messageHead += "是否属于赠送范围项只能为 1 或 0  ！";
                retMessage = messageHead;
                return false;
            }
        }

        for (int i = 0; i < gvListSend.DtSource.Rows.Count; i++)
        {
            var gvRow = gvListSend.DtSource.Rows[i];
            if (gvListSend.DtSource.Columns.Contains("item_no") &&
                gvListSend.DtSource.Columns.Contains("item_name"))
            {
                if (SIString.TryStr(gvRow["item_no"]).Trim() == string.Empty)
                {
                    continue;
                }
                detailCount2++;
            }
        }

        if (detailCount == 0)
        {
            retMessage = "累积买满范围明细中不存在有效数据！请输入！";
            return false;
        }

        if (detailCount2 == 0)
        {
            retMessage = "赠送商品范围明细中不存在有效数据！请输入！";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the form into the model. The end date gets " 23:59:59" appended so the last day is
    /// fully included, while the start date keeps the time parsed from its text. If no radio is
    /// checked, range_flag keeps its earlier value. The method always returns true.
    /// </summary>
    private bool BaseInfoToModel(t_rm_vipcumalativefullgift_master master)
    {
        master.sheet_memo = txtMemo.Text.Trim();

        master.begin_date = Convert.ToDateTime(txtBeginAndEnd.Text);
        master.end_date = Convert.ToDateTime(txtBeginAndEnd.Text2 + " 23:59:59");
        master.vip_type = txtVipType.objNo.Text;
        master.branch_list = txtBranchList.Text;
        master.buy_qty = Convert.ToDecimal(txtBuyQty.Text);
        master.gift_qty = Convert.ToDecimal(txtGiftQty.Text);

        if (rdoBrand.Checked)
        {
            master.range_flag = "B";
        }
        else if (rdoCls.Checked)
        {
            master.range_flag = "C";
        }
        else if (rdoItem.Checked)
        {
            master.range_flag = "I";
        }

        return true;
    }

    /// <summary>
    /// Handles one cell edit in the range grid. For item codes it maps a barcode to an item number,
    /// rejects unknown, duplicate, ungranted or discontinued items, and fills the name and prices.
    /// Brand and class codes are checked for duplicates and existence, then get their names.
    /// Editing the last row of a non-"A" range adds a new blank row.
    /// </summary>
    protected void gvList_CellEdit(object sender, GridViewCellEventArgs e)
    {
        IsDetailDataChange = true;

        if (MasterModel.range_flag == "I" && e.ColumnName == "item_no")
        {
            #region 带出商品名称

            var strCurrVal = SIString.TryStr(e.CurrentRow["item_no"]).Trim();
            if (string.IsNullOrEmpty(strCurrVal))
            {
                e.CurrentRow["item_name"] = string.Empty;
                e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            var itemBll = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
            //条码转换为商品编码，新增时判断是否转换商品不存在
            var skuBll = new EVMETOR.ISHOP4.BLL.SheetManageBLL();
            // A typed barcode is replaced by its item number. An empty result means neither a
            // barcode nor an item number matched.
            strCurrVal = skuBll.GetItemNoByBar(strCurrVal);
            if (string.IsNullOrEmpty(strCurrVal))
            {
                // The alert is delayed by 200 ms and then calls focusBack(2). The typed value is
                // JavaScript-encoded before it is placed in the script text.
                RegisterJs2("focubk2", "setTimeout(function(){alert('商品[" + HttpUtility.JavaScriptStringEncode(SIString.TryStr(e.CurrentRow["item_no"]).Trim()) + "]不存在！');focusBack(2);},200);", Page);
                e.CurrentRow["item_no"] = string.Empty;
                e.CurrentRow["item_name"] = string.Empty;
                e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            string branchNoFromMaster = this.txtBranchList.Text.Split('|')[0];
            // More than one match counts as a duplicate, because the edited row can match itself.
            DataRow[] currentItemList = this.gvList.DtSource.Select(" trim(item_no) = '" + strCurrVal.Trim() + "'");
            if (currentItemList.Length > 1)
            {
                Alert("页面已经存在[" + strCurrVal.Trim() + "]商品，请重新输入！", Page);
                e.Cancel = true;
                return;
            }

            // Every branch in the '|' list must pass the data-grant check with "JF" and must not
            // report the item as discontinued. The first failure cancels the edit.
            foreach (string branchNo in this.txtBranchList.Text.Split('|'))
            {
                if (!this._SMBll.GetItemDataGrantBranch(strCurrVal, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, "JF"))
                {
                    Alert(_SMBll.AlterMessage, Page);
                    e.Cancel = true;
                    return;
                }

                if (itemBll.GetItemStatusByBranch(strCurrVal, branchNo))
                {
                    Alert("该商品在所选分店[" + branchNo + "]中已淘汰或停售！", Page);
                    e.Cancel = true;
                    return;
                }
            }

            if (itemBll.Exists(strCurrVal))
            {
                var itemBll1 = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
                DataRow Rows = itemBll1.GetItemInfoForPromote(strCurrVal, branchNoFromMaster);
                if (Rows != null)
                {
                    // The stored code is uppercased and trimmed, so later duplicate checks compare
                    // normalised codes.
                    e.CurrentRow["item_no"] = strCurrVal.ToUpper().Trim();
                    e.CurrentRow["item_name"] = Rows["item_name"];
                    e.CurrentRow["sale_price"] = Convert.ToDecimal(Rows["sale_price"]).ToString(GVar.PriceFormat);
                    e.CurrentRow["in_price"] = Convert.ToDecimal(Rows["price"]).ToString(GVar.PriceFormat);
                }
                SetColNumber(e.CurrentRow);
            }
            else
            {
                Alert("该商品不存在！", Page);
                e.Cancel = true;
                return;
            }
            #endregion
        }
        else if (MasterModel.range_flag == "B")
        {
            var bValue = SIString.TryStr(e.CurrentRow["brand_no"]).Trim();
            if (bValue == string.Empty)
            {
                e.CurrentRow["brand_name"] = string.Empty;
                // The zero written here is replaced by "1" in SetColNumber whenever the table has
                // a var_value column.
                e.CurrentRow["var_value"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            //重复指定品牌
            DataRow[] existedBrData = null;
            existedBrData = gvList.DtSource.Select("brand_no = '" + bValue.Trim() + "'");
            if (existedBrData.Length > 1)
            {
                Alert("页面已经存在[" + bValue.Trim() + "]品牌，请重新输入！", Page);
                e.Cancel = true;
                return;
            }

            BDItemBrandBll brandBll = new BDItemBrandBll();
            // An unknown brand only raises an alert; Cancel is not set, so the typed code stays in
            // the row.
            if (!brandBll.Exists(bValue))
            {
                Alert("该品牌不存在！", Page);
                return;
            }

            DataTable dt = brandBll.getBrandInfo(bValue);
            if (dt != null && dt.Rows.Count > 0)
            {
                e.CurrentRow["brand_name"] = dt.Rows[0]["item_brandname"];
                e.CurrentRow["var_value"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
            }
        }
        else if (MasterModel.range_flag == "C")
        {
            var cValue = SIString.TryStr(e.CurrentRow["cls_no"]).Trim();
            if (cValue == string.Empty)
            {
                e.CurrentRow["cls_name"] = string.Empty;
                e.CurrentRow["var_value"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            //重复指定类别
            DataRow[] existedClsData = null;
            existedClsData = gvList.DtSource.Select("cls_no = '" + cValue.Trim() + "'");
            if (existedClsData.Length > 1)
            {
                Alert("页面已经存在[" + cValue.Trim() + "]类别，请重新输入！", Page);
                e.Cancel = true;
                return;
            }

            var clsBll = new BDItemClsBll();
            // Class existence is checked with the extra argument "0". An unknown class, like an
            // unknown brand, raises an alert without cancelling the edit.
            if (!clsBll.Exists(cValue, "0"))
            {
                Alert("该类别不存在！", Page);
                return;
            }

            DataTable dt = clsBll.GetClsInfo(cValue);
            if (dt != null && dt.Rows.Count > 0)
            {
                e.CurrentRow["cls_name"] = dt.Rows[0]["item_clsname"];
                e.CurrentRow["var_value"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
            }
        }
        else if (MasterModel.range_flag == "I")
        {
            // Reached for item ranges when a column other than item_no was edited. It clears the
            // row's derived values only if the item code is blank.
            var strCurrVal = SIString.TryStr(e.CurrentRow["item_no"]).Trim();
            if (string.IsNullOrEmpty(strCurrVal))
            {
                e.CurrentRow["item_name"] = string.Empty;
                e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["var_value"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }
        }

        //任何类型的Code列的编辑都必须增加数据行
        if (MasterModel.range_flag != "A" && e.RowIndex == gvList.Rows.Count - 1)
        {
            gvList.DtSource.Rows.Add(gvList.DtSource.NewRow());
            gvList.DataTableBing();
            e.BreakNow = true;
        }

        // An empty var_value is allowed; any value other than "0" or "1" cancels the edit.
        var checkIsZS = SIString.TryStr(e.CurrentRow["var_value"]).Trim();
        if (checkIsZS != "" && checkIsZS != "0" && checkIsZS != "1")
        {
            Alert(@"是否属于赠送范围值只能为 0 或 1 ！", Page);
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Only item_no edits do anything in the gift grid. Unlike the range grid, editing the last row
    /// does not append a new one.
    /// </summary>
    protected void gvListSend_CellEdit(object sender, GridViewCellEventArgs e)
    {
        IsDetailDataChange = true;

        if (e.ColumnName == "item_no")
        {
            // Approved rows are restored to their old value without setting Cancel, so the grid
            // shows the original code again.
            var approved1 = gvListSend.DtSource.Rows[e.RowIndex]["approved"].ToString();
            if (approved1 == "1")
            {
                Alert("当前行属于已审核数据不能修改!", Page);
                e.CurrentRow["item_no"] = e.OldValue;
                return;
            }

            #region 带出商品名称

            var strCurrVal = SIString.TryStr(e.CurrentRow["item_no"]).Trim();
            if (string.IsNullOrEmpty(strCurrVal))
            {
                e.CurrentRow["item_name"] = string.Empty;
                e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            var itemBll = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
            //条码转换为商品编码，新增时判断是否转换商品不存在
            var skuBll = new EVMETOR.ISHOP4.BLL.SheetManageBLL();
            strCurrVal = skuBll.GetItemNoByBar(strCurrVal);
            if (string.IsNullOrEmpty(strCurrVal))
            {
                RegisterJs2("focubk2", "setTimeout(function(){alert('商品[" + HttpUtility.JavaScriptStringEncode(SIString.TryStr(e.CurrentRow["item_no"]).Trim()) + "]不存在！');focusBack(2);},200);", Page);
                e.CurrentRow["item_no"] = string.Empty;
                e.CurrentRow["item_name"] = string.Empty;
                e.CurrentRow["sale_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                e.CurrentRow["in_price"] = Convert.ToDecimal(0).ToString(GVar.PriceFormat);
                SetColNumber(e.CurrentRow);
                return;
            }

            string branchNoFromMaster = this.txtBranchList.Text.Split('|')[0];
            // The duplicate check runs only if the table has an item_no column. As in the range
            // grid, a count above one is needed because the edited row can match itself.
            if (gvListSend.DtSource.Columns.Contains("item_no"))
            {
                DataRow[] currentItemList = this.gvListSend.DtSource.Select(" trim(item_no) = '" + strCurrVal.Trim() + "'");
                if (currentItemList.Length > 1)
                {
                    Alert("页面已经存在[" + strCurrVal.Trim() + "]商品，请重新输入！", Page);
                    e.Cancel = true;
                    return;
                }
            }

            // Each branch in the list must pass the data-grant and status checks before the item
            // is accepted into the gift grid.
            foreach (string branchNo in this.txtBranchList.Text.Split('|'))
            {
                if (!this._SMBll.GetItemDataGrantBranch(strCurrVal, GVar.ItemClsDataGrant, GVar.ItemBrandDataGrant, branchNo, "JF"))
                {
                    Alert(_SMBll.AlterMessage, Page);
                    e.Cancel = true;
                    return;
                }

                if (itemBll.GetItemStatusByBranch(strCurrVal, branchNo))
                {
                    Alert("该商品在所选分店[" + branchNo + "]中已淘汰或停售！", Page);
                    e.Cancel = true;
                    return;
                }
            }

            if (itemBll.Exists(strCurrVal))
            {
                var itemBll1 = new EVMETOR.ISHOP4.BLL.BDItemInfoBll();
                DataRow Rows = itemBll1.GetItemInfoForPromote(strCurrVal, branchNoFromMaster);
                if (Rows != null)
                {
                    // The gift row gets the same uppercased code, name and formatted prices as a
                    // range item row, and SetColNumber then zeroes any numeric columns it has.
                    e.CurrentRow["item_no"] = strCurrVal.ToUpper().Trim();
                    e.CurrentRow["item_name"] = Rows["item_name"];
                    e.CurrentRow["sale_price"] = Convert.ToDecimal(Rows["sale_price"]).ToString(GVar.PriceFormat);
                    e.CurrentRow["in_price"] = Convert.ToDecimal(Rows["price"]).ToString(GVar.PriceFormat);
                }
                SetColNumber(e.CurrentRow);
            }
            else
            {
                Alert("该商品不存在！", Page);
                e.Cancel = true;
                return;
            }
            #endregion
        }
    }
}
