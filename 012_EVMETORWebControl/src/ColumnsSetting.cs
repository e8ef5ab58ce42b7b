/*
 * Links a GridViewEx to the per-operator column rows kept by SYSColumnsBll, and to PagingBase
 * queries. CheckSettings seeds defaults once, DefaultSettings wipes and reseeds them, and
 * GetSettings applies saved rows back onto BoundFieldEx columns. GetPagingModel reads page and
 * sort state from the grid before a query, and SetPagingModel writes the result back after it. The
 * sort comes from the grid's SortExpression and SortDirection attributes, which its Sort$ postback
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using EVMETOR.ESHOP5.PublicComponent;
using EVMETOR.ISHOP4.BLL;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.WebControl
{
    /// <summary>
    /// 列表列设置（每个界面、表格、操作员一组，存于 t_sys_columns），及列表与分页查询之间的分页参数
    /// </summary>
    public class ColumnsSetting
    {
        /// <summary>
        /// 检查操作员在该界面表格上的列设置：还没有时，以表格当前的列（有 ColName 的 BoundFieldEx）作为缺省设置保存
        /// </summary>
        public static void CheckSettings(string frmId, int tableId, string operId, GridViewEx gv)
        {
            SYSColumnsBll bll = new SYSColumnsBll();
            // Any existing row for this page, table and operator ends the check, so later changes
            // to the grid's columns are not merged into stored settings.
            if (bll.ExistsSettings(frmId, tableId, operId))
            {
                return;
            }
            int order = 0;
            foreach (DataControlField field in gv.Columns)
            {
                BoundFieldEx col = field as BoundFieldEx;
                // Only BoundFieldEx columns with a ColName are stored, including EditCellField and
                // EditClickReadonlyCellField, which derive from it; template, check-box and
                // unnamed columns are skipped.
                if (col == null || string.IsNullOrEmpty(col.ColName))
                {
                    continue;
                }
                // An unset header width is saved as 100; otherwise the Unit's number is truncated
                // to int whatever its unit type, so 80.6px saves 80 and 50% saves 50.
                int width = col.HeaderStyle.Width.IsEmpty ? 100 : (int)col.HeaderStyle.Width.Value;
                // order increments only for stored columns, so orders run 0, 1, 2 without gaps for
                // skipped ones.
                bll.AddColumn(frmId, tableId, operId, col.ColName, col.HeaderText, width, col.Visible, order++);
            }
        }

        /// <summary>
        /// 恢复缺省：删除操作员在该界面表格上的列设置，以表格当前的列重新保存
        /// </summary>
        public static void DefaultSettings(string frmId, int tableId, string operId, GridViewEx gv)
        {
            // After the delete, the existence check in CheckSettings fails, so it saves whatever
            // visibility, width and header the grid's columns hold at call time, including values
            // GetSettings may have applied earlier.
            new SYSColumnsBll().DeleteSettings(frmId, tableId, operId);
            CheckSettings(frmId, tableId, operId, gv);
        }

        /// <summary>
        /// 按操作员保存的列设置显示表格的列：显示与否、列宽、标题（没有保存的设置时表格不变）
        /// </summary>
        public static void GetSettings(string frmId, int tableId, string operId, GridViewEx gv)
        {
            DataTable dt = new SYSColumnsBll().GetSettings(frmId, tableId, operId);
            foreach (DataRow row in dt.Rows)
            {
                // Lookup goes through GridViewEx.GetColumn, so col_name may match a ColName or a
                // DataField, case-insensitively; saved rows for columns that are absent or not
                // BoundFieldEx are ignored.
                BoundFieldEx col = gv.GetColumn(row["col_name"].ToString().Trim()) as BoundFieldEx;
                if (col == null)
                {
                    continue;
                }
                // Only the trimmed text 1 shows the column; any other value, including empty,
                // hides it.
                col.Visible = row["col_visible"].ToString().Trim() == "1";
                int width;
                // Non-numeric, zero or negative widths keep the grid's current width.
                if (int.TryParse(row["col_width"].ToString(), out width) && width > 0)
                {
                    col.HeaderStyle.Width = Unit.Pixel(width);
                }
                string title = row["col_title"].ToString().Trim();
                // A blank saved title keeps the header from markup.
                if (title != "")
                {
                    col.HeaderText = title;
                }
            }
        }

        /// <summary>
        /// 由表格的当前页、页大小、排序得到分页查询的参数；表格不分页时取全部行
        /// </summary>
        public static PagingBase GetPagingModel(GridViewEx gv)
        {
            PagingBase page = new PagingBase();
            // A non-paging grid always asks for page 0 and sets GeAllData, so the query returns
            // all rows.
            page.PageIndex = gv.AllowPaging ? gv.CurrentPageIndex : 0;
            page.PageSize = gv.PageSize;
            page.GeAllData = !gv.AllowPaging;
            // Sort state lives in the grid's Attributes, written by GridViewEx on a Sort$
            // postback; with no sort set, OrderStr keeps PagingBase's value. Example: item_no with
            // DESC gives item_no DESC, and any other direction text gives ASC.
            string sort = gv.Attributes["SortExpression"];
            if (!string.IsNullOrEmpty(sort))
            {
                page.OrderStr = sort + (gv.Attributes["SortDirection"] == "DESC" ? " DESC" : " ASC");
            }
            return page;
        }

        /// <summary>
        /// 分页查询的结果赋给表格：数据、总行数、（查询校正后的）当前页
        /// </summary>
        public static void SetPagingModel(PagingBase page, GridViewEx gv)
        {
            // The DtSource setter resets RowCount to the table's row count, so RowCount has to be
            // assigned after it.
            gv.DtSource = page.ResultDt;
            // Math.Max keeps the count at least the rows actually returned: a query reporting
            // RowCount 0 with 15 rows gives 15. A null table gives 0, and DtSource then builds an
            // empty table on its next read.
            gv.RowCount = page.ResultDt == null ? 0 : Math.Max(page.RowCount, page.ResultDt.Rows.Count);
            gv.CurrentPageIndex = page.PageIndex;
        }

        /// <summary>
        /// 通用列设置：操作员没有价格权限的价格列不显示；可编辑列的单元格标出颜色
        /// </summary>
        public static void SetGeneralColunms(GridViewEx gv)
        {
            // Null operator or price-right values become empty, so for any operator but the exempt
            // one, a missing price-right string hides every price column.
            string operId = GlobalContext.Gvar.OperId ?? "";
            string priceRight = GlobalContext.Gvar.PriceRight ?? "";
            foreach (DataControlField field in gv.Columns)
            {
                IDataField df = field as IDataField;
                // The check is skipped for the operator whose trimmed id is 1001; everyone else
                // needs a 1 at the column's position in PriceRight.
                if (df != null && !operId.Trim().Equals("1001"))
                {
                    int position = PricePosition(df.PriceGrant);
                    // Example with PriceRight 101: position 1 reads 0 and hides the column, and
                    // position 3 is past the end and hides it. Position 0 reads 1 and leaves the
                    // column as is. Columns are only ever hidden here, never shown again.
                    if (position >= 0 && (priceRight.Length <= position || priceRight[position] != '1'))
                    {
                        df.ColVisible = false;
                    }
                }
                // Editable EditCellFields are coloured regardless of the grid's IsEidt.
                if (field is EditCellField && !((EditCellField)field).ReadOnly)
                {
                    field.ItemStyle.BackColor = System.Drawing.Color.LightYellow;
                }
            }
        }

        /// <summary>
        /// 指定表尾合计值（列设置名 -> 合计），显示时代替按数据计算的合计
        /// </summary>
        public static void SetDicSum(DataControlFieldCollection columns, Dictionary<string, decimal> dicSum)
        {
            foreach (DataControlField field in columns)
            {
                IDataField df = field as IDataField;
                // Matched by ColName using the dictionary's own comparer. The value goes into the
                // column's ViewState and stays across postbacks until GridViewEx.DataSumRefresh
                // resets it; columns without an entry keep any earlier value.
                if (df != null && field is ISumField && dicSum.ContainsKey(df.ColName))
                {
                    ((ISumField)field).SumValue = dicSum[df.ColName];
                }
            }
        }

        /// <summary>
        /// 价格权限在 PriceRight 中的位置，不需要价格权限的列为 -1
        /// </summary>
        private static int PricePosition(PriceGrantType grant)
        {
            // Several enum names share one position: cost, CostPrice, InPrice and Yes all read the
            // first character, while tagPrice and PriceGrant6 read the sixth.
            switch (grant)
            {
                case PriceGrantType.PriceGrant1:
                case PriceGrantType.cost:
                case PriceGrantType.CostPrice:
                case PriceGrantType.InPrice:
                case PriceGrantType.Yes:
                    return 0;
                case PriceGrantType.PriceGrant2:
                case PriceGrantType.inPrice:
                    return 1;
                case PriceGrantType.PriceGrant3:
                case PriceGrantType.balancePrice:
                case PriceGrantType.SalePrice:
                    return 2;
                case PriceGrantType.PriceGrant4:
                case PriceGrantType.salePrice:
                case PriceGrantType.TradePrice:
                case PriceGrantType.Wholesale:
                case PriceGrantType.WholesalePrice:
                case PriceGrantType.DispatchPrice:
                    return 3;
                case PriceGrantType.PriceGrant5:
                case PriceGrantType.vipPrice:
                    return 4;
                case PriceGrantType.PriceGrant6:
                case PriceGrantType.tagPrice:
                    return 5;
                default:
                    return -1;
            }
        }
    }
}
