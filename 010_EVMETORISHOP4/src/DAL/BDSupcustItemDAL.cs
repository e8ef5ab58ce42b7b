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
            DbHelperSQL.ExecuteSql("delete from t_bd_supcust_item where item_no = @item_no and supcust_flag = 'S'",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()));
            List<string> saved = new List<string>();
            if (dtSup != null)
            {
                foreach (DataRow row in dtSup.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    string supNo = row["supcust_no"].ToString().Trim();
                    if (supNo == "" || saved.Contains(supNo))
                    {
                        continue;
                    }
                    Insert(itemNo, supNo, supNo == (mainSup ?? "").Trim(), row["appointed_price"], row["top_price"], row["bottom_price"], row["last_price"]);
                    saved.Add(supNo);
                }
            }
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
            return "case " + column + " when 'B' then '代销' when 'C' then '联营' when 'D' then '租赁' when 'F' then '扣率代销' else '购销' end";
        }

        private static void Insert(string itemNo, string supNo, bool isMain, object appointedPrice, object topPrice, object bottomPrice, object lastPrice)
        {
            DbHelperSQL.ExecuteSql("insert into t_bd_supcust_item (item_no, supcust_no, supcust_flag, appointed_price, top_price, bottom_price, last_price, sale_way, default_flag) " +
                "values (@item_no, @supcust_no, 'S', @appointed_price, @top_price, @bottom_price, @last_price, " +
                "(select sale_way from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'), @default_flag)",
                new SqlParameter("@item_no", (itemNo ?? "").Trim()), new SqlParameter("@supcust_no", supNo),
                new SqlParameter("@appointed_price", appointedPrice ?? DBNull.Value), new SqlParameter("@top_price", topPrice ?? DBNull.Value),
                new SqlParameter("@bottom_price", bottomPrice ?? DBNull.Value), new SqlParameter("@last_price", lastPrice ?? DBNull.Value),
                new SqlParameter("@default_flag", isMain ? "1" : "0"));
        }
    }
}
