using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 优惠券统计[销售数量分析]
    /// </summary>
    public class ChartCouponAnalysisController : BaseChartController<BaseChartWithCategoryDTO>
    {
        /// <summary>
        /// 优惠券统计[销售数量分析]控制器构造方法。
        /// </summary>
        public ChartCouponAnalysisController()
            : base(new ChartCouponAnalysisAppService())
        {

        }
    }
}
