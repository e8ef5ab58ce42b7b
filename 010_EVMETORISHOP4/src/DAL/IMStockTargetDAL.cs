/*
 * Manages minimum and maximum stock targets at two levels: per item in a warehouse
 * (t_im_stock_target), and per item and sub-barcode in a location (t_bd_place_item_info). The
 * select methods share DetailColumns and ColorSizeJoins, so every result has the same detail
 * columns whatever its source. SumSaleQty and SumDeliveryQty count movement over a trailing window
 * of days, and ItemNoNotExists checks imported item numbers. Save writes a grid back as
 * delete-and-insert pairs handed over together to ExecuteSqlTran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 存量指标：仓库的商品指标（t_im_stock_target）与库位的商品、子码指标（t_bd_place_item_info）
    /// </summary>
    public class IMStockTargetDAL
    {
        /// <summary>
        /// 存量指标页明细的列（商品档案别名 i，条码别名 bc）
        /// </summary>
        private const string DetailColumns = "select i.item_no, i.item_no as item_id, i.item_name, i.item_subno, isnull(bc.item_barcode, '') as item_barcode, " +
            "isnull(bc.color_id, '') as color_id, isnull(cc.color_name, '') as color_name, isnull(bc.size_id, '') as size_id, isnull(sc.size_name, '') as size_name, " +
            "i.unit_no, i.item_size, ";

        /// <summary>
        /// Appended after a FROM that defines alias bc. The left joins keep rows with no color or
        /// size, and DetailColumns' isnull turns their names into ''.
        /// </summary>
        private const string ColorSizeJoins = " left join t_bd_color_code cc on cc.color_id = bc.color_id left join t_bd_size_code sc on sc.size_id = bc.size_id";

        /// <summary>
        /// 商品在仓库的指标（没有库位时）：明细各列、min_qty、max_qty、place_no、place_name（空），商品没有指标时为空表
        /// </summary>
        public DataTable SelectBranchTarget(string itemNo, string branchNo)
        {
            // Joining barcodes "on 1 = 0" matches nothing, so every bc column is null and shows as
            // ''. This gives the same columns as the location query without a barcode per row.
            return DbHelperSQL.Query(DetailColumns + "t.min_qty, t.max_qty, '' as place_no, '' as place_name from t_im_stock_target t " +
                "join t_bd_item_info i on i.item_no = t.item_no left join t_bd_item_barcode bc on 1 = 0" + ColorSizeJoins +
                " where t.branch_no = @branch_no and t.item_no = @item_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品在库位的指标（每个子码一行）：明细各列、min_qty、max_qty、place_no、place_name，商品没有指标时为空表
        /// </summary>
        public DataTable SelectPlaceTarget(string itemNo, string placeNo)
        {
            // The "t.item_barcode <> ''" condition stops item-level rows, stored with an empty
            // barcode, from joining a barcode, so they show blank color and size.
            return DbHelperSQL.Query(DetailColumns + "t.min_qty, t.max_qty, t.place_no, p.place_name from t_bd_place_item_info t " +
                "join t_bd_item_info i on i.item_no = t.item_no left join t_bd_item_place p on p.place_no = t.place_no " +
                "left join t_bd_item_barcode bc on bc.item_barcode = t.item_barcode and t.item_barcode <> ''" + ColorSizeJoins +
                " where t.place_no = @place_no and t.item_no = @item_no order by t.item_barcode",
                new SqlParameter("@place_no", (placeNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品与它在仓库的指标：item_no、item_name、unit_no、item_size、item_subno、min_qty、max_qty（没有指标为 0），商品不存在时为空表
        /// </summary>
        public DataTable SelectItem(string itemNo, string branchNo)
        {
            // The left join keeps an item that has no target in the warehouse, reporting 0 for
            // both quantities.
            return DbHelperSQL.Query("select i.item_no, i.item_name, i.unit_no, i.item_size, i.item_subno, isnull(t.min_qty, 0) as min_qty, " +
                "isnull(t.max_qty, 0) as max_qty from t_bd_item_info i left join t_im_stock_target t on t.item_no = i.item_no and t.branch_no = @branch_no " +
                "where i.item_no = @item_no", new SqlParameter("@branch_no", (branchNo ?? "").Trim()), new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 子码与它在库位 placeNo 的指标（placeNo 为空或没有指标时为 0）：明细各列、min_qty、max_qty，子码不存在时为空表
        /// </summary>
        public DataTable SelectBarcode(string barcode, string placeNo)
        {
            // An empty placeNo matches no location row, so min_qty and max_qty come back as 0
            // while the barcode row itself is still returned.
            return DbHelperSQL.Query(DetailColumns + "isnull(t.min_qty, 0) as min_qty, isnull(t.max_qty, 0) as max_qty from t_bd_item_barcode bc " +
                "join t_bd_item_info i on i.item_no = bc.item_no left join t_bd_place_item_info t on t.place_no = @place_no and t.item_no = bc.item_no " +
                "and t.item_barcode = bc.item_barcode" + ColorSizeJoins + " where bc.item_barcode = @barcode",
                new SqlParameter("@place_no", (placeNo ?? "").Trim()), new SqlParameter("@barcode", (barcode ?? "").Trim()));
        }

        /// <summary>
        /// 商品在仓库最近 days 天的销售数量（销售流水 t_rm_saleflow）
        /// </summary>
        public decimal SumSaleQty(string itemNo, string branchNo, decimal days)
        {
            // The window starts at today's midnight minus days, so days 7 covers the last seven
            // full days plus today so far. A fractional value such as 1.5 starts at noon two days
            // back.
            return DbHelperSQL.GetSingle("select isnull(sum(sale_qnty), 0) from t_rm_saleflow where item_no = @item_no and branch_no = @branch_no and oper_date >= @since",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()),
                new SqlParameter("@since", DateTime.Now.Date.AddDays(-(double)days))).TryDec();
        }

        /// <summary>
        /// 商品最近 days 天配送到仓库的数量（已审核的配送出库单 DO，收货机构 d_branch_no）
        /// </summary>
        public decimal SumDeliveryQty(string itemNo, string branchNo, decimal days)
        {
            // Uses the same window, counting only approved DO sheets whose receiving branch is
            // branchNo.
            return DbHelperSQL.GetSingle("select isnull(sum(d.real_qty), 0) from t_im_sheet_detail d join t_im_sheet_master m on m.sheet_no = d.sheet_no " +
                "where d.item_no = @item_no and m.trans_no = 'DO' and m.d_branch_no = @branch_no and m.approve_flag = '1' and m.oper_date >= @since",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@branch_no", (branchNo ?? "").Trim()),
                new SqlParameter("@since", DateTime.Now.Date.AddDays(-(double)days))).TryDec();
        }

        /// <summary>
        /// 商品档案中没有的款号
        /// </summary>
        public List<string> ItemNoNotExists(List<string> itemNos)
        {
            List<string> missing = new List<string>();
            // A null or empty list returns an empty list without querying.
            if (itemNos == null || itemNos.Count == 0)
            {
                return missing;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The IN list is built by DALCodeList.InList, and the parameters it adds are passed
            // with the query.
            DataTable dt = DbHelperSQL.Query("select item_no from t_bd_item_info where item_no in (" + DALCodeList.InList(itemNos, "item_no", parameters) + ")",
                parameters.ToArray());
            HashSet<string> found = new HashSet<string>();
            foreach (DataRow row in dt.Rows)
            {
                // Found numbers are trimmed so they compare equal to trimmed inputs.
                found.Add(row["item_no"].ToString().Trim());
            }
            foreach (string itemNo in itemNos)
            {
                // The result keeps input order, trimmed, without duplicates. For example, ["A1", "
                // A1", "B2"] with only B2 on file gives ["A1"].
                if (!found.Contains(itemNo.Trim()) && !missing.Contains(itemNo.Trim()))
                {
                    missing.Add(itemNo.Trim());
                }
            }
            return missing;
        }

        /// <summary>
        /// 在一个事务中保存明细 dt 中有款号的各行的指标：placeNo 为空时存为仓库 branchNo 的商品指标，否则存为库位 placeNo 的商品、子码指标
        /// （已有的被替换），返回保存的行数
        /// </summary>
        public int Save(string branchNo, string placeNo, DataTable dt)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // A placeNo of only spaces counts as empty, so targets are saved at warehouse level.
            bool byPlace = !string.IsNullOrEmpty((placeNo ?? "").Trim());
            foreach (DataRow row in dt.Rows)
            {
                // Rows marked Deleted are skipped because reading their values throws, and rows
                // with no item number are skipped as well.
                if (row.RowState == DataRowState.Deleted || row["item_no"].ToString().Trim() == "")
                {
                    continue;
                }
                string itemNo = row["item_no"].ToString().Trim();
                // A grid without an item_barcode column stores '' as the barcode, which is the
                // item-level location target.
                string barcode = dt.Columns.Contains("item_barcode") ? row["item_barcode"].ToString().Trim() : "";
                // A fresh parameter array is built on each call because a SqlParameter can belong
                // to only one command's collection, and the delete and the insert each need their
                // own.
                Func<SqlParameter[]> values = () => new[]
                {
                    new SqlParameter("@owner", byPlace ? placeNo.Trim() : (branchNo ?? "").Trim()),
                    new SqlParameter("@item_no", itemNo),
                    new SqlParameter("@item_barcode", barcode),
                    new SqlParameter("@min_qty", row["min_qty"].TryDec()),
                    new SqlParameter("@max_qty", row["max_qty"].TryDec())
                };
                if (byPlace)
                {
                    // Deleting the same key before inserting replaces any existing target. At
                    // location level the key is location, item and barcode.
                    commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_bd_place_item_info where place_no = @owner and item_no = @item_no " +
                        "and item_barcode = @item_barcode", values()));
                    commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_bd_place_item_info (place_no, item_no, item_barcode, min_qty, max_qty) " +
                        "values (@owner, @item_no, @item_barcode, @min_qty, @max_qty)", values()));
                }
                else
                {
                    // At warehouse level the key is warehouse and item only, and the barcode
                    // parameter is not used.
                    commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_im_stock_target where branch_no = @owner and item_no = @item_no", values()));
                    commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_im_stock_target (branch_no, item_no, min_qty, max_qty) " +
                        "values (@owner, @item_no, @min_qty, @max_qty)", values()));
                }
            }
            if (commands.Count > 0)
            {
                DbHelperSQL.ExecuteSqlTran(commands);
            }
            // Each saved row adds exactly two commands, so 3 valid rows make 6 commands and return
            // 3.
            return commands.Count / 2;
        }
    }
}
