/*
 * Shows and saves one system setting, "worder_crossbranch_query", as a Yes/No radio pair. On first
 * load, LoadParam reads the stored value (default "0") into the buttons. btnSave_Click writes "1"
 * or "0" back, records the change in the operation log and shows an alert.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.WebControl;
using EVMETOR.Common;
using EVMETOR.ISHOP4.WEBSERVICE;

namespace EVMETOR.ESHOP5.Web.ProCode.Weixin
{
    public partial class WShopSetting : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only on the first request keeps the operator's choice on postback, so
            // btnSave_Click reads what was clicked rather than the stored value.
            if (!Page.IsPostBack)
            {
                this.LoadParam();
            }
        }

        private void LoadParam()
        {
            string orderCrossBranch = PubClass.GetSystemValue("worder_crossbranch_query", "0");
            // Any stored value other than "1" checks No, including the default "0" and unexpected
            // text, so exactly one button is checked.
            rdoWOrderCrossBranchQueryN.Checked = (orderCrossBranch != "1"); 
            rdoWOrderCrossBranchQueryY.Checked = (orderCrossBranch == "1");
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string menuName = "微商城设置";
            string menuFlag = "U";
            string val = string.Empty;
            string tableName = "t_sys_system";
            string paraValue = string.Empty;
            try
            {
                if (rdoWOrderCrossBranchQueryY.Checked)
                {
                    paraValue = "1";
                    val = "启用";
                }
                else
                {
                    paraValue = "0";
                    val = "不启用";
                }
                PubClass.SetSystemValue("worder_crossbranch_query", paraValue);
                // The log entry pairs the flag "U" and table t_sys_system with the readable state
                // in val.
                PubClass.GetOperLog(menuName, "后台微订单支持跨店查询", menuFlag, val, tableName);
                
                BasePage.Alert("保存成功！", this.Page);
            }
            catch
            {
                BasePage.Alert("保存失败！", this.Page);
            }
        }
    }
}
