/*
 * Maintains item-supplier links in t_bd_supcust_item and builds the paged supplier and customer
 * lists over t_bd_supcust_info. SaveItemSups rebuilds an item's supplier rows from a table through
 * the private Insert and adds the main supplier if it is missing. Delete removes a unit and then
 * its links. SaleWayText turns the sale-way code into display text inside SQL and is used by
 * SelectSupList and by the shared list prefix. Both list methods start from SupcustListColumns,
 * append optional filters with matching parameters, and page through DbHelperSQL.QueryPaging with
 * supcust_no as the sort column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 商品的供应商及其价格（t_bd_supcust_item，supcust_flag S）
    /// </summary>
    public class BDSupcustItemDAL
    {
        /// <summary>
        /// 商品的供应商：supcust_no、sup_name、sale_way（经营方式文字）、约定价 appointed_price、最高价 top_price、
        /// 最低价 bottom_price、最近进价 last_price；主供应商在前
        /// </summary>
        public DataTable SelectSupList(string itemNo)
        {
            // The item join is only there to read main_supcust. The case expression sorts the main
            // supplier as 0 ahead of the others as 1, then by code. The left join to
            // t_bd_supcust_info keeps links whose supplier record is missing, with a null name.
            return DbHelperSQL.Query("select si.supcust_no, s.sup_name, " + SaleWayText("s.sale_way") + " as sale_way, si.appointed_price, si.top_price, si.bottom_price, si.last_price " +
                "from t_bd_supcust_item si left join t_bd_supcust_info s on s.supcust_no = si.supcust_no and s.supcust_flag = 'S' " +
                "left join t_bd_item_info i on i.item_no = si.item_no where si.item_no = @item_no and si.supcust_flag = 'S' " +
                "order by case when si.supcust_no = i.main_supcust then 0 else 1 end, si.supcust_no",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
        }

        /// <summary>
        /// 以 dtSup 中的行（supcust_no 及各价格，编码为空或重复的不算）替换商品的供应商；主供应商 mainSup 不在其中时加上（价格为 0）
        /// </summary>
        public void SaveItemSups(string itemNo, string mainSup, DataTable dtSup)
        {
            // All of the item's supplier rows are deleted before any insert, and each insert runs
            // as its own statement.
            DbHelperSQL.ExecuteSql("delete from t_bd_supcust_item where item_no = @item_no and supcust_flag = 'S'",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            List<string> saved = new List<string>();
            if (dtSup != null)
            {
                foreach (DataRow row in dtSup.Rows)
                {
                    // Deleted rows are skipped before any read, because a deleted DataRow cannot
                    // be read by column name.
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    string supNo = row["supcust_no"].ToString().Trim();
                    // Blank codes and repeats are dropped, so the first row for a code wins.
                    if (supNo == "" || saved.Contains(supNo))
                    {
                        continue;
                    }
                    // Price cells are passed as they are, so DBNull stays NULL. The main flag is
                    // set only for the row whose trimmed code equals the trimmed mainSup.
                    Insert(itemNo, supNo, supNo == (mainSup ?? "").Trim(), row["appointed_price"], row["top_price"], row["bottom_price"], row["last_price"]);
                    saved.Add(supNo);
                }
            }
            // A given mainSup that no kept row named is added with all four prices 0. Example:
            // rows S01 and S02 with mainSup S03 give three links, with S03 flagged as main. A null
            // dtSup leaves only this link, and a blank mainSup adds none.
            if (!string.IsNullOrEmpty((mainSup ?? "").Trim()) && !saved.Contains(mainSup.Trim()))
            {
                Insert(itemNo, mainSup.Trim(), true, 0m, 0m, 0m, 0m);
            }
        }

        /// <summary>
        /// 经营方式编码转文字的 SQL 表达式
        /// </summary>
        internal static string SaleWayText(string column)
        {
            // Any code other than B, C, D or F, including A, blank and null, falls to the else
            // text.
            return "case " + column + " when 'B' then '代销' when 'C' then '联营' when 'D' then '租赁' when 'F' then '扣率代销' else '购销' end";
        }

        private static void Insert(string itemNo, string supNo, bool isMain, object appointedPrice, object topPrice, object bottomPrice, object lastPrice)
        {
            // sale_way is copied from the supplier's own record at insert time. With no 'S' record
            // for that code, the subquery yields NULL.
            DbHelperSQL.ExecuteSql("insert into t_bd_supcust_item (item_no, supcust_no, supcust_flag, appointed_price, top_price, bottom_price, last_price, sale_way, default_flag) " +
                "values (@item_no, @supcust_no, 'S', @appointed_price, @top_price, @bottom_price, @last_price, " +
                "(select sale_way from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'), @default_flag)",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@supcust_no", supNo),
                new SqlParameter("@appointed_price", appointedPrice ?? DBNull.Value), new SqlParameter("@top_price", topPrice ?? DBNull.Value),
                new SqlParameter("@bottom_price", bottomPrice ?? DBNull.Value), new SqlParameter("@last_price", lastPrice ?? DBNull.Value),
                new SqlParameter("@default_flag", isMain ? "1" : "0"));
        }

        /// <summary>
        /// 往来单位列表的列
        /// </summary>
        private static readonly string SupcustListColumns = "select s.supcust_no, s.sup_name, s.sub_no, s.sup_man, s.sup_tel, s.mobile, s.sup_addr, " +
            "s.supcust_clsno, c.supcust_clsname, " + SaleWayText("s.sale_way") + " as sale_way, s.acc_level, s.check_out_day, s.credit_amt, s.discount, " +
            "s.branch_grant, s.other1, b.branch_name, s.memo, s.modify_date from t_bd_supcust_info s " +
            "left join t_bd_supcust_cls c on c.supcust_clsno = s.supcust_clsno and c.supcust_flag = s.supcust_flag " +
            "left join t_bd_branch_info b on b.branch_no = case when s.supcust_flag = 'S' then s.branch_grant else s.other1 end ";

        /// <summary>
        /// 往来单位列表的一页，缺省按编码排序：类型 flag；key 为编码、名称、助记码、电话、手机号或地址中的文字；saleWay 经营方式；
        /// clsNo 区域；branchNos 不为 null 时只取未指定机构（branch_grant 为空）或 branch_grant 中有其一的单位
        /// </summary>
        public MODEL.PagingBase SelectSupcustList(string flag, string key, string saleWay, string clsNo, List<string> branchNos, MODEL.PagingBase page)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@flag", (flag ?? "").Trim()) };
            // The shared prefix ends with a space so the where clause can follow directly. Its
            // branch join uses branch_grant for suppliers and other1 for customers, so branch_name
            // means different things for each type.
            string sql = SupcustListColumns + "where s.supcust_flag = @flag";
            // Each filter is added only when it is non-blank after trimming. key tests six columns
            // with one %key% pattern.
            if (!string.IsNullOrEmpty((key ?? "").Trim()))
            {
                sql += " and (s.supcust_no like @key or s.sup_name like @key or s.sub_no like @key or s.sup_tel like @key or s.mobile like @key or s.sup_addr like @key)";
                parameters.Add(new SqlParameter("@key", "%" + key.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty((saleWay ?? "").Trim()))
            {
                sql += " and s.sale_way = @sale_way";
                parameters.Add(new SqlParameter("@sale_way", saleWay.Trim()));
            }
            if (!string.IsNullOrEmpty((clsNo ?? "").Trim()))
            {
                sql += " and s.supcust_clsno = @cls_no";
                parameters.Add(new SqlParameter("@cls_no", clsNo.Trim()));
            }
            // Same rule as in BDSupcustInfoDAL. A null list means no limit, and an empty list
            // keeps only units without a branch_grant.
            if (branchNos != null)
            {
                List<string> terms = new List<string> { "isnull(s.branch_grant, '') = ''" };
                for (int i = 0; i < branchNos.Count; i++)
                {
                    terms.Add("charindex(@branch" + i + ", s.branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            return DbHelperSQL.QueryPaging(sql, "supcust_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 客户列表的一页，缺省按编码排序：key 为编码、名称或助记码中的文字，clsNo 区域；branchNo 为 0000 时不限所属机构（other1），
        /// tradeType 为 99 时取所属机构在区域 branchNo 的客户，否则取所属机构为 branchNo 的客户
        /// </summary>
        public MODEL.PagingBase SelectCustomerList(string tradeType, string key, string clsNo, string branchNo, MODEL.PagingBase page)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The literal 'C' fixes the type to customers, so no flag parameter is needed.
            string sql = SupcustListColumns + "where s.supcust_flag = 'C'";
            if (!string.IsNullOrEmpty((key ?? "").Trim()))
            {
                sql += " and (s.supcust_no like @key or s.sup_name like @key or s.sub_no like @key)";
                parameters.Add(new SqlParameter("@key", "%" + key.Trim() + "%"));
            }
            if (!string.IsNullOrEmpty((clsNo ?? "").Trim()))
            {
                sql += " and s.supcust_clsno = @cls_no";
                parameters.Add(new SqlParameter("@cls_no", clsNo.Trim()));
            }
            string branch = (branchNo ?? "").Trim();
            // Example: tradeType "99" with branchNo "A1" returns customers whose other1 is any
            // branch of class A1. Any other tradeType with "0000" adds no branch clause, and with
            // "0101" keeps only customers of branch 0101. Under "99", 0000 has no special meaning.
            if (tradeType == "99")
            {
                sql += " and s.other1 in (select a.branch_no from t_bd_branch_info a where a.branch_clsno = @branch_no)";
                parameters.Add(new SqlParameter("@branch_no", branch));
            }
            else if (branch != "0000")
            {
                sql += " and s.other1 = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", branch));
            }
            return DbHelperSQL.QueryPaging(sql, "supcust_no", page, parameters.ToArray());
        }

        /// <summary>
        /// 往来单位的单据数：供应商（S）的采购单据（t_pm_sheet_master），客户（C）的批发单据（t_wm_sheet_master）
        /// </summary>
        public int CountSheets(string supcustNo, string flag)
        {
            // Any flag other than exactly "S" is treated as a customer and counted in the
            // wholesale table.
            string table = flag == "S" ? "t_pm_sheet_master" : "t_wm_sheet_master";
            object count = DbHelperSQL.GetSingle("select count(1) from " + table + " where supcust_no = @supcust_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            return Convert.ToInt32(count);
        }

        /// <summary>
        /// 删除往来单位及其商品（t_bd_supcust_item），返回删除的档案行数
        /// </summary>
        public int Delete(string supcustNo, string flag)
        {
            // Links are deleted only when a unit row was deleted, and that statement gets fresh
            // parameters instead of reusing keys. The return value counts only header rows.
            SqlParameter[] keys = { new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@flag", (flag ?? "").Trim()) };
            int deleted = DbHelperSQL.ExecuteSql("delete from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @flag", keys);
            if (deleted > 0)
            {
                DbHelperSQL.ExecuteSql("delete from t_bd_supcust_item where supcust_no = @supcust_no and supcust_flag = @flag",
                    new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@flag", (flag ?? "").Trim()));
            }
            return deleted;
        }

        /// <summary>
        /// 往来单位的档案（各列）及联系人、电话原值，结账方式、经营方式编码，所属机构与业务员名称
        /// </summary>
        public DataTable SelectOrderMessage(string flag, string supcustNo)
        {
            // Adds fallback columns. Null contact and phone become '', check_out_flag defaults to
            // '0' and sale_way to 'A', branch_grant also appears as branch_no, and a missing
            // operator gives an oper_name of ''.
            return DbHelperSQL.Query("select s.*, isnull(s.sup_man, '') as sup_man_hidden, isnull(s.sup_tel, '') as sup_tel_hidden, " +
                "isnull(s.check_out_flag, '0') as check_out_flag1, isnull(s.sale_way, 'A') as sale_way1, isnull(s.branch_grant, '') as branch_no, " +
                "isnull(o.oper_name, '') as oper_name from t_bd_supcust_info s left join t_sys_operator o on o.oper_id = s.oper_id " +
                "where s.supcust_no = @supcust_no and s.supcust_flag = @flag",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@flag", (flag ?? "").Trim()));
        }

        /// <summary>
        /// 往来单位的商品与约定价，按商品编码
        /// </summary>
        public DataTable GetItemBySupCustNo(string supcustNo, string flag)
        {
            // The inner join drops links whose item is absent from t_bd_item_info. profit_per is
            // (appointed_price − price) / appointed_price, or 0 when appointed_price is null or 0,
            // which avoids dividing by zero. Example: appointed_price 10 and price 12 give −0.2.
            return DbHelperSQL.Query("select si.item_no, i.item_name, si.appointed_price, i.price, " +
                "case when isnull(si.appointed_price, 0) = 0 then 0 else (si.appointed_price - i.price) / si.appointed_price end as profit_per, " +
                "i.item_clsno, si.top_price, si.bottom_price, si.last_price from t_bd_supcust_item si join t_bd_item_info i on i.item_no = si.item_no " +
                "where si.supcust_no = @supcust_no and si.supcust_flag = @flag order by si.item_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@flag", (flag ?? "").Trim()));
        }
    }
}
