using System.Data;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EVMETOR.Common;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 会员
    /// </summary>
    public class RMVipInfoDAL
    {
        /// <summary>
        /// 会员附加属性 V1…V9、V0 与特殊日期 D1…D3 的名称和使用标志（基础代码类型 t_bd_base_code_type）
        /// </summary>
        public DataTable GetProName()
        {
            return DbHelperSQL.Query("select upper(type_no) as type_no, type_name, use_flag from t_bd_base_code_type " +
                "where upper(type_no) in ('V1','V2','V3','V4','V5','V6','V7','V8','V9','V0','D1','D2','D3') order by type_no");
        }

        /// <summary>
        /// 按卡号或卡面号查找会员（含会员类型名称与是否积分卡）。会员按片区管理（vipManageByArea 为 1）且不是总部登录时，
        /// 限于登录门店发的卡，片区登录时为片区（机构类别前缀 areaNo）内门店发的卡
        /// </summary>
        public t_rm_vip_info GetVipInfo(Dictionary<string, string> condi)
        {
            string Value(string key)
            {
                string value;
                return condi.TryGetValue(key, out value) && value != null ? value.Trim() : "";
            }
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@card_id", Value("card_id")) };
            string sql = "select v.card_id, v.card_no, v.card_type, t.type_name, v.vip_name, t.acc_flag, v.acc_num, v.dec_num, v.card_status, " +
                "v.vip_start_date, v.vip_end_date, v.pass, v.branch_no from t_rm_vip_info v left join t_rm_vip_type t on t.type_id = v.card_type " +
                "where (v.card_id = @card_id or v.card_no = @card_id)";
            if (Value("vipManageByArea") == "1" && Value("loginBranchNo") != "0000")
            {
                if (Value("isAreaLogin").Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    sql += " and v.branch_no in (select branch_no from t_bd_branch_info where branch_clsno like @area_no)";
                    parameters.Add(new SqlParameter("@area_no", Value("areaNo") + "%"));
                }
                else
                {
                    sql += " and v.branch_no = @login_branch_no";
                    parameters.Add(new SqlParameter("@login_branch_no", Value("loginBranchNo")));
                }
            }
            DataTable dt = DbHelperSQL.Query(sql + " order by case when v.card_id = @card_id then 0 else 1 end", parameters.ToArray());
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            t_rm_vip_info model = new t_rm_vip_info
            {
                card_id = SIString.TryStr(row["card_id"]).Trim(),
                card_no = SIString.TryStr(row["card_no"]).Trim(),
                card_type = SIString.TryStr(row["card_type"]).Trim(),
                Type_Name = SIString.TryStr(row["type_name"]).Trim(),
                vip_name = SIString.TryStr(row["vip_name"]).Trim(),
                AccingFlag = SIString.TryStr(row["acc_flag"]).Trim(),
                acc_num = row["acc_num"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(row["acc_num"]),
                dec_num = row["dec_num"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(row["dec_num"]),
                card_status = SIString.TryStr(row["card_status"], "0").Trim(),
                vip_start_date = row["vip_start_date"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["vip_start_date"]),
                vip_end_date = row["vip_end_date"] == DBNull.Value ? DateTime.MaxValue : Convert.ToDateTime(row["vip_end_date"]),
                pass = SIString.TryStr(row["pass"]),
                branch_no = SIString.TryStr(row["branch_no"]).Trim()
            };
            model.now_acc_num = (model.acc_num ?? 0) - (model.dec_num ?? 0);
            model.vip_name_hidden = model.vip_name.Length <= 1 ? model.vip_name : model.vip_name.Substring(0, 1) + new string('*', model.vip_name.Length - 1);
            return model;
        }

        /// <summary>
        /// 积分冲减：会员 dec_num 加 thisScore、now_acc_num 随之减少，并写积分流水 t_rm_vip_acclist（oper_type 为冲减方式，remain_acc 为冲减后积分）
        /// （积分冲减一行；兑换礼品时每种礼品一行，积分为该礼品的兑换积分），同一事务内完成。成功返回 0，失败返回 -1 与原因
        /// </summary>
        public int ScoreDec(t_rm_vip_info model, List<t_rm_vip_good> vipGoods, decimal thisScore, ref string ret, int decType,
            string flowNo, SqlTransaction trans, string operGuid)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            commands.Add(new KeyValuePair<string, SqlParameter[]>(
                "update t_rm_vip_info set now_acc_num = isnull(acc_num, 0) - isnull(dec_num, 0) - @score, dec_num = isnull(dec_num, 0) + @score where card_id = @card_id",
                new[] { new SqlParameter("@score", thisScore), new SqlParameter("@card_id", model.card_id ?? "") }));
            const string flowSql = "insert into t_rm_vip_acclist (card_id, card_no, branch_no, oper_id, oper_date, oper_type, acc_num, remain_acc, item_no, item_barcode, " +
                "item_qty, flow_no, memo, oper_guid) select card_id, card_no, @branch_no, @oper_id, getdate(), @oper_type, @acc_num, now_acc_num, @item_no, @item_barcode, " +
                "@item_qty, @flow_no, @memo, @oper_guid from t_rm_vip_info where card_id = @card_id";
            Func<decimal, t_rm_vip_good, SqlParameter[]> flow = (accNum, good) => new[]
            {
                new SqlParameter("@card_id", model.card_id ?? ""), new SqlParameter("@branch_no", model.branch_no ?? ""),
                new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@oper_type", decType.ToString()),
                new SqlParameter("@acc_num", -accNum), new SqlParameter("@item_no", good == null ? "" : good.item_no ?? ""),
                new SqlParameter("@item_barcode", good == null ? "" : good.item_barcode ?? ""),
                new SqlParameter("@item_qty", good == null ? 0 : good.vg_num), new SqlParameter("@flow_no", flowNo ?? ""),
                new SqlParameter("@memo", model.memo ?? ""), new SqlParameter("@oper_guid", operGuid ?? "")
            };
            if (vipGoods == null || vipGoods.Count == 0)
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>(flowSql, flow(thisScore, null)));
            }
            else
            {
                foreach (t_rm_vip_good good in vipGoods)
                {
                    commands.Add(new KeyValuePair<string, SqlParameter[]>(flowSql, flow(good.vg_vip_num, good)));
                }
            }
            try
            {
                if (trans == null)
                {
                    DbHelperSQL.ExecuteSqlTran(commands);
                    return 0;
                }
                foreach (KeyValuePair<string, SqlParameter[]> command in commands)
                {
                    using (SqlCommand cmd = new SqlCommand(command.Key, trans.Connection, trans))
                    {
                        cmd.Parameters.AddRange(command.Value);
                        cmd.ExecuteNonQuery();
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                ret = ex.Message;
                return -1;
            }
        }
    }
}
