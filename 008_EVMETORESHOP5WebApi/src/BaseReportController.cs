/*
 * Gives report controllers three POST actions that read a JSON body and pass the work to the
 * report application service given to the constructor. Query turns page, rows, sort and order into
 * a GridPager and returns one page with a single summary footer row and the total count. Export
 * asks the service for an xlsx file and returns its path. GetSystemSetting returns whatever a
 * subclass adds in BuildSystemSetting. Each action reports failure through success and message
 * instead of an HTTP error, and catches exceptions the same way.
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
    /// 报表控制器的基类：POST api/&lt;报表&gt;/Query 分页查询（行、合计行、总数），
    /// POST api/&lt;报表&gt;/Export 导出 xlsx，POST api/&lt;报表&gt;/GetSystemSetting 取报表的设置。
    /// 请求体为 JSON：rows、page、sort、order 及查询条件。
    /// </summary>
    public abstract class BaseReportController<TDTO> : BaseApiController where TDTO : new()
    {
        protected BaseReportController(BaseReportAppService<TDTO> reportAS)
        {
            this.BaseAS = reportAS;
        }

        /// <summary>
        /// 报表的应用服务
        /// </summary>
        protected BaseAppService BaseAS { get; private set; }

        /// <summary>
        /// BaseAS is set only in the constructor, to a BaseReportAppService&lt;TDTO&gt;, so this
        /// cast holds.
        /// </summary>
        protected BaseReportAppService<TDTO> ReportAS
        {
            get { return (BaseReportAppService<TDTO>)BaseAS; }
        }

        /// <summary>
        /// 分页查询：rows、page 必填
        /// </summary>
        [HttpPost]
        public virtual GridResponseDTO<TDTO> Query([FromBody]JObject data)
        {
            // On every failure path the response keeps the empty rows and footer lists that the
            // DTO constructor creates.
            var response = new GridResponseDTO<TDTO>();
            try
            {
                if (data == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "data");
                    return response;
                }
                // rows and page are required. sort and order are optional and stay null when
                // absent.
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

                // GridPager takes page first and rows second. A value that Json.NET cannot convert
                // to int, such as "abc", throws and is reported by the catch below.
                var pager = new GridPager(data["page"].ToObject<int>(), data["rows"].ToObject<int>())
                {
                    Sort = data["sort"] == null ? null : data["sort"].ToObject<string>(),
                    Order = data["order"] == null ? null : data["order"].ToObject<string>()
                };
                // Query conditions come from CreateDic(data). Operator, branch and area values
                // come from the base controller.
                ResultResponse<TDTO> result = ReportAS.Query(pager, CreateDic(data), CurrentOperId, CurrentBranchNo,
                    CurrentBranchTradeType, IsAreaLogin, CurrentAreaNo);
                if (!result.IsSuccess)
                {
                    response.success = false;
                    response.message = result.Message;
                    return response;
                }

                response.rows = result.Rows;
                // Summary is added as the one footer row, even when the page has no rows.
                response.footer.Add(result.Summary);
                response.total = result.Total;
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
        /// 导出全部行为 xlsx：columns 为 [{title, para}]（省略时导出全部列），sort、order 定排序
        /// </summary>
        [HttpPost]
        public virtual ExportResponseDTO Export([FromBody]JObject data)
        {
            var response = new ExportResponseDTO();
            try
            {
                if (data == null)
                {
                    response.success = false;
                    response.message = string.Format(Message.ArgNull, "data");
                    return response;
                }

                string sort = data["sort"] == null ? null : data["sort"].ToObject<string>();
                string order = data["order"] == null ? null : data["order"].ToObject<string>();
                // The sort is ascending unless a sort field is given and order is exactly "desc".
                // For example, sort item_no with order desc gives false, order DESC gives true,
                // and no sort gives true whatever order says.
                bool isAsc = string.IsNullOrEmpty(sort) || order != "desc";
                // When columns is null, the service exports every column.
                var columns = data["columns"] == null ? null : data["columns"].ToObject<List<ExcelColumn>>();

                string filePath;
                string remoteFilePath;
                // Export covers all rows rather than one page, so rows and page are not read.
                bool result = ReportAS.Export(sort, isAsc, new ReportSumDTO<TDTO>(), columns, CreateDic(data), CurrentOperId,
                    CurrentBranchNo, CurrentBranchTradeType, IsAreaLogin, CurrentAreaNo, out filePath, out remoteFilePath);
                if (!result)
                {
                    response.success = false;
                    response.filePath = string.Empty;
                    // On failure the service returns the reason through the remoteFilePath out
                    // parameter, and that reason becomes the message.
                    response.message = remoteFilePath;
                    return response;
                }

                // On success only filePath is sent back; remoteFilePath is not returned.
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

        /// <summary>
        /// 报表在客户端需要的设置（由 BuildSystemSetting 填写）
        /// </summary>
        [HttpPost]
        public virtual QueryOneResponseDTO<JObject> GetSystemSetting([FromBody]JObject data)
        {
            var response = new QueryOneResponseDTO<JObject>();
            try
            {
                // A new JObject is built for each call. The base class does not read data.
                var setting = new JObject();
                BuildSystemSetting(setting);
                response.data = setting;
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
        /// 子类在此加入报表的设置项；基类不加任何项
        /// </summary>
        protected virtual void BuildSystemSetting(JObject setting)
        {
        }
    }
}
