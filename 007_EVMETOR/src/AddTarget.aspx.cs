/*
 * Adds or edits one sales target and one profit target for a single coded item and a year or month
 * period. The coded item comes from txtBranchNO, txtCls, txtBrand, txtSaleMan, txtOperator or
 * txtWarehouse, chosen by the target type. Page_Load copies the query-string parameters into
 * hidden fields and shows only the input row for the target type. In edit mode it then loads the
 * stored record through LoadData; otherwise it defaults to a yearly period. btnSave_Click
 * validates the code through TargetQueryBLL and checks both amounts, then inserts or updates
 * depending on HAction. Both buttons finish by closing the parent dialog through a startup script,
 * passing true after a save and false on cancel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;

public class ProCode_Rpt_AddTarget : BasePage
{
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// These hidden fields keep the query-string values (action, period, code id, time type, plan
    /// type, target type) across postbacks, because Request is read only inside the first-load
    /// branch; LoadData and btnSave_Click read them from here.
    /// </summary>
    protected HiddenField HAction;
    protected HiddenField Hyearmonth;
    protected HiddenField Hcodeid;
    protected HiddenField Htimetype;
    protected HiddenField Hplantype;
    protected HiddenField Htargettype;
    /// <summary>
    /// For target types "0" to "5", exactly one of these rows is made visible on first load: "0"
    /// branch, "1" txtCls, "2" brand, "3" salesman, "4" operator, "5" warehouse.
    /// </summary>
    protected HtmlTableRow trBranch;
    protected Label lblBranchNO;
    protected Controls_UCBranchNo txtBranchNO;
    protected HtmlTableRow trWarehouse;
    protected Label lblWarehouse;
    protected Controls_UCBranchNo txtWarehouse;
    protected HtmlTableRow trCls;
    protected Label Label1;
    protected Controls_UCBaseCode txtCls;
    protected HtmlTableRow trBrand;
    protected Label Label2;
    protected Controls_UCBaseCode txtBrand;
    protected HtmlTableRow trSaleMan;
    protected Label Label3;
    protected Controls_UCBaseCode txtSaleMan;
    protected HtmlTableRow trOperator;
    protected Label Label4;
    protected Controls_UCBaseCode txtOperator;
    protected Label Label5;
    protected RadioButton radYear;
    protected RadioButton radMonth;
    protected Label lblYearMonth;
    /// <summary>
    /// Holds the period string that btnSave_Click saves as Year_month; the text box is refilled
    /// from it whenever amount validation fails.
    /// </summary>
    protected HiddenField hidYearMonth;
    protected TextBox txtYearMonth;
    protected Label lblAim;
    protected TextBox txtSaleAmt;
    protected Label Label6;
    protected TextBox txtProfitAmt;
    protected Label lbMemo;
    protected TextBox txtMemo;
    protected Button btnSave;
    protected Button btnCancel;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            HAction.Value = Request["action"];
            Hyearmonth.Value = Request["yearmonth"];
            Hcodeid.Value = Request["codeid"];
            Htimetype.Value = Request["timetype"];
            Hplantype.Value = Request["plantype"];
            Htargettype.Value = Request["targettype"];

            // Hidden up front so that only target type "5" turns it back on; for a target type
            // outside "0" to "5", the other rows keep their markup default.
            trWarehouse.Visible = false;
            if (Htargettype.Value=="0")
            {
                trBranch.Visible = true;
                trCls.Visible = false;
                trBrand.Visible = false;
                trSaleMan.Visible = false;
                trOperator.Visible = false;
            }
            else if (Htargettype.Value == "1")
            {
                trBranch.Visible = false;
                trCls.Visible = true;
                trBrand.Visible = false;
                trSaleMan.Visible = false;
                trOperator.Visible = false;
            }
            else if (Htargettype.Value == "2")
            {
                trBranch.Visible = false;
                trCls.Visible = false;
                trBrand.Visible = true;
                trSaleMan.Visible = false;
                trOperator.Visible = false;
            }
            else if (Htargettype.Value == "3")
            {
                trBranch.Visible = false;
                trCls.Visible = false;
                trBrand.Visible = false;
                trSaleMan.Visible = true;
                trOperator.Visible = false;
            }
            else if (Htargettype.Value == "4")
            {
                trBranch.Visible = false;
                trCls.Visible = false;
                trBrand.Visible = false;
                trSaleMan.Visible = false;
                trOperator.Visible = true;
            }
            else if (Htargettype.Value == "5")
            {
                trBranch.Visible = false;
                trCls.Visible = false;
                trBrand.Visible = false;
                trSaleMan.Visible = false;
                trOperator.Visible = false;
                trWarehouse.Visible = true;
            }
            // Time type "0" seeds the box with the current year and attaches a 'yyyy-MM' picker;
            // any other value seeds "yyyy-MM" text with a 'yyyy' picker. For a new record,
            // radYear_CheckedChanged replaces the text and hidden value a few lines later.
            if (Htimetype.Value=="0")
            {   
                //月
                txtYearMonth.Text = DateTime.Now.ToString("yyyy");
                hidYearMonth.Value = DateTime.Now.ToString("yyyy");
                txtYearMonth.Attributes.Add("onfocus", "WdatePicker({dateFmt:'yyyy-MM'});this.select();");
                
            }
            else
            {
                //年
                txtYearMonth.Text = DateTime.Now.ToString("yyyy-MM");
                hidYearMonth.Value = DateTime.Now.ToString("yyyy-MM");
                txtYearMonth.Attributes.Add("onfocus", "WdatePicker({dateFmt:'yyyy'});this.select();");
            }

            // Action "1" means edit: LoadData fills and locks the form. Anything else starts a new
            // record with the year option checked, and radYear_CheckedChanged is called directly
            // so the box and picker match that option.
            if (HAction.Value.Equals("1"))
            {
                LoadData();
            }
            else
            {
                radYear.Checked = true;
                radYear_CheckedChanged(null,null);
            }
        }
    }

    /// <summary>
    /// Looks up the stored target by period, code id, plan type and time type from the hidden
    /// fields; if none is found, the form stays as Page_Load left it. When found, it fills and
    /// disables the code picker for the current target type, then sets the year/month option,
    /// period, amounts and memo. It disables the period inputs so the key of an existing record
    /// cannot be changed.
    /// </summary>
    private void LoadData()
    {
        EVMETOR.ISHOP4.MODEL.t_da_sale_target model = EVMETOR.ISHOP4.BLL.TargetQueryBLL.GetSaleTarget(Hyearmonth.Value, Hcodeid.Value, Hplantype.Value, Htimetype.Value);
        if (model!=null)
        {
            if (Htargettype.Value == "0")
            {
                txtBranchNO.objNo.Text = model.Code_id;
                txtBranchNO.objName.Text = model.Code_name;
                txtBranchNO.objNo.Enabled = false;
                txtBranchNO.objName.Enabled = false;
                txtBranchNO.ctlEnabled = false;
            }
            else if (Htargettype.Value == "1")
            {
                txtCls.objNo.Text = model.Code_id;
                txtCls.objName.Text = model.Code_name;
                txtCls.objNo.Enabled = false;
                txtCls.objName.Enabled = false;
                txtCls.ctlEnabled = false;
            }
            else if (Htargettype.Value == "2")
            {
                txtBrand.objNo.Text = model.Code_id;
                txtBrand.objName.Text = model.Code_name;
                txtBrand.objNo.Enabled = false;
                txtBrand.objName.Enabled = false;
                txtBrand.ctlEnabled = false;
            }
            else if (Htargettype.Value == "3")
            {
                txtSaleMan.objNo.Text = model.Code_id;
                txtSaleMan.objName.Text = model.Code_name;
                txtSaleMan.objNo.Enabled = false;
                txtSaleMan.objName.Enabled = false;
                txtSaleMan.ctlEnabled = false;
            }
            else if (Htargettype.Value == "4")
            {
                txtOperator.objNo.Text = model.Code_id;
                txtOperator.objName.Text = model.Code_name;
                txtOperator.objNo.Enabled = false;
                txtOperator.objName.Enabled = false;
                txtOperator.ctlEnabled = false;

            }
            else if (Htargettype.Value == "5")
            {
                txtWarehouse.objNo.Text = model.Code_id;
                txtWarehouse.objName.Text = model.Code_name;
                txtWarehouse.objNo.Enabled = false;
                txtWarehouse.objName.Enabled = false;
                txtWarehouse.ctlEnabled = false;

            }
            // Time type "0" selects the month option and any other value the year option, which
            // matches how btnSave_Click writes Time_type.
            if (model.Time_type=="0")
            {
                radMonth.Checked = true;
                
            }
            else
            {
                radYear.Checked = true;
                
            }
            // A 4-character value is a year. A longer one is read as the year at index 0 and a
            // two-digit month at index 5, so a yyyy-MM value is rebuilt unchanged with '-' at
            // index 4.
            if (model.Year_month.Length ==4)
            {
                txtYearMonth.Text = model.Year_month.Substring(0, 4);
                hidYearMonth.Value = model.Year_month.Substring(0, 4);
            }
            else
            {
                txtYearMonth.Text = model.Year_month.Substring(0, 4)+"-"+ model.Year_month.Substring(5, 2);
                hidYearMonth.Value = model.Year_month.Substring(0, 4) + "-" + model.Year_month.Substring(5, 2);
            }
            // Going through a string and the "#0.######" format drops trailing zeros and keeps at
            // most six decimals, so 1500.5000 shows as "1500.5" and zero shows as "0".
            txtSaleAmt.Text = decimal.Parse(model.Sale_amt.ToString()).ToString("#0.######");
            txtProfitAmt.Text = decimal.Parse(model.Profit_amt.ToString()).ToString("#0.######");
            txtMemo.Text = model.Memo;
            radYear.Enabled = false;
            radMonth.Enabled = false;
            txtYearMonth.Enabled = false;
            // Puts the form into edit mode so btnSave_Click takes the update path.
            HAction.Value = "1";//修改
        }
    }

    /// <summary>
    /// Builds the record from the form and saves it; each validation failure shows an alert and
    /// returns before any database call. The checks run in this order: the head-office code, the
    /// code for the current target type, both amounts, and then the duplicate check for new
    /// records.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        EVMETOR.ISHOP4.MODEL.t_da_sale_target model = new EVMETOR.ISHOP4.MODEL.t_da_sale_target();

        // Branch code "0000" is refused before the target type is looked at, so this check applies
        // whichever row is visible.
        if (txtBranchNO.objNo.Text == "0000")
        {
            Alert("总部不允许设置销售计划！",Page);
            return;
        }
        if (Htargettype.Value == "0")
        {
            if (string.IsNullOrEmpty(txtBranchNO.objNo.Text))
            {
                Alert("请选择分店！",Page);
                return;
            }
            // Branch, salesman, operator and warehouse codes are checked within the login branch,
            // trade type, area flag and operator id; the txtCls and brand checks take only the
            // code.
            if (!TargetQueryBLL.ExistsBranchNo(txtBranchNO.objNo.Text.Trim(),GVar.LoginBranchNo,GVar.TradeType,GVar.IsAreaOper,GVar.OperId))
            {
                Alert("请选择或输入有效分店！", Page);
                return;
            }
            model.Code_id = txtBranchNO.objNo.Text.Trim();
            model.Code_name = txtBranchNO.objName.Text.Trim();
        }
        else if (Htargettype.Value == "1")
        {
            if (string.IsNullOrEmpty(txtCls.objNo.Text))
            {
                Alert("请选择类别！", Page);
                return;
            }
            if (!TargetQueryBLL.ExistsCLS(txtCls.objNo.Text.Trim()))
            {
                Alert("请选择或输入有效类别！", Page);
                return;
            }
            model.Code_id = txtCls.objNo.Text.Trim();
            model.Code_name = txtCls.objName.Text.Trim();
        }
        else if (Htargettype.Value == "2")
        {
            if (string.IsNullOrEmpty(txtBrand.objNo.Text))
            {
                Alert("请选择品牌！", Page);
                
                return;
            }
            if (!TargetQueryBLL.ExistsBrand(txtBrand.objNo.Text.Trim()))
            {
                Alert("请选择或输入有效品牌！", Page);
                return;
            }
            model.Code_id = txtBrand.objNo.Text.Trim();
            model.Code_name = txtBrand.objName.Text.Trim();
        }
        else if (Htargettype.Value == "3")
        {
            if (string.IsNullOrEmpty(txtSaleMan.objNo.Text))
            {
                Alert("请选择营业员！", Page);
                return;
            }
            if (!TargetQueryBLL.ExistsSaleID(txtSaleMan.objNo.Text.Trim(), GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper, GVar.OperId))
            {
                Alert("请选择或输入有效营业员！", Page);
                return;
            }
            model.Code_id = txtSaleMan.objNo.Text.Trim();
            model.Code_name = txtSaleMan.objName.Text.Trim();
        }
        else if (Htargettype.Value == "4")
        {
            if (string.IsNullOrEmpty(txtOperator.objNo.Text))
            {
                Alert("请选择业务员！", Page);
                return;
            }
            if (!TargetQueryBLL.ExistsOperator(txtOperator.objNo.Text.Trim(), GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper, GVar.OperId))
            {
                Alert("请选择或输入有效业务员！", Page);
                return;
            }
            model.Code_id = txtOperator.objNo.Text.Trim();
            model.Code_name = txtOperator.objName.Text.Trim();
            
        }
        else if (Htargettype.Value == "5")
        {
            if (string.IsNullOrEmpty(txtWarehouse.objNo.Text))
            {
                Alert("请选择仓库！", Page);
                return;
            }
            if (!TargetQueryBLL.ExistsWarehouse(txtWarehouse.objNo.Text.Trim(), GVar.LoginBranchNo, GVar.TradeType, GVar.IsAreaOper, GVar.OperId))
            {
                Alert("请选择或输入有效仓库！", Page);
                return;
            }
            model.Code_id = txtWarehouse.objNo.Text.Trim();
            model.Code_name = txtWarehouse.objName.Text.Trim();

        }
        // Convert.ToDecimal throws on empty or non-numeric text, which lands in the catch and
        // shows the "must be numeric" alert. Negative amounts are refused, but zero passes. Each
        // of these early returns first restores the period text from hidYearMonth.
        try
        {
            decimal salemoney = Convert.ToDecimal(txtSaleAmt.Text.Trim());
            if (salemoney < 0)
            {
                txtYearMonth.Text = hidYearMonth.Value.Trim();
                Alert("销售目标必须大于0！",Page);
                txtSaleAmt.Focus();
                return;
            }
        }
        catch
        {
            txtYearMonth.Text = hidYearMonth.Value.Trim();
            Alert("销售目标必须为数字！",Page);
            txtSaleAmt.Focus();
            return;
        }
        // Applies the same parsing and the same rules to the profit amount.
        try
        {
            decimal profitmoney = Convert.ToDecimal(txtProfitAmt.Text.Trim());
            if (profitmoney < 0)
            {
                txtYearMonth.Text = hidYearMonth.Value.Trim();
                Alert("毛利目标必须大于0！",Page);
                txtProfitAmt.Focus();
                return;
            }
        }
        catch
        {
            txtYearMonth.Text = hidYearMonth.Value.Trim();
            Alert("毛利目标必须为数字！",Page); 
            txtProfitAmt.Focus();
            return;
        }

        model.Year_month = hidYearMonth.Value.Trim();
        // Plan_type is taken from the target type, and Time_type is "1" for the year option and
        // "0" for month. Together with Year_month and Code_id, these form the key passed to
        // ExistsSaleTarget.
        model.Plan_type = Htargettype.Value;
        model.Time_type = radYear.Checked ? "1" : "0";
        model.Sale_amt = System.Convert.ToDecimal(txtSaleAmt.Text.ToString());
        model.Profit_amt = System.Convert.ToDecimal(txtProfitAmt.Text.ToString());
        model.Memo = txtMemo.Text.Trim();
        
        try
        {
            // Only HAction "0" inserts, and only after refusing a record with the same period,
            // code, plan type and time type. Every other value goes to UpdateSaleTarget without
            // that check.
            if (HAction.Value.Equals("0"))
            {
                //新增
                if (TargetQueryBLL.ExistsSaleTarget(model.Year_month,model.Code_id,model.Plan_type,model.Time_type))
                {
                    Alert("已添加有相同销售目标，请重新选择！",Page);
                    return;
                }
                TargetQueryBLL.InsertSaleTarget(model);
            }
            else
            {
                //修改
                TargetQueryBLL.UpdateSaleTarget(model);
            }
            // Runs in the parent window after the partial postback: it closes the dialog and calls
            // OpenTargetCallback(true). Exceptions from the business layer skip this line, show an
            // alert, and leave the dialog open.
            ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", " parent.close(function(){ parent.OpenTargetCallback(true);} );  ", true);
        }
        catch (Exception ex)
        {
            Alert(ex.Message, Page);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the dialog with OpenTargetCallback(false), so the caller can tell a cancel from a
        // save.
        ScriptManager.RegisterStartupScript(Page, GetType(), "SHOW", "parent.close(function(){ parent.OpenTargetCallback(false);} );", true);
    }
    /// <summary>
    /// Resets the period to the current year ("yyyy") or the current month ("yyyy-MM") to match the
    /// checked option, and attaches a picker of the same format. The picker's el id is hard-coded
    /// and must equal the rendered client id of txtYearMonth; setYearMonthText is a client-side
    /// handler. Page_Load also calls this directly with null arguments, which the method does not
    /// use.
    /// </summary>
    protected void radYear_CheckedChanged(object sender, EventArgs e)
    {
        if(radYear.Checked)
        {
            txtYearMonth.Text = DateTime.Now.ToString("yyyy");
            hidYearMonth.Value = DateTime.Now.ToString("yyyy");
            txtYearMonth.Attributes.Add("onfocus", "WdatePicker({el:'ctl00_MPContent_txtYearMonth',dateFmt:'yyyy',onpicked:setYearMonthText} );");
            
        }
        else
        {
            txtYearMonth.Text = DateTime.Now.ToString("yyyy-MM");
            hidYearMonth.Value = DateTime.Now.ToString("yyyy-MM");  
            txtYearMonth.Attributes.Add("onfocus", "WdatePicker({el:'ctl00_MPContent_txtYearMonth',dateFmt:'yyyy-MM',onpicked:setYearMonthText} );");
           
        }
    }
}
