/*
 * Edits the price-ratio system settings: a base type of "0" or "1", and two ratio values each for
 * wholesale, member, retail, distribution and minimum retail prices, plus a flag for rounding
 * results to whole numbers. GetData reads each setting through PubClass.GetSystemValue with a
 * fallback value and labels the table cells by the chosen base price. btnSave_Click writes the
 * settings back one by one and records each change with PubClass.GetOperLog.
 * rdoType_SelectedIndexChanged relabels the cells when the base type changes.
 */
using EVMETOR.Common;
using EVMETOR.ISHOP4.BLL;
using System;




public partial class ProCode_Bas_PriceRate : BasePage
{
    private static String strTitle;
    private BDItemSetupBll _bdSetup = new BDItemSetupBll();
    private BDItemInfoBll _objItemInfoBll = new BDItemInfoBll();
    private BDItemClsBll _objItemClsBll = new BDItemClsBll();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Settings load only on the first request, so a postback does not overwrite what the user
        // typed.
        if (!IsPostBack)
        {
            GetData();
        }
        this.Page.Title = "价格比率设置";
    }
    public void GetData()
    {
        // Any failure while reading the settings shows an alert with the exception message, and
        // the form keeps whatever was filled before the failure.
        try
        {

            // Type "0" bases the ratios on 进价 and type "1" on 零售价. A missing setting falls back to
            // "0".
            rdoPriceRateType.SelectedValue = PubClass.GetSystemValue("price_rate_type", "0");
            tdWsmPrice.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";
            tdVipPrice.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";
            tdSalePrice.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";
            tdDcmPrice.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";
            tdMinSalePrice.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";
            tdPriceRateType.InnerText = rdoPriceRateType.SelectedValue == "0" ? "进价" : "零售价";

            // This assignment gives tdPriceRateType its final text, the opposite price of the
            // other cells, so type "0" shows 零售价 here. This matches what
            // rdoType_SelectedIndexChanged sets.
            tdPriceRateType.InnerText = rdoPriceRateType.SelectedValue == "0" ? "零售价" : "进价";

            // Each ratio box shows the stored text as it is, with "0.00" passed as the fallback.
            txtWsmPrice1.Text = PubClass.GetSystemValue("pr_wsm_price1", "0.00");
            txtWsmPrice2.Text = PubClass.GetSystemValue("pr_wsm_price2", "0.00");
            txtVipPrice1.Text = PubClass.GetSystemValue("pr_vip_price1", "0.00");
            txtVipPrice2.Text = PubClass.GetSystemValue("pr_vip_price2", "0.00");
            txtSalePrice1.Text = PubClass.GetSystemValue("pr_sale_price1", "0.00");
            txtSalePrice2.Text = PubClass.GetSystemValue("pr_sale_price2", "0.00");
            txtDcmPrice1.Text = PubClass.GetSystemValue("pr_dcm_price1", "0.00");
            txtDcmPrice2.Text = PubClass.GetSystemValue("pr_dcm_price2", "0.00");
            txtMinSalePrice1.Text = PubClass.GetSystemValue("pr_min_sale_price1", "0.00");
            txtMinSalePrice2.Text = PubClass.GetSystemValue("pr_min_sale_price2", "0.00");
            // Only "1" checks the rounding Yes button. Any other stored value checks No.
            if (PubClass.GetSystemValue("pr_result_round", "0") == "1")
            {
                rdoResultRoundY.Checked = true;
                rdoResultRoundN.Checked = false;
            }
            else
            {
                rdoResultRoundY.Checked = false;
                rdoResultRoundN.Checked = true;
            }
        }
        catch (Exception Ex)
        {
            Alert("数据展示失败！\n" + Ex.Message, this.Page);
        }
    }
    /// <summary>
    /// Each setting is written and then logged in a fixed sequence. If any call throws, the
    /// settings written before it stay saved, the rest are skipped, and a failure alert shows the
    /// message.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // The set name, change type "U" and source table are shared by every log entry. Only
            // the setting label and value change between calls.
            String strSet = "价格比率设置";
            String strSys = "";
            String strType = "U";
            String strValue = "";
            String strSourceType = "t_sys_system";

            PubClass.SetSystemValue("price_rate_type", rdoPriceRateType.SelectedValue.Trim());
            strSys = "价格比率设置类型";
            strValue = rdoPriceRateType.SelectedValue.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);

            // Ratio values are saved as trimmed text, exactly as typed.
            PubClass.SetSystemValue("pr_wsm_price1", txtWsmPrice1.Text.Trim() );
            strSys = "批发价比率设置1";
            strValue = txtWsmPrice1.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_wsm_price2", txtWsmPrice2.Text.Trim() );
            strSys = "批发价比率设置2";
            strValue = txtWsmPrice2.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_vip_price1", txtVipPrice1.Text.Trim());
            strSys = "会员价比率设置1";
            strValue = txtVipPrice1.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_vip_price2", txtVipPrice2.Text.Trim());
            strSys = "会员价比率设置2";
            strValue = txtVipPrice2.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_sale_price1", txtSalePrice1.Text.Trim());
            strSys = "零售价比率设置1";
            strValue = txtSalePrice1.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_sale_price2", txtSalePrice2.Text.Trim());
            strSys = "零售价比率设置2";
            strValue = txtSalePrice2.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);

            PubClass.SetSystemValue("pr_dcm_price1", txtDcmPrice1.Text.Trim());
            strSys = "配送价比率设置1";
            strValue = txtDcmPrice1.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_dcm_price2", txtDcmPrice2.Text.Trim() );
            strSys = "配送价比率设置2";
            strValue = txtDcmPrice2.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_min_sale_price1", txtMinSalePrice1.Text.Trim() );
            strSys = "最低零售价比率设置1";
            strValue = txtMinSalePrice1.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);


            PubClass.SetSystemValue("pr_min_sale_price2", txtMinSalePrice2.Text.Trim() );
            strSys = "最低零售价比率设置2";
            strValue = txtMinSalePrice2.Text.Trim();
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);

            // Rounding is stored as "1" or "0", but the log records the readable 启用 or 不启用.
            PubClass.SetSystemValue("pr_result_round", rdoResultRoundY.Checked ? "1" : "0" );
            strSys = "计算结果四舍五入成整数";
            strValue = rdoResultRoundY.Checked ? "启用" : "不启用";
            PubClass.GetOperLog(strSet, strSys, strType, strValue, strSourceType);

            Alert("保存成功！", this.Page);

        }
        catch (Exception Ex)
        {
            Alert("保存失败！\n" + Ex.Message, this.Page);
        }
    }

    /// <summary>
    /// Relabels the cells without saving anything: type "1" labels the ratio rows 零售价 and
    /// tdPriceRateType 进价, and any other type reverses them.
    /// </summary>
    protected void rdoType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (rdoPriceRateType.SelectedValue.Trim() == "1")
        {
            tdWsmPrice.InnerText = "零售价";
            tdVipPrice.InnerText = "零售价";
            tdSalePrice.InnerText = "零售价";
            tdDcmPrice.InnerText = "零售价";
            tdMinSalePrice.InnerText = "零售价";

            tdPriceRateType.InnerText = "进价";
        }
        else
        {
            tdWsmPrice.InnerText = "进价";
            tdVipPrice.InnerText = "进价";
            tdSalePrice.InnerText = "进价";
            tdDcmPrice.InnerText = "进价";
            tdMinSalePrice.InnerText = "进价";

            tdPriceRateType.InnerText = "零售价";
        }
    }
}
