using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;


namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 商品滞销分析控制器。
    /// </summary>
    public class RptBadsaleItemController : BaseReportController<Application.Rpt.RptBadsaleItemDTO>
    {
        /// <summary>
        /// 商品滞销分析控制器构造方法。
        /// </summary>
        public RptBadsaleItemController()
            : base(new RptBadsaleItemAppService())
        {

        }
    }
}
