/*
 * Gives chart controllers one POST Query action. It turns the request body into search parameters
 * and passes them, with the operator and branch context, to the report service's QueryAll. It
 * returns every row plus the service's summary. Service failures and thrown exceptions come back
 * as success false with a message, not as HTTP errors.
 */
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 图表控制器的基类：POST api/&lt;图表&gt;/Query 按请求体中的条件取全部数据点（不分页），data 为数据点，
    /// sum 为数值的合计（如饼图各块之和）
    /// </summary>
    public abstract class BaseChartController<TDTO> : BaseApiController where TDTO : new()
    {
        protected BaseChartController(BaseReportAppService<TDTO> chartAS)
        {
            this.ChartAS = chartAS;
        }

        protected BaseReportAppService<TDTO> ChartAS { get; private set; }

        [HttpPost]
        public virtual QueryListResponseDTO<TDTO> Query([FromBody]JObject data)
        {
            var response = new QueryListResponseDTO<TDTO>();
            try
            {
                if (data == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "data");
                    return response;
                }

                // All body properties, including sort and order themselves, are passed on as
                // search parameters.
                var searchParas = CreateDic(data);
                string sort = data["sort"] == null ? null : data["sort"].ToObject<string>();
                string order = data["order"] == null ? null : data["order"].ToObject<string>();
                // Sorting is ascending unless order is exactly desc, compared case-sensitively, so
                // DESC or a missing order sorts ascending.
                ResultResponse<TDTO> result = ChartAS.QueryAll(sort, order != "desc", searchParas, CurrentOperId,
                    CurrentBranchNo, CurrentBranchTradeType, IsAreaLogin, CurrentAreaNo);
                if (!result.IsSuccess)
                {
                    response.success = false;
                    response.message = result.Message;
                    return response;
                }

                response.data = result.Rows;
                response.sum = result.Summary;
                return response;
            }
            catch (Exception ex)
            {
                response.success = false;
                response.message = ex.Message;
                return response;
            }
        }
    }
}
