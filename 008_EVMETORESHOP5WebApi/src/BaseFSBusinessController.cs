/*
 * Serves the HTTP endpoints for business sheets whose lines are split by item, color and size.
 * Each action checks the JObject request body, reads its fields and forwards them to an
 * application service. That service is the inherited BusAS, cast to BaseFSBusinessAppService. Item
 * and detail lists are reshaped by a gridPattern string into one of three layouts (detail,
 * horizontal, standard) through virtual dispatch methods that subclasses can override. Most
 * actions report failure through success/message fields instead of throwing. Export actions fill a
 * DataTable and write an Excel file; import actions read an uploaded file and then delete it.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EVMETOR.ESHOP5.Application.Bas;
using EVMETOR.ESHOP5.Application.Core;
using EVMETOR.ESHOP5.Application.Report;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Common.Extensions;
using EVMETOR.ESHOP5.Domain;
using EVMETOR.ESHOP5.Domain.Admin.Contract;
using EVMETOR.ESHOP5.Domain.Admin.Implement;
using EVMETOR.ESHOP5.Domain.Core;
using EVMETOR.ESHOP5.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
namespace EVMETOR.ESHOP5.WebApi
{
    public abstract partial class BaseFSBusinessController<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO,
        TMaster, TDetail>
        : BaseBusinessController<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>

        where TMasterDTO : BaseBusinessMasterDTO
        where TDetailDTO : BaseFSBusinessDetailDTO, new()
        where TItemDTO : BaseItemDTO
        where TBarcodeDTO : BaseBarcodeQtyDTO, new()
        where TMaster : BaseBusinessMaster, new()
        where TDetail : BaseBusinessDetail
    {
        /// <summary>
        /// Folder name used to build the client-facing path of a file written by ExportDetail. The
        /// file on disk is written under the path that GenerateExportDir returns, so the two must
        /// name the same folder.
        /// </summary>
        protected static readonly string _exportDirName = "ExportFiles";

        /// <summary>
        /// Created once in the constructor and read only by ScanInsert for the Split_Count setting.
        /// SaveSheet builds its own SysSettingService instead of using this field.
        /// </summary>
        private EVMETOR.ESHOP5.Domain.Admin.Contract.ISysSettingService _sysSetSRV;
        //选定商品网格填充规则(竖式)
        public class HoriDistTItemDTO : IEqualityComparer<TItemDTO>
        {
            /// <summary>
            /// Two items count as the same when both item_no and color_id match. DistCountEnterItem
            /// uses this for the horizontal layout, where one row stands for one item in one color.
            /// </summary>
            public bool Equals(TItemDTO x, TItemDTO y)
            {
                // Both are string comparisons by value, so two null codes also count as equal.
                return x.item_no == y.item_no && x.color_id == y.color_id;
            }

            /// <summary>
            /// Distinct first buckets items by this hash and only then asks Equals. Two items
            /// therefore collapse into one only when their ToString results hash alike and Equals
            /// also holds.
            /// </summary>
            public int GetHashCode(TItemDTO obj)
            {
                // The hash comes from the whole object's text, not only from the fields that
                // Equals compares.
                return obj.ToString().GetHashCode();
            }
        }

        //选定商品网格填充规则(明细横式)
        public class DetaDistTItemDTO : IEqualityComparer<TItemDTO>
        {
            /// <summary>
            /// Two items count as the same when item_no and item_barcode match, so every barcode
            /// counts separately in the detail layout.
            /// </summary>
            public bool Equals(TItemDTO x, TItemDTO y)
            {
                // A barcode belongs to one color and size, so this compares at the finest level of
                // the three comparers.
                return x.item_no == y.item_no && x.item_barcode == y.item_barcode;
            }

            /// <summary>
            /// Uses the same whole-object text hash as the other two comparers; Equals only decides
            /// among items whose hashes match.
            /// </summary>
            public int GetHashCode(TItemDTO obj)
            {
                return obj.ToString().GetHashCode();
            }
        }

        //选定商品网格填充规则(标准)
        public class StanDistTItemDTO : IEqualityComparer<TItemDTO>
        {
            /// <summary>
            /// Only item_no is compared, so all colors and sizes of one item count once in the
            /// standard layout.
            /// </summary>
            public bool Equals(TItemDTO x, TItemDTO y)
            {
                // Colors, sizes and barcodes are ignored here; e.g. three barcodes of item A count
                // as one.
                return x.item_no == y.item_no;
            }

            /// <summary>
            /// Uses the same text-based hash rule as the horizontal and detail comparers.
            /// </summary>
            public int GetHashCode(TItemDTO obj)
            {
                return obj.ToString().GetHashCode();
            }
        }

        /// <summary>
        /// Exposes the inherited BusAS under its FS service type. The constructor hands the FS
        /// service to the base class, so for controllers built through it this cast returns that
        /// same service object.
        /// </summary>
        protected BaseFSBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>
            FSBusAS
        {
            get
            {
                // A plain cast: it throws InvalidCastException if BusAS were ever some other
                // service type.
                return (BaseFSBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster,
                    TDetail>)BusAS;
            }
        }

        /// <summary>
        /// The service argument is stored by the base constructor and read back through FSBusAS.
        /// The system-setting service is created separately for scan handling.
        /// </summary>
        public BaseFSBusinessController(BaseFSBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO,
            TBarcodeDTO, TMaster, TDetail> fsBusAS)
            : base(fsBusAS)
        {
            // Gives ScanInsert its own settings reader; it does not depend on the injected
            // business service.
            _sysSetSRV = new EVMETOR.ESHOP5.Domain.Admin.Implement.SysSettingService();
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override SaveResponseDTO<TMasterDTO> SaveSheet(JObject data)
        {
            // Failure is reported in ret.success and ret.message rather than by throwing, and the
            // catch below turns any exception into the same form.
            SaveResponseDTO<TMasterDTO> ret = new SaveResponseDTO<TMasterDTO>();
            try
            {
                //data, data["master"], data["details"]参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                // master and details must be present. The inserted, updated and deleted change
                // lists further down are optional.
                if (data["master"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "master");
                    return ret;
                }
                if (data["details"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "details");
                    return ret;
                }
                // barcodeDetails is required too, but its error text is a fixed message about
                // barcode data rather than the ArgNull format.
                if (data["barcodeDetails"] == null)
                {
                    ret.success = false;
                    ret.message = "商品子码数据异常，请确认";
                    return ret;
                }

                // The Json.NET conversion throws if a token's shape does not fit the DTO type; the
                // catch below returns that exception's text.
                TMasterDTO masDTO = data["master"].ToObject<TMasterDTO>();
                List<TDetailDTO> detailDTOs = data["details"].ToObject<List<TDetailDTO>>();
                // A missing change list stays null rather than becoming empty, and the null is
                // passed unchanged to the service.
                List<TDetailDTO> insertedDetailDTOs = data["insertedDetails"] == null
                    ? null : data["insertedDetails"].ToObject<List<TDetailDTO>>();
                List<TDetailDTO> deleteddetailDTOs = data["deletedDetails"] == null
                    ? null : data["deletedDetails"].ToObject<List<TDetailDTO>>();
                List<TDetailDTO> updateddetailDTOs = data["updatedDetails"] == null
                    ? null : data["updatedDetails"].ToObject<List<TDetailDTO>>();
                List<TBarcodeDTO> barcodeDetailDTOs = data["barcodeDetails"] == null
                    ? null : data["barcodeDetails"].ToObject<List<TBarcodeDTO>>();

                // Filled by the service through ref. It is returned both on failure and on
                // success.
                string errorMessage = "";
                //若存在相同item_no、item_sty，需要将layers、qty相加
                detailDTOs = MergeDetailDTO(detailDTOs);
                // Each optional list is merged only when present, so a null list stays null.
                insertedDetailDTOs = insertedDetailDTOs == null ? null : MergeDetailDTO(insertedDetailDTOs);
                deleteddetailDTOs = deleteddetailDTOs == null ? null : MergeDetailDTO(deleteddetailDTOs);
                updateddetailDTOs = updateddetailDTOs == null ? null : MergeDetailDTO(updateddetailDTOs);
                // After this call the barcode list is never null: a null or empty input becomes a
                // new empty list.
                barcodeDetailDTOs = TrimBarcodeDetailDTO(barcodeDetailDTOs);


                //获取系统设置的单据数量和金额开关变量对应的数值
                string sheet_qty_amt = new EVMETOR.ESHOP5.Domain.Admin.Implement.SysSettingService().GetSystemValByVarId("sheet_qty_amt", null);
                // The quantity cap applies only when the sheet_qty_amt system setting is exactly
                // "1". Any other value, including null, skips it.
                if (sheet_qty_amt == "1")
                {
                    //执行单据数量和金额的校验
                    decimal totalQty = 0;

                    // totalQty sums qty over all barcode rows. Example: rows of 40000, 40000 and
                    // 20000 total 100000, which exceeds 99999 and blocks the save; exactly 99999
                    // is allowed.
                    if (barcodeDetailDTOs != null && barcodeDetailDTOs.Count > 0)
                    {
                        // qty.Value throws InvalidOperationException when a row has no qty; the
                        // outer catch turns that into the response message.
                        barcodeDetailDTOs.ForEach(p => totalQty += p.qty.Value);

                    }
                    if (totalQty > 99999)
                    {
                        ret.success = false;
                        ret.message = "单据数量超过99999禁止保存,请检查";
                        return ret;
                    }
                }
                //保存表头
                TMasterDTO retMasDTO = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).SaveSheet(masDTO, detailDTOs,
                    insertedDetailDTOs, deleteddetailDTOs, updateddetailDTOs, barcodeDetailDTOs,
                    CurrentOperId, CurrentOperName, CurrentBranchNo, CurrentBranchName, ref errorMessage);
                // A null master from the service means the save failed, and errorMessage carries
                // the reason.
                if (retMasDTO == null)
                {
                    ret.success = false;
                    ret.message = errorMessage;
                    return ret;
                }

                // errorMessage is copied to the response even on success, so any text the service
                // wrote there reaches the client along with the saved master.
                ret.master = retMasDTO;
                ret.message = errorMessage;
                return ret;
            }
            catch (Exception ex)
            {
                // Every exception in this action ends here, and only its message reaches the
                // client.
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }
        /// <summary>
        /// 去重barcodeDTOs
        /// </summary>
        /// <param name="barcodeDTOs"></param>
        /// <returns></returns>
        protected virtual List<TBarcodeDTO> TrimBarcodeDetailDTO(List<TBarcodeDTO> barcodeDTOs)
        {
            // Returns a new list holding the same DTO objects. The trimming below changes those
            // objects in place, so the caller's list sees it too.
            var ret = new List<TBarcodeDTO>();

            // Null and empty input both give an empty list, never null.
            if (barcodeDTOs == null || barcodeDTOs.Count == 0)
            {
                return ret;
            }
            // Every element is kept, including repeats: only item_no and item_barcode are
            // normalised.
            foreach (TBarcodeDTO t in barcodeDTOs)
            {
               
                //商品编码，商品条码去空格去回车
                t.item_no = (t.item_no ?? "").Trim();
                // A null barcode becomes an empty string, and surrounding spaces and line breaks
                // are removed.
                t.item_barcode = (t.item_barcode ?? "").Trim();
                ret.Add(t);
            }
            return ret;
        }
        /// <summary>
        /// 选定商品
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override GridResponseDTO<TItemDTO> LoadSelectItems([FromBody]JObject data)
        {
            // Paged item lookup for the item picker. Its rows are reshaped to the requested grid
            // layout unless a sorted detail layout is asked for.
            GridResponseDTO<TItemDTO> ret = new GridResponseDTO<TItemDTO>();
            // Set by the service call through out. It is replaced by the list length when loadAll
            // is set.
            int totalCount;
            try
            {
                //data, data["rows"], data["page"], data["branchNo"], data["gridPattern"]参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                else
                {
                    // rows, page, id, type and branchNo are all required, even when loadAll later
                    // discards rows and page.
                    if (data["rows"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "rows");
                        return ret;
                    }
                    if (data["page"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "page");
                        return ret;
                    }
                    if (data["id"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "id");
                        return ret;
                    }
                    if (data["type"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "type");
                        return ret;
                    }
                    if (data["branchNo"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "branchNo");
                        return ret;
                    }
                    // A missing or blank gridPattern defaults to standard and is written back into
                    // data, so CreateQueryParamDic below reads the defaulted value.
                    if (data["gridPattern"] == null || string.IsNullOrWhiteSpace(data["gridPattern"].ToString()))
                    {
                        data["gridPattern"] = GridPattern.standard.ToString();
                    }
                }
                // Values are read as nullable ints; a value that is not a number makes ToObject
                // throw, and the catch returns that text.
                int? rows = data["rows"].ToObject<int?>();
                int? page = data["page"].ToObject<int?>();
                // loadAll true turns paging off by passing null for both rows and page.
                bool loadAll = data["loadAll"] == null ? false : data["loadAll"].ToObject<bool>();
                rows = loadAll ? null : rows;
                page = loadAll ? null : page;
                string supplierId = data["id"].ToObject<string>();
                string type = data["type"].ToObject<string>();
                string branchNo = data["branchNo"].ToObject<string>();
               
                string gridPattern = data["gridPattern"].ToObject<string>();
                //验证gridPattern参数是否有效
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    ret.success = false;
                    ret.message = string.Format("gridPattern类型无效！");
                    return ret;
                }

                // branchNoParam names another key in the body whose value replaces branchNo.
                // Example: {"branchNoParam":"x","x":"0002"} queries branch "0002". If the named
                // key is absent, ToObject is called on null and the catch reports the error.
                string branchNoParam = data["branchNoParam"] == null ? "" : data["branchNoParam"].ToObject<string>(); //扩展的门店，获取扩展门店号的post参数
                if (!string.IsNullOrEmpty(branchNoParam))
                    branchNo = data[branchNoParam].ToObject<string>();

                // Turns the remaining body fields into the query dictionary that the service
                // receives.
                Dictionary<string, object> param = CreateQueryParamDic(data);

                List<TItemDTO> lsitems = null;
                // In the detail layout with a sort field, the service's rows are returned as they
                // come. Running them through SelectItemsToDetailPattern would sort them again by
                // item_no, color_id and size_id and drop the requested order.
                if (param.ContainsKey("sort") && param["sort"] != null && gridPattern == GridPattern.detail.ToString())
                {
                    lsitems = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).LoadSelectItems(type, supplierId, branchNo, param,
                    CurrentOperId, CurrentBranchNo, page: page, rows: rows,
                selectPageRowId: gridPattern, totalCount: out totalCount);

                  
                }
                else
                { //调用获取商品方法
                    // Every other case reshapes the rows, collapsing them per item for horizontal
                    // and standard and sorting them for detail.
                    lsitems = CovertSelectItemsForGridPattern(((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).LoadSelectItems(type, supplierId, branchNo, param,
                   CurrentOperId, CurrentBranchNo, page: page, rows: rows,
                   selectPageRowId: gridPattern, totalCount: out totalCount), gridPattern);
                }

                // Without paging, the service's total is replaced by the number of rows actually
                // returned.
                if (loadAll)
                    totalCount = lsitems.Count;

                // Rows and total are set only when something was found; otherwise total keeps its
                // default.
                if (lsitems != null && lsitems.Count > 0)
                {
                    ret.rows.AddRange(lsitems);
                    ret.total = totalCount;
                }

                return ret;
            }
            catch (Exception ex)
            {
                // The client sees only the exception's text, with success false.
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 转换选定商品返回类型，以适应特定的选定商品网格填充样式
        /// </summary>
        /// <param name="itemList">选定商品</param>
        /// <param name="gridPattern">选定商品网格填充样式</param>
        /// <returns></returns>
        protected virtual List<TItemDTO> CovertSelectItemsForGridPattern(List<TItemDTO> itemList, string gridPattern)
        {
            //验证gridPattern参数是否有效
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                // The same parse check as the caller repeats here because this method is virtual
                // and may be reached from other paths.
                throw new ArgumentException("gridPattern类型无效！");
            }
            // Enum.TryParse accepts enum names case-sensitively and also plain numeric values. Any
            // parsed value other than the three named layouts returns null.
            switch (gridPatternEnum)
            {
                case GridPattern.detail:
                    return SelectItemsToDetailPattern(itemList);
                case GridPattern.horizontal:
                    return SelectItemsToHorizontalPattern(itemList);
                case GridPattern.standard:
                    return SelectItemsToStandardPattern(itemList);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Keeps one row per barcode and orders them by item_no, then color_id, then size_id, using
        /// default string ordering. The result is a new list.
        /// </summary>
        protected virtual List<TItemDTO> SelectItemsToDetailPattern(List<TItemDTO> itemList)
        {

            return itemList
                       .OrderBy(t => t.item_no)
                       .ThenBy(t => t.color_id)
                       .ThenBy(t => t.size_id)
                       .ToList();
        }

        /// <summary>
        /// Builds one row per item_no with a nested color_group, each color holding its sizes.
        /// Example: item A with red S, red M and blue S gives one A row with colors [red{S,M},
        /// blue{S}].
        /// </summary>
        protected virtual List<TItemDTO> SelectItemsToHorizontalPattern(List<TItemDTO> itemList)
        {
            List<TItemDTO> retItemList = new List<TItemDTO>();
            // GroupBy keeps groups in the order in which each item_no first appears, so the output
            // follows the input order.
            var query = itemList.GroupBy(t => t.item_no);
            var query1 = query.Select(g => g.ToList());

            List<List<TItemDTO>> itemGroup1 = query1.ToList();
            foreach (List<TItemDTO> items in itemGroup1)
            {
                //每个商品的color集合
                var mycolor = new List<ColorDTO>();
                // Within one item, rows are grouped again by color_id, keeping their
                // first-appearance order.
                var query_ = items.GroupBy(t => t.color_id);
                var query_1 = query_.Select(g => g.ToList());

                List<List<TItemDTO>> itemGroup2 = query_1.ToList();
                // Each color's name comes from its first row. Every row of that color adds one
                // size entry with init_qty and qty set to zero and the row's barcode and sort_no
                // (null becomes 0).
                foreach (List<TItemDTO> colorItems in itemGroup2)
                {
                    //每个颜色的size集合
                    ColorDTO color = new ColorDTO
                    {
                        color_id = colorItems[0].color_id,
                        color_name = colorItems[0].color_name
                    };
                    colorItems.ForEach((t) =>
                    {
                        color.size_group.Add(new SizeDTO
                        {
                            size_id = t.size_id,
                            size_name = t.size_name,
                            init_qty = 0,
                            qty = 0,
                            item_barcode = t.item_barcode,
                            sort_no = t.sort_no ?? 0
                        });
                    });
                    mycolor.Add(color);
                }

                // The output row is a clone of the item's first input row. Color, size and barcode
                // fields are blanked below because that row now stands for the whole item, not one
                // barcode.
                TItemDTO item = SIConverter.Clone(items[0]);
                item.color_group = mycolor;
                item.color_id = string.Empty;
                item.color_name = string.Empty;
                item.size_id = string.Empty;
                item.size_name = string.Empty;
                item.item_barcode = string.Empty;
                retItemList.Add(item);
            }

            return retItemList;
        }

        /// <summary>
        /// Builds one row per item_no whose barcode_group lists every color and size combination of
        /// that item as a flat list.
        /// </summary>
        protected virtual List<TItemDTO> SelectItemsToStandardPattern(List<TItemDTO> itemList)
        {

            List<TItemDTO> retItemList = new List<TItemDTO>();
            var query = itemList.GroupBy(t => t.item_no);
            var query1 = query.Select(g => g.ToList());
            List<List<TItemDTO>> itemGroup = query1.ToList();

            // Groups keep the first-appearance order of item_no, and barcodes inside a group keep
            // the input order.
            foreach (List<TItemDTO> items in itemGroup)
            {
                // Each barcode entry starts with qty and init_qty at zero, so the picker shows an
                // empty quantity grid.
                var myBarcode = new List<BarcodeDTO>();

                for (int i = 0; i < items.Count; i++)
                {
                    TItemDTO item = items[i];
                    myBarcode.Add(new BarcodeDTO
                    {
                        color_id = item.color_id,
                        color_name = item.color_name,
                        size_id = item.size_id,
                        size_name = item.size_name,
                        qty = 0,
                        init_qty = 0,
                        item_barcode = item.item_barcode,
                        sort_no = item.sort_no ?? 0
                    });
                }

                // A clone of the first row carries the item-level fields; its per-barcode fields
                // are cleared because barcode_group now holds them.
                TItemDTO tmp = SIConverter.Clone(items[0]);
                tmp.barcode_group = myBarcode;
                tmp.color_id = string.Empty;
                tmp.color_name = string.Empty;
                tmp.size_id = string.Empty;
                tmp.size_name = string.Empty;
                tmp.item_barcode = string.Empty;
                retItemList.Add(tmp);

            }
            return retItemList;
        }

        /// <summary>
        /// 汇总单据明细
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override GridResponseDTO<TDetailDTO> QueryDetails([FromBody]JObject data)
        {
            // Loads one page of a sheet's details in the requested grid layout, with footer totals
            // and, for the MP system type, per-barcode quantity data.
            GridResponseDTO<TDetailDTO> ret = new GridResponseDTO<TDetailDTO>();

            try
            {
                //data, data["sheetNo"], data["rows"], data["page"]参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                // Unlike LoadSelectItems, a missing gridPattern here is an error rather than a
                // default to standard.
                if (data["sheetNo"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "sheetNo");
                    return ret;
                }
                if (data["rows"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "rows");
                    return ret;
                }
                if (data["page"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "page");
                    return ret;
                }
                if (data["gridPattern"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "gridPattern");
                    return ret;
                }
                // branchNo is optional and stays empty when absent.
                string branchNo = string.Empty;
                if (data["branchNo"] != null)
                {
                    branchNo = data["branchNo"].ToObject<string>();
                }

                string sheetNo = data["sheetNo"].ToObject<string>();
                int? rows = data["rows"].ToObject<int?>();
                int? page = data["page"].ToObject<int?>();
                string gridPattern = data["gridPattern"].ToObject<string>();
                //验证gridPattern参数是否有效
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    ret.success = false;
                    ret.message = string.Format("gridPattern类型无效！");
                    return ret;
                }

                //将一次性获取全部数据标志处理
                bool loadAll = data["loadAll"] == null ? false : data["loadAll"].ToObject<bool>();
                // loadAll turns paging off the same way as in LoadSelectItems.
                rows = loadAll ? null : rows;
                page = loadAll ? null : page;


                // Ascending is the default. bAcc becomes false only when a sort field is given and
                // order is exactly "desc"; e.g. sort "qty" with order "DESC" still sorts
                // ascending.
                string sortField = data["sort"] == null ? null : data["sort"].ToObject<string>();
                string sortType = data["order"] == null ? null : data["order"].ToObject<string>();
                bool bAcc = true;
                if (!string.IsNullOrEmpty(sortField) && (sortType == "desc")) bAcc = false;


                //查询条件参数对应实体Dictionary
                Dictionary<string, object> param = CreateQueryParamDic(data);

                //调用获取单据明细的方法
                int totalCount = 0;
                // The service is cast to BaseSheetAppService for GetDetails. Its page of detail
                // rows is then reshaped by CovertDetailDTOsForGridPattern.
                List<TDetailDTO> lstSheetMst = CovertDetailDTOsForGridPattern(((BaseSheetAppService<TMasterDTO, TDetailDTO, TOrderDTO, TMaster, TDetail>)FSBusAS).GetDetails(param, sheetNo, branchNo, page, rows
                    , sortField, bAcc, out totalCount), gridPattern, false);

                //内部重排序
                lstSheetMst = base.ReSortDetail(lstSheetMst, gridPatternEnum, sortField, bAcc);

                // After reshaping, the page is re-sorted by the base class using the parsed layout
                // and the same sort settings. With loadAll the total becomes the row count after
                // that step.
                if (loadAll)
                    totalCount = lstSheetMst.Count;
                // Rows and MP data are attached only when the list is non-empty, but total and
                // footer are always set.
                if (lstSheetMst.Count > 0)
                {

                    ret.rows.AddRange(lstSheetMst);

                   
                    //按色组的好处是可以把矩阵数据压缩成数组,获取行表头明细
                    if (data["systype"] != null && data["systype"].ToString().Trim() == "MP")
                    {
                        // Runs only when systype, trimmed, is exactly "MP". The extra data goes
                        // into otherInfo and is set only when non-empty.
                        List<object> detail_color = GetDetailOfBarodesQty(lstSheetMst,"0");

                        if (detail_color != null && detail_color.Count > 0)
                        {
                            ret.otherInfo = detail_color;
                        }
                    }


                }
                // The total is set even when there are no rows, unlike LoadSelectItems.
                ret.total = totalCount;

                // The footer is built from the rows of this response only and appended to
                // ret.footer.
                List<TDetailDTO> details = _sheetAS.GetFooterDTO(lstSheetMst);
                ret.footer.AddRange(details);
                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 可子类重写，主要修改表格 key是特殊字符，excel导出会自动截掉key的一部分，key->新key
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public virtual DataTable RebuildTable(DataTable table)
        {
            // Returns the table unchanged. ExportDetail calls it only for a fixed set of gridFlag
            // values, and subclasses override it to rename or rebuild columns before the Excel
            // file is written.
            return table;
        }

        /// <summary>
        /// 转换标准单据明细数据返回类型，以适应特定的单据明细数据显示样式
        /// </summary>
        /// <param name="lstSheetMst">标准形式单据明细数据</param>
        /// <param name="gridPattern">单据明细网格显示样式</param>
        /// <returns></returns>
        protected virtual List<TDetailDTO> CovertDetailDTOsForGridPattern(List<TDetailDTO> details
            , string gridPattern, bool isVoucher = false)
        {
            // A gridPattern that does not parse throws ArgumentException; the calling actions
            // catch it and return its text.
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                throw new ArgumentException("gridPattern类型无效！");
            }
            // Each layout has its own virtual converter; a parsed value outside the three named
            // layouts returns null.
            switch (gridPatternEnum)
            {
                case GridPattern.detail:
                    return DetailDTOsToDetailPattern(details, false);
                case GridPattern.horizontal:
                    return DetailDTOsToHorizontalPattern(details, false);
                case GridPattern.standard:
                    return DetailDTOsToStandardPattern(details, false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rows that share a GetDistinctKeyForDetail key are placed next to each other.
        /// ResumDetailDTO runs on each row, and the groups are then joined in first-seen order.
        /// </summary>
        protected virtual List<TDetailDTO> DetailDTOsToDetailPattern(List<TDetailDTO> details, bool isVoucher = false)
        {
            // The grouping key is computed per row by a virtual method, so subclasses decide which
            // rows belong together.
            List<List<TDetailDTO>> itemGroup = details.GroupBy(e => GetDistinctKeyForDetail(e))
                .Select(e => e.ToList()).ToList();

            List<TDetailDTO> retDetails = new List<TDetailDTO>();


            // The rows are not merged here: every input row is kept, and only their order and
            // their own fields can change.
            itemGroup.ForEach(t =>
            {
                List<TDetailDTO> sameItems = t;

                sameItems.ForEach(r =>
                {
                    // ResumDetailDTO receives the lambda's own parameter by ref, so only changes
                    // to the object's members reach the list; assigning a new object to r would
                    // not.
                    ResumDetailDTO(ref r);

                });
                retDetails.AddRange(sameItems);
            });

            return retDetails;
        }

        /// <summary>
        /// 获取商品条码相关的信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override GetItemsResponseDTO<ItemBarcodeDTO> GetBarcodes([FromBody]JObject data)
        {
            // Always fails with a fixed message and never reads data, so this controller family
            // does not serve batch-item barcode lookups.
            GetItemsResponseDTO<ItemBarcodeDTO> itemsResp = new GetItemsResponseDTO<ItemBarcodeDTO>
            {
                success = false,
                message = "本版本不支持批次商品！"
            };
            return itemsResp;
        }
        
        [HttpPost]
        public override GetItemsResponseDTO<TItemDTO> GetItems([FromBody]JObject data)
        {
            // Looks up items by code and, when exactly one item is found under the requested
            // layout, returns it already shaped for that layout.
            GetItemsResponseDTO<TItemDTO> ret = new GetItemsResponseDTO<TItemDTO>();
            try
            {


                // The concrete controller's class name decides whether the combined-item check
                // below applies.
                string callInherit = this.ControllerContext.Controller.GetType().Name;
                //代表是db单据,fs单据
                if (data != null && data["itemNo"] != null)
                {
                    // Only the fsDB and btFS controllers refuse combined items, and only when
                    // itemNo is in the body.
                    if (callInherit == EControlName.fsDB.ToString() || callInherit == EControlName.btFS.ToString())
                    {
                        //对组合商品而言,商品主表是母商品，商品明细表是子商品集合，所以如果总商品是1的话代表选中的商品是组合商品
                        RptItemQueryAppService rptIAS = new RptItemQueryAppService();
                        // Looks up the trimmed item code in the report item service.
                        var itemInfo = rptIAS.getItemInfo(data["itemNo"].ToString().Trim());
                    
                        // combine_sta "1" marks a combined item. Either controller throws, the
                        // catch below returns the message, and the item is never loaded.
                        if (itemInfo.combine_sta == "1")
                        {
                            if (callInherit == EControlName.fsDB.ToString())
                            {
                                throw new Exception(string.Format("[{0}]是组合商品不能直接做[{1}]操作，只能针对组合商品的成分商品进行操作", itemInfo.item_no, EControlName.btFS.GetDescription()));
                            }
                            if (callInherit == EControlName.btFS.ToString())
                            {
                                throw new Exception(string.Format("[{0}]是组合商品不能直接做[{1}]操作，只能针对组合商品的成分商品进行操作", itemInfo.item_no, EControlName.btFS.GetDescription()));
                            }
                        }
                    }
                }
               
                //data, data["branchNo"], data["gridPattern"]参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                else
                {
                    // branchNo and gridPattern are required; the null check on data happens here,
                    // after the combined-item check, which itself only runs when data is not null.
                    if (data["branchNo"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "branchNo");
                        return ret;
                    }
                    if (data["gridPattern"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "gridPattern");
                        return ret;
                    }
                }
                // Filled by GetItems through out.
                string errMessage = "";
                string branchNo = data["branchNo"].ToObject<string>();
                string gridPattern = data["gridPattern"].ToObject<string>();
                //验证gridPattern参数是否有效
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    ret.success = false;
                    ret.message = string.Format("gridPattern类型无效！");
                    return ret;
                }

                // branchNoParam redirects branchNo to another body key, as in LoadSelectItems.
                string branchNoParam = data["branchNoParam"] == null ? "" : data["branchNoParam"].ToObject<string>(); //扩展的门店，获取扩展门店号的post参数

                if (!string.IsNullOrEmpty(branchNoParam))
                    branchNo = data[branchNoParam].ToObject<string>();

                Dictionary<string, object> param = CreateQueryParamDic(data);
                //调用获取商品方法，获取数据内存满足排序优先
                List<TItemDTO> items = null;
                // GetItems returns the raw row count and also fills items through out.
                int items_count = FSBusAS.GetItems(branchNo, param, CurrentOperId, CurrentBranchNo,
                    out items, out errMessage, selectPageRowId: gridPattern);

                //筛选商品后的数量
                int enter_item_count = DistCountEnterItem(items, gridPattern);

                // Only when the rows collapse to one entry for this layout is an item built.
                // Example: item A in red with sizes S, M and L gives 1 under standard, 1 under
                // horizontal and 3 under detail; detail therefore returns only itemCount 3 and no
                // item.
                if (enter_item_count == 1)
                {
                    //仅有一种商品进入系统，将单款多色规格的商品转换为指定的网格填充模式
                    ret.item = ConvertEnterItemForGridPattern(items, gridPattern);

                    // itemCount is 1 here, since this branch runs only when the distinct count is
                    // 1.
                    ret.itemCount = enter_item_count;
                }
                else
                {
                    // With several items, the raw row count is returned and ret.item stays unset.
                    ret.itemCount = items_count;
                }

                // Zero rows adds a "not found" message, but success keeps its default.
                if (items_count == 0)
                {
                    ret.message = "该商品不存在或无效！";
                }
                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 获取填充数据后的筛选商品条数
        /// </summary>
        /// <param name="itemList">开窗选定的商品条码数据</param>
        /// <param name="gridPattern">商品筛选-选定商品窗口网格</param>
        /// <returns></returns>
        protected virtual int DistCountEnterItem(List<TItemDTO> items, string gridPattern)
        {
            // Null or empty input counts as zero, so GetItems does not build an item.
            if (items == null || items.Count == 0)
            {
                return 0;
            }
            //验证gridPattern参数是否有效
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                // An unparsable gridPattern throws; GetItems has already rejected that case before
                // calling here.
                throw new ArgumentException("gridPattern类型无效！");
            }
            switch (gridPatternEnum)
            {
                case GridPattern.detail:
                    // Counts distinct (item_no, item_barcode) pairs through DetaDistTItemDTO.
                    return items.Distinct(new DetaDistTItemDTO()).Count();
                case GridPattern.horizontal:
                    // Counts distinct (item_no, color_id) pairs, so one item in two colors counts
                    // 2.
                    return items.Distinct(new HoriDistTItemDTO()).Count();

                case GridPattern.standard:
                    // Counts distinct item_no values, so every barcode of one item counts once.
                    return items.Distinct(new StanDistTItemDTO()).Count();
                default:
                    // Any other parsed value counts raw rows.
                    return items.Count;
            }
        }

        /// <summary>
        /// 将单款多色规格的商品转换为指定的网格填充模式
        /// </summary>
        /// <param name="items">选择器查询的商品数据</param>
        /// <param name="gridPattern">商品筛选-选定商品窗口网格</param>
        /// <returns></returns>
        protected virtual TItemDTO ConvertEnterItemForGridPattern(List<TItemDTO> items, string gridPattern)
        {
            //验证gridPattern参数是否有效
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                // Same parse rule as the other dispatch methods, throwing on an unknown name.
                throw new ArgumentException("gridPattern类型无效！");
            }
            // GetItems reaches this only when DistCountEnterItem returned 1 for the same layout,
            // so the rows share what that layout compares.
            switch (gridPatternEnum)
            {
                case GridPattern.detail:
                    return EnterItemToDetailPattern(items);
                case GridPattern.horizontal:
                    return EnterItemToHorizontalPattern(items);
                case GridPattern.standard:
                    return EnterItemToStandardPattern(items);
                default:
                    return default(TItemDTO);
            }
        }

        /// <summary>
        /// In the detail layout the one matching row is returned as it is.
        /// </summary>
        protected virtual TItemDTO EnterItemToDetailPattern(List<TItemDTO> items)
        {
            // Indexes the first element, so an empty list would throw; GetItems never passes one
            // because the count must be 1.
            return items[0];
        }

        protected virtual TItemDTO EnterItemToHorizontalPattern(List<TItemDTO> items)
        {
            // Clones the first row and builds a size_group with one zero-quantity entry per row.
            // The first row's color is kept, which fits because the horizontal count of 1 means
            // all rows share item_no and color_id.
            TItemDTO item = SIConverter.Clone(items[0]);
            var sizeGroup = new List<SizeDTO>();
            items.ForEach(t =>
            {
                sizeGroup.Add(new SizeDTO
                {
                    size_id = t.size_id,
                    size_name = t.size_name,
                    init_qty = 0,
                    qty = 0,
                    item_barcode = t.item_barcode,

                });

            });
            // Size and barcode fields are cleared because size_group now holds them; unlike
            // SelectItemsToHorizontalPattern, sort_no is not copied into the entries.
            item.size_group = sizeGroup;
            item.size_id = string.Empty;
            item.size_name = string.Empty;
            item.item_barcode = string.Empty;
            return item;
        }

        protected virtual TItemDTO EnterItemToStandardPattern(List<TItemDTO> items)
        {
            // Clones the first row and lists each row's color, size and barcode in barcode_group
            // with zero quantities.
            TItemDTO item = SIConverter.Clone(items[0]);
            var bcGroup = new List<BarcodeDTO>();
            items.ForEach(t =>
            {
                bcGroup.Add(new BarcodeDTO
                {
                    color_id = t.color_id,
                    color_name = t.color_name,
                    init_qty = 0,
                    qty = 0,
                    item_barcode = t.item_barcode,
                    size_id = t.size_id,
                    size_name = t.size_name
                });
            });
            // All per-barcode fields of the clone are blanked because barcode_group carries them.
            item.barcode_group = bcGroup;
            item.item_barcode = string.Empty;
            item.size_id = string.Empty;
            item.size_name = string.Empty;
            item.color_id = string.Empty;
            item.color_name = string.Empty;
            return item;
        }

        /// <summary>
        ///扫码插入
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override QueryOneResponseDTO<TDetailDTO> ScanInsert([FromBody]JObject data)
        {
            // Looks up one scanned barcode and returns it as a detail row in the requested layout,
            // with the scanned quantity placed on the matching barcode.
            QueryOneResponseDTO<TDetailDTO> ret = new QueryOneResponseDTO<TDetailDTO>();

            try
            {
                //data, data["qty"], data["branchNo"]参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                if (data["qty"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "qty");
                    return ret;
                }
                if (data["branchNo"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "branchNo");
                    return ret;
                }
                if (data["gridPattern"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "gridPattern");
                    return ret;
                }

                // Split_Count defaults to "0". A value that is not an integer makes int.Parse
                // throw, and the catch returns that message.
                string num = _sysSetSRV.GetSystemValByVarId("Split_Count", "0");
                int cnum = int.Parse(num);
                if (data["itemBarcode"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "itemBarcode");
                    return ret;
                }
                // A positive Split_Count drops that many trailing characters before the lookup.
                // Example: "ABC12345" with 2 becomes "ABC123".
                if (cnum > 0)
                {
                    string tm = data["itemBarcode"].ToString().Trim();
                    int tmnum = tm.Length;
                    // The barcode must be longer than the cut: "AB" with Split_Count 2 is rejected
                    // rather than reduced to an empty code.
                    if (tmnum <= cnum)
                    {
                        ret.success = false;
                        ret.message = "子码长度必须大于截取位数。";
                        return ret;
                    }
                    // The shortened barcode is written back into data, so CreateQueryParamDic
                    // below sees it too.
                    data["itemBarcode"] = tm.Substring(0, tmnum - cnum);
                }
                //获取post的相关数据
                string itemBarcode = data["itemBarcode"].ToObject<string>().Trim();//扫描的barcode
                // qty is nullable; a missing value would already have failed the check above.
                decimal? qty = data["qty"].ToObject<decimal?>();//查出的计量单位
                string branchNo = data["branchNo"].ToObject<string>();//查询商品的门店，非扩展门店
                                                                      //验证gridPattern参数是否有效
                string gridPattern = data["gridPattern"].ToObject<string>();
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    ret.success = false;
                    ret.message = string.Format("gridPattern类型无效！");
                    return ret;
                }

                // branchNoParam redirects the branch to another body key, as in the other lookups.
                string branchNoParam = data["branchNoParam"] == null ? "" : data["branchNoParam"].ToObject<string>(); //扩展的门店，获取扩展门店号的post参数
                if (!string.IsNullOrEmpty(branchNoParam))
                    branchNo = data[branchNoParam].ToObject<string>();

                string errorMessage = "";
                Dictionary<string, object> param = CreateQueryParamDic(data);

                //调用获取单据明细的方法
                TDetailDTO dto = null;
                // The returned count is the number of matches, and dto is filled through out.
                int count = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).GetScanDetail(branchNo, itemBarcode, qty, param,
                    CurrentOperId, CurrentBranchNo, out dto, out errorMessage);

                // With exactly one match, the row is converted and the scanned qty is written into
                // every barcode_group entry whose barcode matches ignoring case; e.g. a scanned
                // "abc123" sets qty on "ABC123".
                if (count == 1)
                {
                    ret.data = ConvertScanItemForGridPattern(dto, gridPattern);
                    if (ret.data != null)
                    {
                        if (ret.data.barcode_group != null)
                        {
                            ret.data.barcode_group.ForEach(p => { if (p.item_barcode.ToUpper() == itemBarcode.ToUpper()) { p.qty = qty; } });
                        }
                    }
                }

                // Zero matches is a failure with the service's message. Any other count leaves
                // data and success unchanged.
                if (count == 0)
                {
                    //扫描失败
                    ret.success = false;
                    ret.message = errorMessage;
                }

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 将扫码查询的数据转换为指定的网格填充模式
        /// </summary>
        /// <param name="item">选择器查询的商品数据</param>
        /// <param name="gridPattern">商品筛选-选定商品窗口网格</param>
        /// <returns></returns>
        protected virtual TDetailDTO ConvertScanItemForGridPattern(TDetailDTO item, string gridPattern)
        {
            //验证gridPattern参数是否有效
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                // Same parse rule as the other dispatch methods; an unknown name throws and
                // ScanInsert's catch reports it.
                throw new ArgumentException("gridPattern类型无效！");
            }
            switch (gridPatternEnum)
            {
                case GridPattern.detail:
                    return ScanItemToDetailPattern(item);
                case GridPattern.horizontal:
                    return ScanItemToHorizontalPattern(item);
                case GridPattern.standard:
                    return ScanItemToStandardPattern(item);
                default:
                    return default(TDetailDTO);
            }
        }

        /// <summary>
        /// The detail layout uses the scanned row as it is, with no grouping.
        /// </summary>
        protected virtual TDetailDTO ScanItemToDetailPattern(TDetailDTO item)
        {
            return item;
        }
        /// <summary>
        /// 导出商品编码
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override ExportResponseDTO ExportItemNo([FromBody] JObject data)
        {
            // data and sheetNo are read without null checks, and this action has no catch, so a
            // missing body or sheetNo raises an exception out of the action.
            string sheetNo = data["sheetNo"].ToString();
            // A missing gridPattern becomes an empty string, which fails the parse below and
            // returns an error response.
            string gridPattern = data["gridPattern"] == null ? "" : data["gridPattern"].ToObject<string>();
            string filePath = string.Empty;
            string fileName = string.Empty;
            ExportResponseDTO ret = new ExportResponseDTO();
            //验证gridPattern参数是否有效
            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                ret.success = false;
                ret.filePath = string.Empty;
                ret.message = "传入gridPattern无效！";
                return ret;
            }

            bool result;
            // The standard layout exports item numbers; every other valid layout exports item
            // barcodes.
            if (gridPatternEnum == GridPattern.standard)
            {
                result = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).DealExportItemNoData(sheetNo, ref filePath, ref fileName);
            }
            else
            {
                result = FSBusAS.DealExportItemBarcodeData(sheetNo, ref filePath, ref fileName);
            }
            // On failure the service has put the error text in fileName, which becomes the
            // message.
            if (!result)
            {
                ret.success = false;
                ret.filePath = string.Empty;
                // Client gets no path when the export failed.
                ret.message = fileName;
                return ret;
            }
            ret.success = true;
            ret.filePath = filePath;
            ret.message = string.Empty;

            return ret;
        }

        /// <summary>
        /// 导出单据的详细数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override ExportResponseDTO ExportDetail([FromBody] JObject data)
        {

            // As in ExportItemNo, there is no null check on data or sheetNo and no catch.
            string sheetNo = data["sheetNo"].ToString();
            string gridPattern = data["gridPattern"] == null ? "" : data["gridPattern"].ToObject<string>();

            string fileName = string.Empty;
            ExportResponseDTO ret = new ExportResponseDTO();

            // The service fills this table in place; it is then rebuilt, filtered, given titles
            // and written to Excel, in that order.
            DataTable tbSheetMst = new DataTable();
            //验证gridPattern参数是否有效

            if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
            {
                ret.success = false;
                ret.filePath = string.Empty;
                ret.message = "传入gridPattern无效！";
                return ret;
            }
            bool result;
            // horizontal exports by size group, detail by barcode, and every other valid layout
            // through the standard item-detail export.
            if (gridPatternEnum == GridPattern.horizontal)
            {
                result = FSBusAS.Convert2ItemSizeGroupDetailExportDataTable(sheetNo, tbSheetMst, out fileName);
            }
            else if (gridPatternEnum == GridPattern.detail)
            {
                result = FSBusAS.Convert2ItemBarcodeDetailExportDataTable(sheetNo, tbSheetMst, out fileName);
            }
            else
            {
                result = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).Convert2ItemDetailExportDataTable(sheetNo, tbSheetMst, out fileName);
            }
            // fileName carries the service's error text when the conversion fails.
            if (!result)
            {

                ret.success = false;
                ret.filePath = string.Empty;
                ret.message = fileName;
                return ret;
            }

            // Only these gridFlag values pass the table through RebuildTable. Any other flag, or
            // none, exports it as filled.
            if (data["gridFlag"] != null && (  /*diaobo*/
                data["gridFlag"].ToString() == "SOGrid" || data["gridFlag"].ToString() == "POGrid" ||
                data["gridFlag"].ToString() == "PIGrid" || data["gridFlag"].ToString() == "ROGrid" || /*jinhuo*/
                data["gridFlag"].ToString() == "DIGrid" || data["gridFlag"].ToString() == "DOGrid" || data["gridFlag"].ToString() == "RTGrid"))
            {
                // RebuildTable may return a different table, which then replaces the filled one.
                tbSheetMst = this.RebuildTable(tbSheetMst); //重新处理
            }
            //过滤导出的列
            this.FilterExportCols(data, sheetNo, tbSheetMst);

            // The empty check runs after column filtering, so an export whose rows are all gone at
            // that point is refused.
            if (tbSheetMst.Rows.Count == 0)
            {
                ret.success = false;
                ret.filePath = string.Empty;
                ret.message = "没有查询到任何数据";
                return ret;
            }

            // The name and folder both come from the base service; the folder is the disk
            // location.
            string fileExportName = BusAS.GenerateItemDetailsExportFileName(sheetNo);
            string fileExportPath = BusAS.GenerateExportDir();

            // The disk path is joined with a backslash, while the path sent back uses "/" and the
            // relative folder name.
            string fullPath = fileExportPath + @"\" + fileExportName;
            // This relative path is what the client receives to fetch the file.
            string exportFile = BaseFSBusinessController<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO,
                TMaster, TDetail>._exportDirName + "/" + fileExportName;

            //处理导出列表头的显示
            GetEportTableTitle(tbSheetMst, gridPattern);

            //开始生成文件
            EVMETOR.ESHOP5.Common.ExcelHelper.GenerateExcel(tbSheetMst, fullPath);

            //导出成功
            ret.success = true;
            // Only the relative path is returned, never the full disk path.
            ret.filePath = exportFile;
            ret.message = string.Empty;
            return ret;
        }

        /// <summary>
        /// 重写导入商品编码方法
        /// </summary>
        /// <returns>导入结果的JSON字符串</returns>
        [HttpPost]
        public override async Task<HttpResponseMessage> ImportItemNo()
        {
            // Replies are written as text/html string content: plain text for parameter errors,
            // JSON text for upload failures and results.
            HttpResponseMessage response = ControllerContext.Request.CreateResponse();

            // Filled with imported details and a summary message, then sent back as JSON text.
            ImportResponseDTO<TDetailDTO> retData = new ImportResponseDTO<TDetailDTO>();
            // The finally block deletes this path on every exit from the try, including the early
            // returns, when it may still be the empty string.
            string fileServerPath = "";
            try
            {
                // Form fields of the upload request are read before the file itself.
                Dictionary<string, dynamic> dic = CreateUploadParamsDic();

                if (!dic.ContainsKey("gridPattern"))
                {
                    response.Content = new StringContent("参数【gridPattern】缺失！", Encoding.UTF8, "text/html");
                    return response;
                }

                //没有检验上传的文件内容
                string rootPath = HttpContext.Current.Server.MapPath(@"~/ExportFiles");
                // Upload saves the posted file and reports its path and extension; on failure its
                // result object is sent back as JSON.
                var uploadResult = await Upload();
                // The upload result is returned unchanged when it reports failure.
                if (!uploadResult.success)
                {
                    string re = JObject.FromObject(uploadResult).ToString();

                    response.Content = new StringContent(re, Encoding.UTF8, "text/html");
                    return response;
                }
                fileServerPath = uploadResult.fileServerPath;
                string extension = uploadResult.fileExtension;

                //branchNo为登录门店号，branchNoParam扩展门店标记的key，用于单据为branchNo多个的情况，查询商品门店需提交单据的门店
                string branchNo = dic.ContainsKey("branchNo") ? dic["branchNo"] : "0000";
                // dynamic here because the upload field values are dynamic; a non-empty value
                // names another field whose value becomes branchNo.
                dynamic branchNoParam = dic.ContainsKey("branchNoParam") ? dic["branchNoParam"] : "";
                string gridPattern = dic["gridPattern"];
                //验证gridPattern参数是否有效
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    // An unparsable gridPattern gets the same "missing" text as an absent one.
                    response.Content = new StringContent("参数【gridPattern】缺失！", Encoding.UTF8, "text/html");
                    return response;
                }
                //补充处理参数
                if (!string.IsNullOrEmpty(branchNoParam))
                {
                    // An absent key throws KeyNotFoundException, which the catch reports.
                    branchNo = dic[branchNoParam];
                }
                // Filled by GetImportNo with the number of records in the file.
                int count = 0;     //文件中的记录总数
                string errMessage = string.Empty;
                string errRepeat = string.Empty;
                bool isFlag = false;
                string recData = string.Empty;
                //读取数据
                List<TDetailDTO> bodyDTOs = new List<TDetailDTO>();
                // GetImportNo reads the saved file and returns the valid detail rows; the other
                // outputs carry the file count, error text, repeat notice and the isFlag marker.
                bodyDTOs = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).GetImportNo(fileServerPath
                    , extension, branchNo, dic
                    , CurrentOperId, CurrentBranchNo, out count, out errMessage, rootPath, out isFlag, out errRepeat);
                int inportCount = 0;
                if (bodyDTOs != null && bodyDTOs.Count > 0)
                {
                    inportCount = bodyDTOs.Count;
                    retData.details.AddRange(bodyDTOs);
                    // When isFlag is set, one is taken off the file count before it is compared
                    // with the imported count.
                    if (isFlag)
                    {
                        count--;
                    }
                    // Example: 10 records with isFlag set gives 9; if 7 were imported, 2 are
                    // reported invalid and errMessage is appended after "|". When the counts
                    // match, errMessage is left out.
                    if ((count - inportCount) == 0)
                    {
                        retData.message = "成功导入" + inportCount + "个记录,数量默认为零," + (count - inportCount) + "个记录无效,没有导入！";
                        if (!string.IsNullOrWhiteSpace(errRepeat))
                        {
                            retData.message += errRepeat;
                        }
                    }
                    else
                    {
                        // Same text as the matching branch; only the "|" plus errMessage suffix
                        // below differs.
                        retData.message = "成功导入" + inportCount + "个记录,数量默认为零," + (count - inportCount) + "个记录无效,没有导入！";
                        if (!string.IsNullOrWhiteSpace(errRepeat))
                        {
                            retData.message += errRepeat;
                        }
                        retData.message += "|" + errMessage;
                    }
                }
                else
                {
                    // No valid rows at all gives a fixed message, plus the repeat notice when one
                    // exists.
                    retData.message = "导入文件中都为无效记录，没有数据导入，请确认！";
                    if (!string.IsNullOrWhiteSpace(errRepeat))
                    {
                        retData.message += errRepeat;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces the summary, and the file is still deleted by the
                // finally block.
                retData.success = false;
                retData.message = ex.Message;
            }
            finally
            {
                //删除文件
                FileOper.DeleteFiles(new List<string> { fileServerPath });
            }
            // Success and failure are sent the same way, as serialised JSON text.
            string strRetData = JObject.FromObject(retData).ToString();
            response.Content = new StringContent(strRetData, Encoding.UTF8, "text/html");
            return response;
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        public override ImportResponseDTO<TDetailDTO> ImportData([FromBody]JObject data)
        {
            // Imports a previously uploaded file using client column mappings and returns the
            // parsed detail rows.
            ImportResponseDTO<TDetailDTO> ret = new ImportResponseDTO<TDetailDTO>();
            if (data == null)
            {
                ret.success = false;
                ret.message = string.Format(Message.ArgNull, "data");
                return ret;
            }
            // fileServerPath, columnMaps and hasColumnHeader are required; branchNo is optional.
            if (data["fileServerPath"] == null)
            {
                ret.success = false;
                ret.message = string.Format(Message.ArgNull, "fileServerPath");
                return ret;
            }
            if (data["columnMaps"] == null)
            {
                ret.success = false;
                ret.message = string.Format(Message.ArgNull, "columnMap");
                return ret;
            }
            if (data["hasColumnHeader"] == null)
            {
                ret.success = false;
                ret.message = string.Format(Message.ArgNull, "hasColumnHeader");
                return ret;
            }

            // Upload directory of the site, used both for the containment check below and by the
            // service.
            string rootPath = HttpContext.Current.Server.MapPath(@"~/ExportFiles");
            string fileServerPath = data["fileServerPath"].ToObject<string>();
            // Only a file that Upload saved under ~/ExportFiles is read and then deleted.
            string rootDir = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Path.Combine keeps an absolute fileServerPath as it is, and GetFullPath resolves
            // ".." parts. With root R, "a.xls" gives R\a.xls and passes, "..\a.xls" lands outside
            // R and is refused, and a sibling folder whose name starts with R's name fails because
            // rootDir ends with a separator.
            if (!Path.GetFullPath(Path.Combine(rootPath, fileServerPath ?? "")).StartsWith(rootDir, StringComparison.OrdinalIgnoreCase))
            {
                ret.success = false;
                ret.message = "导入文件不在上传目录中！";
                return ret;
            }
            // The column mapping list is deserialised as given; a shape that does not match
            // throws, and this action has no catch.
            List<ImportColumnMap> columnMaps = data["columnMaps"].ToObject<List<ImportColumnMap>>();
            bool hasColumnHeader = data["hasColumnHeader"].ToObject<bool>();
            // Without branchNo in the body, the user's current branch is used.
            string branchNo = data["branchNo"] == null ? CurrentBranchNo : data["branchNo"].ToObject<string>();

            // Typed as dynamic, so the ToObject calls below are bound at run time; a stored value
            // without such a method raises RuntimeBinderException.
            Dictionary<string, dynamic> param = CreateQueryParamDic(data);
            //扩展的门店，获取扩展门店号的post参数
            dynamic branchNoParam = param.ContainsKey("branchNoParam") ? param["branchNoParam"].ToObject<string>() : "";
            // As in the other actions, a non-empty branchNoParam names the key whose value becomes
            // branchNo.
            if (!string.IsNullOrEmpty(branchNoParam))
            {
                branchNo = param[branchNoParam].ToObject<string>();
            }

            List<string> lstInvalidData;
            string errMessage = string.Empty;
            string errRepeat = string.Empty;
            // GetImportData parses the file with the column mappings and reports invalid rows,
            // repeat notices and error text through out.
            List<TDetailDTO> details = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).GetImportData(fileServerPath
                , hasColumnHeader, columnMaps, branchNo, param
                , CurrentOperId, CurrentBranchNo, out lstInvalidData, out errRepeat, rootPath, out errMessage);

            // No valid rows gives the fixed "all invalid" message; otherwise the rows are
            // returned.
            if (details == null || details.Count == 0)
            {
                ret.message = string.Format("导入文件中都为无效记录，没有数据导入，请确认！");
                if (!string.IsNullOrWhiteSpace(errRepeat))
                {
                    ret.message += errRepeat;
                }
            }
            else
            {
                ret.details.AddRange(details);
            }

            // When there are invalid rows, the message is rebuilt. Example: 8 valid and 2 invalid
            // gives "成功导入8个记录，2个记录无效…", then the repeat notice and "|" plus errMessage.
            if (lstInvalidData.Count > 0)
            {
                if (details.Count == 0)
                {
                    ret.message = string.Format("导入文件中都为无效记录，没有数据导入，请确认！");
                    if (!string.IsNullOrWhiteSpace(errRepeat))
                    {
                        ret.message += errRepeat;
                    }
                }
                else
                {
                    ret.message = string.Format("成功导入{0}个记录，{1}个记录无效，没有导入！", details.Count, lstInvalidData.Count);
                    if (!string.IsNullOrWhiteSpace(errRepeat))
                    {
                        ret.message += errRepeat;
                    }
                    ret.message += "|" + errMessage;
                }
            }

            //删除文件
            FileOper.DeleteFiles(new List<string> { fileServerPath });
            // Reached only when nothing above threw; the uploaded file has already been deleted.
            // On an exception it is not.
            return ret;
        }


        /// <summary>
        /// 根据单号导入明细，如验货单、入库单，用于PC版先保存验货单，然后导入验货单动态生成入库单
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public override QueryListResponseDTO<TDetailDTO> ImportVoucherOrderDetails([FromBody]JObject data)
        {
            // Loads the details of an existing voucher and reshapes them to the requested grid
            // layout so the client can use them for a new sheet.
            QueryListResponseDTO<TDetailDTO> ret = new QueryListResponseDTO<TDetailDTO>();
            try
            {
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                if (data["voucherNo"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "voucherNo");
                    return ret;
                }
                if (data["gridPattern"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "gridPattern");
                    return ret;
                }

                string branchNo = string.Empty;
                if (data["branchNo"] != null)
                {
                    branchNo = data["branchNo"].ToObject<string>();
                }

                string voucherNo = data["voucherNo"].ToObject<string>();
                string gridPattern = data["gridPattern"].ToObject<string>();
                //验证gridPattern参数是否有效
                if (!Enum.TryParse(gridPattern, out GridPattern gridPatternEnum))
                {
                    ret.success = false;
                    ret.message = string.Format("gridPattern类型无效！");
                    return ret;
                }

                int totalCount;
                List<TDetailDTO> details = new List<TDetailDTO>();

                // An empty branchNo uses the overload without a branch; otherwise the branch is
                // passed as well.
                if (string.IsNullOrEmpty(branchNo))
                {
                    details = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).ImportVoucherOrderDetails(
                        voucherNo, null, null, out totalCount);
                }
                else
                {
                    details = ((BaseBusinessAppService<TMasterDTO, TDetailDTO, TOrderDTO, TItemDTO, TBarcodeDTO, TMaster, TDetail>)FSBusAS).ImportVoucherOrderDetails(
                     voucherNo, branchNo, null, null, out totalCount);
                }


                // The isVoucher argument is left at its default; a null list from the service
                // would throw here and be reported by the catch.
                details = CovertDetailDTOsForGridPattern(details, gridPattern);
                if (details.Count > 0)
                {
                    ret.data.AddRange(details);
                }

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        #region fs位置加载barcode和qty信息
        /// <summary>
        /// Returns the barcode map of each item number in item_nos; the service result replaces
        /// ret.data as it is.
        /// </summary>
        [HttpPost]
        public QueryListResponseDTO<ItemBarcodeMapDTO> GetBarcodeMap([FromBody] JObject data)
        {
            QueryListResponseDTO<ItemBarcodeMapDTO> ret = new QueryListResponseDTO<ItemBarcodeMapDTO>();
            try
            {
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                if (data["item_nos"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "item_nos");
                    return ret;
                }

                // item_nos must be a JSON array of strings.
                List<string> item_nos = data["item_nos"].ToObject<List<string>>();

                // The whole list goes to the service in a single call.
                List<ItemBarcodeMapDTO> itemmapList = FSBusAS.QueryItemBarcodeMap(item_nos);

                ret.data = itemmapList;

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }
        #endregion


        #region 批次复制做法 窗口
        /// <summary>
        /// 查询根据item_no查询color_id和color_name列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        //查询color_id和color_name列表【复制剩余批次】
        public virtual GridResponseDTO<ColorBarcodeDTO> QueryColorBarcodeWithItemNo([FromBody]JObject data)
        {
            // Paged color list of one item; the query text narrows it.
            GridResponseDTO<ColorBarcodeDTO> ret = new GridResponseDTO<ColorBarcodeDTO>();

            // Filled through out by the service, or replaced by the list length when loadAll is
            // set.
            int totalCount;
            try
            {
                #region 入参验证
                //data, data["rows"], data["page"], data["item_no"],参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                else
                {
                    if (data["rows"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "rows");
                        return ret;
                    }

                    if (data["page"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "page");
                        return ret;
                    }

                    if (data["item_no"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "item_no");
                        return ret;
                    }
                }
                #endregion

                // rows and page are required above even though loadAll then sets both to null.
                int? rows = data["rows"].ToObject<int?>();
                int? page = data["page"].ToObject<int?>();
                // loadAll turns paging off, as in the other lookups.
                bool loadAll = data["loadAll"] == null ? false : data["loadAll"].ToObject<bool>();
                rows = loadAll ? null : rows;
                page = loadAll ? null : page;

                // A missing query becomes an empty string rather than null.
                string query = data["query"] == null ? "" : data["query"].ToObject<string>();
                string item_no = data["item_no"].ToObject<string>();
        

                //查询color_id和color_name列表
                List<ColorBarcodeDTO> lsitems = FSBusAS.QueryColorBarcodeWithItemNo(
                    query, item_no, page: page, rows: rows, totalCount: out totalCount);

                // With loadAll the total is the number of colors returned.
                if (loadAll)
                    totalCount = lsitems.Count;

                if (lsitems != null && lsitems.Count > 0)
                {
                    ret.rows.AddRange(lsitems);
                }
                // Unlike LoadSelectItems, the total is set even when the list is empty.
                ret.total = totalCount;

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// Paged size list of one item, with the same parameter and paging rules as the color
        /// lookup above.
        /// </summary>
        [HttpPost]
        //查询size_id和size_name列表【复制剩余批次】
        public virtual GridResponseDTO<SizeBarcodeDTO> QuerySizeBarcodeWithItemNo([FromBody]JObject data)
        {
            GridResponseDTO<SizeBarcodeDTO> ret = new GridResponseDTO<SizeBarcodeDTO>();

            // Filled through out by the service, or replaced by the list length when loadAll is
            // set.
            int totalCount;
            try
            {
                #region 入参验证
                //data, data["rows"], data["page"], data["item_no"],参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }
                else
                {
                    if (data["rows"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "rows");
                        return ret;
                    }

                    if (data["page"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "page");
                        return ret;
                    }

                    if (data["item_no"] == null)
                    {
                        ret.success = false;
                        ret.message = string.Format(Message.ArgNull, "item_no");
                        return ret;
                    }
                }
                #endregion

                // rows and page are required but ignored when loadAll is set.
                int? rows = data["rows"].ToObject<int?>();
                int? page = data["page"].ToObject<int?>();
                bool loadAll = data["loadAll"] == null ? false : data["loadAll"].ToObject<bool>();
                rows = loadAll ? null : rows;
                page = loadAll ? null : page;

                // A missing query becomes an empty string.
                string query = data["query"] == null ? "" : data["query"].ToObject<string>();
                string item_no = data["item_no"].ToObject<string>();

                //查询size_id和size_name列表
                List<SizeBarcodeDTO> lsitems = FSBusAS.QuerySizeBarcodeWithItemNo(
                    query, item_no, page: page, rows: rows, totalCount: out totalCount);

                // Without paging the total is the number of sizes returned.
                if (loadAll)
                    totalCount = lsitems.Count;

                if (lsitems != null && lsitems.Count > 0)
                {
                    ret.rows.AddRange(lsitems);
                }
                // The total is set whether or not rows were found.
                ret.total = totalCount;

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 根据item_no查询商品条码库存信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        //查询itembarcode以载入帅选时候的barcode和qty【复制剩余批次】
        public virtual QueryListResponseDTO<BarcodeStockInfoDTO> QueryItemBarcodeInfo([FromBody]JObject data)
        {
            // Returns barcode stock information for one item in one branch.
            QueryListResponseDTO<BarcodeStockInfoDTO> ret = new QueryListResponseDTO<BarcodeStockInfoDTO>();

            try
            {
                #region 入参验证
                //data, data["item_no"],参数校验
                if (data == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "data");
                    return ret;
                }

                if (data["item_no"] == null)
                {
                    ret.success = false;
                    ret.message = string.Format(Message.ArgNull, "item_no");
                    return ret;
                }
                #endregion

                // The item_no key holds an object, not a string, read as BaseParm; e.g.
                // {"item_no":{"item_no":"A","branch_no":"0001"}}.
                BaseParm baseParm = data["item_no"].ToObject<BaseParm>();

                // Both values come from that nested object; a missing branch_no is passed on as
                // null.
                string item_no = baseParm.item_no;
                string branch_no = baseParm.branch_no;

                // The service result is returned as it is in ret.data.
                List<BarcodeStockInfoDTO> retItmes = FSBusAS.QueryItemBarcodeInfo(item_no, branch_no);

                ret.data = retItmes;

                return ret;
            }
            catch (Exception ex)
            {
                ret.success = false;
                ret.message = ex.Message;
                return ret;
            }
        }

        #endregion
    }
}
