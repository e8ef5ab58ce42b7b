using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 商品日变动分析控制器
    /// </summary>
    public class RptItemDailyVariationController : BaseReportController<RptItemDailyVariationDTO>
    {
        /// <summary>
        /// 商品日变动分析控制器构造方法。
        /// </summary>
        public RptItemDailyVariationController()
            : base(new RptItemDailyVariationAppService())
        {

        }
    }
}
