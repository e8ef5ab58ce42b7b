/*
 * Serves as the base for sheet controllers: it fixes the POST actions each sheet type must
 * implement and supplies helpers they share. Request bodies and upload requests become parameter
 * dictionaries, and the first uploaded file is saved under the business service's export
 * directory. Detail lists are re-sorted by reflection, and exported DataTables are trimmed and
 * retitled. FilterExportCols must run before GetEportTableTitle, because filtering matches the
 * English field names that retitling replaces.
 */
using EVMETOR.ESHOP5.Application.Bas;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

namespace EVMETOR.ESHOP5.WebApi
{
    /// <summary>
    /// 业务单据控制器的基类：声明单据的动作（由子类实现），提供请求参数、上传文件、明细排序与导出列的处理。
    /// </summary>
    public abstract class BaseBusinessController<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
        : BaseApiController
        where TMasterDTO : BaseBusinessMasterDTO
        where TDetailDTO : new()
        where TItemDTO : BaseItemDTO
        where TBarcodeDTO : BaseBarcodeQtyDTO, new()
        where TMaster : BaseBusinessMaster, new()
        where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// 导出时明细字段列的表头
        /// </summary>
        private static readonly Dictionary<string, string> ExportTitles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "item_no", "商品编码" },
            { "item_name", "商品名称" },
            { "item_barcode", "商品条码" },
            { "color_name", "颜色" },
            { "size_name", "尺码" },
            { "real_qty", "数量" },
            { "qty", "数量" },
            { "sub_amt", "金额" }
        };

        /// <summary>
        /// 单据的应用服务（同一对象）
        /// </summary>
        protected readonly BaseSheetAppService<TMasterDTO, TDetailDTO, TOrderDTO, TMaster, TDetail> _sheetAS;

        /// <summary>
        /// Both fields receive the same service object: _sheetAS sees it through its
        /// BaseSheetAppService base type, and BusAS sees it through the full business type.
        /// </summary>
        protected BaseBusinessController(BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail> busAS)
        {
            this.BusAS = busAS;
            this._sheetAS = busAS;
        }

        protected BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail> BusAS { get; private set; }

        [HttpPost]
        public abstract SaveResponseDTO<TMasterDTO> SaveSheet([FromBody]JObject data);

        [HttpPost]
        public abstract GridResponseDTO<TItemDTO> LoadSelectItems([FromBody]JObject data);

        [HttpPost]
        public abstract GridResponseDTO<TDetailDTO> QueryDetails([FromBody]JObject data);

        [HttpPost]
        public abstract GetItemsResponseDTO<ItemBarcodeDTO> GetBarcodes([FromBody]JObject data);

        [HttpPost]
        public abstract GetItemsResponseDTO<TItemDTO> GetItems([FromBody]JObject data);

        [HttpPost]
        public abstract QueryOneResponseDTO<TDetailDTO> ScanInsert([FromBody]JObject data);

        [HttpPost]
        public abstract ExportResponseDTO ExportItemNo([FromBody]JObject data);

        [HttpPost]
        public abstract ExportResponseDTO ExportDetail([FromBody]JObject data);

        /// <summary>
        /// 上传文件（multipart/form-data）并导入商品编码
        /// </summary>
        [HttpPost]
        public abstract Task<HttpResponseMessage> ImportItemNo();

        [HttpPost]
        public abstract ImportResponseDTO<TDetailDTO> ImportData([FromBody]JObject data);

        [HttpPost]
        public abstract QueryListResponseDTO<TDetailDTO> ImportVoucherOrderDetails([FromBody]JObject data);

        /// <summary>
        /// 请求体的全部属性（名称到 JToken 值）作为查询参数
        /// </summary>
        protected Dictionary<string, object> CreateQueryParamDic(JObject data)
        {
            // Values are the JTokens boxed as object, not .NET primitives, so consumers must
            // unwrap them.
            return CreateDic(data).ToDictionary(p => p.Key, p => (object)p.Value);
        }

        /// <summary>
        /// 上传请求的参数：查询串与表单字段（表单优先），值为字符串
        /// </summary>
        protected Dictionary<string, object> CreateUploadParamsDic()
        {
            var dic = new Dictionary<string, object>();
            // Reads HttpContext.Current rather than the Web API request message, so this only
            // works while the ASP.NET request is current.
            HttpRequest request = HttpContext.Current.Request;
            // Null keys, which come from unnamed query values, are skipped. A key repeated in the
            // query string arrives as one comma-joined value.
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
            {
                dic[key] = request.QueryString[key];
            }
            // Form fields are copied second, so they overwrite query values with the same key.
            // Keys compare case-sensitively, so id and Id stay separate entries.
            foreach (string key in request.Form.AllKeys.Where(k => k != null))
            {
                dic[key] = request.Form[key];
            }
            return dic;
        }

        /// <summary>
        /// 保存上传的第一个文件到 ~/ExportFiles（以新名称，保留扩展名）
        /// </summary>
        protected Task<UploadResponseDTO> Upload()
        {
            var result = new UploadResponseDTO();
            HttpFileCollection files = HttpContext.Current.Request.Files;
            // Fails when nothing was posted or the first file is empty. Any later files are
            // ignored.
            if (files.Count == 0 || files[0].ContentLength == 0)
            {
                result.success = false;
                result.message = "没有上传文件！";
                return Task.FromResult(result);
            }
            HttpPostedFile file = files[0];
            string extension = Path.GetExtension(file.FileName);
            string dir = BusAS.GenerateExportDir();
            // The stored name keeps only the client's extension. For example, C:\a\list.xlsx is
            // saved as upload_ plus 32 hex digits plus .xlsx, with fileExtension xlsx and fileName
            // list.xlsx. A file with no extension gives an empty fileExtension.
            string path = Path.Combine(dir, "upload_" + Guid.NewGuid().ToString("N") + extension);
            file.SaveAs(path);
            result.fileServerPath = path;
            result.fileExtension = extension.TrimStart('.');
            result.fileName = Path.GetFileName(file.FileName);
            return Task.FromResult(result);
        }

        /// <summary>
        /// 明细按 sortField（明细的属性名，不分大小写）排序，各网格样式相同；没有该属性时原样返回
        /// </summary>
        protected List<TDetailDTO> ReSortDetail(List<TDetailDTO> details, GridPattern gridPattern, string sortField, bool isAsc)
        {
            // The sort field is matched to a public instance property ignoring case, so Item_No
            // finds item_no.
            PropertyInfo prop = string.IsNullOrWhiteSpace(sortField) ? null
                : typeof(TDetailDTO).GetProperty(sortField.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // An unknown field or a null list returns the same list instance. Otherwise a new
            // sorted list is returned and the input order is left as is.
            if (prop == null || details == null)
            {
                return details;
            }
            Func<TDetailDTO, object> key = d => prop.GetValue(d, null);
            // Comparer<object>.Default compares the boxed values through IComparable, with nulls
            // first when ascending. OrderBy is stable, so rows with equal keys keep their original
            // order.
            return (isAsc ? details.OrderBy(key, Comparer<object>.Default) : details.OrderByDescending(key, Comparer<object>.Default)).ToList();
        }

        /// <summary>
        /// 导出表的明细字段列改用中文表头（尺码等其它列不变）
        /// </summary>
        protected void GetEportTableTitle(DataTable table, string gridPattern)
        {
            foreach (DataColumn col in table.Columns)
            {
                string title;
                // A column is renamed only if no column already has that title. Since real_qty and
                // qty both map to 数量, whichever comes first takes the title and the other keeps
                // its English name.
                if (ExportTitles.TryGetValue(col.ColumnName, out title) && !table.Columns.Contains(title))
                {
                    col.ColumnName = title;
                }
            }
        }

        /// <summary>
        /// 按请求体的 columns（字段名，或带 para 的对象）只导出列出的明细字段列；未给 columns 时全部导出，
        /// 非明细字段的列（如尺码列）总是保留
        /// </summary>
        protected void FilterExportCols(JObject data, string sheetNo, DataTable table)
        {
            // A missing or non-array columns value leaves the table untouched, but an empty array
            // removes every detail-field column.
            JArray columns = data == null ? null : data["columns"] as JArray;
            if (columns == null)
            {
                return;
            }
            // Each entry is either a field name string or an object whose para holds the name;
            // entries with no name are dropped. For example, ["item_no", {"para":"qty"}] keeps
            // item_no and qty and removes item_name, sub_amt and the others.
            var wanted = new HashSet<string>(columns.Select(c => c.Type == JTokenType.Object ? (string)c["para"] : (string)c)
                .Where(n => !string.IsNullOrEmpty(n)), StringComparer.OrdinalIgnoreCase);
            // The columns are copied to a list first, because removing from the collection while
            // enumerating it would throw.
            foreach (DataColumn col in table.Columns.Cast<DataColumn>().ToList())
            {
                if (ExportTitles.ContainsKey(col.ColumnName) && !wanted.Contains(col.ColumnName))
                {
                    table.Columns.Remove(col);
                }
            }
        }
    }
}
