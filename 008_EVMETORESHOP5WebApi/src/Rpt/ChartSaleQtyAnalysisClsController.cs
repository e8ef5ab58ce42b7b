using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 中类销售分布[销售数量分析]
    /// </summary>
    public class ChartSaleQtyAnalysisClsController : BaseChartController<BaseChartWithNotCategoryDecDTO>
    {
        /// <summary>
        /// 中类销售分布[销售数量分析]控制器构造方法。
        /// </summary>
        public ChartSaleQtyAnalysisClsController()
            : base(new ChartSaleQtyAnalysisClsAppService())
        {

        }
    }
}
