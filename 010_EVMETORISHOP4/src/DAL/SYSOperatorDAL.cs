using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 操作员（t_sys_operator）与其数据权限（t_sys_oper_data_grant）
    /// </summary>
    public class SYSOperatorDAL
    {
        /// <summary>
        /// 操作员的数据权限编码；dataType "0" 商品类别，"1" 品牌
        /// </summary>
        public DataTable GetDataGrant(string operId, string dataType)
        {
            // operId and dataType are bound as given, with no trimming or null replacement, unlike
            // most other reads here.
            return DbHelperSQL.Query("select data_no from t_sys_oper_data_grant where oper_id = @oper_id and data_type = @data_type order by data_no",
                new SqlParameter("@oper_id", operId), new SqlParameter("@data_type", dataType));
        }

        /// <summary>
        /// 操作员名称，操作员不存在时为空串
        /// </summary>
        public string GetOperatorName(string operId)
        {
            object name = DbHelperSQL.GetSingle("select oper_name from t_sys_operator where oper_id = @oper_id",
                new SqlParameter("@oper_id", (operId ?? "").Trim()));
            return name == null ? "" : name.ToString().Trim();
        }

        /// <summary>
        /// 操作员列表的查询：编码、名称、角色（其角色中编码最小的一个）、机构、区域、状态、收银员、最后修改时间
        /// </summary>
        private const string ListSql = "select o.oper_id, o.oper_name, " +
            "(select min(x.role_id) from t_sys_oper_roles x where x.oper_id = o.oper_id) as role_id, " +
            "(select min(r.role_name) from t_sys_oper_roles x inner join t_sys_role r on r.role_id = x.role_id where x.oper_id = o.oper_id) as role_name, " +
            "o.branch_no, b.branch_name, o.area_no, a.branch_clsname, o.oper_status, o.cashier_flag, o.last_time " +
            "from t_sys_operator o left join t_bd_branch_info b on b.branch_no = o.branch_no " +
            "left join t_bd_branch_area a on a.branch_clsno = o.area_no ";

        /// <summary>
        /// 与库中密码（已加密）相同的操作员行数
        /// </summary>
        public int CountPwd(string operId, string pwd)
        {
            // The comparison is an exact string match on oper_pw, so the caller passes the value
            // in its stored form; a null from GetSingle counts as 0.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_sys_operator where oper_id = @oper_id and oper_pw = @oper_pw",
                new SqlParameter("@oper_id", operId ?? ""), new SqlParameter("@oper_pw", pwd ?? ""));
            return obj == null ? 0 : System.Convert.ToInt32(obj);
        }

        /// <summary>
        /// 修改登录密码（已加密）
        /// </summary>
        public int UpdatePwd(string operId, string pwd)
        {
            // Changing the password also stamps last_time with the server time.
            return DbHelperSQL.ExecuteSql("update t_sys_operator set oper_pw = @oper_pw, last_time = getdate() where oper_id = @oper_id",
                new SqlParameter("@oper_pw", pwd ?? ""), new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员列表：编码、名称、机构、区域中含有 key，缺省按编码排序
        /// </summary>
        public PagingBase SelectByKey(string key, PagingBase page)
        {
            // The key is trimmed and wrapped in %. Example: "10" matches any operator whose code,
            // name, branch or area contains "10". A null or blank key gives "%%", which lists
            // every operator.
            return DbHelperSQL.QueryPaging(ListSql + "where o.oper_id like @key or o.oper_name like @key or isnull(o.branch_no, '') like @key or isnull(o.area_no, '') like @key",
                "oper_id", page, new SqlParameter("@key", "%" + (key ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 操作员列表：有角色 roleId，属于区域 areaNo（操作员的区域，或其机构的类别编码以它开头），属于机构 branchNo；空的条件不限，缺省按编码排序
        /// </summary>
        public PagingBase SelectByTree(string roleId, string areaNo, string branchNo, PagingBase page)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The "1 = 1" lets each optional filter below be appended with a leading " and",
            // whichever ones apply.
            string sql = ListSql + "where 1 = 1";
            if (!string.IsNullOrEmpty(roleId))
            {
                // exists keeps one list row per operator even when the operator holds several
                // roles.
                sql += " and exists (select 1 from t_sys_oper_roles x where x.oper_id = o.oper_id and x.role_id = @role_id)";
                parameters.Add(new SqlParameter("@role_id", roleId));
            }
            if (!string.IsNullOrEmpty(areaNo))
            {
                // Example: areaNo "01" matches an operator whose own area_no is exactly "01", or
                // whose branch's branch_clsno starts with "01", such as "0102".
                sql += " and (isnull(o.area_no, '') = @area_no or isnull(b.branch_clsno, '') like @area_like)";
                parameters.Add(new SqlParameter("@area_no", areaNo));
                parameters.Add(new SqlParameter("@area_like", areaNo + "%"));
            }
            if (!string.IsNullOrEmpty(branchNo))
            {
                sql += " and o.branch_no = @branch_no";
                parameters.Add(new SqlParameter("@branch_no", branchNo));
            }
            return DbHelperSQL.QueryPaging(sql, "oper_id", page, parameters.ToArray());
        }

        /// <summary>
        /// 删除操作员及其角色、数据权限、计算机权限
        /// </summary>
        public int Delete(string operId)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // Dependent rows are deleted before the t_sys_operator row, and every statement binds
            // the same untrimmed operId.
            foreach (string table in new string[] { "t_sys_oper_roles", "t_sys_oper_data_grant", "t_sys_operator_mac", "t_sys_operator" })
            {
                commands.Add(Command("delete from " + table + " where oper_id = @oper_id", new SqlParameter("@oper_id", operId)));
            }
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 把源操作员的角色、数据权限与权限字段（数据、价格、收银、POS、手机权限）复制给各目标操作员（源操作员本身跳过）
        /// </summary>
        public int CopyRight(string srcOperId, string[] operIds)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (string operId in operIds)
            {
                string dst = (operId ?? "").Trim();
                // A target is skipped when it trims to empty or equals srcOperId; the source id is
                // not trimmed before the comparison.
                if (dst == "" || dst == srcOperId)
                {
                    continue;
                }
                // Roles and data grants are replaced wholesale: the target's rows are deleted,
                // then the source's rows are copied under the target id.
                commands.Add(Command("delete from t_sys_oper_roles where oper_id = @dst", new SqlParameter("@dst", dst)));
                commands.Add(Command("insert into t_sys_oper_roles (oper_id, role_id) select @dst, role_id from t_sys_oper_roles where oper_id = @src",
                    new SqlParameter("@dst", dst), new SqlParameter("@src", srcOperId)));
                commands.Add(Command("delete from t_sys_oper_data_grant where oper_id = @dst", new SqlParameter("@dst", dst)));
                commands.Add(Command("insert into t_sys_oper_data_grant (oper_id, data_type, data_no) select @dst, data_type, data_no from t_sys_oper_data_grant where oper_id = @src",
                    new SqlParameter("@dst", dst), new SqlParameter("@src", srcOperId)));
                string sets = "";
                foreach (string column in new string[] { "data_grant", "price_grant", "cashier_flag", "cashier_grant", "mobile_grant" })
                {
                    // Builds one assignment per column, for example "data_grant = (select
                    // s.data_grant from t_sys_operator s where s.oper_id = @src), price_grant =
                    // (...)". If the source has no row, each subquery gives NULL and those target
                    // columns are set to NULL.
                    sets += (sets == "" ? "" : ", ") + column + " = (select s." + column + " from t_sys_operator s where s.oper_id = @src)";
                }
                commands.Add(Command("update t_sys_operator set " + sets + " where oper_id = @dst",
                    new SqlParameter("@src", srcOperId), new SqlParameter("@dst", dst)));
            }
            // With no queued command, nothing is sent and the result is 0.
            return commands.Count == 0 ? 0 : DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 除 operId 外的操作员：oper_id、oper_name
        /// </summary>
        public DataTable GetOthers(string operId)
        {
            return DbHelperSQL.Query("select oper_id, oper_name from t_sys_operator where oper_id <> @oper_id order by oper_id",
                new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 解除操作员在该店铺（token）下的微营销扫码绑定
        /// </summary>
        public int ReleaseScanBinding(string operId, string token)
        {
            // The binding is cleared only when sopen_flag currently equals the token; any other
            // value is left in place, and the return value tells whether a row changed.
            return DbHelperSQL.ExecuteSql("update t_sys_operator set sopen_flag = null where oper_id = @oper_id and sopen_flag = @token",
                new SqlParameter("@oper_id", operId), new SqlParameter("@token", token ?? ""));
        }

        /// <summary>
        /// 新增操作员及其角色（oper_id、role_id）、数据权限（nos 操作员、item_flag 类型、names 编码）、计算机权限（oper_id、mac_addr）
        /// </summary>
        public int Insert(t_sys_operator oper, DataTable roles, DataTable dataGrant, DataTable macGrant)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // Generates "insert into t_sys_operator (oper_id, oper_name, oper_pw, ...) values
            // (@oper_id, @oper_name, @oper_pw, ...)", taking parameter names from OperColumns so
            // they match those built by OperParameters.
            commands.Add(Command("insert into t_sys_operator (oper_id, " + string.Join(", ", OperColumns) + ") values (@oper_id, @" + string.Join(", @", OperColumns) + ")",
                OperParameters(oper, oper.oper_id)));
            // dataType is null here, so each data-grant row takes its type from its own item_flag
            // column.
            AddGrants(commands, oper.oper_id, roles, dataGrant, null, macGrant);
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 修改操作员 operId，并以给出的行替换其角色、数据权限（类型为 dataType）、计算机权限
        /// </summary>
        public int Update(t_sys_operator oper, string operId, DataTable roles, DataTable dataGrant, DataTable macGrant, string dataType)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            List<string> sets = new List<string>();
            foreach (string column in OperColumns)
            {
                sets.Add(column + " = @" + column);
            }
            // The where clause uses the operId argument, not oper.oper_id. oper_id is not in the
            // set list, so the operator code cannot change here.
            commands.Add(Command("update t_sys_operator set " + string.Join(", ", sets) + " where oper_id = @oper_id", OperParameters(oper, operId)));
            // Old roles, data grants and computer links are deleted first, so AddGrants inserts
            // the new rows without meeting existing ones. A null table still deletes, leaving the
            // operator with none of that kind.
            foreach (string table in new string[] { "t_sys_oper_roles", "t_sys_oper_data_grant", "t_sys_operator_mac" })
            {
                commands.Add(Command("delete from " + table + " where oper_id = @oper_id", new SqlParameter("@oper_id", operId)));
            }
            AddGrants(commands, operId, roles, dataGrant, dataType, macGrant);
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        /// <summary>
        /// 操作员的全部字段
        /// </summary>
        public DataTable GetById(string operId)
        {
            return DbHelperSQL.Query("select * from t_sys_operator where oper_id = @oper_id", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员拥有该角色的行：oper_id、role_id
        /// </summary>
        public DataTable GetOperatorRole(string operId, string roleId)
        {
            return DbHelperSQL.Query("select oper_id, role_id from t_sys_oper_roles where oper_id = @oper_id and role_id = @role_id",
                new SqlParameter("@oper_id", operId ?? ""), new SqlParameter("@role_id", roleId ?? ""));
        }

        /// <summary>
        /// 操作员的角色：role_id、role_name
        /// </summary>
        public DataTable GetOperRoles(string operId)
        {
            // The left join keeps roles that have no t_sys_role row, with role_name NULL.
            return DbHelperSQL.Query("select x.role_id, r.role_name from t_sys_oper_roles x left join t_sys_role r on r.role_id = x.role_id " +
                "where x.oper_id = @oper_id order by x.role_id", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员的区域：area_no、branch_clsname（没有区域时无行）
        /// </summary>
        public DataTable GetOperArea(string operId)
        {
            // The isnull test drops operators whose area_no is NULL or empty. An area code with no
            // t_bd_branch_area row still gives a row, with a NULL name.
            return DbHelperSQL.Query("select o.area_no, a.branch_clsname from t_sys_operator o left join t_bd_branch_area a on a.branch_clsno = o.area_no " +
                "where o.oper_id = @oper_id and isnull(o.area_no, '') <> ''", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员的机构：branch_no、branch_name（没有机构时无行）
        /// </summary>
        public DataTable GetOperBranch(string operId)
        {
            // The isnull test drops operators without a branch code. A code missing from
            // t_bd_branch_info still gives a row, with a NULL name.
            return DbHelperSQL.Query("select o.branch_no, b.branch_name from t_sys_operator o left join t_bd_branch_info b on b.branch_no = o.branch_no " +
                "where o.oper_id = @oper_id and isnull(o.branch_no, '') <> ''", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员全部数据权限：data_type（0 类别 1 品牌）、data_no
        /// </summary>
        public DataTable GetDataGrantList(string operId)
        {
            return DbHelperSQL.Query("select data_type, data_no from t_sys_oper_data_grant where oper_id = @oper_id order by data_type, data_no",
                new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员数据权限的类型（0 类别 1 品牌）：一行一列，没有数据权限时无行
        /// </summary>
        public DataTable GetDataGrantType(string operId)
        {
            // An aggregate without group by always yields one row; having count(1) > 0 removes it
            // when there are no grants, so such an operator gives an empty table. If grants of
            // both types exist, min returns the smaller type code.
            return DbHelperSQL.Query("select min(data_type) as data_type from t_sys_oper_data_grant where oper_id = @oper_id having count(1) > 0",
                new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 操作员可登录的计算机：mac_addr
        /// </summary>
        public DataTable GetOperMacs(string operId)
        {
            return DbHelperSQL.Query("select mac_addr from t_sys_operator_mac where oper_id = @oper_id order by mac_addr", new SqlParameter("@oper_id", operId ?? ""));
        }

        /// <summary>
        /// 计算机：mac_id、mac_name、mac_addr，按计算机标识排序
        /// </summary>
        public DataTable GetMacs()
        {
            return DbHelperSQL.Query("select mac_id, mac_name, mac_addr from t_sys_mac order by mac_addr");
        }

        /// <summary>
        /// Columns that Insert and Update write, in the same order as the values array in
        /// OperParameters. oper_id is kept out of the list, so Update never changes the key.
        /// </summary>
        private static readonly string[] OperColumns = { "oper_name", "oper_pw", "confirm_pw", "oper_status", "branch_no", "area_no", "oper_type",
            "discount_rate", "cashier_dct_one", "cashier_dct_all", "output_rate", "sale_flag", "sale_id", "decision_flag", "mobile", "openid",
            "last_time", "cashier_flag", "approval_mac_flag", "stock_flag", "other_stock_flag", "audit_flag", "wxlongin_flag", "applongin_flag",
            "cashier_grant", "mobile_grant", "price_grant", "data_grant", "home_data_flag", "member_salesperson", "columnset_oper", "super_grant_flag" };

        private static SqlParameter[] OperParameters(t_sys_operator o, string operId)
        {
            // Each value sits at the index of its column in OperColumns, and the loop pairs them
            // by position. A column added there needs its value here at the same place, or names
            // and values no longer line up.
            object[] values = { o.oper_name, o.oper_pw, o.confirm_pw, o.oper_status, o.branch_no, o.area_no, o.oper_type,
                o.discount_rate, o.cashier_dct_one, o.cashier_dct_all, o.output_rate, o.sale_flag, o.sale_id, o.Decision_Flag, o.Mobile, o.OpenId,
                o.last_time, o.cashier_flag, o.approval_mac_flag, o.stock_flag, o.other_stock_flag, o.audit_flag, o.wxlongin_flag, o.AppLongin_flag,
                o.cashier_grant, o.mobile_grant, o.price_grant, o.data_grant, o.Home_data_flag, o.Member_salesperson, o.Columnset_oper, o.SuperGrant_flag };
            // @oper_id comes from the argument, so Insert passes oper.oper_id and Update passes
            // its own operId.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@oper_id", operId) };
            for (int i = 0; i < OperColumns.Length; i++)
            {
                // Null values become DBNull, so those columns are written as SQL NULL.
                parameters.Add(new SqlParameter("@" + OperColumns[i], values[i] ?? (object)System.DBNull.Value));
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Appends insert commands to the caller's list, so they run in the same ExecuteSqlTran
        /// batch as the operator insert or update. A null table adds no rows of that kind, and role
        /// and computer codes are trimmed before binding.
        /// </summary>
        private static void AddGrants(List<KeyValuePair<string, SqlParameter[]>> commands, string operId, DataTable roles, DataTable dataGrant, string dataType, DataTable macGrant)
        {
            if (roles != null)
            {
                foreach (DataRow row in roles.Rows)
                {
                    commands.Add(Command("insert into t_sys_oper_roles (oper_id, role_id) values (@oper_id, @role_id)",
                        new SqlParameter("@oper_id", operId), new SqlParameter("@role_id", row["role_id"].ToString().Trim())));
                }
            }
            if (dataGrant != null)
            {
                foreach (DataRow row in dataGrant.Rows)
                {
                    // A non-null dataType overrides item_flag for every row. For example, Update
                    // with dataType "1" stores each names code with data_type "1", whatever its
                    // item_flag.
                    commands.Add(Command("insert into t_sys_oper_data_grant (oper_id, data_type, data_no) values (@oper_id, @data_type, @data_no)",
                        new SqlParameter("@oper_id", operId), new SqlParameter("@data_type", dataType ?? row["item_flag"].ToString().Trim()),
                        new SqlParameter("@data_no", row["names"].ToString().Trim())));
                }
            }
            if (macGrant != null)
            {
                foreach (DataRow row in macGrant.Rows)
                {
                    commands.Add(Command("insert into t_sys_operator_mac (oper_id, mac_addr) values (@oper_id, @mac_addr)",
                        new SqlParameter("@oper_id", operId), new SqlParameter("@mac_addr", row["mac_addr"].ToString().Trim())));
                }
            }
        }

        /// <summary>
        /// Pairs SQL text with its parameters in the form that ExecuteSqlTran takes.
        /// </summary>
        private static KeyValuePair<string, SqlParameter[]> Command(string sql, params SqlParameter[] parameters)
        {
            return new KeyValuePair<string, SqlParameter[]>(sql, parameters);
        }

        /// <summary>
        /// 保存特殊注册信息：有则修改，无则新增（当前时间）
        /// </summary>
        public void SaveRegInfo(string lockKey, string dbName, string funcId, string regInfo)
        {
            // These parameters serve only the update; the insert below builds a new set with the
            // same values.
            SqlParameter[] keys =
            {
                new SqlParameter("@lock_key", lockKey ?? ""), new SqlParameter("@db_name", dbName ?? ""),
                new SqlParameter("@func_id", funcId ?? ""), new SqlParameter("@reg_info", regInfo ?? "")
            };
            int rows = DbHelperSQL.ExecuteSql("update t_sys_special_reg set reg_info = @reg_info, oper_date = getdate() " +
                "where lock_key = @lock_key and db_name = @db_name and func_id = @func_id", keys);
            // When no row is updated, no record exists yet for this lock_key, db_name and func_id,
            // so one is inserted; both paths set oper_date to the server time.
            if (rows == 0)
            {
                DbHelperSQL.ExecuteSql("insert into t_sys_special_reg (lock_key, db_name, func_id, reg_info, oper_date) " +
                    "values (@lock_key, @db_name, @func_id, @reg_info, getdate())",
                    new SqlParameter("@lock_key", lockKey ?? ""), new SqlParameter("@db_name", dbName ?? ""),
                    new SqlParameter("@func_id", funcId ?? ""), new SqlParameter("@reg_info", regInfo ?? ""));
            }
        }

        /// <summary>
        /// 操作员存在且状态不是停用
        /// </summary>
        public bool ExistsActive(string operId)
        {
            // An operator with a NULL status counts as active, because isnull turns it into an
            // empty string; only '停用' excludes the operator.
            object count = DbHelperSQL.GetSingle("select count(1) from t_sys_operator where oper_id = @oper_id and isnull(oper_status, '') <> '停用'",
                new SqlParameter("@oper_id", (operId ?? "").Trim()));
            // Convert.ToInt32 turns a null result into 0, which gives false.
            return System.Convert.ToInt32(count) > 0;
        }
    }
}
