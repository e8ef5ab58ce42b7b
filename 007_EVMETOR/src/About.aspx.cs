/*
 * Fills the about page's labels on the first load only, not on postbacks. The POS version comes
 * from a file's version resource, the database version from a system setting, and the registration
 * details from the shared GVar lock data. When GVar holds no lock key yet, InitInfo first asks
 * LockOper for a grant. It stores the returned key and the tab-joined details back into GVar
 * before the labels read them.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EVMETOR.ISHOP4.DAL;
using System.IO;
using System.Diagnostics;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.Common;


public partial class ProCode_Adm_About : BasePage
{
    protected Label lblVersion;
    protected Label lblPOSVersion;
    protected Label lblUser;
    protected Label lblSiteNumber;
    protected Label lblDogNumber;
    protected Label lblRegDate;
    protected Label lblCustom;
    protected Label lblArea;

    private string _dicPath = "../../POS/";
    private string _posName = "POS.net.exe";
    private string _posVersion = "POS.net.exe";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) {
            InitInfo();
        }
    }

    protected void InitInfo()
    {

        // The version comes from the Comments field of the file in the POSUpdate folder under
        // _dicPath. If that file is absent, the label keeps the text it already had.
        FileInfo fp = new FileInfo(Server.MapPath(_dicPath + "POSUpdate//" + _posVersion));
        if (fp.Exists)
        {
            // The error text is set first so it stays visible when Comments is blank.
            lblPOSVersion.Text = "获取版本号出错!";
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Server.MapPath(_dicPath + "POSUpdate//" + _posVersion));
            if (SIString.TryStr(ver.Comments).Trim() != string.Empty)
            {
                lblPOSVersion.Text = SIString.TryStr(ver.Comments).Trim();
            }
        }

        string strVer = CommonBLL.GetSystemValue("DataBase_Version", "版本错误");
        lblVersion.Text = strVer;

        if (GVar.ArrLockUser.Length >= 7)
        {
            lblUser.Text = GVar.ArrLockUser[0].ToString();
            if (GVar.LockKey.Trim() == "")
            {
                string message = "";
                EVMETOR.ESHOP5.Common.LockOperResult<EVMETOR.ESHOP5.Common.LockGrantResultData> result = null;
                // GVar is updated only when the call returns zero, the code is Success and Data is
                // non-null. Otherwise LockKey stays empty and lblDogNumber shows nothing.
                int ret = EVMETOR.ESHOP5.Common.LockOper.GrantInfoSoftV2(GVar.OperId, GVar.LoginBranchNo, "", ref result, ref message);
                if (ret == 0 && result.Code == EVMETOR.ESHOP5.Common.LockOperResultCode.Success && result.Data != null)
                {
                    GVar.LockKey = result.Data.LockNo;
                    GVar.LockUserMessage = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", result.Data.Customer, result.Data.Agent, result.Data.Area, result.Data.PurchaseDate, result.Data.RegisterDate, "", result.Data.ClientNumber, result.Data.BranchNumber);
                }
            }
            // A failed parse leaves zero, and a zero total skips the site label. For example, a
            // total of 10 with a branch count of 3 gives 7 headquarters points and 3 store points.
            int authTotalNum = 0;
            int authBranchNum = 0;
            int.TryParse(GVar.ArrLockUser[6].ToString(), out authTotalNum);
            int.TryParse(GVar.ArrLockUser[7].ToString(), out authBranchNum);
            if (authTotalNum != 0)
            {
                lblSiteNumber.Text = "总部" + (authTotalNum - authBranchNum) + "个点,门店" + authBranchNum + "个点";
            }

            lblDogNumber.Text = GVar.LockKey.Trim();
            lblRegDate.Text = GVar.ArrLockUser[4].ToString();
            lblCustom.Text = GVar.ArrLockUser[1].ToString();
            lblArea.Text = GVar.ArrLockUser[2].ToString();
        }

    }
}
