using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 零售日销售汇总控制器
    /// </summary>
    public class RptAreaSaleQueryDayController : BaseReportController<RptAreaSaleQueryDayDTO>
    {
        /// <summary>
        /// 零售日销售汇总构造方法。
        /// </summary>
        public RptAreaSaleQueryDayController()
            : base(new RptAreaSaleQueryDayAppService())
        {

        }
    }
}
