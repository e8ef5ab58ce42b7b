using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Common;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 销售与库存统计[货号]控制器
    /// </summary>
    public class RptSalesAndStockAnalysisGoodsController : BaseReportController<RptSalesAndStockAnalysisGoodsDTO>
    {
        /// <summary>
        /// 销售与库存统计[货号]控制器构造方法。
        /// </summary>
        public RptSalesAndStockAnalysisGoodsController()
            : base(new RptSalesAndStockAnalysisGoodsAppService())
        {

        }
    }
}
