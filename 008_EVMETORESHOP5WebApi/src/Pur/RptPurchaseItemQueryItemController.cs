/*
 * Serves the purchase item report through BaseReportController and adds one extra client setting.
 * The app service is either created in the default constructor or passed in. BuildSystemSetting
 * reads a single system value and adds it to the settings object sent to the client.
 */
using EVMETOR.ESHOP5.Application.Pur;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.WebApi.Pur
{
    public class RptPurchaseItemQueryItemController : BaseReportController<Application.Pur.RptPurchaseItemQueryItemDTO>
    {
        public RptPurchaseItemQueryItemController() : base(new RptPurchaseItemQueryItemAppService())
        {
        }

        /// <summary>
        /// Lets a caller pass in an existing app service instead of having the controller build its
        /// own.
        /// </summary>
        public RptPurchaseItemQueryItemController(RptPurchaseItemQueryItemAppService appService) : base(appService)
        {
        }

        /// <summary>
        /// Reads the ixsavel_customize system value and sends it to the client as byxCustomize.
        /// </summary>
        protected override void BuildSystemSetting(JObject setting)
        {
            ISysSettingService sysSettingService = new SysSettingService();

            // The second argument is passed as null, and SysSettingService decides what that
            // means.
            string byxvalue = sysSettingService.GetSystemValByVarId("ixsavel_customize", null);
            // JObject.Add throws if a property named byxCustomize is already on the setting
            // object.
            setting.Add(new JProperty("byxCustomize", byxvalue));

        }
    }
}
