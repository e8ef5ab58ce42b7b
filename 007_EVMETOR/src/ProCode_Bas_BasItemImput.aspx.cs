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
using EVMETOR.ISHOP4.WEBSERVICE;

public partial class ProCode_Bas_BasItemImput : BasePage
{
    protected System.Web.UI.WebControls.Button btnColorSize;
    protected System.Web.UI.WebControls.DropDownList ddlItemType;
    protected System.Web.UI.WebControls.DropDownList ddlSubCodeRule;
    protected System.Web.UI.WebControls.CheckBox cbxAdd;
    protected System.Web.UI.WebControls.CheckBox cbxAdd2;
    protected System.Web.UI.WebControls.CheckBox cbxPrice;



    #region 自动添加当前资料
    /// <summary>
    /// This preference is kept per browser in a cookie, unlike the two copy options, which are
    /// written as shared system settings.
    /// </summary>
    protected void cbxAdd_CheckedChanged(object sender, EventArgs e)
    {
        // The request cookie only shows whether the browser already holds it; either branch writes
        // the new value into the response cookie.
        if (HttpContext.Current.Request.Cookies["cbxAdd"] != null)
        {
            // Stores "1" or "0" rather than a boolean, so readers of the cookie must compare
            // against these strings.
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
        if (this.cbxAdd2.Checked == true)
        {
            PubClass.SetSystemValue("auto_addcopy_goods", "1");
            cbxPrice.Enabled = true;
        }
        else
        {
            PubClass.SetSystemValue("auto_addcopy_goods", "0");
            // Turning off copying of goods details also clears price copying, so the price setting
            // is never left on without it.
            PubClass.SetSystemValue("auto_copy_goodsPrice", "0");
            cbxPrice.Checked = false;
            // The price checkbox is usable only while details copying is on.
            cbxPrice.Enabled = false;
        }
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "popscript1", "<script>reSubcode();</script>", false);
        // The colour/size button stays disabled when the sub-code rule is "3" or the goods type is
        // "1", and is recomputed here because this postback changes page state.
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
    /// Static fields are shared by every request and user of this page, not kept per page instance.
    /// </summary>
    public static string Refreshid = "noRefreshid";
    private static DataTable dtSupStar = new DataTable();
    public bool isAdd = true;
}
