/*
 * Applies bulk edits to the selected goods. ItemWhere turns the model's filters, or an explicit
 * item_no list, into a parameterised condition on t_bd_item_info alias i. ItemSelect wraps that
 * condition as an item_no subquery, BranchSelect picks the target branches, and each public method
 * embeds these subqueries in its own SQL. CountItems, ExistsStock and SelectCombItems are
 * read-only checks over that same selection. Update collects one command per requested change and
 * runs them together through DbHelperSQL.ExecuteSqlTran, while UpdateCombSaleFlag separately
 * carries a sale_flag change over to combination goods with combine_sta '4'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL.Bas;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品批量修改：按 Itemupdate 选中的商品改商品档案（t_bd_item_info）与机构价格（t_pc_branch_price）
    /// </summary>
    public class ItemUpDateDAL
    {
        /// <summary>
        /// 可改价的价格列（商品档案与机构价格都有）
        /// </summary>
        private static readonly string[] PriceColumns =
        {
            "price", "base_price", "sale_price", "vip_price", "vip_price2", "vip_price3", "vip_price4", "vip_price5", "scheme_price",
            "base_price1", "base_price2", "base_price3", "base_price4", "base_price5", "base_price6", "base_price7", "base_price8"
        };

        /// <summary>
        /// 选中商品的条件（" and ..."，商品档案别名 i）：有 item_no 时为其中的商品（列表为空时不选任何商品），否则按类别、供应商、品牌、
        /// 年份、季节、价格特性、零售价上限与自定义属性
        /// </summary>
        private static string ItemWhere(Itemupdate model, List<SqlParameter> parameters)
        {
            // An explicit item list takes priority: once item_no is non-null, the category,
            // supplier, brand and other filters below are ignored.
            if (model.item_no != null)
            {
                List<string> items = DALCodeList.Parse(model.item_no);
                // A null result from DALCodeList.Parse becomes a condition that is always false,
                // so such a list selects no goods instead of falling through to the filters.
                if (items == null)
                {
                    return " and 1 = 0";
                }
                // DALCodeList.InList receives the caller's parameters list, so the SQL returned
                // here must always travel with that same list.
                return " and i.item_no in (" + DALCodeList.InList(items, "item_no", parameters) + ")";
            }
            string where = "";
            // Adds a condition and its parameter only for a non-blank filter, and blank filters
            // leave the selection open. The suffix turns the two like filters into prefix matches:
            // item_clsno "01" becomes the pattern 01% and matches classes 01, 0101 and so on.
            Action<string, string, string, string> add = (condition, name, value, suffix) =>
            {
                if (!string.IsNullOrEmpty(value) && value.Trim() != "")
                {
                    where += condition;
                    parameters.Add(new SqlParameter(name, value.Trim() + suffix));
                }
            };
            add(" and i.item_clsno like @item_clsno", "@item_clsno", model.item_clsno, "%");
            add(" and i.main_supcust = @main_supcust", "@main_supcust", model.main_supcust, "");
            add(" and i.item_brand like @item_brand", "@item_brand", model.item_brand, "%");
            add(" and i.year_no = @year_no", "@year_no", model.year_no, "");
            add(" and i.season_no = @season_no", "@season_no", model.season_no, "");
            add(" and i.price_property = @price_property", "@price_property", model.price_property, "");
            decimal salePrice;
            // sale_price is an upper bound, applied only if it parses as a decimal. A null stored
            // price counts as 0, so a limit of 50 keeps goods priced 50 or less and also goods
            // with no price.
            if (decimal.TryParse((model.sale_price ?? "").Trim(), out salePrice))
            {
                where += " and isnull(i.sale_price, 0) <= @sale_price";
                parameters.Add(new SqlParameter("@sale_price", salePrice));
            }
            // Only keys pro_code1 to pro_code15 are used. The number after the 8-character prefix
            // names both the column and the parameter, so pro_code3 becomes i.pro_code3 =
            // @pro_code3; other keys and out-of-range numbers are skipped.
            foreach (KeyValuePair<string, string> proCode in model.ProCodes)
            {
                int index;
                if (proCode.Key.StartsWith("pro_code") && int.TryParse(proCode.Key.Substring(8), out index) && index >= 1 && index <= 15)
                {
                    where += " and i.pro_code" + index + " = @pro_code" + index;
                    parameters.Add(new SqlParameter("@pro_code" + index, proCode.Value));
                }
            }
            return where;
        }

        /// <summary>
        /// 选中商品的款号子查询，参数加入 parameters
        /// </summary>
        private static string ItemSelect(Itemupdate model, List<SqlParameter> parameters)
        {
            // The 1 = 1 lets ItemWhere's conditions, which all begin with " and", be appended
            // whether there are any or not. With no filters, every item is selected.
            return "select i.item_no from t_bd_item_info i where 1 = 1" + ItemWhere(model, parameters);
        }

        /// <summary>
        /// 要改的机构的编码子查询：branch_no 为 "ALL" 时全部机构
        /// </summary>
        private static string BranchSelect(Itemupdate model, List<SqlParameter> parameters)
        {
            // The match on ALL ignores case and surrounding spaces. Any other value, including
            // null, is looked up as a single branch code, so a code absent from t_bd_branch_info
            // yields no branches.
            if ((model.branch_no ?? "").Trim().ToUpper() == "ALL")
            {
                return "select b.branch_no from t_bd_branch_info b";
            }
            parameters.Add(new SqlParameter("@branch_no", (model.branch_no ?? "").Trim()));
            return "select b.branch_no from t_bd_branch_info b where b.branch_no = @branch_no";
        }

        /// <summary>
        /// 选中的商品个数
        /// </summary>
        public int CountItems(Itemupdate model)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Counting over the wrapped subquery keeps the count tied to exactly the set the
            // update methods use; a null scalar is read as zero.
            object count = DbHelperSQL.GetSingle("select count(1) from (" + ItemSelect(model, parameters) + ") t", parameters.ToArray());
            return count == null ? 0 : Convert.ToInt32(count);
        }

        /// <summary>
        /// 选中的商品在机构 branch_no 是否有库存不为 0 的
        /// </summary>
        public bool ExistsStock(Itemupdate model)
        {
            // The stock branch is used as given, without BranchSelect's ALL handling, and a single
            // nonzero stock row among the selected goods is enough for true.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@stock_branch", (model.branch_no ?? "").Trim()) };
            object count = DbHelperSQL.GetSingle("select count(1) from t_im_branch_stock s where s.branch_no = @stock_branch and s.stock_qty <> 0 " +
                "and s.item_no in (" + ItemSelect(model, parameters) + ")", parameters.ToArray());
            return count != null && Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 以选中商品为成份的组合商品：comb_item_no
        /// </summary>
        public DataTable SelectCombItems(Itemupdate model)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // distinct keeps one row per combination item even when several of its components are
            // selected.
            return DbHelperSQL.Query("select distinct c.comb_item_no from t_bd_item_combsplit c where c.item_no in (" + ItemSelect(model, parameters) + ")",
                parameters.ToArray());
        }

        /// <summary>
        /// 在一个事务中改选中商品的各项（见 Itemupdate 的标志），返回影响的行数
        /// </summary>
        public int Update(Itemupdate model)
        {
            // Each entry pairs SQL text with its own parameter array. Nothing runs until all
            // entries are handed to ExecuteSqlTran at the end.
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();

            List<SqlParameter> sets = new List<SqlParameter>();
            List<string> columns = new List<string>();
            // Collects "column = @new_column" pairs for the flags that are set, and a null value
            // is written as DBNull. Some flags drive several columns: is_remind_flag sets
            // first_remind, second_remind and third_remind together.
            Action<bool, string, object> set = (isSet, column, value) =>
            {
                if (isSet)
                {
                    columns.Add(column + " = @new_" + column);
                    sets.Add(new SqlParameter("@new_" + column, value ?? DBNull.Value));
                }
            };
            set(model.is_new_item_brand, "item_brand", model.new_item_brand);
            set(model.is_new_item_clsno, "item_clsno", model.new_item_clsno);
            set(model.is_new_main_supcust, "main_supcust", model.new_main_supcust);
            set(model.is_new_purchase_tax, "purchase_tax", model.new_purchase_tax);
            set(model.is_new_sale_tax, "sale_tax", model.new_sale_tax);
            set(model.is_branch_price, "branch_price", model.branch_price.ToString());
            set(model.is_pos_change_price, "change_price", model.pos_change_price.ToString());
            set(model.is_en_dis, "en_dis", model.en_dis.ToString());
            set(model.is_en_gift, "en_gift", model.en_gift.ToString());
            set(model.is_vip_acc_flag, "vip_acc_flag", model.vip_acc_flag.ToString());
            set(model.is_return_typerate, "return_rate", model.return_rate);
            set(model.is_return_typerate, "dpfm_type", model.dpfm_type);
            set(model.is_remind_flag, "first_remind", model.first_remind);
            set(model.is_remind_flag, "second_remind", model.second_remind);
            set(model.is_remind_flag, "third_remind", model.third_remind);
            set(model.is_day_clear, "item_day_clear", model.item_day_clear.ToString());
            set(model.is_measure_flag, "measure_flag", model.measure_flag);
            set(model.is_supcust_rate, "sup_rate", model.supcust_rate);
            set(model.promote_flag != null, "promote_flag", model.promote_flag);
            set(model.sale_price_min != null, "sale_min_price", model.sale_price_min);
            // All item-file columns go into one update, and modify_date is stamped only when at
            // least one of them changes. The selection parameters are appended to the same sets
            // list, after the new values.
            if (columns.Count > 0)
            {
                sets.Add(new SqlParameter("@modify_date", DateTime.Now));
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_bd_item_info set " + string.Join(", ", columns) +
                    ", modify_date = @modify_date where item_no in (" + ItemSelect(model, sets) + ")", sets.ToArray()));
            }

            if (model.is_item_stock)
            {
                // 联营商品与自动转货商品的成份不改；不管理库存时库存不为 0 的也不改
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@item_stock", model.item_stock.ToString()) };
                // The zero case checks t_im_branch_stock with no branch filter, so an item holding
                // stock in any branch keeps its current item_stock.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_bd_item_info set item_stock = @item_stock where item_no in (" +
                    ItemSelect(model, parameters) + ") and isnull(item_sup_flag, '') <> 'C' and item_no not in (select c.item_no from t_bd_item_combsplit c " +
                    "join t_bd_item_info k on k.item_no = c.comb_item_no where k.combine_sta = '4')" +
                    (model.item_stock == 0 ? " and not exists (select 1 from t_im_branch_stock s where s.item_no = t_bd_item_info.item_no and s.stock_qty <> 0)" : ""),
                    parameters.ToArray()));
            }

            if (model.is_sale_falg)
            {
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@sale_flag", model.sale_flag.ToString()) };
                // Existing branch-price rows of the chosen branches get the new flag, and the
                // insert that follows fills in the missing rows.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_pc_branch_price set sale_flag = @sale_flag where branch_no in (" +
                    BranchSelect(model, parameters) + ") and item_no in (" + ItemSelect(model, parameters) + ")", parameters.ToArray()));
                // A fresh list is needed because the insert is a separate command, and
                // BranchSelect and ItemWhere append their parameters again.
                parameters = new List<SqlParameter> { new SqlParameter("@sale_flag", model.sale_flag.ToString()) };
                // The join on 1 = 1 pairs every selected item with every chosen branch. not exists
                // skips pairs that already have a row, copying supplier and four prices from the
                // item file for the rest, so a second run adds nothing.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_pc_branch_price (branch_no, item_no, supcust_no, sale_flag, price, base_price, " +
                    "sale_price, vip_price) select b.branch_no, i.item_no, i.main_supcust, @sale_flag, i.price, i.base_price, i.sale_price, i.vip_price " +
                    "from t_bd_item_info i join (" + BranchSelect(model, parameters) + ") b on 1 = 1 where 1 = 1" + ItemWhere(model, parameters) +
                    " and not exists (select 1 from t_pc_branch_price p where p.branch_no = b.branch_no and p.item_no = i.item_no)", parameters.ToArray()));
            }

            // Both names are trimmed and lower-cased before the whitelist check, and the source
            // may differ from the target, for example setting vip_price from sale_price.
            string target = (model.price_ValName ?? "").Trim().ToLower(), source = (model.price_MulValName ?? "").Trim().ToLower();
            if (model.is_change_price && Array.IndexOf(PriceColumns, target) >= 0 && Array.IndexOf(PriceColumns, source) >= 0)
            {
                int digits;
                // priceupdate_round wins when it parses as an integer, otherwise price_point is
                // used. Either way the digits are clamped to 0..4 before being written into the
                // SQL.
                if (!int.TryParse((model.priceupdate_round ?? "").Trim(), out digits))
                {
                    digits = (int)model.price_point;
                }
                digits = Math.Max(0, Math.Min(4, digits));
                // Worked example: source 12.345, discount 0.9 and 2 digits give round(11.1105, 2)
                // = 11.11. A null source price counts as 0.
                string expression = "round(isnull(" + source + ", 0) * @discount, " + digits + ")";
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@discount", model.price_discount) };
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_bd_item_info set " + target + " = " + expression +
                    " where item_no in (" + ItemSelect(model, parameters) + ")", parameters.ToArray()));
                parameters = new List<SqlParameter> { new SqlParameter("@discount", model.price_discount) };
                // Among the branch-price rows, only branch 0000's is changed by this price update.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_pc_branch_price set " + target + " = " + expression +
                    " where branch_no = '0000' and item_no in (" + ItemSelect(model, parameters) + ")", parameters.ToArray()));
            }

            // With no flag set, no database call is made and 0 is returned.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 以选中商品为成份的自动转货商品（类型 4）在所改机构的状态改为 sale_flag，返回影响的行数
        /// </summary>
        public int UpdateCombSaleFlag(Itemupdate model)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@sale_flag", model.sale_flag.ToString()) };
            // Only combination items whose own combine_sta is '4' and that contain at least one
            // selected item are changed, and only in the branches BranchSelect yields.
            return DbHelperSQL.ExecuteSql("update t_pc_branch_price set sale_flag = @sale_flag where branch_no in (" + BranchSelect(model, parameters) +
                ") and item_no in (select c.comb_item_no from t_bd_item_combsplit c join t_bd_item_info k on k.item_no = c.comb_item_no " +
                "and k.combine_sta = '4' where c.item_no in (" + ItemSelect(model, parameters) + "))", parameters.ToArray());
        }
    }
}
