/*
 * Reads and writes cumulative buy-N-get-gift plans held as one master row plus key/value detail
 * rows. GetMaster maps the master row to its model. The two GetDetail overloads return the raw
 * detail rows or a screen-ready all-string table for one var_value group. GetOverlapSheet looks
 * for another active plan that clashes with a given master on member type, dates, branches and a
 * range code. Save writes the master and rebuilds all of its detail rows as one command batch for
 * DbHelperSQL.ExecuteSqlTran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员累积买满赠方案（t_rm_vipcumalativefullgift_master、t_rm_vipcumalativefullgift_detail）
    /// </summary>
    public class RmVipCumalativeFullGiftDAL
    {
        /// <summary>
        /// Returns null when no master row has the trimmed sheet number. A missing oper_date
        /// becomes the current time, while missing confirm and stop dates stay null.
        /// </summary>
        public t_rm_vipcumalativefullgift_master GetMaster(string sheetNo)
        {
            DataTable dt = DbHelperSQL.Query("select * from t_rm_vipcumalativefullgift_master where sheet_no = @sheet_no",
                new SqlParameter("@sheet_no", (sheetNo ?? "").Trim()));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            return new t_rm_vipcumalativefullgift_master
            {
                sheet_no = SIString.TryStr(row["sheet_no"]).Trim(),
                range_flag = SIString.TryStr(row["range_flag"]).Trim(),
                approve_flag = SIString.TryStr(row["approve_flag"], "0").Trim(),
                begin_date = Convert.ToDateTime(row["begin_date"]),
                end_date = Convert.ToDateTime(row["end_date"]),
                vip_type = SIString.TryStr(row["vip_type"]).Trim(),
                branch_list = SIString.TryStr(row["branch_list"]).Trim(),
                buy_qty = row["buy_qty"].TryDec(),
                gift_qty = row["gift_qty"].TryDec(),
                sheet_memo = SIString.TryStr(row["sheet_memo"]),
                oper_branch = SIString.TryStr(row["oper_branch"]).Trim(),
                oper_man = SIString.TryStr(row["oper_man"]).Trim(),
                oper_date = row["oper_date"] == DBNull.Value ? DateTime.Now : Convert.ToDateTime(row["oper_date"]),
                confirm_man = SIString.TryStr(row["confirm_man"]).Trim(),
                confirm_date = row["confirm_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["confirm_date"]),
                stop_man = SIString.TryStr(row["stop_man"]).Trim(),
                stop_date = row["stop_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["stop_date"])
            };
        }

        /// <summary>
        /// Returns the plain detail rows ordered by var_value and then var_code, so rows of the
        /// same group sit together.
        /// </summary>
        public DataTable GetDetail(string sheetNo)
        {
            return DbHelperSQL.Query("select sheet_no, var_code, var_value from t_rm_vipcumalativefullgift_detail where sheet_no = @sheet_no order by var_value, var_code",
                new SqlParameter("@sheet_no", (sheetNo ?? "").Trim()));
        }

        /// <summary>
        /// 界面明细：kind 为 I、B、C（范围类型）或 S（赠送商品），varValue 为明细的 var_value
        /// </summary>
        public DataTable GetDetail(string sheetNo, string kind, string varValue)
        {
            string select;
            // A null kind is treated as "", which falls to the default branch. That branch returns
            // item rows with prices plus var_value. "S" returns gift items without var_value, "A"
            // returns only var_value, and "B" and "C" resolve brand and class names.
            switch ((kind ?? "").ToUpper())
            {
                case "B":
                    select = "select d.var_code as brand_no, b.item_brandname as brand_name, d.var_value from t_rm_vipcumalativefullgift_detail d " +
                        "left join t_bd_item_brand b on b.item_brand = d.var_code";
                    break;
                case "C":
                    select = "select d.var_code as cls_no, c.item_clsname as cls_name, d.var_value from t_rm_vipcumalativefullgift_detail d " +
                        "left join t_bd_item_cls c on c.item_clsno = d.var_code";
                    break;
                case "S":
                    select = "select d.var_code as item_no, i.item_name, i.sale_price, i.price as in_price from t_rm_vipcumalativefullgift_detail d " +
                        "left join t_bd_item_info i on i.item_no = d.var_code";
                    break;
                case "A":
                    select = "select d.var_value from t_rm_vipcumalativefullgift_detail d";
                    break;
                default:
                    select = "select d.var_code as item_no, i.item_name, i.sale_price, i.price as in_price, d.var_value from t_rm_vipcumalativefullgift_detail d " +
                        "left join t_bd_item_info i on i.item_no = d.var_code";
                    break;
            }
            // varValue is bound as given, untrimmed, and it must match the stored var_value
            // exactly.
            DataTable dt = DbHelperSQL.Query(select + " where d.sheet_no = @sheet_no and d.var_value = @var_value order by d.var_code",
                new SqlParameter("@sheet_no", (sheetNo ?? "").Trim()), new SqlParameter("@var_value", varValue));
            // Column settings that came from the database are loosened on the source before
            // cloning, because Clone copies them and the returned table must accept edits and
            // blanks.
            foreach (DataColumn column in dt.Columns)
            {
                column.ReadOnly = false;
                column.AllowDBNull = true;
            }
            // The clone keeps the column names but switches every column to string, so the screen
            // receives text values such as prices instead of typed ones.
            DataTable text = dt.Clone();
            foreach (DataColumn column in text.Columns)
            {
                column.DataType = typeof(string);
            }
            foreach (DataRow row in dt.Rows)
            {
                // ImportRow copies each value into the string columns of the clone, converting it
                // on the way.
                text.ImportRow(row);
            }
            return text;
        }

        /// <summary>
        /// 与方案的会员等级、门店、有效期重叠且含有该范围编码的其他未终止方案的单号，没有为空串
        /// </summary>
        public string GetOverlapSheet(t_rm_vipcumalativefullgift_master master, string varCode)
        {
            // Candidates are other sheets of the same member type that are not stopped and whose
            // date range overlaps with both ends inclusive. They must also hold a detail row for
            // varCode whose var_value is '0'.
            DataTable dt = DbHelperSQL.Query("select m.sheet_no, m.branch_list from t_rm_vipcumalativefullgift_master m " +
                "inner join t_rm_vipcumalativefullgift_detail d on d.sheet_no = m.sheet_no and d.var_value = '0' and d.var_code = @var_code " +
                "where m.sheet_no <> @sheet_no and m.vip_type = @vip_type and m.stop_date is null and m.begin_date <= @end_date and m.end_date >= @begin_date " +
                "order by m.sheet_no",
                new SqlParameter("@var_code", varCode), new SqlParameter("@sheet_no", master.sheet_no ?? ""),
                new SqlParameter("@vip_type", master.vip_type ?? ""), new SqlParameter("@begin_date", master.begin_date),
                new SqlParameter("@end_date", master.end_date));
            // Branch overlap is tested in memory on the '|' separated lists. For example,
            // "001|002" against a candidate with "002|005" shares 002, so that candidate's sheet
            // number is returned.
            HashSet<string> branches = new HashSet<string>((master.branch_list ?? "").Split('|'));
            foreach (DataRow row in dt.Rows)
            {
                foreach (string branch in row["branch_list"].ToString().Split('|'))
                {
                    // Blank pieces, such as those left by a trailing '|', never count as a shared
                    // branch. The first match in sheet_no order wins.
                    if (branch.Trim() != "" && branches.Contains(branch.Trim()))
                    {
                        return row["sheet_no"].ToString().Trim();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 主单有则修改、无则新增，明细整单替换，在一个事务中完成
        /// </summary>
        public void Save(t_rm_vipcumalativefullgift_master master, DataTable detail)
        {
            // A factory rather than one array, so each call yields new SqlParameter objects that
            // no other command has used.
            Func<SqlParameter[]> masterParameters = () => new[]
            {
                new SqlParameter("@sheet_no", master.sheet_no ?? ""), new SqlParameter("@range_flag", master.range_flag ?? ""),
                new SqlParameter("@approve_flag", master.approve_flag ?? "0"), new SqlParameter("@begin_date", master.begin_date),
                new SqlParameter("@end_date", master.end_date), new SqlParameter("@vip_type", master.vip_type ?? ""),
                new SqlParameter("@branch_list", master.branch_list ?? ""), new SqlParameter("@buy_qty", master.buy_qty),
                new SqlParameter("@gift_qty", master.gift_qty), new SqlParameter("@sheet_memo", master.sheet_memo ?? ""),
                new SqlParameter("@oper_branch", master.oper_branch ?? ""), new SqlParameter("@oper_man", master.oper_man ?? ""),
                new SqlParameter("@oper_date", master.oper_date)
            };
            // The exists check runs as its own query before the batch, and its answer decides
            // whether the master command is an update or an insert.
            bool exists = DbHelperSQL.GetSingle("select count(1) from t_rm_vipcumalativefullgift_master where sheet_no = @sheet_no",
                new SqlParameter("@sheet_no", master.sheet_no ?? "")).TryInt() > 0;
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            commands.Add(new KeyValuePair<string, SqlParameter[]>(exists
                ? "update t_rm_vipcumalativefullgift_master set range_flag = @range_flag, approve_flag = @approve_flag, begin_date = @begin_date, " +
                  "end_date = @end_date, vip_type = @vip_type, branch_list = @branch_list, buy_qty = @buy_qty, gift_qty = @gift_qty, " +
                  "sheet_memo = @sheet_memo, oper_branch = @oper_branch, oper_man = @oper_man, oper_date = @oper_date where sheet_no = @sheet_no"
                : "insert into t_rm_vipcumalativefullgift_master (sheet_no, range_flag, approve_flag, begin_date, end_date, vip_type, branch_list, " +
                  "buy_qty, gift_qty, sheet_memo, oper_branch, oper_man, oper_date) values (@sheet_no, @range_flag, @approve_flag, @begin_date, " +
                  "@end_date, @vip_type, @branch_list, @buy_qty, @gift_qty, @sheet_memo, @oper_branch, @oper_man, @oper_date)", masterParameters()));
            // The delete must come before the inserts. Together they replace the whole detail set,
            // so rows the caller dropped disappear and the rest are written afresh.
            commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_rm_vipcumalativefullgift_detail where sheet_no = @sheet_no",
                new[] { new SqlParameter("@sheet_no", master.sheet_no ?? "") }));
            // The detail table must have var_code and var_value columns. Both are trimmed, and
            // every row is written under the master's sheet number whatever sheet_no the row
            // itself carries.
            foreach (DataRow row in detail.Rows)
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_rm_vipcumalativefullgift_detail (sheet_no, var_code, var_value) " +
                    "values (@sheet_no, @var_code, @var_value)", new[]
                    {
                        new SqlParameter("@sheet_no", master.sheet_no ?? ""), new SqlParameter("@var_code", row["var_code"].ToString().Trim()),
                        new SqlParameter("@var_value", row["var_value"].ToString().Trim())
                    }));
            }
            // The commands run in list order: master first, then the detail delete, then one
            // insert per row.
            DbHelperSQL.ExecuteSqlTran(commands);
        }
    }
}
