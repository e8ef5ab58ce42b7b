/*
 * Manages per-branch item status, where '0' is normal and '1', '2' and '3' are the other states
 * named in the CASE expression. QueryBranchItems builds one base query pairing every item with
 * every branch. The public list methods differ only in the extra filter and parameters they hand
 * it. The four status-change methods all go through SetBranchSaleFlag. UpdateCombineItemSaleFlag
 * instead carries a status across combination links in t_bd_item_combsplit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品淘汰：废弃商品（t_bd_item_out）与组合商品在机构的状态（t_pc_branch_price.sale_flag）
    /// </summary>
    public class ItemOutDal
    {
        /// <summary>
        /// 废弃商品表中编码为 itemNo 的商品（item_no、item_name），没有时为空表
        /// </summary>
        public DataTable CheckItemNOUique(string itemNo)
        {
            // The item number is trimmed, and a null item number is treated as empty.
            return DbHelperSQL.Query("select item_no, item_name from t_bd_item_out where item_no = @item_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 修改组合商品关联商品在机构的状态：type "1" 时 itemNos 为组合商品、改其成分商品，其余时 itemNos 为成分商品、改包含它们的组合商品；
        /// itemNos 逗号分隔，返回修改的行数
        /// </summary>
        public int UpdateCombineItemSaleFlag(string branchNo, string itemNos, string saleFlag, string type)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()),
                new SqlParameter("@sale_flag", saleFlag ?? "")
            };
            List<string> names = new List<string>();
            // Splits on commas and skips blanks, so "A, ,B" binds @item_no0 = A and @item_no1 = B.
            foreach (string itemNo in (itemNos ?? "").Split(','))
            {
                if (itemNo.Trim() == "")
                {
                    continue;
                }
                string name = "@item_no" + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, itemNo.Trim()));
            }
            // With no item numbers left there is nothing to match, so 0 is returned without a
            // query.
            if (names.Count == 0)
            {
                return 0;
            }
            // Type "1" selects the components of the given combinations; any other value selects
            // the combinations that contain the given components.
            string related = type == "1"
                ? "select item_no from t_bd_item_combsplit where comb_item_no in (" + string.Join(", ", names) + ")"
                : "select comb_item_no from t_bd_item_combsplit where item_no in (" + string.Join(", ", names) + ")";
            // Only existing price rows of the branch are changed; related items with no price row
            // there stay as they are.
            return DbHelperSQL.ExecuteSql("update t_pc_branch_price set sale_flag = @sale_flag where branch_no = @branch_no and item_no in (" + related + ")",
                parameters.ToArray());
        }

        /// <summary>
        /// 商品在各机构的经营状态列表（每个机构、商品一行）：item_no、item_subno、item_name、unit_no、item_size、branch_no、branch_name、
        /// sale_flag（机构价格的状态，没有时取商品档案的状态，空为 "0"）、sale_flag_name、sale_price、item_clsname、brand_name、sup_name、
        /// year_no、season_name、stock_qty（机构库存）
        /// </summary>
        /// <param name="branchNos">机构列表，写法如 "'0001','0002'"，空为全部机构</param>
        /// <param name="extraWhere">附加条件（" and ..."），状态列为 s_flag</param>
        private static PagingBase QueryBranchItems(PagingBase page, string query, string supNo, string brand, string clsNo, string season, string year,
            string branchNos, bool stockNotNil, string extraWhere, List<SqlParameter> parameters)
        {
            // Joining branches "on 1 = 1" gives one row per item per branch, so 100 items and 5
            // branches start as 500 rows. nullif treats '' as missing: an empty branch status
            // falls back to the item's status, and if both are empty it becomes '0'.
            string sql = "select i.item_no, i.item_subno, i.item_name, i.unit_no, i.item_size, b.branch_no, b.branch_name, " +
                "coalesce(nullif(p.sale_flag, ''), nullif(i.sale_flag, ''), '0') as s_flag, isnull(p.sale_price, i.sale_price) as sale_price, " +
                "c.item_clsname, br.item_brandname as brand_name, s.sup_name, i.year_no, se.season_name, " +
                "isnull((select sum(k.stock_qty) from t_im_branch_stock k where k.branch_no = b.branch_no and k.item_no = i.item_no), 0) as stock_qty " +
                "from t_bd_item_info i join t_bd_branch_info b on 1 = 1 " +
                "left join t_pc_branch_price p on p.item_no = i.item_no and p.branch_no = b.branch_no " +
                "left join t_bd_item_cls c on c.item_clsno = i.item_clsno " +
                "left join t_bd_item_brand br on br.item_brand = i.item_brand " +
                "left join t_bd_supcust_info s on s.supcust_no = i.main_supcust and s.supcust_flag = 'S' " +
                "left join t_bd_season_code se on se.season_id = i.season_no where 1 = 1";
            // When DALCodeList.Parse returns null, no branch filter is added.
            List<string> branches = DALCodeList.Parse(branchNos);
            if (branches != null)
            {
                sql += " and b.branch_no in (" + DALCodeList.InList(branches, "branch_no", parameters) + ")";
            }
            if (!string.IsNullOrEmpty(query))
            {
                // A single contains-pattern parameter is matched against four fields.
                sql += " and (i.item_no like @query or i.item_name like @query or i.item_subno like @query or i.item_rem like @query)";
                parameters.Add(new SqlParameter("@query", "%" + query.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(supNo))
            {
                sql += " and i.main_supcust = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", supNo.Trim()));
            }
            if (!string.IsNullOrEmpty(brand))
            {
                // Brand and class match by prefix, while supplier, season and year must match
                // exactly.
                sql += " and i.item_brand like @brand";
                parameters.Add(new SqlParameter("@brand", brand.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(clsNo))
            {
                sql += " and i.item_clsno like @cls_no";
                parameters.Add(new SqlParameter("@cls_no", clsNo.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty(season))
            {
                sql += " and i.season_no = @season_no";
                parameters.Add(new SqlParameter("@season_no", season.Trim()));
            }
            if (!string.IsNullOrEmpty(year))
            {
                sql += " and i.year_no = @year_no";
                parameters.Add(new SqlParameter("@year_no", year.Trim()));
            }
            // The base query is wrapped so that extraWhere and the stock filter can refer to the
            // computed s_flag and stock_qty through alias t. sale_flag repeats s_flag, and
            // sale_flag_name labels it.
            sql = "select t.*, t.s_flag as sale_flag, case t.s_flag when '1' then '停售' when '2' then '淘汰' when '3' then '停购' else '正常' end as sale_flag_name " +
                "from (" + sql + ") t where 1 = 1" + extraWhere + (stockNotNil ? " and t.stock_qty > 0" : "");
            // "item_no, branch_no" is passed to QueryPaging together with the query and its
            // parameters.
            return DbHelperSQL.QueryPaging(sql, "item_no, branch_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 导入的商品（t_bd_item_out_import，按操作员）在所选机构的经营状态；isOrderState 为 true 时取停售、淘汰、停购的，否则取正常的，
        /// 其余条件同 GetAll
        /// </summary>
        public PagingBase QueryImportData(PagingBase page, string operId, string clsNo, string brand, string supNo, string season, string query,
            string branchNos, string year, bool stockNotNil, bool isOrderState)
        {
            // @oper_id goes in first, and QueryBranchItems appends its own parameters to the same
            // list.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@oper_id", (operId ?? "").Trim()) };
            // An import row with an empty or null branch applies to every branch.
            string where = (isOrderState ? " and t.s_flag <> '0'" : " and t.s_flag = '0'") +
                " and exists (select 1 from t_bd_item_out_import m where m.oper_id = @oper_id and m.item_no = t.item_no " +
                "and (isnull(m.branch_no, '') = '' or m.branch_no = t.branch_no))";
            // A copy of the parameter list is passed.
            return QueryBranchItems(page, query, supNo, brand, clsNo, season, year, branchNos, stockNotNil, where, new List<SqlParameter>(parameters));
        }

        /// <summary>
        /// 所选机构中停售、淘汰或停购的商品（可恢复的商品）；stockNotNil 时只取库存大于 0 的
        /// </summary>
        /// <param name="branchNos">机构列表，写法如 "'0001','0002'"，空为全部机构</param>
        public PagingBase GetAll(PagingBase page, string query, string supNo, string brand, string clsNo, string season, string year,
            string branchNos, bool stockNotNil)
        {
            return QueryBranchItems(page, query, supNo, brand, clsNo, season, year, branchNos, stockNotNil, " and t.s_flag <> '0'", new List<SqlParameter>());
        }

        /// <summary>
        /// 所选机构中状态正常的商品（可停售、淘汰、停购的商品）；stockNotNil 时只取库存大于 0 的
        /// </summary>
        public PagingBase GetItemsByState(PagingBase page, string query, string supNo, string brand, string clsNo, string season, string year,
            string branchNos, bool stockNotNil)
        {
            return QueryBranchItems(page, query, supNo, brand, clsNo, season, year, branchNos, stockNotNil, " and t.s_flag = '0'", new List<SqlParameter>());
        }

        /// <summary>
        /// 滞销商品：状态正常、在 beginDate 至 endDate（含当天）期间机构销售数量小于 total 的商品
        /// </summary>
        public PagingBase GetSaleTotal(DateTime beginDate, DateTime endDate, int total, PagingBase page, string query, string supNo, string brand, string clsNo)
        {
            // The upper bound is midnight after endDate and is exclusive, so the whole end day
            // counts whatever time endDate carries.
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@begin_date", beginDate.Date),
                new SqlParameter("@end_date", endDate.Date.AddDays(1)),
                new SqlParameter("@total", total)
            };
            // Items with no sales count as 0, so total 5 lists items that sold 0 to 4.
            string where = " and t.s_flag = '0' and isnull((select sum(f.sale_qnty) from t_rm_saleflow f where f.branch_no = t.branch_no " +
                "and f.item_no = t.item_no and f.oper_date >= @begin_date and f.oper_date < @end_date), 0) < @total";
            // Empty season, year and branch list mean no filter on them, and the stock filter is
            // off.
            return QueryBranchItems(page, query, supNo, brand, clsNo, "", "", "", false, where, parameters);
        }

        /// <summary>
        /// 长期未进货商品：状态正常、最近 days 天内机构没有采购入库（库存流水 trans_no 为 PI）的商品
        /// </summary>
        public PagingBase GetTotal(int days, PagingBase page, string query, string supNo, string brand, string clsNo)
        {
            // The window starts at today's midnight minus days.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@since", DateTime.Now.Date.AddDays(-days)) };
            string where = " and t.s_flag = '0' and not exists (select 1 from t_im_flow f where f.branch_no = t.branch_no and f.item_no = t.item_no " +
                "and f.trans_no = 'PI' and f.oper_date >= @since)";
            return QueryBranchItems(page, query, supNo, brand, clsNo, "", "", "", false, where, parameters);
        }

        /// <summary>
        /// 已淘汰的商品（各机构状态为淘汰的行）
        /// </summary>
        public PagingBase GetOutItem(PagingBase page, string query, string supNo, string brand, string clsNo)
        {
            return QueryBranchItems(page, query, supNo, brand, clsNo, "", "", "", false, " and t.s_flag = '2'", new List<SqlParameter>());
        }

        /// <summary>
        /// 恢复商品：itemList 为 "款号/机构/款号/机构/" 的各商品在该机构的状态改为正常
        /// </summary>
        public bool ItemRecover(string itemList)
        {
            return SetBranchSaleFlag(itemList, "0");
        }

        /// <summary>
        /// 淘汰商品：itemList 为 "款号/机构/款号/机构/" 的各商品在该机构的状态改为淘汰
        /// </summary>
        public bool OutItem(string itemList)
        {
            return SetBranchSaleFlag(itemList, "2");
        }

        /// <summary>
        /// 停售商品：itemList 为 "款号/机构/款号/机构/" 的各商品在该机构的状态改为停售
        /// </summary>
        public bool StopItem(string itemList)
        {
            return SetBranchSaleFlag(itemList, "1");
        }

        /// <summary>
        /// 停购商品：itemList 为 "款号/机构/款号/机构/" 的各商品在该机构的状态改为停购
        /// </summary>
        public bool StopBuyItem(string itemList)
        {
            return SetBranchSaleFlag(itemList, "3");
        }

        /// <summary>
        /// 在一个事务中把 "款号/机构/…" 中每个商品在该机构的价格行（t_pc_branch_price）状态改为 saleFlag，没有价格行时按商品档案加一行；
        /// 有商品时返回 true
        /// </summary>
        private static bool SetBranchSaleFlag(string itemList, string saleFlag)
        {
            // "A/0001/B/0002/" splits into A, 0001, B, 0002 and a trailing empty part. The loop
            // reads pairs while both halves exist, so the trailing empty part or an odd leftover
            // is dropped.
            string[] parts = (itemList ?? "").Split('/');
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                string itemNo = parts[i].Trim(), branchNo = parts[i + 1].Trim();
                if (itemNo == "" || branchNo == "")
                {
                    continue;
                }
                // The update runs before the insert, and the insert only adds a row when none
                // exists. Each pair therefore works whether or not a price row was there, and a
                // new row copies its prices and supplier from the item file.
                commands.Add(new KeyValuePair<string, SqlParameter[]>(
                    "update t_pc_branch_price set sale_flag = @sale_flag where branch_no = @branch_no and item_no = @item_no",
                    new[] { new SqlParameter("@sale_flag", saleFlag), new SqlParameter("@branch_no", branchNo), new SqlParameter("@item_no", itemNo) }));
                commands.Add(new KeyValuePair<string, SqlParameter[]>(
                    "insert into t_pc_branch_price (branch_no, item_no, supcust_no, sale_flag, price, base_price, sale_price, vip_price) " +
                    "select @branch_no, i.item_no, i.main_supcust, @sale_flag, i.price, i.base_price, i.sale_price, i.vip_price from t_bd_item_info i " +
                    "where i.item_no = @item_no and not exists (select 1 from t_pc_branch_price p where p.branch_no = @branch_no and p.item_no = i.item_no)",
                    new[] { new SqlParameter("@sale_flag", saleFlag), new SqlParameter("@branch_no", branchNo), new SqlParameter("@item_no", itemNo) }));
            }
            // If no pair had both an item and a branch, nothing runs and false is returned.
            if (commands.Count == 0)
            {
                return false;
            }
            DbHelperSQL.ExecuteSqlTran(commands);
            // true is returned without checking how many rows changed.
            return true;
        }
    }
}
