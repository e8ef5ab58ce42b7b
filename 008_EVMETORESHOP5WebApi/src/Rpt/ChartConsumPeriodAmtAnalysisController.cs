using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 消费时段分析[销售金额分析]
    /// </summary>
    public class ChartConsumPeriodAmtAnalysisController : BaseChartController<BaseChartWithCategoryDTO>
    {
        /// <summary>
        /// 消费时段分析[销售金额分析]控制器构造方法。
        /// </summary>
        public ChartConsumPeriodAmtAnalysisController()
            : base(new ChartConsumPeriodAmtAnalysisAppService())
        {

        }
    }
}
