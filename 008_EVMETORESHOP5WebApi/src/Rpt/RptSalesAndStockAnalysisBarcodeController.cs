/*
 * Serves the RptSalesAndStockAnalysisBarcodeDTO report through BaseReportController. Its only code
 * is the constructor, which supplies a new RptSalesAndStockAnalysisBarcodeAppService.
 */
using EVMETOR.ESHOP5.Application.Rpt;
using EVMETOR.ESHOP5.Common;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json.Linq;



namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 销售月份款号分析控制器
    /// </summary>
    public class RptSalesAndStockAnalysisBarcodeController : BaseReportController<RptSalesAndStockAnalysisBarcodeDTO>
    {
        public RptSalesAndStockAnalysisBarcodeController()
            : base(new RptSalesAndStockAnalysisBarcodeAppService())
        {

        }
    }
}
