using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 新商品销售统计-仓库控制器
    /// </summary>
    public class RptNewItemSaleWhSummaryController : BaseGroupReportController<RptNewItemSaleWhSummaryDTO>
    {
        /// <summary>
        /// 新商品销售统计-仓库控制器控制器构造方法。
        /// </summary>
        public RptNewItemSaleWhSummaryController()
            : base(new RptNewItemSaleWhSummaryAppService())
        {

        }

    }
}
