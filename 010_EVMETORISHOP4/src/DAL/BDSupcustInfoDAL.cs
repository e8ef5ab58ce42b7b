/*
 * Reads and maintains suppliers and customers in t_bd_supcust_info, where supcust_no plus
 * supcust_flag key a unit and 'S' marks a supplier. Several queries append optional filters to a
 * base statement, each with its own parameter. SelectSupByBranch and ExistsByBranch build the
 * branch filter the same way. Insert and Update take the column list, the value list and the set
 * list from the single InfoColumns array through InfoParameters. Update can also replace the
 * unit's rows in t_bd_supcust_item inside the same transaction, and UpdateItemSaleWay pushes a new
 * sale way onto the unit's items.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 供应商、客户（t_bd_supcust_info）：supcust_flag 'S' 为供应商
    /// </summary>
    public class BDSupcustInfoDAL
    {
        /// <summary>
        /// 机构可用的供应商：supcust_no、sup_name、supcust_clsno（区域）、item_cls_no
        /// </summary>
        /// <param name="supNo">只取此供应商，空为不限</param>
        /// <param name="branchNos">可用机构，空为不限；限定时取未指定机构（branch_grant 为空）或 branch_grant 中有其一的供应商</param>
        /// <param name="srchKey">编码或名称中的文字，空为不限</param>
        public DataTable SelectSupByBranch(string supNo, List<string> branchNos, string srchKey)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The base query always limits rows to suppliers. Each block below appends an
            // and-clause with its parameter only when that filter is given.
            string sql = "select supcust_no, sup_name, supcust_clsno, item_cls_no from t_bd_supcust_info where supcust_flag = 'S'";
            // supNo is tested for null or empty, not for blank, before it is trimmed.
            if (!string.IsNullOrEmpty(supNo))
            {
                sql += " and supcust_no = @sup_no";
                parameters.Add(new SqlParameter("@sup_no", supNo.Trim()));
            }
            // Only a null list means no branch limit. An empty list still adds the clause with
            // just its first term, which keeps only suppliers without a branch_grant. Example:
            // ["01","02"] gives "and (isnull(branch_grant, '') = '' or charindex(@branch0,
            // branch_grant) > 0 or charindex(@branch1, branch_grant) > 0)".
            if (branchNos != null)
            {
                List<string> terms = new List<string>();
                terms.Add("isnull(branch_grant, '') = ''");
                for (int i = 0; i < branchNos.Count; i++)
                {
                    // charindex tests whether the branch number occurs anywhere in the
                    // branch_grant text, so one grant string can name several branches. The index
                    // in the parameter name gives each branch its own name.
                    terms.Add("charindex(@branch" + i + ", branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            if (!string.IsNullOrEmpty(srchKey))
            {
                sql += " and (supcust_no like @key or sup_name like @key)";
                parameters.Add(new SqlParameter("@key", "%" + srchKey.Trim() + "%"));
            }
            // The order by goes after all filters. Parameters bind by name, so their order in the
            // array does not matter.
            return DbHelperSQL.Query(sql + " order by supcust_no", parameters.ToArray());
        }

        /// <summary>
        /// 编码 supcustNo、类型 flag 的供应商/客户是否存在；branchNos 不为 null 时还须未指定机构（branch_grant 为空）或 branch_grant 中有其一
        /// </summary>
        public bool ExistsByBranch(string supcustNo, string flag, List<string> branchNos)
        {
            // Applies the same branch rule as SelectSupByBranch to a single code and flag, reduced
            // to a count.
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()),
                new SqlParameter("@flag", (flag ?? "").Trim())
            };
            string sql = "select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @flag";
            if (branchNos != null)
            {
                List<string> terms = new List<string> { "isnull(branch_grant, '') = ''" };
                for (int i = 0; i < branchNos.Count; i++)
                {
                    terms.Add("charindex(@branch" + i + ", branch_grant) > 0");
                    parameters.Add(new SqlParameter("@branch" + i, branchNos[i]));
                }
                sql += " and (" + string.Join(" or ", terms) + ")";
            }
            // True only when some row passes every appended condition.
            return DbHelperSQL.GetSingle(sql, parameters.ToArray()).TryInt() > 0;
        }

        /// <summary>
        /// 供应商名称，不存在时为空串
        /// </summary>
        public string GetSupName(string supcustNo)
        {
            object name = DbHelperSQL.GetSingle("select sup_name from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            // No row gives "". The name is trimmed, so padding from the column is not returned.
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 供应商的经营方式 sale_way（A 购销 B 代销 C 联营 D 租赁 F 扣率代销）与扣率 discount；不存在时为空表
        /// </summary>
        public DataTable GetSaleWay(string supcustNo)
        {
            // Returns the raw sale_way code, unlike the lists that pass it through SaleWayText.
            return DbHelperSQL.Query("select sale_way, discount from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
        }

        /// <summary>
        /// 编码为 supcustNo、类型 supcust_flag 为 supcustFlag 的往来单位是否存在
        /// </summary>
        public bool Exists(string supcustNo, string supcustFlag)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no and supcust_flag = @supcust_flag",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()), new SqlParameter("@supcust_flag", supcustFlag ?? ""));
            // count(1) always returns one value, so Convert.ToInt32 gets a number.
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 供应商 supNo 的档案（各列），不存在时为空表
        /// </summary>
        public DataTable SelectSup(string supNo)
        {
            return DbHelperSQL.Query("select * from t_bd_supcust_info where supcust_no = @sup_no and supcust_flag = 'S'",
                new SqlParameter("@sup_no", (supNo ?? "").Trim()));
        }

        /// <summary>
        /// 往来单位 supcustNo 在 t_fm_recpay_flow 中未结算（check_flag 不为 1）的行数
        /// </summary>
        public int CountUnsettled(string supcustNo)
        {
            // isnull maps a null check_flag to '0', so rows never marked are counted as unsettled,
            // along with any value other than '1'.
            return DbHelperSQL.GetSingle("select count(1) from t_fm_recpay_flow where supcust_no = @supcust_no and isnull(check_flag, '0') <> '1'",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim())).TryInt();
        }

        /// <summary>
        /// 机构是否存在
        /// </summary>
        public bool ExistsBranch(string branchNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_branch_info where branch_no = @branch_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 会员卡号是否存在
        /// </summary>
        public bool ExistsVip(string cardId)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_rm_vip_info where card_id = @card_id",
                new SqlParameter("@card_id", (cardId ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 营业执照号为 shopCard、类型 flag 的往来单位：supcust_no
        /// </summary>
        public DataTable SelectByShopCard(string shopCard, string flag)
        {
            // Can return several rows, because nothing here makes shopcard unique. An empty table
            // means no unit of that type uses the number.
            return DbHelperSQL.Query("select supcust_no from t_bd_supcust_info where shopcard = @shopcard and supcust_flag = @flag",
                new SqlParameter("@shopcard", (shopCard ?? "").Trim()), new SqlParameter("@flag", (flag ?? "").Trim()));
        }

        /// <summary>
        /// 类型 flag 中除 supcustNo 外名称为 supName 的往来单位是否存在
        /// </summary>
        public bool ExistsName(string supName, string supcustNo, string flag)
        {
            // Leaving supcustNo out of the count lets a unit being edited keep its own name.
            // Example: unit S01 renamed to its current name finds no other match and returns
            // false.
            return DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where sup_name = @sup_name and supcust_no <> @supcust_no and supcust_flag = @flag",
                new SqlParameter("@sup_name", (supName ?? "").Trim()), new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()),
                new SqlParameter("@flag", (flag ?? "").Trim())).TryInt() > 0;
        }

        /// <summary>
        /// 往来单位档案中界面维护的列
        /// </summary>
        private static readonly string[] InfoColumns =
        {
            "sup_name", "branch_grant", "discount", "acc_level", "other1", "backup_amt", "vip_card_id", "check_out_date", "check_out_day",
            "check_out_flag", "credit_amt", "oper_id", "order_flag", "mobile", "memo", "pay_flag", "po_cycle", "reg_type", "sale_way",
            "shopcard", "sub_no", "sup_acct_back", "sup_acct_no", "sup_acct_name", "sup_addr", "sup_email", "sup_fax", "sup_man",
            "sup_tax_no", "sup_tel", "sup_type", "supcust_clsno", "zip", "item_cls_no", "item_cls_name"
        };

        /// <summary>
        /// Builds the two key parameters plus one parameter per InfoColumns entry, read by
        /// reflection. Every entry must match a public property name of t_bd_supcust_info exactly:
        /// GetProperty returns null for an unknown name, and the GetValue call then throws. Adding
        /// a name to InfoColumns puts it into both Insert and Update.
        /// </summary>
        private static SqlParameter[] InfoParameters(MODEL.t_bd_supcust_info model)
        {
            List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@supcust_no", (model.supcust_no ?? "").Trim()),
                new SqlParameter("@supcust_flag", (model.supcust_flag ?? "").Trim())
            };
            foreach (string column in InfoColumns)
            {
                object value = typeof(MODEL.t_bd_supcust_info).GetProperty(column).GetValue(model, null);
                // A null property value becomes DBNull, so the column is written as SQL NULL.
                parameters.Add(new SqlParameter("@" + column, value ?? (object)System.DBNull.Value));
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// 新增往来单位
        /// </summary>
        public int Insert(MODEL.t_bd_supcust_info model)
        {
            // The value list is "@" plus the names joined with ", @", which gives "@sup_name,
            // @branch_grant, …" in the same order as the column list. modify_date is stamped by
            // the database clock.
            return DbHelperSQL.ExecuteSql("insert into t_bd_supcust_info (supcust_no, supcust_flag, " + string.Join(", ", InfoColumns) + ", modify_date) " +
                "values (@supcust_no, @supcust_flag, @" + string.Join(", @", InfoColumns) + ", getdate())", InfoParameters(model));
        }

        /// <summary>
        /// 修改往来单位；dtItems 不为 null 时在同一事务中以其行替换该单位的商品（t_bd_supcust_item）
        /// </summary>
        public int Update(MODEL.t_bd_supcust_info model, DataTable dtItems)
        {
            // Every InfoColumns column is overwritten, so a null model property clears the stored
            // value instead of keeping it.
            List<string> sets = new List<string>();
            foreach (string column in InfoColumns)
            {
                sets.Add(column + " = @" + column);
            }
            // The header update is first in the list. The item inserts below read sale_way back
            // from t_bd_supcust_info, so when the commands run in list order they see the value
            // this update writes.
            var commands = new List<KeyValuePair<string, SqlParameter[]>>
            {
                new KeyValuePair<string, SqlParameter[]>("update t_bd_supcust_info set " + string.Join(", ", sets) + ", modify_date = getdate() " +
                    "where supcust_no = @supcust_no and supcust_flag = @supcust_flag", InfoParameters(model))
            };
            // A null dtItems leaves the item rows alone. An empty table still deletes all of them.
            if (dtItems != null)
            {
                string supNo = (model.supcust_no ?? "").Trim();
                string flag = (model.supcust_flag ?? "").Trim();
                // Deletes every item row of the unit first; one insert per kept row then rebuilds
                // them.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_bd_supcust_item where supcust_no = @supcust_no and supcust_flag = @flag",
                    new[] { new SqlParameter("@supcust_no", supNo), new SqlParameter("@flag", flag) }));
                List<string> saved = new List<string>();
                foreach (DataRow row in dtItems.Rows)
                {
                    // A deleted DataRow cannot be read by column name without throwing, so it maps
                    // to "" and is skipped like a blank code.
                    string itemNo = row.RowState == DataRowState.Deleted ? "" : row["item_no"].ToString().Trim();
                    // For a repeated item number, only the first row and its prices are used.
                    if (itemNo == "" || saved.Contains(itemNo))
                    {
                        continue;
                    }
                    saved.Add(itemNo);
                    // The insert selects from t_bd_item_info, so an item number not found there
                    // adds no row and raises no error. default_flag is '1' only when the item's
                    // main_supcust is this unit.
                    commands.Add(new KeyValuePair<string, SqlParameter[]>(
                        "insert into t_bd_supcust_item (item_no, supcust_no, supcust_flag, appointed_price, top_price, bottom_price, last_price, sale_way, default_flag) " +
                        "select i.item_no, @supcust_no, @flag, @appointed_price, @top_price, @bottom_price, @last_price, " +
                        "(select s.sale_way from t_bd_supcust_info s where s.supcust_no = @supcust_no and s.supcust_flag = @flag), " +
                        "case when i.main_supcust = @supcust_no then '1' else '0' end from t_bd_item_info i where i.item_no = @item_no",
                        new[]
                        {
                            new SqlParameter("@item_no", itemNo), new SqlParameter("@supcust_no", supNo), new SqlParameter("@flag", flag),
                            new SqlParameter("@appointed_price", row["appointed_price"].TryDec(0)),
                            ItemPrice(row, "top_price"),
                            ItemPrice(row, "bottom_price"),
                            ItemPrice(row, "last_price")
                        }));
                }
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 行中某价格列的参数（@列名），没有此列或为空时为 null
        /// </summary>
        private static SqlParameter ItemPrice(DataRow row, string column)
        {
            // Typed as Decimal, so a DBNull value still has a SQL type. A missing column or a cell
            // of only spaces gives NULL, and any other text goes through TryDec(0).
            // appointed_price does not use this helper and has no missing-column check.
            SqlParameter parameter = new SqlParameter("@" + column, SqlDbType.Decimal);
            bool empty = !row.Table.Columns.Contains(column) || row[column].ToString().Trim() == "";
            parameter.Value = empty ? (object)System.DBNull.Value : row[column].TryDec(0);
            return parameter;
        }

        /// <summary>
        /// 主供应商为 supcustNo 的商品改经营方式（item_sup_flag）为 saleWay；改为联营 C、租赁 D 时删除这些商品的库存记录。返回修改的商品数
        /// </summary>
        public int UpdateItemSaleWay(string supcustNo, string saleWay)
        {
            string supNo = (supcustNo ?? "").Trim();
            // Only this first count is returned. The link update and stock delete below do not add
            // to it.
            int count = DbHelperSQL.ExecuteSql("update t_bd_item_info set item_sup_flag = @sale_way where main_supcust = @supcust_no",
                new SqlParameter("@sale_way", (saleWay ?? "").Trim()), new SqlParameter("@supcust_no", supNo));
            // Updates all of this supplier's link rows, including those for items whose main
            // supplier is another unit.
            DbHelperSQL.ExecuteSql("update t_bd_supcust_item set sale_way = @sale_way where supcust_no = @supcust_no and supcust_flag = 'S'",
                new SqlParameter("@sale_way", (saleWay ?? "").Trim()), new SqlParameter("@supcust_no", supNo));
            // Only exactly "C" or "D" triggers the delete. It removes t_im_branch_stock rows in
            // every branch for each item whose main supplier is this unit.
            if (saleWay == "C" || saleWay == "D")
            {
                DbHelperSQL.ExecuteSql("delete from t_im_branch_stock where item_no in (select item_no from t_bd_item_info where main_supcust = @supcust_no)",
                    new SqlParameter("@supcust_no", supNo));
            }
            return count;
        }

        /// <summary>
        /// 以 prefix 开头、长度为 totalLength 的往来单位编码中最大的流水号（去掉前缀后的数字），没有时为 0
        /// </summary>
        public long GetMaxSerial(string prefix, int totalLength)
        {
            // LIKE and the length test narrow the candidates, and the loop parses what follows the
            // prefix. Example: prefix "S", length 5, codes S0007, S0012 and SAB12 give 12. No
            // match gives 0.
            DataTable dt = DbHelperSQL.Query("select supcust_no from t_bd_supcust_info where supcust_no like @prefix and len(supcust_no) = @total_len",
                new SqlParameter("@prefix", prefix + "%"), new SqlParameter("@total_len", totalLength));
            long max = 0;
            foreach (DataRow row in dt.Rows)
            {
                long serial;
                // A remainder that is not a whole number, such as AB12, fails TryParse and is
                // skipped instead of failing.
                if (long.TryParse(row[0].ToString().Trim().Substring(prefix.Length), out serial) && serial > max)
                {
                    max = serial;
                }
            }
            return max;
        }

        /// <summary>
        /// 主供应商为 supcustNo 的商品数
        /// </summary>
        public int CountItems(string supcustNo)
        {
            return DbHelperSQL.GetSingle("select count(1) from t_bd_item_info where main_supcust = @supcust_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim())).TryInt();
        }

        /// <summary>
        /// 往来单位的业务：单据（t_im_sheet_master 的 sheet_no）与库存流水（t_im_flow 的 voucher_no）
        /// </summary>
        public DataTable SelectBusiness(string supcustNo)
        {
            // union all keeps duplicates and returns one column named sheet_no for both sources.
            return DbHelperSQL.Query("select sheet_no from t_im_sheet_master where supcust_no = @supcust_no " +
                "union all select voucher_no from t_im_flow where supcust_no = @supcust_no", new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
        }

        /// <summary>
        /// 编码为 supcustNo 的往来单位行数（供应商与客户都算）
        /// </summary>
        public int CountByNo(string supcustNo)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_supcust_info where supcust_no = @supcust_no",
                new SqlParameter("@supcust_no", (supcustNo ?? "").Trim()));
            // Counts rows with the code regardless of supcust_flag, so a supplier and a customer
            // sharing a code give 2.
            return System.Convert.ToInt32(count);
        }
    }
}
