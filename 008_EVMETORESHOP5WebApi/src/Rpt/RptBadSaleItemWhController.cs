using EVMETOR.ESHOP5.Application.Rpt;
using System.Net.Http;
using System.Web.Http;



namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 商品滞销分析（厂商）控制器。
    /// </summary>
    public class RptBadSaleItemWhController : BaseReportController<Application.Rpt.RptBadsaleItemDTO>
    {
        /// <summary>
        /// 商品滞销分析（厂商）控制器构造方法。
        /// </summary>
        public RptBadSaleItemWhController()
            : base(new RptBadSaleItemWhAppService())
        {

        }

    }
}
