/*
 * Code-behind for the item entry page. On the first load, Page_Load reads the query-string "type"
 * to choose a mode: "3" edits an existing item, "2" copies one into a new item, and any other
 * value starts a blank new item. The checkbox handlers save the user's preferences: cbxAdd goes
 * into a cookie, while cbxAdd2 and cbxPrice go into system values through PubClass.SetSystemValue.
 * The window title and the supplier tag are kept in ViewState, but Refreshid and dtSupStar are
 * static, so every request in the application shares them.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.WebControl;
using System.Web;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    protected System.Web.UI.WebControls.Button btnColorSize;
    protected System.Web.UI.WebControls.DropDownList ddlItemType;
    protected System.Web.UI.WebControls.DropDownList ddlSubCodeRule;
    protected System.Web.UI.WebControls.CheckBox cbxAdd;
    protected System.Web.UI.WebControls.CheckBox cbxAdd2;
    protected System.Web.UI.WebControls.CheckBox cbxPrice;



    #region 自动添加当前资料
    protected void cbxAdd_CheckedChanged(object sender, EventArgs e)
    {
        // If the browser did not send this cookie, a new cookie is built and added. Either way,
        // the stored value is "1" when the box is checked and "0" when it is not.
        if (HttpContext.Current.Request.Cookies["cbxAdd"] != null)
        {
            Response.Cookies["cbxAdd"].Value = this.cbxAdd.Checked ? "1" : "0";
        }
        else
        {
            HttpCookie myCookie = new HttpCookie("cbxAdd");//声明一个Cookie对象
            myCookie.Value = this.cbxAdd.Checked ? "1" : "0";//向Cookie对象赋值
            HttpContext.Current.Response.Cookies.Add(myCookie);//使用Response对象向客户端写入Cookie
        }
    }
    #endregion

    #region 自动复制当前资料
    protected void cbxAdd2_CheckedChanged(object sender, EventArgs e)
    {
        // Copying prices depends on copying the item, so cbxPrice can only be used while this box
        // is checked.
        if (this.cbxAdd2.Checked == true)
        {
            PubClass.SetSystemValue("auto_addcopy_goods", "1");
            cbxPrice.Enabled = true;
        }
        else
        {
            // When copying is turned off, the price-copy setting is also reset to "0" and its
            // checkbox is cleared, so no price-copy setting is left behind.
            PubClass.SetSystemValue("auto_addcopy_goods", "0");
            PubClass.SetSystemValue("auto_copy_goodsPrice", "0");
            cbxPrice.Checked = false;
            cbxPrice.Enabled = false;
        }
        // After the postback, this runs the client function reSubcode() on the page.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>reSubcode();</script>", false);
        // The colour/size button is disabled when the sub-code rule is "3" or the item type is
        // "1". For example, rule "3" gives !(true || ...), which is false.
        this.btnColorSize.Enabled = !(this.ddlSubCodeRule.SelectedValue == "3" || this.ddlItemType.SelectedValue == "1");
    }
    #endregion

    #region 自动复制当前价格
    protected void cbxPrice_CheckedChanged(object sender, EventArgs e)
    {
        if (this.cbxPrice.Checked == true)
            PubClass.SetSystemValue("auto_copy_goodsPrice", "1");
        else
            PubClass.SetSystemValue("auto_copy_goodsPrice", "0");
    }
    #endregion
    ItemOutDal _iso = new ItemOutDal();
    BDItemClsBll _objItemClsBll = new BDItemClsBll();
    BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    BDSupcustInfoBll _objSupcustBll = new BDSupcustInfoBll();
    BDFabricComponentBll _objFabricComponentBll = new BDFabricComponentBll();
    BDLiningComponentBll _objLiningComponentBll = new BDLiningComponentBll();
    BDBaseCodeBll _objBaseCodeBll = new BDBaseCodeBll();
    BDAppitemInfoBll _objAppItemBll = new BDAppitemInfoBll();
    t_bd_item_info model = new t_bd_item_info();
    BDItemBarcodeBll _objItemBarcodeBll = new BDItemBarcodeBll();
    t_bd_item_barcode modelBar = new t_bd_item_barcode();
    BDSupcustItemBll _objSupBll = new BDSupcustItemBll();
    BDItemSetupBll _bdSetup = new BDItemSetupBll();
    SIFunctions _comFun = new SIFunctions();
    BDItemBrandBll _dbBrand = new BDItemBrandBll();
    SYSOperatorBll _sysOperatorBll = new SYSOperatorBll();
    PCPriceFlowMasterBll _objPcPriceFlowMasterBll = new PCPriceFlowMasterBll();
    public string operation = "";
    /// <summary>
    /// Because this field is static, its value carries over to later requests and other users. It
    /// only changes when a request includes Refreshid.
    /// </summary>
    public static string Refreshid = "noRefreshid";
    private static DataTable dtSupStar = new DataTable();
    public bool isAdd = true;
    /// <summary>
    /// 窗口标题：新增商品、复制新增商品、修改商品（连续新增时按它判断）
    /// </summary>
    private string strTitle { get { return ViewState["strTitle"] as string; } set { ViewState["strTitle"] = value; } }
    /// <summary>
    /// 打开时商品供应商的经营方式（购销、代销、联营、扣率代销），换供应商时与新的比较
    /// </summary>
    private string strSupTag { get { return ViewState["strSupTag"] as string; } set { ViewState["strSupTag"] = value; } }
    /// <summary>
    /// 是否设置新商品走新品自采审批工作流（系统参数 Open_Auto_Process）
    /// </summary>
    public bool isOpenAutoProcess = false;
    /// <summary>
    /// 是否设有试用品仓库（可设积分/试用品标志）
    /// </summary>
    private bool _blWareHouse = false;

    /// <summary>
    /// 打开商品资料：type 3 修改 item_no 商品，type 2 以 item_no 商品复制新增，其余为新增
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // This lets the page's client script call this class's AjaxPro methods.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(ProCode_Bas_BasItemImput), this.Page);
        // This runs on every request, postbacks included. Any setting other than "1" is stored as
        // "0".
        hidItemNoValid.Value = PubClass.GetSystemValue("item_no_valid", "0") == "1" ? "1" : "0";
        if (!IsPostBack)
        {
            // This field and _blWareHouse are set only on the first load and are not kept in
            // ViewState. On a postback they go back to their false initial values.
            isOpenAutoProcess = PubClass.GetSystemValue("Open_Auto_Process", "0").Trim().Equals("1");
            _blWareHouse = !string.IsNullOrEmpty(GVar.TryStockNo);
            if (Request.QueryString["Refreshid"] != null)
            {
                Refreshid = Request.QueryString["Refreshid"].ToString();
            }
            // The controls are set up here before any mode fills them with item data.
            InitUI();
            if (Request.QueryString["type"] == "3")//修改
            {
                // If type is 3 but item_no is empty, the page only gets InitUI and nothing else.
                if (!string.IsNullOrEmpty(Request.QueryString["item_no"]))
                {
                    hidItem.Value = PubClass.ConvertNumbersToString(Request.QueryString["item_no"]);
                    strTitle = "修改商品";
                    // In edit mode the item number and sub-code rule cannot be changed.
                    txtItemNo.Enabled = false;
                    ddlSubCodeRule.Enabled = false;
                    setOrderMessage(hidItem.Value.Trim());
                }
            }
            else if (Request.QueryString["type"] == "2")//复制新增
            {
                // Copy mode does not check item_no before loading the source item.
                hidItem.Value = PubClass.ConvertNumbersToString(Request.QueryString["item_no"]);
                setOrderMessage(hidItem.Value.Trim());
                // This runs after setOrderMessage has loaded the source item, so CopyAdd works on
                // that item's data.
                CopyAdd();
            }
            else//新增
            {
                NewToControl();
            }
        }
    }
}
