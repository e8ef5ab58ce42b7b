/*
 * Shows and saves the POS print settings for the logged-in branch through PosPrintSetBll: print
 * type ("1" Windows printer, "2" COM port), COM port and cut-paper order. InitInfo fills the
 * controls from the first stored row on the first request, and btnSave_Click validates the choice
 * and saves it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.BLL.Dcm;

public partial class ProCode_DCM_PosPrintSet : BasePage
{
    private PosPrintSetBll _bll = new PosPrintSetBll();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //设置按钮及页面权限
            ((Button)Master.FindControl("btnCompany")).Style["display"] = "none";
            InitInfo();
        }
    }

    public void InitInfo()
    {
        // Only the first row is used; with no rows the controls keep their markup defaults.
        DataTable dt = _bll.GetPrintSetInfo(GVar.LoginBranchNo.ToString().Trim());
        if (dt.Rows.Count > 0)
        {
            // A print_type other than "1" or "2" leaves both radios unchanged.
            if (dt.Rows[0]["print_type"].ToString().Trim() == "1")
            {
                radWindowsPrinter.Checked = true;
            }
            else if (dt.Rows[0]["print_type"].ToString().Trim() == "2")
            {
                radComPrinter.Checked = true;
            }
            if (dt.Rows[0]["com_no"].ToString().Trim() != "")
            {
                ddlCom.SelectedValue = dt.Rows[0]["com_no"].ToString().Trim();
            }
            if (dt.Rows[0]["cutpaper_order"].ToString().Trim() != "")
            {
                txtCutOrder.Text = dt.Rows[0]["cutpaper_order"].ToString().Trim();
            }
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string branch_no = "";
        string print_type = "";
        string com_port = "";
        string remote_printer = "";
        string cutpaper_order = "";
        // If neither radio is checked, an empty print type is saved. remote_printer is always
        // saved as empty.
        if (radWindowsPrinter.Checked)
        {
            print_type = "1";
            remote_printer ="";
        }
        else if (radComPrinter.Checked)
        {
            // COM printing requires a real port: "NONE" in any letter case stops the save.
            if (ddlCom.SelectedValue.ToUpper() == "NONE")
            {
                Alert("需选择相应的打印端口！", this.Page);
                return;
            }
            print_type = "2";
            com_port = ddlCom.SelectedValue;
        }
        
        cutpaper_order = txtCutOrder.Text.Trim();
        try
        {
            branch_no = GVar.LoginBranchNo.ToString();
            _bll.SavePrintSetInfo(branch_no, print_type, com_port, remote_printer, cutpaper_order);
            Alert("保存成功！", this.Page);
        }
        catch (Exception ex)
        {
            Alert("保存失败！\n" + ex.Message, this.Page); 
        }
    }
}
