/*
 * Builds suggestion grids and writes sheets for two wizards: delivery, which writes DO sheets into
 * the t_im tables, and branch request, which writes DY sheets into the t_pm tables. Each Select
 * method gets quantities from SendGuideDAL, by stock-target shortage or by sales, then passes them
 * through AddStock, which adds a stock column for one branch's warehouses and a line amount. The
 * insert methods build master, detail and barcode-quantity rows as dictionaries and queue them
 * through AddSheetCommands into one command list. That list runs once through Execute, so all
 * sheets are written together. DateOf parses date text leniently and Dec does the same for
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 配送向导（生成直调出库单 DO）与要货向导（生成分店要货单 DY）。
    /// 类别、品牌、机构条件是界面拼好的 SQL 片段（类别 " like '01%' or item_clsno like '02%' "，品牌同样接在 item_brand 之后，
    /// 机构 " in ('0001','0002') "，不限时为 " like '%' "）
    /// </summary>
    public class SendGuideBll
    {
        /// <summary>
        /// DAL instance shared by all wizard methods.
        /// </summary>
        private readonly SendGuideDAL _dal = new SendGuideDAL();

        /// <summary>
        /// 配送向导，按存量指标：收货机构（前四位满足 branchSql）各仓库库存低于下限的商品，配送数量为上限减库存。
        /// 列见 SelectOrderDetailBySales
        /// </summary>
        public DataTable SelectOrderDetailByStorTarget(string beginBranchDate, string endBranchDate, string beginSaleDate, string endSaleDate,
            string loginBranchNo, string branchSql, string clsSql, string brandSql)
        {
            // None of the date arguments are used for stock-target suggestions. branchSql selects
            // the receiving branches, and the stock column comes from the login branch.
            return AddStock(_dal.GetTargetShortage(branchSql, null, clsSql, brandSql, ""), loginBranchNo, "zbstock_qty", "qty");
        }

        /// <summary>
        /// 配送向导，按分店要货：收货日期内收货机构发给登录机构、已审核的分店要货单（DY）的要货数量。列见 SelectOrderDetailBySales
        /// </summary>
        public DataTable SelectOrderDetailByBranchNo(string beginBranchDate, string endBranchDate, string beginSaleDate, string endSaleDate,
            string loginBranchNo, string branchSql, string clsSql, string brandSql)
        {
            // DateOf drops the time part. AddDays(1) passes the end as the start of the following
            // day. Unparsable text falls back to today.
            return AddStock(_dal.GetRequestQty(branchSql, clsSql, brandSql, loginBranchNo, DateOf(beginBranchDate), DateOf(endBranchDate).AddDays(1)),
                loginBranchNo, "zbstock_qty", "qty");
        }

        /// <summary>
        /// 配送向导，按销量：销售日期内收货机构各门店的销量（减退货）。
        /// 列 branch_no（收货门店或仓库）、item_no、item_name、item_barcode、颜色、尺码、unit_no、item_size、main_supcusts（主供应商）、
        /// main_supcust（供应商名称）、item_spec（采购规格）、qty（配送数量）、valid_price（配送价）、tax、sale_price、sub_amt（qty × valid_price）、
        /// zbstock_qty（登录机构各仓库的库存）
        /// </summary>
        public DataTable SelectOrderDetailBySales(string beginBranchDate, string endBranchDate, string beginSaleDate, string endSaleDate,
            string loginBranchNo, string branchSql, string clsSql, string brandSql)
        {
            // The same date handling is applied to the sale dates; the receipt dates are ignored
            // here.
            return AddStock(_dal.GetSalesQty(branchSql, null, clsSql, brandSql, "", DateOf(beginSaleDate), DateOf(endSaleDate).AddDays(1)),
                loginBranchNo, "zbstock_qty", "qty");
        }

        /// <summary>
        /// 生成直调出库单：dict 的每一项为一张单据（键为收货机构，值为明细，单号在明细中），出货仓库 branchNo，制单机构为出货仓库前四位；
        /// 单据未审核，金额为明细金额之和，明细的条码数量写入 t_im_sheet_barcode_qty。全部在一个事务中，成功时返回 true
        /// </summary>
        public bool InsertOrderDetail(string operId, string branchNo, Dictionary<string, List<t_im_sheet_detail>> dict, string memo)
        {
            List<SqlCommandInfo> commands = new List<SqlCommandInfo>();
            foreach (KeyValuePair<string, List<t_im_sheet_detail>> sheet in dict)
            {
                // Receivers with no lines produce no sheet. If every list is empty, commands stays
                // empty and false is returned without executing anything.
                if (sheet.Value.Count == 0)
                {
                    continue;
                }
                // The sheet number is taken from the first detail only; sheet_no on later details
                // is not read.
                string sheetNo = sheet.Value[0].sheet_no;
                decimal amount = 0;
                List<Dictionary<string, object>> details = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> barcodes = new List<Dictionary<string, object>>();
                // Row ids restart at 1 for each sheet and link each barcode line to its detail
                // through line_no.
                int rowId = 0;
                foreach (t_im_sheet_detail d in sheet.Value)
                {
                    rowId++;
                    // A null sub_amt adds nothing. For example, lines of 10.5, null and 4 give a
                    // sheet amount of 14.5.
                    amount += d.sub_amt ?? 0;
                    List<t_im_sheet_barcode_qty> lines = d.sheet_barcode_qty_details ?? new List<t_im_sheet_barcode_qty>();
                    // When barcode-quantity lines exist, the detail's barcode is taken from the
                    // first of them rather than from d.item_barcode.
                    details.Add(new Dictionary<string, object>
                    {
                        { "sheet_no", sheetNo }, { "row_id", rowId }, { "item_no", d.item_no },
                        { "item_barcode", lines.Count > 0 ? lines[0].item_barcode : d.item_barcode }, { "real_qty", d.real_qty }, { "valid_price", d.valid_price },
                        { "sub_amt", d.sub_amt }, { "tax", d.tax }, { "sale_price", d.sale_price }, { "large_qty", d.large_qty }, { "other3", d.other3 }
                    });
                    foreach (t_im_sheet_barcode_qty line in lines)
                    {
                        barcodes.Add(new Dictionary<string, object>
                        {
                            { "trans_no", "DO" }, { "sheet_no", sheetNo }, { "line_no", rowId }, { "item_no", line.item_no },
                            { "item_barcode", line.item_barcode }, { "qty", line.qty }
                        });
                    }
                }
                // branch_flag is the first four characters of the warehouse code (e.g. 000101
                // gives 0001); codes of four characters or fewer are used whole. The sheet starts
                // unapproved with order status 0.
                Dictionary<string, object> master = new Dictionary<string, object>
                {
                    { "sheet_no", sheetNo }, { "trans_no", "DO" }, { "branch_no", branchNo }, { "d_branch_no", sheet.Key },
                    { "branch_flag", branchNo.Length > 4 ? branchNo.Substring(0, 4) : branchNo }, { "oper_id", operId }, { "oper_date", DateTime.Now },
                    { "approve_flag", "0" }, { "order_status", "0" }, { "sheet_amt", amount }, { "memo", memo }
                };
                // Appends this sheet's inserts to the shared list; nothing is written until
                // Execute.
                _dal.AddSheetCommands(commands, "t_im_sheet_master", "t_im_sheet_detail", master, details, barcodes);
            }
            // Execute is only reached when at least one sheet was queued.
            return commands.Count > 0 && _dal.Execute(commands);
        }

        /// <summary>
        /// 配送向导生成的直调出库单列表：sheetNos 为单号列表（如 'DO1','DO2'）
        /// </summary>
        public PagingBase GetOrderList(string sheetNos, PagingBase pageModel)
        {
            return _dal.GetDOOrderList(sheetNos, pageModel);
        }

        /// <summary>
        /// 单号为 sheetNo 的直调出库单（配送类单据）是否存在
        /// </summary>
        public bool ExistsSheet(string sheetNo)
        {
            return _dal.ExistsSheet(sheetNo);
        }

        /// <summary>
        /// 要货向导，按存量指标：登录机构各仓库库存低于下限的商品，要货数量为上限减库存。列见 SelectOrderDetailByDYSales
        /// </summary>
        public DataTable SelectOrderDetailByDYStorTarget(string beginDate, string endDate, string loginBranchNo, string branchNo, string clsSql, string brandSql,
            string mainSupCust, string branchHeader)
        {
            // The roles of the arguments differ from delivery. loginBranchNo selects the
            // requesting warehouses, branchNo (the sending branch) supplies the stock column, and
            // the quantity column is renamed to real_qty. The dates and branchHeader are not used.
            return AddStock(_dal.GetTargetShortage(null, loginBranchNo, clsSql, brandSql, mainSupCust), branchNo, "zbstock_qty", "real_qty");
        }

        /// <summary>
        /// 要货向导，按销量：登录机构各门店在 [beginDate, endDate] 的销量（减退货）。
        /// 列 branch_no（要货门店或仓库）、item_no、item_name、item_barcode、颜色、尺码、unit_no、item_size、main_supcusts（主供应商）、
        /// main_supcust（供应商名称）、item_spec（采购规格）、real_qty（要货数量）、valid_price（配送价）、tax、sale_price、
        /// sub_amt（real_qty × valid_price）、zbstock_qty（发货机构 branchNo 各仓库的库存）
        /// </summary>
        public DataTable SelectOrderDetailByDYSales(string beginDate, string endDate, string loginBranchNo, string branchNo, string clsSql, string brandSql,
            string mainSupCust, string branchHeader)
        {
            // Here branchNo provides the stock of the sending branch and loginBranchNo the sales;
            // the end date is moved to the next day as in the delivery methods.
            return AddStock(_dal.GetSalesQty(null, loginBranchNo, clsSql, brandSql, mainSupCust, DateOf(beginDate), DateOf(endDate).AddDays(1)),
                branchNo, "zbstock_qty", "real_qty");
        }

        /// <summary>
        /// 生成分店要货单：lines 每项为一行明细，以 ^ 分隔：货号^条码^数量^件数^主供应商^数量^备注^单价^金额^税率^零售价^供应商^要货仓库^单号。
        /// 同一单号的行为一张单据：要货机构为第一行的要货仓库（为空时为 loginBranchNo），发货机构 sendBranchNo，制单机构 loginBranchNo，
        /// 有效期 validDate，未审核；明细与条码数量在一个事务中写入。返回写入的明细行数，失败时为 0
        /// </summary>
        public int InsertDYOrderDetail(string loginBranchNo, string operId, string[] lines, string sendBranchNo, string validDate)
        {
            List<string> sheetNos = new List<string>();
            Dictionary<string, List<string[]>> sheets = new Dictionary<string, List<string[]>>();
            // A null lines array is treated as empty.
            foreach (string line in lines ?? new string[0])
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                string[] f = line.Split('^');
                // Empty lines and lines with fewer than 14 fields are skipped without notice.
                if (f.Length < 14)
                {
                    continue;
                }
                // Lines are grouped by their trimmed sheet number (field 13). sheetNos keeps
                // first-seen order, so sheets are queued in input order.
                string sheetNo = f[13].Trim();
                if (!sheets.ContainsKey(sheetNo))
                {
                    sheets[sheetNo] = new List<string[]>();
                    sheetNos.Add(sheetNo);
                }
                sheets[sheetNo].Add(f);
            }
            DateTime valid;
            // A missing or unparsable valid date falls back to today at midnight.
            if (!DateTime.TryParse(validDate, out valid))
            {
                valid = DateTime.Today;
            }
            int count = 0;
            List<SqlCommandInfo> commands = new List<SqlCommandInfo>();
            foreach (string sheetNo in sheetNos)
            {
                List<string[]> rows = sheets[sheetNo];
                decimal amount = 0;
                List<Dictionary<string, object>> details = new List<Dictionary<string, object>>();
                List<Dictionary<string, object>> barcodes = new List<Dictionary<string, object>>();
                for (int i = 0; i < rows.Count; i++)
                {
                    string[] f = rows[i];
                    // Dec turns unparsable text into 0, so a bad quantity field is written as 0
                    // instead of failing.
                    decimal qty = Dec(f[2]);
                    // The sheet amount sums field 8 as given and is not recomputed from quantity ×
                    // price. For example, amounts "20" and "x" give 20.
                    amount += Dec(f[8]);
                    details.Add(new Dictionary<string, object>
                    {
                        { "sheet_no", sheetNo }, { "row_id", i + 1 }, { "item_no", f[0].Trim() }, { "item_barcode", f[1].Trim() }, { "real_qty", qty },
                        { "large_qty", Dec(f[3]) }, { "valid_price", Dec(f[7]) }, { "sub_amt", Dec(f[8]) }, { "tax", Dec(f[9]) }, { "sale_price", Dec(f[10]) }
                    });
                    // Each detail gets exactly one barcode-quantity row with the same barcode and
                    // quantity. Fields 4, 5 and 11 are not written anywhere.
                    barcodes.Add(new Dictionary<string, object>
                    {
                        { "trans_no", "DY" }, { "sheet_no", sheetNo }, { "line_no", i + 1 }, { "item_no", f[0].Trim() }, { "item_barcode", f[1].Trim() }, { "qty", qty }
                    });
                }
                // Only the first row of the group sets the requesting branch and the memo (field
                // 6); later rows' values for these are ignored.
                string requestBranch = rows[0][12].Trim() == "" ? loginBranchNo : rows[0][12].Trim();
                Dictionary<string, object> master = new Dictionary<string, object>
                {
                    { "sheet_no", sheetNo }, { "trans_no", "DY" }, { "branch_no", requestBranch }, { "d_branch_no", sendBranchNo }, { "branch_flag", loginBranchNo },
                    { "oper_id", operId }, { "oper_date", DateTime.Now }, { "valid_date", valid }, { "approve_flag", "0" }, { "order_status", "0" },
                    { "sheet_amt", amount }, { "memo", rows[0][6] }
                };
                _dal.AddSheetCommands(commands, "t_pm_sheet_master", "t_pm_sheet_detail", master, details, barcodes);
                // count adds up detail rows across all sheets, not the number of sheets.
                count += details.Count;
            }
            // The count is returned only if Execute succeeds. No valid line, or a failed
            // execution, gives 0.
            return count > 0 && _dal.Execute(commands) ? count : 0;
        }

        /// <summary>
        /// 要货向导生成的分店要货单列表：sheetNos 为单号（或单号列表）
        /// </summary>
        public PagingBase GetDYOrderList(string sheetNos, PagingBase pageModel)
        {
            return _dal.GetDYOrderList(sheetNos, pageModel);
        }

        /// <summary>
        /// 加上库存列 stockColumn（编码以 stockBranchNo 开头的仓库的库存）与金额 sub_amt（qtyColumn × valid_price）；qtyColumn 为数量列名
        /// </summary>
        private DataTable AddStock(DataTable dt, string stockBranchNo, string stockColumn, string qtyColumn)
        {
            Dictionary<string, decimal> stocks = new Dictionary<string, decimal>();
            foreach (DataRow row in _dal.GetStockOfBranch(stockBranchNo).Rows)
            {
                // If the DAL returns several rows for one item, the last one wins.
                stocks[row["item_no"].ToString().Trim()] = Convert.ToDecimal(row["stock_qty"]);
            }
            // The DAL tables arrive with a "qty" column. It is renamed before the new columns are
            // computed, so later code reads the new name.
            if (qtyColumn != "qty")
            {
                dt.Columns["qty"].ColumnName = qtyColumn;
            }
            dt.Columns.Add(stockColumn, typeof(decimal));
            dt.Columns.Add("sub_amt", typeof(decimal));
            foreach (DataRow row in dt.Rows)
            {
                decimal stock;
                // Items with no stock row get 0, because TryGetValue leaves the out value at its
                // default.
                stocks.TryGetValue(row["item_no"].ToString().Trim(), out stock);
                row[stockColumn] = stock;
                // Example: qty 12 and valid_price 3.50 give sub_amt 42.00.
                row["sub_amt"] = Convert.ToDecimal(row[qtyColumn]) * Convert.ToDecimal(row["valid_price"]);
            }
            // Marks the added values as unchanged, so the table does not report these rows as
            // modified.
            dt.AcceptChanges();
            return dt;
        }

        private static DateTime DateOf(string text)
        {
            DateTime date;
            // The time of day is dropped; unparsable text gives today.
            return DateTime.TryParse(text, out date) ? date.Date : DateTime.Today;
        }

        private static decimal Dec(string text)
        {
            decimal value;
            // Null, blank or non-numeric text gives 0. Parsing uses the current culture.
            return decimal.TryParse((text ?? "").Trim(), out value) ? value : 0;
        }
    }
}
