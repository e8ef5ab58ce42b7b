/*
 * Serves the daily item variation report. Besides what BaseReportController provides, four POST
 * endpoints pass their JSON body straight to the matching lookup on the controller's app service
 * and return the result unchanged. QueryNew checks the paging fields and turns page and rows into
 * a 1-based row range. It asks a new app service for that slice, along with the caller's operator,
 * branch and area context, and packs the rows, a summary footer and the total count into a grid
 * response. Export overrides the base export to read the sort order and the Excel column mapping,
 * then writes the file through the report service.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using EVMETOR.ESHOP5.WebApi;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Rpt;
using EVMETOR.ESHOP5.Common;
using Newtonsoft.Json.Linq;

namespace EVMETOR.ESHOP5.WebApi.Rpt
{
    /// <summary>
    /// 商品日变动分析控制器
    /// </summary>
    public class RptItemDailyVariationAnalysisController : BaseReportController<RptItemDailyVariationAnalysisDTO>
    {
        /// <summary>
        /// 商品日变动分析控制器构造方法。
        /// </summary>
        public RptItemDailyVariationAnalysisController()
            : base(new RptItemDailyVariationAnalysisAppService())
        {

        }

        /// <summary>
        /// 取库存信息
        /// </summary>
        [HttpPost]
        public object GetItemInventory([FromBody]JObject args)
        {
            // Casts BaseAS to the concrete service so it can reach this lookup. This works because
            // the constructor always supplies an RptItemDailyVariationAnalysisAppService.
            var data = ((RptItemDailyVariationAnalysisAppService)this.BaseAS).GetItemInventory(args);
            return data;
        }

        /// <summary>
        /// 取进货信息
        /// </summary>
        [HttpPost]
        public object GetItemPurchaseInfo([FromBody]JObject args)
        {
            var data = ((RptItemDailyVariationAnalysisAppService)this.BaseAS).GetItemPurchaseInfo(args);
            return data;
        }

        /// <summary>
        /// 取销售信息
        /// </summary>
        [HttpPost]
        public object GetItemSaleInfo([FromBody]JObject args)
        {
            var data = ((RptItemDailyVariationAnalysisAppService)this.BaseAS).GetItemSaleInfo(args);
            return data;
        }

        /// <summary>
        /// 取商品资料信息
        /// </summary>
        [HttpPost]
        public object GetItemInfo([FromBody]JObject args)
        {
            var data = ((RptItemDailyVariationAnalysisAppService)this.BaseAS).GetItemInfo(args);
            return data;
        }

        /// <summary>
        /// 按条件查询
        /// </summary>
        [HttpPost]
        public GridResponseDTO<RptItemDailyVariationAnalysisDTO> QueryNew([FromBody]JObject data)
        {
            // Each failure path below returns this response with success false and a message, so
            // the client gets a normal reply instead of an HTTP error.
            GridResponseDTO<RptItemDailyVariationAnalysisDTO> response = new GridResponseDTO<RptItemDailyVariationAnalysisDTO>();

            try
            {
                #region 数据验证
                // Requires four keys: data, rows, page and gridFlag. A missing key yields
                // Message.ArgNull formatted with that key's name.
                if (data == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "data");
                    return response;
                }

                if (data["rows"] == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "rows");
                    return response;
                }

                if (data["page"] == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "page");
                    return response;
                }

                if (data["gridFlag"] == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "gridFlag");
                    return response;
                }
                #endregion

                // ToObject<int> throws on values that are not numeric. The catch block turns that
                // into a failed response carrying the exception message.
                int rows = data["rows"].ToObject<int>();
                int page = data["page"].ToObject<int>();

                // A descending sort is used only when a sort field is given and order is exactly
                // "desc". Any other order value, or no sort field, means ascending.
                string sort = data["sort"] == null ? null : data["sort"].ToObject<string>();
                string order = data["order"] == null ? null : data["order"].ToObject<string>();
                bool isAsc = true;
                if (!string.IsNullOrEmpty(sort))
                {
                    if (order == "desc")
                    {
                        isAsc = false;
                    }
                }

                Dictionary<string, JToken> searchParas = CreateDic(data);

                // Page numbers are 1-based and the row bounds are inclusive. For example, page 3
                // with rows 20 gives minRowNum 41 and maxRowNum 60.
                int minRowNum = (page - 1) * rows + 1;
                var maxRowNum = minRowNum + rows - 1;

                // Builds a new service instead of using BaseAS, and passes the current operator,
                // branch, trade type, area login state, area and the current time.
                RptItemDailyVariationAnalysisAppService queryAS = new RptItemDailyVariationAnalysisAppService();
                ResultResponse<RptItemDailyVariationAnalysisDTO> result = queryAS.QueryNew(minRowNum, maxRowNum, sort, isAsc,searchParas, this.CurrentOperId, this.CurrentBranchNo, this.CurrentBranchTradeType, this.IsAreaLogin, this.CurrentAreaNo, DateTime.Now);


                if (!result.IsSuccess)
                {
                    response.success = false;
                    response.message = result.Message;
                    return response;
                }

                response.success = true;
                response.message = "操作成功！";
                response.rows = result.Rows;
                // The summary is added as a single footer row.
                response.footer.Add(result.Summary);  //正式footer里的按格式传输数据
                // total is the count of all matching records, not just the rows on this page, so
                // the client can work out the page count.
                response.total = result.Total;   //所有的记录数
                return response;


            }
            catch (Exception ex)
            {
                response.success = false;
                response.message = ex.Message;
                return response;
            }

        }


        /// <summary>
        /// Export requires gridFlag and columns but not rows or page, so the whole filtered result
        /// is exported. The sort rules are the same as in QueryNew.
        /// </summary>
        [HttpPost]
        public override ExportResponseDTO Export([FromBody]JObject data)
        {
            ExportResponseDTO response = new ExportResponseDTO();
            try
            {
                #region 数据验证
                if (data == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "data");
                    return response;
                }

                if (data["gridFlag"] == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "gridFlag");
                    return response;
                }

                if (data["columns"] == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "columns");
                    return response;
                }
                #endregion

                string filePath = string.Empty;
                string remoteFilePath = string.Empty;
                //gridFlag为在客户端走的gridFlag，设置Grid表格的flag值，用来区分导出模块。
                //columns为excel列名和json的属性名映射关系。columns: [[{"title":"品牌","para":"BrandName"}, { "title": "商品代码", "para": "ItemCode" }, ......
                string sort = data["sort"] == null ? null : data["sort"].ToObject<string>();
                string order = data["order"] == null ? null : data["order"].ToObject<string>();
                bool isAsc = true;
                if (!string.IsNullOrEmpty(sort))
                {
                    if (order == "desc")
                    {
                        isAsc = false;
                    }
                }
                // Passes in an empty summary object for the report service to use during the
                // export.
                ReportSumDTO<RptItemDailyVariationAnalysisDTO> reportSum = new ReportSumDTO<RptItemDailyVariationAnalysisDTO>();
                Dictionary<string, JToken> searchParas = CreateDic(data);

                // columns maps Excel column titles to DTO property names, as shown in the example
                // above.
                var columns = data["columns"].ToObject<List<ExcelColumn>>();
                // Goes through the inherited ReportAS rather than a new service. The method
                // returns the file paths through out parameters.
                bool result = this.ReportAS.Export(sort, isAsc, reportSum, columns, searchParas, this.CurrentOperId, this.CurrentBranchNo, this.CurrentBranchTradeType, this.IsAreaLogin, this.CurrentAreaNo, out filePath, out remoteFilePath);

                if (!result)
                {
                    response.success = false;
                    response.filePath = string.Empty;
                    response.message = remoteFilePath;//此时remoteFilePath存放的为错误信息，用于抛到前台 
                    return response;
                }

                // Only the local filePath goes back to the client. remoteFilePath is not returned
                // on success.
                response.filePath = filePath;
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
