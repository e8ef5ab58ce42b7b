/*
 * Builds the purchase-guide item list and answers purchase-sheet lookups.
 * BuildSheetDetailForPurchaseGuide parses the filters and gathers per-store needs from one of five
 * sources into GuideNeed objects. BuildGuideTable then joins those needs with item, barcode, stock
 * and sales data, merges rows per store and barcode, and drops non-positive quantities. Store
 * resolution is cached in _stores for the life of the instance. The UpdateDYComflag type builds
 * nothing; it only marks branch requests as ordered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 采购类单据（采购订单 PO、分店要货单 DY 等）与采购向导的商品采购列表
    /// </summary>
    public class PMSheetMasterBll
    {
        private readonly PMSheetMasterDAL _dal = new PMSheetMasterDAL();
        private readonly BDBranchInfoDAL _branchDal = new BDBranchInfoDAL();
        private readonly BDSupcustInfoDAL _supDal = new BDSupcustInfoDAL();
        /// <summary>
        /// Maps a branch number to its purchase store and is filled by StoreOf. It lives as long as
        /// this object, so a reused instance keeps its earlier answers.
        /// </summary>
        private readonly Dictionary<string, string> _stores = new Dictionary<string, string>();

        /// <summary>
        /// 补货分析参考的销售天数
        /// </summary>
        private const int AnalyseDays = 30;

        /// <summary>
        /// 采购向导第二步的商品采购列表（每个仓库、条码一行；按分店要货量生成分店订单之后 type 为 UpdateDYComflag 时，
        /// 把这些要货单中商品已进了生成的订单 orderNos 的标为已生成订单，返回 null）。
        /// 采购仓库 branch_no 是业务类型 5 的仓库：机构（门店）换成它的第一个仓库（BDBranchInfoBll.GetStoreByBranch），没有仓库时为机构本身。
        /// 数量 qty（与参考数量 real_qty 相同，可修改）按方式：
        /// OrderDetailByStoreTarget 仓库库存低于存量指标下限的商品补到上限（上限减库存）；
        /// OrderDetailByBranchNo 收货日期内已审核、未生成订单的分店要货单的要货数量，向发货机构的仓库采购；
        /// OrderDetailBySales 销售日期内各门店的销量（减退货），为门店的仓库采购；
        /// OrderDetailByWsm 收货日期内已审核的批发订单的订货数量，为订单的仓库采购；
        /// OrderDetailByAnalyse 补货分析：最近 30 天的日均销量乘订货周期（供应商的，没有时商品的，都没有为 30 天）减仓库库存，向上取整。
        /// 数量不大于 0 的不列出。
        /// </summary>
        /// <param name="type">取数方式，见上</param>
        /// <param name="operId">操作员</param>
        /// <param name="beginDate">收货日期起（要货单、批发订单的制单日期）</param>
        /// <param name="endDate">收货日期止（含当天）</param>
        /// <param name="beginSaleDate">销售日期起</param>
        /// <param name="endSaleDate">销售日期止（含当天）</param>
        /// <param name="branches">机构，以 | 分隔；"ALL" 为全部</param>
        /// <param name="itemClses">类别（编码前缀），以 | 分隔；"ALL" 为全部</param>
        /// <param name="brands">品牌（编码前缀），以 | 分隔；"ALL" 为全部</param>
        /// <param name="supNo">主供应商，空为全部</param>
        /// <param name="season">季节，空为全部</param>
        /// <param name="year">年份，空为全部</param>
        /// <param name="loginBranchNo">登录机构</param>
        /// <param name="orderNos">UpdateDYComflag 时生成的订单单号列表（如 'PO1','PO2'），空为没有生成订单</param>
        /// <returns>列 branch_no、item_no、item_name、item_barcode、color_id、color_name、size_id、size_name、unit_no、item_size、
        /// main_supcusts、main_supcust、sup_name、po_cycle、purchase_spec、valid_price（进价）、sale_price、qty、real_qty、large_qty（件数）、
        /// stock_qty（仓库库存）、sale_qnty（机构在销售日期内的销量）、allstock_qty（全部仓库库存）、sub_amt（qty × valid_price）。
        /// 补货分析时 main_supcust、main_supcusts 为供应商编码、sup_name 为供应商名称，其余方式 main_supcusts 为供应商编码、main_supcust 为名称</returns>
        public DataTable BuildSheetDetailForPurchaseGuide(string type, string operId, string beginDate, string endDate, string beginSaleDate, string endSaleDate,
            string branches, string itemClses, string brands, string supNo, string season, string year, string loginBranchNo, string orderNos = "")
        {
            // Each filter becomes either null, meaning no limit, or a list of distinct values (see
            // ParseList).
            List<string> branchList = ParseList(branches);
            List<string> clsList = ParseList(itemClses);
            List<string> brandList = ParseList(brands);
            supNo = (supNo ?? "").Trim();
            season = (season ?? "").Trim();
            year = (year ?? "").Trim();
            // Missing or unparseable dates fall back to a window running from one month ago to
            // today.
            DateTime begin = DateOf(beginDate, DateTime.Today.AddMonths(-1));
            // End dates move to the next midnight, so day D becomes D+1 at 00:00 and the whole of
            // day D falls before it.
            DateTime end = DateOf(endDate, DateTime.Today).AddDays(1);
            DateTime saleBegin = DateOf(beginSaleDate, DateTime.Today.AddMonths(-1));
            DateTime saleEnd = DateOf(endSaleDate, DateTime.Today).AddDays(1);

            List<GuideNeed> needs = new List<GuideNeed>();
            bool analyse = false;
            // Only the five building types return a table. UpdateDYComflag and any unknown type
            // return null, so callers must check for null.
            switch (type)
            {
                case "OrderDetailByStoreTarget":
                    foreach (DataRow row in _dal.GetStockTargets(branchList, clsList, brandList, supNo, season, year).Rows)
                    {
                        // Only rows below min_qty produce a need, topped up to max_qty. For
                        // example, stock 3, min 5 and max 20 gives a need of 17. Stock equal to
                        // min is skipped.
                        decimal stock = Convert.ToDecimal(row["stock_qty"]);
                        if (stock < Convert.ToDecimal(row["min_qty"]))
                        {
                            needs.Add(new GuideNeed(row["branch_no"].ToString().Trim(), row["item_no"].ToString().Trim(), "", Convert.ToDecimal(row["max_qty"]) - stock));
                        }
                    }
                    break;
                case "OrderDetailByBranchNo":
                    foreach (DataRow row in _dal.GetBranchRequests(branchList, clsList, brandList, supNo, season, year, begin, end).Rows)
                    {
                        // Each request is bought for the requesting branch's store, found by
                        // StoreOf from d_branch_no, and keeps its barcode.
                        needs.Add(new GuideNeed(StoreOf(row["d_branch_no"].ToString().Trim()), row["item_no"].ToString().Trim(),
                            row["item_barcode"].ToString().Trim(), Convert.ToDecimal(row["qty"])));
                    }
                    break;
                case "OrderDetailBySales":
                    foreach (DataRow row in _dal.GetBranchSales(branchList, clsList, brandList, supNo, season, year, saleBegin, saleEnd).Rows)
                    {
                        // Sales branch numbers are cut to four characters before the store lookup,
                        // so "000101" groups under "0001".
                        needs.Add(new GuideNeed(StoreOf(Left4(row["branch_no"].ToString())), row["item_no"].ToString().Trim(),
                            row["item_barcode"].ToString().Trim(), Convert.ToDecimal(row["qty"])));
                    }
                    break;
                case "OrderDetailByWsm":
                    foreach (DataRow row in _dal.GetWholesaleOrders(branchList, clsList, brandList, supNo, season, year, begin, end).Rows)
                    {
                        // Wholesale orders use the order's branch directly, without StoreOf and
                        // without a barcode. BuildGuideTable will therefore pick the item's first
                        // barcode.
                        needs.Add(new GuideNeed(row["branch_no"].ToString().Trim(), row["item_no"].ToString().Trim(), "", Convert.ToDecimal(row["qty"])));
                    }
                    break;
                case "OrderDetailByAnalyse":
                    analyse = true;
                    // The window covers the last AnalyseDays days including today, from today
                    // minus 29 up to the next midnight.
                    DataTable sales = _dal.GetBranchSales(branchList, clsList, brandList, supNo, season, year, DateTime.Today.AddDays(1 - AnalyseDays), DateTime.Today.AddDays(1));
                    foreach (DataRow row in sales.Rows)
                    {
                        string store = StoreOf(Left4(row["branch_no"].ToString()));
                        string itemNo = row["item_no"].ToString().Trim();
                        // Sales rows, which can be per barcode, are summed into one need per store
                        // and item.
                        GuideNeed need = needs.Find(n => n.BranchNo == store && n.ItemNo == itemNo);
                        if (need == null)
                        {
                            needs.Add(new GuideNeed(store, itemNo, "", Convert.ToDecimal(row["qty"])));
                        }
                        else
                        {
                            // Qty is mutable so these sums can be added to an existing need.
                            need.Qty += Convert.ToDecimal(row["qty"]);
                        }
                    }
                    break;
                case "UpdateDYComflag":
                    // orderNos text such as "'PO1','PO2'" becomes a list. The same begin and end
                    // request dates are used as in OrderDetailByBranchNo.
                    _dal.UpdateRequestsDone(branchList, clsList, brandList, supNo, season, year, begin, end, DALCodeList.Parse(orderNos));
                    return null;
                default:
                    return null;
            }
            // The analyse flag tells BuildGuideTable to turn each summed sales figure into a
            // reorder quantity.
            return BuildGuideTable(needs, saleBegin, saleEnd, analyse);
        }

        /// <summary>
        /// 手工补货的商品采购列表：与 BuildSheetDetailForPurchaseGuide 的结果同列的空表，商品由界面加入
        /// </summary>
        public DataTable SelectOrderDetailByM()
        {
            // Has the same columns as the built table, so the page can add rows by hand.
            return CreateGuideTable();
        }

        /// <summary>
        /// 采购向导生成的订单列表：sheetNos 为单号列表（如 'PO1','PO2'）；列 SHEET_NO、branch_no、branch_name、supcust_no、sup_name、
        /// sheet_amt、valid_date、oper_id、oper_date、approve_flag
        /// </summary>
        public PagingBase GetOrderList(string sheetNos, PagingBase pageModel)
        {
            return _dal.GetOrderList(sheetNos, pageModel);
        }

        /// <summary>
        /// 单号为 sheetNo 的采购类单据（采购订单、分店要货单等）是否存在
        /// </summary>
        public bool Exists(string sheetNo)
        {
            return _dal.Exists(sheetNo);
        }

        /// <summary>
        /// 供应商名称，不是供应商时为空串
        /// </summary>
        public string GetSupcustName(string supNo)
        {
            return _supDal.GetSupName(supNo);
        }

        /// <summary>
        /// 一个仓库的一个商品（或条码）的采购数量
        /// </summary>
        private class GuideNeed
        {
            public GuideNeed(string branchNo, string itemNo, string barcode, decimal qty)
            {
                BranchNo = branchNo;
                ItemNo = itemNo;
                Barcode = barcode;
                Qty = qty;
            }

            public string BranchNo;
            public string ItemNo;
            public string Barcode;
            /// <summary>
            /// Public fields are left mutable so analyse mode can keep adding into Qty.
            /// </summary>
            public decimal Qty;
        }

        /// <summary>
        /// 采购列表：同一仓库、条码的数量合并，不大于 0 的去掉；条码为空时取商品的第一个条码（没有条码的商品为货号）
        /// </summary>
        private DataTable BuildGuideTable(List<GuideNeed> needs, DateTime saleBegin, DateTime saleEnd, bool analyse)
        {
            DataTable dt = CreateGuideTable();
            List<string> itemNos = new List<string>();
            foreach (GuideNeed need in needs)
            {
                // The distinct item numbers, in first-seen order, drive the four bulk queries
                // below.
                if (!itemNos.Contains(need.ItemNo))
                {
                    itemNos.Add(need.ItemNo);
                }
            }
            // With no needs, the empty table is returned without any database call.
            if (itemNos.Count == 0)
            {
                return dt;
            }
            Dictionary<string, DataRow> items = new Dictionary<string, DataRow>();
            foreach (DataRow row in _dal.GetGuideItems(itemNos).Rows)
            {
                // Indexer assignment keeps the last row if an item is returned twice.
                items[row["item_no"].ToString().Trim()] = row;
            }
            Dictionary<string, List<DataRow>> barcodes = new Dictionary<string, List<DataRow>>();
            // Barcodes are grouped per item in query order. Index 0 is the default used when a
            // need carries no barcode.
            foreach (DataRow row in _dal.GetGuideBarcodes(itemNos).Rows)
            {
                string itemNo = row["item_no"].ToString().Trim();
                if (!barcodes.ContainsKey(itemNo))
                {
                    barcodes[itemNo] = new List<DataRow>();
                }
                barcodes[itemNo].Add(row);
            }
            Dictionary<string, decimal> stocks = new Dictionary<string, decimal>();
            Dictionary<string, decimal> allStocks = new Dictionary<string, decimal>();
            foreach (DataRow row in _dal.GetGuideStocks(itemNos).Rows)
            {
                string itemNo = row["item_no"].ToString().Trim();
                decimal qty = Convert.ToDecimal(row["stock_qty"]);
                // Stock is keyed "branch|item" for the store column and also summed per item
                // across all branches for allstock_qty.
                Add(stocks, row["branch_no"].ToString().Trim() + "|" + itemNo, qty);
                Add(allStocks, itemNo, qty);
            }
            Dictionary<string, decimal> sales = new Dictionary<string, decimal>();
            foreach (DataRow row in _dal.GetGuideSales(itemNos, saleBegin, saleEnd).Rows)
            {
                // Sales are keyed by the branch exactly as the query returns it, trimmed, joined
                // to the item.
                Add(sales, row["branch_no"].ToString().Trim() + "|" + row["item_no"].ToString().Trim(), Convert.ToDecimal(row["qty"]));
            }

            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            foreach (GuideNeed need in needs)
            {
                DataRow item;
                // Needs for items that the item query did not return are skipped.
                if (!items.TryGetValue(need.ItemNo, out item))
                {
                    continue;
                }
                List<DataRow> itemBarcodes;
                barcodes.TryGetValue(need.ItemNo, out itemBarcodes);
                DataRow barcode = null;
                if (itemBarcodes != null)
                {
                    // With no barcode given, the first barcode is used. A given barcode is matched
                    // by trimmed text and is null when not found, which leaves colour and size
                    // empty.
                    barcode = need.Barcode == "" ? itemBarcodes[0] : itemBarcodes.Find(b => b["item_barcode"].ToString().Trim() == need.Barcode);
                }
                // The row barcode is the given barcode, else the item's first barcode, else the
                // item number itself.
                string itemBarcode = need.Barcode != "" ? need.Barcode : barcode == null ? need.ItemNo : barcode["item_barcode"].ToString().Trim();
                // Stock is looked up for the store and the item as a whole, not per barcode.
                decimal stock = Value(stocks, need.BranchNo + "|" + need.ItemNo);
                decimal qty = need.Qty;
                if (analyse)
                {
                    // The order cycle is chosen in this order: supplier cycle, then item cycle,
                    // then AnalyseDays when both are zero or below.
                    decimal cycle = Convert.ToDecimal(item["sup_po_cycle"]);
                    if (cycle <= 0)
                    {
                        cycle = Convert.ToDecimal(item["item_po_cycle"]);
                    }
                    if (cycle <= 0)
                    {
                        cycle = AnalyseDays;
                    }
                    // Average daily sales are multiplied by the cycle, rounded up, and store stock
                    // is subtracted. For example, 45 sold in 30 days with cycle 7 and stock 4
                    // gives ceil(1.5 × 7) − 4 = 11 − 4 = 7.
                    qty = Math.Ceiling(need.Qty / AnalyseDays * cycle) - stock;
                }

                // Rows merge per store and barcode, so two needs for the same barcode at one store
                // share one row.
                string key = need.BranchNo + "|" + itemBarcode;
                DataRow dr;
                if (rows.TryGetValue(key, out dr))
                {
                    // Outside analyse mode the quantities add up, so requests of 5 and 8 for one
                    // barcode at one store give 13. In analyse mode the existing row stays as it
                    // is.
                    if (!analyse)
                    {
                        dr["qty"] = (decimal)dr["qty"] + qty;
                    }
                    continue;
                }
                dr = dt.NewRow();
                // A purchase_spec of 0 is stored as 1, so the later large_qty division never
                // divides by zero.
                decimal spec = Convert.ToDecimal(item["purchase_spec"]);
                dr["branch_no"] = need.BranchNo;
                dr["item_no"] = need.ItemNo;
                dr["item_name"] = item["item_name"];
                dr["item_barcode"] = itemBarcode;
                if (barcode != null)
                {
                    dr["color_id"] = barcode["color_id"];
                    dr["color_name"] = barcode["color_name"];
                    dr["size_id"] = barcode["size_id"];
                    dr["size_name"] = barcode["size_name"];
                }
                dr["unit_no"] = item["unit_no"];
                dr["item_size"] = item["item_size"];
                dr["main_supcusts"] = item["main_supcust"];
                // The column meaning differs by mode. In analyse mode main_supcust holds the
                // supplier code; in the other modes it holds the supplier name. main_supcusts
                // holds the code in every mode.
                dr["main_supcust"] = analyse ? item["main_supcust"] : item["sup_name"];
                dr["sup_name"] = item["sup_name"];
                // po_cycle shows the supplier's cycle even when analyse mode fell back to the item
                // cycle or AnalyseDays.
                dr["po_cycle"] = Convert.ToDecimal(item["sup_po_cycle"]);
                dr["purchase_spec"] = spec == 0 ? 1 : spec;
                dr["valid_price"] = item["price"];
                dr["sale_price"] = item["sale_price"];
                dr["qty"] = qty;
                dr["stock_qty"] = stock;
                // Sales are looked up under the first four characters of the store number joined
                // to the item.
                dr["sale_qnty"] = Value(sales, Left4(need.BranchNo) + "|" + need.ItemNo);
                dr["allstock_qty"] = Value(allStocks, need.ItemNo);
                // The row is remembered by its key, so later needs for the same store and barcode
                // merge into it.
                rows[key] = dr;
                dt.Rows.Add(dr);
            }
            // Runs backwards so RemoveAt does not shift rows not yet visited.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                decimal qty = (decimal)dr["qty"];
                // Zero and negative quantities are removed, for example when store stock already
                // covers the analysed cycle.
                if (qty <= 0)
                {
                    dt.Rows.RemoveAt(i);
                    continue;
                }
                dr["real_qty"] = qty;
                // These derived columns are filled only after merging. For example, qty 24, spec
                // 12 and price 3.5 give real_qty 24, large_qty 2 and sub_amt 84.
                dr["large_qty"] = qty / (decimal)dr["purchase_spec"];
                dr["sub_amt"] = qty * Convert.ToDecimal(dr["valid_price"]);
            }
            // Leaves every row in the Unchanged state, so later edits on the page are the only
            // changes the table tracks.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// 采购列表的空表
        /// </summary>
        private static DataTable CreateGuideTable()
        {
            // String columns come first, then decimal ones. BuildGuideTable casts qty and
            // purchase_spec straight to decimal, so those two columns must stay decimal.
            DataTable dt = new DataTable();
            foreach (string name in new[] { "branch_no", "item_no", "item_name", "item_barcode", "color_id", "color_name", "size_id", "size_name", "unit_no",
                "item_size", "main_supcusts", "main_supcust", "sup_name" })
            {
                dt.Columns.Add(name, typeof(string));
            }
            foreach (string name in new[] { "po_cycle", "purchase_spec", "valid_price", "sale_price", "qty", "real_qty", "large_qty", "stock_qty", "sale_qnty",
                "allstock_qty", "sub_amt" })
            {
                dt.Columns.Add(name, typeof(decimal));
            }
            return dt;
        }

        /// <summary>
        /// 机构的采购仓库：业务类型 5 的仓库为它本身，否则为它的第一个仓库，没有仓库时为机构本身
        /// </summary>
        private string StoreOf(string branchNo)
        {
            string store;
            // A cached answer is reused for every later call with the same branch number in this
            // instance.
            if (_stores.TryGetValue(branchNo, out store))
            {
                return store;
            }
            DataTable dt = _branchDal.GetBranchByNo(branchNo);
            // A branch that is not found also goes to GetStoreByBranch. An empty answer from
            // either path falls back to the branch itself on the next line.
            store = dt.Rows.Count > 0 && dt.Rows[0]["trade_type"].ToString().Trim() == "5" ? "" : _branchDal.GetStoreByBranch(branchNo);
            store = store == "" ? branchNo : store;
            _stores[branchNo] = store;
            return store;
        }

        /// <summary>
        /// Returns the trimmed text cut to at most four characters. Null becomes "", and "001"
        /// stays "001".
        /// </summary>
        private static string Left4(string branchNo)
        {
            branchNo = (branchNo ?? "").Trim();
            return branchNo.Length > 4 ? branchNo.Substring(0, 4) : branchNo;
        }

        /// <summary>
        /// 以 | 分隔的列表；"ALL" 或空为不限（null）
        /// </summary>
        private static List<string> ParseList(string text)
        {
            text = (text ?? "").Trim();
            // "ALL" matches in any letter case, for example "all".
            if (text == "" || text.ToUpper() == "ALL")
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (string part in text.Split('|'))
            {
                // Blank parts and repeats are dropped, so "01|02||01" gives ["01","02"].
                if (part.Trim() != "" && !list.Contains(part.Trim()))
                {
                    list.Add(part.Trim());
                }
            }
            // Text made only of separators, such as "||", also yields null, meaning no limit.
            return list.Count == 0 ? null : list;
        }

        /// <summary>
        /// TryParse uses the current culture. The time part is dropped, and on failure defaultValue
        /// is returned as given.
        /// </summary>
        private static DateTime DateOf(string text, DateTime defaultValue)
        {
            DateTime date;
            return DateTime.TryParse(text, out date) ? date.Date : defaultValue;
        }

        /// <summary>
        /// Adds value to the running total for key, starting from 0 when the key is new.
        /// </summary>
        private static void Add(Dictionary<string, decimal> sums, string key, decimal value)
        {
            decimal old;
            sums.TryGetValue(key, out old);
            sums[key] = old + value;
        }

        /// <summary>
        /// Returns the total stored for key, or 0 when nothing was ever added.
        /// </summary>
        private static decimal Value(Dictionary<string, decimal> sums, string key)
        {
            decimal value;
            return sums.TryGetValue(key, out value) ? value : 0;
        }
    }
}
