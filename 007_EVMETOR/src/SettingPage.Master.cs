/*
 * Settings master page that picks which tab buttons to show and which one to highlight from the
 * menuId and pageType query values. On the first request, SetTab hides every button and then shows
 * the group for menuId. Page_Load then chooses the button to highlight and registers a script that
 * calls TabChange with that button's ClientID. Each button's click handler redirects to its
 * settings page with a menuId, and sometimes a pageType, that leads the next load back to the same
 * group and highlight.
 */
using System;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.Common;
using System.Web.UI.WebControls;
using System.Web.UI;

public partial class ProCode_SettingPage : System.Web.UI.MasterPage
{
    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Runs only on the first request; a button click is a postback that skips this and just
        // redirects.
        if (!this.Page.IsPostBack)
        {
            // 菜单ID
            string menuID = "";
            // 初始化Tab的ID
            String currentMenuName = "";
            // Missing values stay empty strings, so an absent menuId reaches the default cases of
            // both switches.
            string pageType = "";
            // IsNullOrEmpty treats "menuId=" with no value the same as no menuId at all.
            if (!String.IsNullOrEmpty(Request.QueryString["menuId"]))
            {
                menuID = Request.QueryString["menuId"];
            }

            if (!String.IsNullOrEmpty(Request.QueryString["pageType"]))
            {
                pageType = Request.QueryString["pageType"];
            }

            // SetTab controls which buttons are visible; the switch below only picks the
            // highlight, and it can pick a button that SetTab left hidden.
            this.SetTab(menuID);
            switch (menuID)
            {
                case "E201":
                    // Under E201, pageType selects the sub-tab. An empty or unknown pageType falls
                    // to btnSystem, which suits btnSystem_Click because it sends no pageType.
                    if (pageType == "CompanyInfo")
                    {
                        currentMenuName = btnCompany.ClientID;
                    }
                    else if (pageType == "SheetSetting")
                    {
                        currentMenuName = btnSheet.ClientID;
                    }
                    else if (pageType == "EvmetorPaySetting")
                    {
                        currentMenuName = btnEvmetorPay.ClientID;
                    }
                    else if (pageType == "OneCardSetting")
                    {
                        currentMenuName = btnOneCard.ClientID;
                    }
                    else if (pageType == "MediaSetting")
                    {
                        currentMenuName = btnMediaSetting.ClientID;
                    }
                    else if (pageType == "PrivacySetting")
                    {
                        currentMenuName = btnPrivacy.ClientID;
                    }
                    else
                    {
                        currentMenuName = btnSystem.ClientID;
                    }

                    break;
              // 缺省值设置
                case "1110":
                     // Reads the raw query value rather than the local pageType, so only a missing
                     // key takes this branch. With "pageType=" (empty) the value is "", which
                     // falls to the final else and also gives btnItem.
                     if(Request.QueryString["pageType"] ==null)
                     {
                        currentMenuName = btnItem.ClientID;
                     }
                     else if(this.Request.QueryString["pageType"].ToString() == "NewItemDefault")
                     {
                         currentMenuName = btnNewItemDefault.ClientID;
                     }
                     else if (this.Request.QueryString["pageType"].ToString() == "PriceRate")
                     {
                         currentMenuName = btnPriceRate.ClientID;
                     }
                     else
                     {
                         currentMenuName = btnItem.ClientID;
                     }
                     break;
                // 1306 highlights the new-item-default tab whatever pageType says.
                case "1306":
                    currentMenuName = btnNewItemDefault.ClientID;
                    break;
              // 批量修改商品
                case "1309":
                    currentMenuName = btnUpItem.ClientID;
                    break;
              // 售价模板坮缺省值设置
                case "2101":
                    currentMenuName = btnSpeciality.ClientID;
                    break;
              // 小票打印坮缺省值设置
                case "6104":
                    currentMenuName = btnSale.ClientID;
                    break;
              // 采购单打印坮缺省值设置
                case "3104":
                    currentMenuName = btnPurchase.ClientID;
                    break;
               // 批发单单打印坮缺省值设置
                case "7104":
                    currentMenuName = btnWholesale.ClientID;
                    break;

                // Both ids share the VIP tab; btnVip_Click sends 8103.
                case "6103":
                case "8103":
                    currentMenuName = btnVip.ClientID;
                    break;
                // 信息坮缺省值设置
                case "8603":
                    currentMenuName = btnMessage.ClientID;
                    break;
              // 参数坮缺省值设置
                case "9101":
                    currentMenuName = btnStock.ClientID;
                    break;
               // 余额类型坮缺省值设置
                case "B101":
                    currentMenuName = btnBalance.ClientID;
                    break;
                // Ids with no case here, such as 1302, 1310 or an empty menuId, highlight
                // btnSystem.
                default:
                    currentMenuName = btnSystem.ClientID;
                    break;
            }

            // The ClientID is placed inside a single-quoted JavaScript string, giving for example
            // TabChange('<client id of btnItem>'); the script is registered under the key
            // "tabchang".
            BasePage.RegisterJs2("tabchang", "TabChange('" + currentMenuName + "');", this.Page);
        }
    }

    #region 注册Tab权限
    /// <summary>
    /// 设置Tab
    /// </summary>
    /// <param name="menuID">menuID</param>
    private void SetTab(string menuID)
    {
        EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue("TradeVersions").Trim();

        //CompanyInfo
        btnCompany.Visible=false;       
        //SystemSetting
        btnSystem.Visible = false;
        //SheetSetting
        btnSheet.Visible = false;
        //ItemSetting
        btnItem.Visible = false;
        //SpecialitySettings
        btnSpeciality.Visible = false;
        //SaleSettings
        btnSale.Visible = false;
        //PurchaseSettings  
        btnPurchase.Visible = false;
        //WholesaleSettings
        btnWholesale.Visible = false;
        //VipSetting
        btnVip.Visible = false;
        //MessageSetting
        btnMessage.Visible = false;
        //StockSetting
        btnStock.Visible = false;
        // Every button starts hidden, so the switch only has to turn on the buttons for its group.
        btnUpItem.Visible = false;
        //余额类型
        btnBalance.Visible = false;
        //添加新建商品是默认值设置
        btnNewItemDefault.Visible = false;
        // The E201 extras below are also reset so they never carry over into another group.
        btnPriceRate.Visible = false;

        btnEvmetorPay.Visible = false;
        btnOneCard.Visible = false;
        btnMediaSetting.Visible = false;
        btnPrivacy.Visible = false;
        // An id not listed here leaves every button hidden; btnOneCard is decided separately after
        // the switch.
        switch (menuID)
        {
            // E201 shows the seven company and system buttons. The btnOneCard value set here is
            // replaced by the specialreg_20 check below.
            case "E201":
                //CompanyInfo
                btnCompany.Visible = true;                
                //SystemSetting
                btnSystem.Visible = true;
                //SheetSetting
                btnSheet.Visible = true;
                btnEvmetorPay.Visible = true;
                btnOneCard.Visible = true;
                btnMediaSetting.Visible = true;
                btnPrivacy.Visible = true;
                break;
            // 商品信息设置
            case "1302":
                //ItemSetting
                btnItem.Visible = true;
                // 1302 shows the item and new-item-default tabs but not btnPriceRate, unlike 1110
                // and 1306.
                btnNewItemDefault.Visible = true;
                break;
            // 缺省值设置
            case "1110":
                // 1110 is the menuId sent by btnItem, btnNewItemDefault and btnPriceRate, so all
                // three stay visible while moving between them.
                btnItem.Visible = true;
                btnNewItemDefault.Visible = true;
                btnPriceRate.Visible = true;
                break;
            // 新建商品时默认值设置
            case "1306":
                // 1306 shows the same three buttons as 1110; only the highlight chosen in
                // Page_Load differs.
                btnItem.Visible = true;
                btnNewItemDefault.Visible = true;
                btnPriceRate.Visible = true;
                break;
            // 批量修改商品
            case "1309":
            // 1309 and 1310 share the bulk-update tab; btnUpItem_Click sends 1309.
            case "1310":
                //主数据批改设置
                btnUpItem.Visible = true;
                break;
            case "2101":
                //BU价格设置
                btnSpeciality.Visible = true;
                break;
            case "6104":
                btnSale.Visible = true;
                break;
            case "3104":
                btnPurchase.Visible = true;
                break;
            case "7104":
                btnWholesale.Visible = true;
                break;
            case "6103":
            case "8103":
                btnVip.Visible = true;
                break;
            case "8603":
                btnMessage.Visible = true;
                break;
            case "9101":
                btnStock.Visible = true;
                break;
            case "B101":
                btnBalance.Visible = true;
                break;
            // No button is shown for unlisted ids.
            default:
                // 基础数据
                break;
        }


        // Overrides the switch for every menuID. A non-empty specialreg_20 value shows btnOneCard
        // even under 1110. An empty or null value hides it even under E201.
        if (!string.IsNullOrEmpty(CommonBLL.GetSystemValue("specialreg_20")))
        {
            btnOneCard.Visible = true;
        }
        else
        {
            btnOneCard.Visible = false;
        }
    }
    #endregion

    #region 系统配置
    /// <summary>
    /// 系统配置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnSystem_Click(object sender, EventArgs e)
    {
        // No pageType is sent, so the next load takes the E201 else branch and highlights
        // btnSystem.
        Response.Redirect("../Adm/SystemSetting.aspx?menuId=E201&FromFlg=S");
    }
    #endregion

    #region 公司信息

    /// <summary>
    /// 公司信息设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnCompany_Click(object sender, EventArgs e)
    {
        // Each E201 handler sends the pageType string that Page_Load compares to pick its own
        // button, so that string and the comparison must match exactly.
        Response.Redirect("../Adm/CompanyInfo.aspx?menuId=E201&pageType=CompanyInfo&FromFlg=S");
    }

    #endregion

    #region 报表设置
    /// <summary>
    /// Sheet设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnSheet_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Adm/SheetSetting.aspx?menuId=E201&pageType=SheetSetting&FromFlg=S");
    }
    #endregion

    #region Sissサービス
    /// <summary>
    /// Sissサービス设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnEvmetorPay_Click(object sender, EventArgs e)
    {
        // pageType EvmetorPaySetting maps back to btnEvmetorPay in Page_Load.
        Response.Redirect("../Adm/EvmetorPaySetting.aspx?menuId=E201&pageType=EvmetorPaySetting&FromFlg=S");
    }
    #endregion

    #region 商品信息
    /// <summary>
    /// 商品信息
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnItem_Click(object sender, EventArgs e)
    {
        // No pageType is sent, so the next load takes the null branch under 1110 and highlights
        // btnItem.
        Response.Redirect("../Bas/ItemSetting.aspx?menuId=1110&FromFlg=S");
    }
    #endregion

    #region 专类设置
    /// <summary>
    /// 专类信息
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnSpeciality_Click(object sender, EventArgs e)
    {
        // Each single-tab handler sends the menuId that both switches map to that tab alone, so
        // the next page shows one button and highlights it.
        Response.Redirect("../Spe/SpecialitySetting.aspx?menuId=2101&FromFlg=S");
    }
    #endregion

    #region 销售设置
    /// <summary>
    /// 销售信息
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnSale_Click(object sender, EventArgs e)
    {
        // 6104 shows and highlights btnSale only.
        Response.Redirect("../Rtm/SaleSetting.aspx?menuId=6104&FromFlg=S");
    }
    #endregion

    #region 库存管理
    /// <summary>
    /// 参数设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnStock_Click(object sender, EventArgs e)
    {
        // 9101 shows and highlights btnStock only.
        Response.Redirect("../Stm/StockSetting.aspx?menuId=9101&FromFlg=S");
    }
    #endregion

    #region 采购设置
    /// <summary>
    /// 采购设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnPurchase_Click(object sender, EventArgs e)
    {
        // 3104 shows and highlights btnPurchase only.
        Response.Redirect("../Pur/PurchaseSetting.aspx?menuId=3104&FromFlg=S");
    }
    #endregion

    #region 批发设置
    /// <summary>
    /// 批发设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnWholesale_Click(object sender, EventArgs e)
    {
        // 7104 shows and highlights btnWholesale only.
        Response.Redirect("../Wsm/WholesaleSetting.aspx?menuId=7104&FromFlg=S");
    }
    #endregion

    #region 会员
    /// <summary>
    /// 会员
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnVip_Click(object sender, EventArgs e)
    {
        // 8103 shows and highlights this tab in Page_Load and SetTab.
        Response.Redirect("../Vip/VipSetting.aspx?menuId=8103&FromFlg=S");
    }
    #endregion

    #region 信息
    /// <summary>
    /// 信息
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnMessage_Click(object sender, EventArgs e)
    {
        // 8603 shows and highlights btnMessage only.
        Response.Redirect("../Sms/MessageSetting.aspx?menuId=8603&FromFlg=S");
    }
    #endregion

    #region 商品信息批改设置
    /// <summary>
    /// 商品信息批改设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnUpItem_Click(object sender, EventArgs e)
    {
        // 1309 selects the highlight in Page_Load and shows this tab in SetTab.
        Response.Redirect("../Bas/ItemAllUpdate.aspx?menuId=1309&FromFlg=S");
    }
    #endregion

    #region 余额设置
    /// <summary>
    /// 余额设置
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">EventArgs</param>
    protected void btnBalance_Click(object sender, EventArgs e)
    {
        // B101 shows and highlights btnBalance only.
        Response.Redirect("../Fim/FimSetting.aspx?menuId=B101&FromFlg=S");
    }
    #endregion

    /// <summary>
    /// Sends 1110 rather than 1306, so the price-rate tab stays visible. The NewItemDefault
    /// pageType picks the highlight.
    /// </summary>
    protected void btnNewItemDefault_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Bas/NewItemDefault.aspx?menuId=1110&pageType=NewItemDefault&FromFlg=S");
    }
    /// <summary>
    /// This tab sits under E201, but it is visible only while specialreg_20 is non-empty.
    /// </summary>
    protected void btnOneCard_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Adm/OneCardSetting.aspx?menuId=E201&pageType=OneCardSetting&FromFlg=S");
    }
    /// <summary>
    /// With 1110 and PriceRate, the next load shows the three item tabs and highlights
    /// btnPriceRate.
    /// </summary>
    protected void btnPriceRate_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Bas/PriceRate.aspx?menuId=1110&pageType=PriceRate&FromFlg=S");
    }
    /// <summary>
    /// With pageType MediaSetting, Page_Load highlights btnMediaSetting under E201.
    /// </summary>
    protected void btnMediaSetting_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Adm/MediaSetting.aspx?menuId=E201&pageType=MediaSetting&FromFlg=S");
    }
    /// <summary>
    /// With pageType PrivacySetting, Page_Load highlights btnPrivacy under E201.
    /// </summary>
    protected void btnPrivacy_Click(object sender, EventArgs e)
    {
        Response.Redirect("../Adm/PrivacySetting.aspx?menuId=E201&pageType=PrivacySetting&FromFlg=S");
    }
}
