/*
 * Stores points rules per vip_type in three tables: give settings in t_rm_vip_giveset, variable
 * values in t_rm_vip_reference, and amount or item-class rows in t_rm_vip_set. Each write acts as
 * an upsert. SaveVipGiveSet updates and inserts only when no row changed, UpdateScoreRule deletes
 * and re-inserts each key in one transaction, and InsertVipSet counts first and then updates or
 * inserts. vip_type is trimmed before every binding, so stored and looked-up keys agree. Whenever
 * a parameter array goes to a second command it passes through Clone, because a SqlParameter can
 * belong to only one command's parameter collection at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 积分规则：t_rm_vip_reference（vip_type、sys_var_id、sys_var_value）、t_rm_vip_set（积分明细）、t_rm_vip_giveset（赠送积分）
    /// </summary>
    public class RMVipSetDAL
    {
        /// <summary>
        /// vip_type is trimmed here but give_type is not.
        /// </summary>
        public DataTable GetVipGiveSetInfo(string vipType, string giveType)
        {
            return DbHelperSQL.Query("select give_flag, give_val from t_rm_vip_giveset where vip_type = @vip_type and give_type = @give_type",
                new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@give_type", giveType ?? ""));
        }

        public int SaveVipGiveSet(string vipType, string giveType, string giveFlag, string giveVal, string operId)
        {
            SqlParameter[] parameters =
            {
                new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@give_type", giveType ?? ""),
                new SqlParameter("@give_flag", giveFlag ?? ""), new SqlParameter("@give_val", giveVal ?? ""), new SqlParameter("@oper_id", operId ?? "")
            };
            // The update is tried first; rows holds the affected count.
            int rows = DbHelperSQL.ExecuteSql("update t_rm_vip_giveset set give_flag = @give_flag, give_val = @give_val, oper_id = @oper_id, oper_date = getdate() " +
                "where vip_type = @vip_type and give_type = @give_type", parameters);
            // When no row was changed, the same values are inserted. The parameters are cloned
            // because the original array is already attached to the update command.
            if (rows == 0)
            {
                rows = DbHelperSQL.ExecuteSql("insert into t_rm_vip_giveset (vip_type, give_type, give_flag, give_val, oper_id, oper_date) " +
                    "values (@vip_type, @give_type, @give_flag, @give_val, @oper_id, getdate())", Clone(parameters));
            }
            // Returns the update's count, or the insert's when the update touched nothing.
            return rows;
        }

        /// <summary>
        /// Each Hashtable key is a sys_var_id and its value the new sys_var_value. Variables whose
        /// keys are not in ht are left as they are.
        /// </summary>
        public int UpdateScoreRule(string vipType, Hashtable ht)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            foreach (DictionaryEntry entry in ht)
            {
                string varId = entry.Key.ToString();
                // A null value is stored as an empty string rather than skipped.
                string value = entry.Value == null ? "" : entry.Value.ToString();
                // Deleting before inserting replaces any existing row for the pair. Each command
                // builds its own parameters, so no instance is shared between commands.
                commands.Add(new KeyValuePair<string, SqlParameter[]>("delete from t_rm_vip_reference where vip_type = @vip_type and sys_var_id = @sys_var_id",
                    new[] { new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@sys_var_id", varId) }));
                commands.Add(new KeyValuePair<string, SqlParameter[]>("insert into t_rm_vip_reference (vip_type, sys_var_id, sys_var_value) values (@vip_type, @sys_var_id, @sys_var_value)",
                    new[] { new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@sys_var_id", varId), new SqlParameter("@sys_var_value", value) }));
            }
            // All deletes and inserts go to ExecuteSqlTran as one list; an empty Hashtable yields
            // an empty list.
            return DbHelperSQL.ExecuteSqlTran(commands);
        }

        public DataTable GetScoreRule(string vipType, string varId)
        {
            string sql = "select sys_var_id as SYS_VAR_ID, sys_var_value as SYS_VAR_VALUE from t_rm_vip_reference where vip_type = @vip_type";
            // A null or empty varId returns every variable of the type.
            if (!string.IsNullOrEmpty(varId))
            {
                sql += " and sys_var_id = @sys_var_id";
            }
            // @sys_var_id is bound even when the filter omits it. Columns are aliased in upper
            // case, so callers read SYS_VAR_ID and SYS_VAR_VALUE.
            return DbHelperSQL.Query(sql + " order by sys_var_id", new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@sys_var_id", varId ?? ""));
        }

        /// <summary>
        /// A rule is identified by vip_type, jf_type, vip_item_cls, low_amt and high_amt. An
        /// isUpdate of 0 leaves an existing rule untouched.
        /// </summary>
        public int InsertVipSet(t_rm_vip_set model, int isUpdate)
        {
            // Null numeric fields are bound as 0, so a rule without high_amt is both matched and
            // stored with 0.
            SqlParameter[] parameters =
            {
                new SqlParameter("@vip_type", (model.vip_type ?? "").Trim()), new SqlParameter("@jf_type", model.jf_type ?? ""),
                new SqlParameter("@vip_item_cls", (model.vip_item_cls ?? "").Trim()), new SqlParameter("@low_amt", model.low_amt ?? 0),
                new SqlParameter("@high_amt", model.high_amt ?? 0), new SqlParameter("@vip_amt", model.vip_amt ?? 0),
                new SqlParameter("@vip_num", model.vip_num ?? 0), new SqlParameter("@memo", model.memo ?? "")
            };
            const string match = " where vip_type = @vip_type and jf_type = @jf_type and vip_item_cls = @vip_item_cls and low_amt = @low_amt and high_amt = @high_amt";
            bool exists = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_set" + match, Clone(parameters)).TryInt() > 0;
            if (exists)
            {
                // An existing key with isUpdate 0 writes nothing and returns 0.
                if (isUpdate == 0)
                {
                    return 0;
                }
                // Only vip_amt, vip_num and memo change; the key columns stay. The method returns
                // 1 without checking the affected count.
                DbHelperSQL.ExecuteSql("update t_rm_vip_set set vip_amt = @vip_amt, vip_num = @vip_num, memo = @memo" + match, Clone(parameters));
                return 1;
            }
            // A new key is inserted, giving 1 when a row was written and 0 otherwise.
            return DbHelperSQL.ExecuteSql("insert into t_rm_vip_set (vip_type, jf_type, vip_item_cls, low_amt, high_amt, vip_amt, vip_num, memo) " +
                "values (@vip_type, @jf_type, @vip_item_cls, @low_amt, @high_amt, @vip_amt, @vip_num, @memo)", Clone(parameters)) > 0 ? 1 : 0;
        }

        public int DelVipSet(string vipType, string jfType, string code)
        {
            // For jf_type 5 to 8 the code is a flow_id parsed as a number; for other types it is a
            // vip_item_cls. DelVipSet("A", "6", "12") deletes flow_id 12, while DelVipSet("A",
            // "2", "01 ") deletes item class "01".
            bool range = jfType == "5" || jfType == "6" || jfType == "7" || jfType == "8";
            // Both @flow_id and @code are bound on every call; only the one named in the chosen
            // clause is used.
            return DbHelperSQL.ExecuteSql("delete from t_rm_vip_set where vip_type = @vip_type and jf_type = @jf_type and " +
                (range ? "flow_id = @flow_id" : "vip_item_cls = @code"),
                new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@jf_type", jfType ?? ""),
                new SqlParameter("@flow_id", (code ?? "").TryDec()), new SqlParameter("@code", (code ?? "").Trim()));
        }

        public DataTable GetVipSetList(string vipType, string jfType)
        {
            // For jf_type 9, vip_item_cls holds a brand, so item_name comes from t_bd_item_brand;
            // for other types it comes from t_bd_item_cls. Both joins key on vip_item_cls.
            return DbHelperSQL.Query("select s.flow_id, s.vip_type, s.jf_type, s.vip_item_cls, " +
                "case when s.jf_type = '9' then b.item_brandname else c.item_clsname end as item_name, s.low_amt, s.high_amt, s.vip_amt, s.vip_num " +
                "from t_rm_vip_set s left join t_bd_item_cls c on c.item_clsno = s.vip_item_cls left join t_bd_item_brand b on b.item_brand = s.vip_item_cls " +
                "where s.vip_type = @vip_type and s.jf_type = @jf_type order by s.low_amt, s.vip_item_cls",
                new SqlParameter("@vip_type", (vipType ?? "").Trim()), new SqlParameter("@jf_type", jfType ?? ""));
        }

        /// <summary>
        /// Gives each command its own parameter instances with the same names and values.
        /// </summary>
        private static SqlParameter[] Clone(SqlParameter[] parameters)
        {
            SqlParameter[] copy = new SqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = (SqlParameter)((System.ICloneable)parameters[i]).Clone();
            }
            return copy;
        }
    }
}
