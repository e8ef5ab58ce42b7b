using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 品牌销售分布[销售数量分析]
    /// </summary>
    public class ChartSaleQtyAnalysisBrandController : BaseChartController<BaseChartWithNotCategoryDecDTO>
    {
        /// <summary>
        /// 品牌销售分布[销售数量分析]控制器构造方法。
        /// </summary>
        public ChartSaleQtyAnalysisBrandController()
            : base(new ChartSaleQtyAnalysisBrandAppService())
        {

        }
    }
}
