/*
 * Copies the stock-level settings of one item place to another through BDPlaceItemInfoBll.
 * btnSave_Click requires both places to be chosen and the source to have rows.
 */
using System;
using System.Data;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;



public partial class ProCode_Bas_StockageCopy : BasePage
{
    BDPlaceItemInfoBll _objPlaceItenInfo = new BDPlaceItemInfoBll();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        string strBaseNo = txtBaseItemPlace.objNo.Text.ToString().Trim();
        string strTargetNo = txtTargetItemPlace.objNo.Text.ToString().Trim();

        // Both the source and the target place codes must be filled before anything is read.
        if (string.IsNullOrEmpty(strBaseNo) || string.IsNullOrEmpty(strTargetNo))
        {
            Alert("请选择原库位和目标库位！", this.Page);
            return;
        }
        DataTable dt = _objPlaceItenInfo.GetPlaceStockInfo(strBaseNo);
        // A source with no stock-level rows stops the copy with an alert.
        if (dt.Rows.Count == 0)
        {
            Alert("原库位中不存在商品存量指标，请重新选择！", this.Page);
            return;
        }
        _objPlaceItenInfo.CopyPlaceStockInfo(strBaseNo, strTargetNo);
        Alert("复制成功！", this.Page);
        // After the copy, both place pickers are cleared so the next copy starts from empty
        // selections.
        txtBaseItemPlace.objTextShow.Text = "";
        txtBaseItemPlace.objNo.Text = "";
        txtBaseItemPlace.objName.Text = "";
        txtTargetItemPlace.objNo.Text = "";
        txtTargetItemPlace.objName.Text = "";
        txtTargetItemPlace.objTextShow.Text = "";
    }
}
