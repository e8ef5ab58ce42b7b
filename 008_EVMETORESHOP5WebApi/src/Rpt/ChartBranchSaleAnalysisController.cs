using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 门店销售分布[销售数量分析]饼图控制器
    /// </summary>
    public class ChartBranchSaleAnalysisController : BaseChartController<BaseChartWithNotCategoryDecDTO>
    {
        /// <summary>
        /// 门店销售分布[销售数量分析]饼图控制器构造方法。
        /// </summary>
        public ChartBranchSaleAnalysisController()
            : base(new ChartBranchSaleAnalysisAppService())
        {

        }
    }
}
