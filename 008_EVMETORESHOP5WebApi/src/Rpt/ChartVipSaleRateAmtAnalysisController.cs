using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 会员销售分布[销售金额分析]
    /// </summary>
    public class ChartVipSaleRateAmtAnalysisController : BaseChartController<BaseChartWithNotCategoryDecDTO>
    {
        /// <summary>
        /// 会员销售分布[销售金额分析]控制器构造方法。
        /// </summary>
        public ChartVipSaleRateAmtAnalysisController()
            : base(new ChartVipSaleRateAmtAnalysisAppService())
        {

        }
    }
}
