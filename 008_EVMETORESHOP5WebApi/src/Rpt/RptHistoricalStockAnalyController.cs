/*
 * Serves the historical stock analysis report through BaseReportController. It overrides
 * BuildSystemSetting so the client settings carry fifteen values read from the report's app
 * service, under the keys procode1 to procode15.
 */
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Application.Pur;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 历史库存分析控制器
    /// </summary>
    public class RptHistoricalStockAnalyController : BaseReportController<RptHistoricalStockAnalyDTO>
    {
        /// <summary>
        /// 历史库存分析控制器构造方法。
        /// </summary>
        public RptHistoricalStockAnalyController()
            : base(new RptHistoricalStockAnalyAppService())
        {

        }

        /// <summary>
        /// Copies ProCode1 to ProCode15 from the app service into lowercase keys in the same order,
        /// so procode3 holds ProCode3. JObject.Add throws if any of these keys is already on the
        /// setting object.
        /// </summary>
        protected override void BuildSystemSetting(JObject setting)
        {
            // Reads the values from a new RptHistoricalStockAnalyAppService, not from the instance
            // held by the base controller.
            RptHistoricalStockAnalyAppService queryAS = new RptHistoricalStockAnalyAppService();
            setting.Add(new JProperty("procode1", queryAS.ProCode1));
            setting.Add(new JProperty("procode2", queryAS.ProCode2));
            setting.Add(new JProperty("procode3", queryAS.ProCode3));
            setting.Add(new JProperty("procode4", queryAS.ProCode4));
            setting.Add(new JProperty("procode5", queryAS.ProCode5));
            setting.Add(new JProperty("procode6", queryAS.ProCode6));
            setting.Add(new JProperty("procode7", queryAS.ProCode7));
            setting.Add(new JProperty("procode8", queryAS.ProCode8));
            setting.Add(new JProperty("procode9", queryAS.ProCode9));
            setting.Add(new JProperty("procode10", queryAS.ProCode10));
            setting.Add(new JProperty("procode11", queryAS.ProCode11));
            setting.Add(new JProperty("procode12", queryAS.ProCode12));
            setting.Add(new JProperty("procode13", queryAS.ProCode13));
            setting.Add(new JProperty("procode14", queryAS.ProCode14));
            setting.Add(new JProperty("procode15", queryAS.ProCode15));
        }
    }
}
