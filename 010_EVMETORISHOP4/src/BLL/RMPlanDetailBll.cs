/*
 * Reads promotion plan rule parameters and, for the wizard grid, pivots the name/value rows into
 * one text row per detail line. The three-argument GetDetail builds the columns with GridColumns
 * from the rule and range. It maps each parameter to a column with TargetColumn, where First picks
 * whichever candidate column the grid has, and groups values either by row_id or by the
 * parameter's number. FillNames then looks up names and prices for scope codes, using the first
 * branch of the plan. The remaining methods forward to the DAL or to other BLL classes.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using EVMETOR.ISHOP4.DAL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 促销方案的规则参数（t_rm_plan_detail）。参数按促销向导保存时的写法：每个明细行一个 row_id，
    /// 行中 ITEMn/CLSn/BRANDn 为商品、类别、品牌，T1、T2 为买满金额或数量等条件，R1 为折扣、特价、减少金额等优惠，
    /// L1、L2 为限制数量、金额，Gn 为组号；row_id 0 与成对的 BARCODEn/Rn、Rn/Nn 为赠品、赠券
    /// </summary>
    public class RMPlanDetailBll
    {
        /// <summary>
        /// Shared by all methods; this class holds no other state.
        /// </summary>
        private readonly RMPlanDetailDAL _dal = new RMPlanDetailDAL();

        /// <summary>
        /// 方案的规则参数：plan_no、row_id、rule_para、rule_val；planNo 为空时为只有列的空表（保存时用作参数表）
        /// </summary>
        public DataTable GetDetail(string planNo)
        {
            return _dal.GetDetail(planNo);
        }

        /// <summary>
        /// 按方案规则展开的明细表（促销向导的明细表格）：row_id、范围列（品牌 brand_no/brand_name，类别 cls_no/cls_name，
        /// 商品 item_no/item_name/item_subno/sale_price/in_price 等）与规则的条件、优惠列（discount、spec_price、full_amt …），
        /// 每个明细行一行；列均为文本
        /// </summary>
        public DataTable GetDetail(string planNo, string ruleNo, string rangeFlag)
        {
            // Both codes are trimmed and upper-cased so the switch cases match; null becomes "",
            // which matches no case and leaves a grid with only the row_id column.
            ruleNo = (ruleNo ?? "").Trim().ToUpper();
            rangeFlag = (rangeFlag ?? "").Trim().ToUpper();
            // The plan master is loaded only when planNo is given; a null master turns off barcode
            // pricing and leaves the branch empty.
            t_rm_plan_master master = string.IsNullOrEmpty(planNo) ? null : new RMPlanMasterDAL().GetMaster(planNo);
            // Barcode-level pricing applies only to rule PS with the plan flag set; it makes ITEM
            // values go to item_barcode and adds the colour and size columns.
            bool bySubcode = ruleNo == "PS" && master != null && master.is_subcode_special_price;
            // Item lookups use the first entry of branch_list split on '|', so "0001|0002" gives
            // "0001"; a list without '|' is used whole.
            string branchNo = master == null ? "" : master.branch_list.Split('|')[0];

            DataTable dt = new DataTable();
            foreach (string column in GridColumns(ruleNo, rangeFlag, bySubcode))
            {
                dt.Columns.Add(column, typeof(string));
            }
            // With no plan, only the column layout is returned.
            if (string.IsNullOrEmpty(planNo))
            {
                return dt;
            }

            DataTable detail = _dal.GetDetail(planNo);
            // Grid rows are keyed by "R" plus row_id, or by "P" plus the parameter number for
            // packed scope values; the different prefixes keep the two kinds from colliding, and
            // rows appear in order of first use.
            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            foreach (DataRow d in detail.Rows)
            {
                string para = d["rule_para"].ToString().Trim().ToUpper();
                string value = d["rule_val"].ToString().Trim();
                int rowId = System.Convert.ToInt32(d["row_id"]);
                // The whole name must be letters followed by digits: "ITEM12" splits into ITEM and
                // 12, while names such as "ITEM" or "A1B" are skipped.
                Match m = Regex.Match(para, "^([A-Z]+)([0-9]+)$");
                if (!m.Success)
                {
                    continue;
                }
                string prefix = m.Groups[1].Value;
                string number = m.Groups[2].Value;
                bool isScope = prefix == "ITEM" || prefix == "CLS" || prefix == "BRAND";
                // 赠品、赠券成对的参数（BARCODEn/Rn、Rn/Nn）不属于明细行
                if (prefix == "R" && (Has(detail, rowId, "N" + number) || Has(detail, rowId, "BARCODE" + number)))
                {
                    continue;
                }
                // Parameters that have no column in this grid are dropped.
                string column = TargetColumn(dt, ruleNo, rangeFlag, bySubcode, prefix, number);
                if (column == null)
                {
                    continue;
                }
                // DM 的品牌、类别、商品，MP、FV 的商品都在 row_id 1 中，以序号区分
                bool packed = isScope && (ruleNo == "DM" || ((ruleNo == "MP" || ruleNo == "FV") && prefix == "ITEM"));
                // Parameters at row_id 0 are kept only when they are packed scope values.
                if (!packed && rowId == 0)
                {
                    continue;
                }
                // Example: BRAND1 and BRAND2 stored in row_id 1 of a DM plan become two grid rows
                // with row_id "1" and "2"; for an ordinary rule, ITEM1 and R1 stored in row_id 3
                // both fill the one row keyed R3.
                string key = packed ? "P" + number : "R" + rowId;
                DataRow row;
                if (!rows.TryGetValue(key, out row))
                {
                    row = dt.NewRow();
                    if (dt.Columns.Contains("row_id"))
                    {
                        row["row_id"] = packed ? number : rowId.ToString();
                    }
                    rows.Add(key, row);
                    dt.Rows.Add(row);
                }
                // If two parameters map to the same column of one row, the later one overwrites
                // the earlier.
                row[column] = value;
                if (isScope)
                {
                    // Names are looked up once for each scope parameter, so every code costs one
                    // lookup.
                    FillNames(row, column, value, branchNo);
                }
            }
            return dt;
        }

        /// <summary>
        /// 商品是否存在
        /// </summary>
        public bool ExsitGoods(string itemNo)
        {
            // Delegates to BDItemInfoBll, created for each call.
            return new BDItemInfoBll().Exists(itemNo);
        }

        /// <summary>
        /// 新方案缺省的适用门店：全部门店（业务类型 1、3、8）branch_no、branch_name；conditions 中有 DataGrantBranch
        /// （如 "'0001','0002'"）时只取其中的门店
        /// </summary>
        public DataTable GetAllBranchInfo(Dictionary<string, string> conditions)
        {
            string branches;
            List<string> branchNos = null;
            // A missing key passes null to the DAL; a key whose value DALCodeList.Parse cannot
            // read passes an empty list instead, so these two cases reach the DAL differently.
            if (conditions != null && conditions.TryGetValue("DataGrantBranch", out branches))
            {
                branchNos = DALCodeList.Parse(branches) ?? new List<string>();
            }
            return _dal.GetStoreBranches(branchNos);
        }

        /// <summary>
        /// 方案的规则参数（同 GetDetail(planNo)），品类、品牌档次的明细由界面按参数名组装
        /// </summary>
        public DataTable GetWOGvListInfo(string planNo)
        {
            return _dal.GetDetail(planNo);
        }

        /// <summary>
        /// 方案的规则参数及 BRAND 参数的品牌名称 brand_name
        /// </summary>
        public DataTable GetbrandData(string planNo, string ruleNo, string rangeFlag)
        {
            return _dal.GetBrandDetail(planNo);
        }

        /// <summary>
        /// 明细表格的列：与促销向导按规则、范围建立的表格列相同
        /// </summary>
        private static List<string> GridColumns(string ruleNo, string rangeFlag, bool bySubcode)
        {
            // row_id is always the first column, followed by the range columns and then the rule's
            // columns.
            List<string> list = new List<string> { "row_id" };
            switch (rangeFlag)
            {
                case "B":
                    list.AddRange(new[] { "brand_no", "brand_name" });
                    break;
                case "C":
                    list.AddRange(new[] { "cls_no", "cls_name" });
                    break;
                case "I":
                case "S":
                    list.AddRange(new[] { "item_no", "item_name" });
                    if (bySubcode)
                    {
                        list.AddRange(new[] { "item_barcode", "color_name", "size_name" });
                    }
                    list.AddRange(new[] { "item_subno", "sale_price", "in_price" });
                    // This is a substring test on the joined rule list: the listed rules get no
                    // class columns, while others such as DD append cls_no and cls_name. An empty
                    // rule also skips them, because IndexOf("") returns 0.
                    if ("MS/FS/FR/FI/FG/MP/FT/FH".IndexOf(ruleNo) < 0)
                    {
                        list.AddRange(new[] { "cls_no", "cls_name" });
                    }
                    break;
            }
            // Range S is laid out the same way as item range I.
            bool itemScope = rangeFlag == "I" || rangeFlag == "S";
            switch (ruleNo)
            {
                case "DD": list.Add("discount"); break;
                case "DA": list.AddRange(new[] { "full_amt", "discount" }); break;
                case "DQ": list.AddRange(new[] { "full_qty", "discount" }); break;
                case "PS": list.AddRange(new[] { "spec_price", "limit_qty" }); break;
                case "PQ": list.AddRange(new[] { "full_qty", "spec_price" }); break;
                case "PE": list.Add("spec_price"); break;
                case "FS": list.AddRange(new[] { "full_amt", "send_amt" }); break;
                case "FR":
                    list.Add("full_amt");
                    // FR with brand range gets only full_amt.
                    if (itemScope || rangeFlag == "C")
                    {
                        list.Add("send_amt");
                    }
                    break;
                case "MS": list.AddRange(new[] { "full_qty", "pay_amt" }); break;
                case "MP":
                    // MP with item range has no condition columns, so the grid holds only the
                    // packed item codes.
                    if (rangeFlag != "I")
                    {
                        list.AddRange(new[] { "full_qty", "send_qty" });
                    }
                    break;
                case "FI":
                    // FI has limit columns only for item ranges.
                    list.AddRange(itemScope ? new[] { "full_amt", "add_amt", "limit_qty", "limit_amt" } : new[] { "full_amt", "add_amt" });
                    break;
                case "FG":
                    // FG uses quantity and limits for item ranges, and amounts for the others.
                    list.AddRange(itemScope ? new[] { "full_qty", "limit_qty", "limit_amt" } : new[] { "full_amt", "add_amt" });
                    break;
                case "PG": list.AddRange(new[] { "full_qty", "spec_price", "group_no" }); break;
                case "PV": list.AddRange(new[] { "spec_price", "vip_num" }); break;
                case "FT":
                case "FH": list.AddRange(new[] { "full_amt", "reduce_amt" }); break;
            }
            return list;
        }

        /// <summary>
        /// 参数（前缀与序号）在明细表格中的列，表格没有对应的列时为 null
        /// </summary>
        private static string TargetColumn(DataTable dt, string ruleNo, string rangeFlag, bool bySubcode, string prefix, string number)
        {
            // For PG, every numbered R and T parameter maps to a column; for other rules, only
            // number 1 does, except for FI, PS and L.
            bool pg = ruleNo == "PG";
            string column = null;
            switch (prefix)
            {
                case "ITEM": column = bySubcode ? "item_barcode" : "item_no"; break;
                case "CLS": column = "cls_no"; break;
                case "BRAND": column = "brand_no"; break;
                case "G": column = "group_no"; break;
                // L1 goes to limit_qty and L2 to limit_amt; other numbers are dropped.
                case "L": column = number == "1" ? "limit_qty" : number == "2" ? "limit_amt" : null; break;
                case "R":
                    if (pg || number == "1")
                    {
                        // The first candidate column the grid has wins; for example, DA grids hold
                        // discount and FT grids hold reduce_amt.
                        column = First(dt, "discount", "spec_price", "send_amt", "reduce_amt", "pay_amt", "send_qty");
                    }
                    break;
                case "T":
                    if (ruleNo == "FI")
                    {
                        // For FI, T1 fills add_amt and T2 fills full_amt.
                        column = number == "1" ? "add_amt" : number == "2" ? "full_amt" : null;
                    }
                    else if (ruleNo == "PS")
                    {
                        // For PS, only T2 is used, as limit_qty; T1 is dropped.
                        column = number == "2" ? "limit_qty" : null;
                    }
                    else if (pg || number == "1")
                    {
                        // For example, PV maps T1 to vip_num, and DQ maps it to full_qty.
                        column = First(dt, "full_amt", "full_qty", "vip_num");
                    }
                    break;
            }
            // A last check drops columns the grid lacks, such as group_no for rules other than PG.
            return column != null && dt.Columns.Contains(column) ? column : null;
        }

        /// <summary>
        /// Returns the first listed column present in the table, or null when none is.
        /// </summary>
        private static string First(DataTable dt, params string[] columns)
        {
            foreach (string column in columns)
            {
                if (dt.Columns.Contains(column))
                {
                    return column;
                }
            }
            return null;
        }

        private static bool Has(DataTable detail, int rowId, string para)
        {
            // Builds a DataTable.Select filter on row_id and rule_para and reports whether any row
            // matched.
            return detail.Select("row_id = " + rowId + " and rule_para = '" + para + "'").Length > 0;
        }

        /// <summary>
        /// 范围列的名称等：品牌名称、类别名称，商品的品名、自编码、价格（条码时另有款号、颜色、尺码）
        /// </summary>
        private static void FillNames(DataRow row, string column, string code, string branchNo)
        {
            // The row's own table is checked so that names are written only into columns that
            // exist.
            DataTable dt = row.Table;
            if (column == "brand_no" && dt.Columns.Contains("brand_name"))
            {
                row["brand_name"] = new BDItemBrandBll().getBrandName(code);
            }
            else if (column == "cls_no" && dt.Columns.Contains("cls_name"))
            {
                row["cls_name"] = new BDItemClsBll().GetClsName(code);
            }
            else if (column == "item_no" || column == "item_barcode")
            {
                BDItemInfoBll itemBll = new BDItemInfoBll();
                DataRow info;
                if (column == "item_barcode")
                {
                    // For a barcode, the first matching row supplies item_no, colour and size;
                    // when nothing matches, only the barcode value stays filled in.
                    DataTable barcodes = itemBll.GetItemBarcodeForPromote(code, branchNo);
                    info = barcodes.Rows.Count == 0 ? null : barcodes.Rows[0];
                    if (info != null)
                    {
                        row["item_no"] = info["item_no"].ToString().Trim();
                        row["color_name"] = info["color_name"].ToString();
                        row["size_name"] = info["size_name"].ToString();
                    }
                }
                else
                {
                    info = itemBll.GetItemInfoForPromote(code, branchNo);
                }
                if (info != null)
                {
                    row["item_name"] = info["item_name"].ToString();
                    row["item_subno"] = info["item_subno"].ToString();
                    // Prices are formatted with two decimals, so 12.5 becomes "12.50"; in_price is
                    // left blank when price is DBNull.
                    row["sale_price"] = System.Convert.ToDecimal(info["sale_price"]).ToString("0.00");
                    row["in_price"] = info["price"] == System.DBNull.Value ? "" : System.Convert.ToDecimal(info["price"]).ToString("0.00");
                }
            }
        }
    }
}
