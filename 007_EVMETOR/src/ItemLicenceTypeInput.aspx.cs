/*
 * Edits a single licence type record (number, name, memo) in a dialog that is hosted by a parent
 * page. The mode and key arrive once through the type and type_no query values and are kept in
 * ViewState, so OperType and TypeNo survive postbacks. Page_Load fills the boxes for an update,
 * and ControlState locks or clears the number box for the mode. btnSave_Click validates, inserts
 * or updates through BDItemLicenceTypeBll, then switches the page into update mode on the saved
 * key. Save, new and close each register script that makes the parent refresh or close.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.WebControl;

public partial class ProCode_Bas_ItemLicenceTypeInput : BasePage
{
    private BDItemLicenceTypeBll _bdLicence = new BDItemLicenceTypeBll();

    /// <summary>
    /// 操作类型，0为新增，1为修改
    /// </summary>
    public int OperType
    {
        // With no stored value the page acts as an update; a stored query value that is not
        // numeric makes Convert.ToInt16 throw.
        get { return (ViewState["OperType"] == null ? 1 : Convert.ToInt16(ViewState["OperType"].ToString())); }
    }

    /// <summary>
    /// 类型编码
    /// </summary>
    public string TypeNo
    {
        get { return (ViewState["TypeNo"] == null) ? "" : ViewState["TypeNo"].ToString(); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Query values are copied into ViewState only on first load, because later postbacks read
        // the mode and key from ViewState.
        if (!IsPostBack)
        {
            //网页传递过来的数据
            if (Request.QueryString["type"] != null)
            {
                ViewState["OperType"] = Request.QueryString["type"];
            }
            if (Request.QueryString["type_no"] != null)
            {
                ViewState["TypeNo"] = Request.QueryString["type_no"];
            }

            if (OperType == 1)
            {
                // 根据类型编码查询
                DataTable dt = _bdLicence.Select(TypeNo);
                // When no row matches TypeNo, the boxes stay empty and the page still runs in
                // update mode.
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    txtTypeNo.Text = Utils.Escape(dr["type_no"].ToString().Trim());
                    txtTypeName.Text = Utils.Escape(dr["type_name"].ToString().Trim());
                    txtMemo.Text = Utils.Escape(dr["memo"].ToString().Trim());
                }
            }

            // This runs after loading so that insert mode clears any text and update mode locks
            // the key box.
            ControlState(OperType);
        }
    }

    /// <summary>
    /// 根据操作类型设置控件状态
    /// </summary>
    /// <param name="OperType"></param>
    private void ControlState(int OperType)
    {
        // Any value that matches neither case leaves the controls as they are.
        switch ((SheetState)OperType)
        {
            case SheetState.Insert:
                // 类型编号、名称可编辑
                txtTypeNo.ReadOnly = false;
                txtTypeNo.Enabled = true;
                txtTypeNo.Text = "";
                txtTypeName.Text = "";
                txtMemo.Text = "";
                break;
            case SheetState.Update:
                // 类型编号不可编辑
                txtTypeNo.ReadOnly = true;
                txtTypeNo.Enabled = false;
                break;
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // 1. 验证
        if (txtTypeNo.Text.Trim() == "")
        {
            Alert("请输入类型编号！", this.Page);
            return;
        }
        if (txtTypeName.Text.Trim() == "")
        {
            Alert("请输入证照名称！", this.Page);
            return;
        }

        try
        {
            int result = 0;

            // 2. 将界面数据以实体类的形式传递到数据库访问层
            t_bd_licence_type model = ControlToModel();
            // Only an insert checks Exists first; an update writes over the row keyed by the
            // trimmed number.
            if (OperType == 0)
            {
                // 判断类型编号是否存在
                if (_bdLicence.Exists(model))
                {
                    txtTypeNo.Focus();
                    Alert("类型编号已存在，请重新输入！", this.Page);
                    return;
                }
                result = _bdLicence.Insert(model);
            }
            else
            {
                result = _bdLicence.Update(model);
            }

            // 记录主键保存到viewstate，控件状态设为修改状态
            ViewState["TypeNo"] = model.type_no;
            // This switch to update mode happens before the result is checked, so a result of 0
            // also leaves the page keyed on the typed number.
            ViewState["OperType"] = Convert.ToInt16(SheetState.Update);
            ControlState(OperType);

            // 3. 提示信息
            if (result > 0)
            {
                Alert("保存成功!", this.Page);
            }
            else
            {
                Alert("保存失败!", this.Page);
            }
        }
        catch (Exception ex)
        {
            // Returning here skips the parent refresh script below.
            Alert("保存失败!\n" + ex.Message, this.Page);
            return;
        }
        // 刷新子页面
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script>parent.Refresh();</script>", false);
    }

    /// <summary>
    /// 将控件数据转换为实体类型
    /// </summary>
    /// <returns></returns>
    private t_bd_licence_type ControlToModel()
    {
        t_bd_licence_type model = new t_bd_licence_type()
        {
            type_no = txtTypeNo.Text.Trim(),
            type_name = txtTypeName.Text.Trim(),
            memo = txtMemo.Text.Trim()
        };

        return model;
    }

    /// <summary>
    /// Clears the key and returns the form to insert mode, then asks the parent to refresh.
    /// </summary>
    protected void btnInsert_Click(object sender, EventArgs e)
    {
        ViewState["TypeNo"] = "";
        ViewState["OperType"] = Convert.ToInt16(SheetState.Insert);
        ControlState(OperType);
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script>parent.Refresh();</script>", false);
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        // A random filter parameter is added to the parent URL so that every reload differs and
        // the list is fetched again.
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "SHOW", "<script> parent.close();parent.location.href = parent.location.href  + '?filter='+Math.random();</script>", false);
    }
}
