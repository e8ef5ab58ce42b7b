using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 日销售排行汇总控制器
    /// </summary>
    public class RptAreaSaleQuerySumController : BaseReportController<RptAreaSaleQuerySumDTO>
    {
        /// <summary>
        /// 日销售排行汇总构造方法。
        /// </summary>
        public RptAreaSaleQuerySumController()
            : base(new RptAreaSaleQuerySumAppService())
        {

        }
    }
}
