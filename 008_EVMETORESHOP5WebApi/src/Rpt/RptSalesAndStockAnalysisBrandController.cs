using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 销售与库存统计[品牌]控制器
    /// </summary>
    public class RptSalesAndStockAnalysisBrandController : BaseReportController<RptSalesAndStockAnalysisBrandDTO>
    {
        /// <summary>
        /// 销售与库存统计[品牌]控制器构造方法。
        /// </summary>
        public RptSalesAndStockAnalysisBrandController()
            : base(new RptSalesAndStockAnalysisBrandAppService())
        {

        }
    }
}
