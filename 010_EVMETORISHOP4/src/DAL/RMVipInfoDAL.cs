/*
 * Handles member cards in t_rm_vip_info together with their ledgers: account flow
 * t_rm_vip_acclist, stored-value flow t_rm_vip_savelist and special stored value t_rm_vip_specsav.
 * Reads use the shared VipSelect column list plus the visibility condition built by ScopeWhere
 * from a caller's settings dictionary. Status change, card change, recharge and reverse recharge
 * run in DbHelperSQL.ExecuteTran. Each first updates the card or special row and throws
 * InvalidOperationException unless exactly one row changed, then appends flow rows that share the
 * caller's flowNo. ScoreDec instead collects its commands and runs them on the caller's
 * transaction or through ExecuteSqlTran, reporting failure as -1 with the message in ret. Balances
 * such as residualAmt and zeroAmt arrive as already-formatted strings and are written as given.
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
    /// 会员
    /// </summary>
    public class RMVipInfoDAL
    {
        /// <summary>
        /// 会员附加属性 V1…V9、V0 与特殊日期 D1…D3 的名称和使用标志（基础代码类型 t_bd_base_code_type）
        /// </summary>
        public DataTable GetProName()
        {
            // type_no is upper-cased both in the filter and in the output, so lower-case codes in
            // the table still match and come back as 'V1', 'D2' and so on.
            return DbHelperSQL.Query("select upper(type_no) as type_no, type_name, use_flag from t_bd_base_code_type " +
                "where upper(type_no) in ('V1','V2','V3','V4','V5','V6','V7','V8','V9','V0','D1','D2','D3') order by type_no");
        }

        /// <summary>
        /// 积分冲减：会员 dec_num 加 thisScore、now_acc_num 随之减少，并写积分流水 t_rm_vip_acclist（积分冲减一行；兑换礼品时每种礼品一行，
        /// 积分为该礼品的兑换积分；oper_type 为冲减方式，remain_acc 为冲减后积分），兑换的数量加到该门店（或 ALL）今天有效的礼品行的已兑数量 sold_qty，
        /// 同一事务内完成。成功返回 0，失败返回 -1 与原因
        /// </summary>
        public int ScoreDec(t_rm_vip_info model, List<t_rm_vip_good> vipGoods, decimal thisScore, ref string ret, int decType,
            string flowNo, SqlTransaction trans, string operGuid)
        {
            // Commands are collected first and executed later, so that every statement can run
            // against one transaction.
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // now_acc_num is recomputed from acc_num and the old dec_num rather than decremented
            // in place. With acc 500, dec 100 and score 50, this gives now 350 and dec 150.
            commands.Add(new KeyValuePair<string, SqlParameter[]>(
                "update t_rm_vip_info set now_acc_num = isnull(acc_num, 0) - isnull(dec_num, 0) - @score, dec_num = isnull(dec_num, 0) + @score where card_id = @card_id",
                new[] { new SqlParameter("@score", thisScore), new SqlParameter("@card_id", model.card_id ?? "") }));
            // The flow row copies now_acc_num from the card as remain_acc. This is why the card
            // update is queued first: each flow row then records the balance after the deduction.
            const string flowSql = "insert into t_rm_vip_acclist (card_id, card_no, branch_no, oper_id, oper_date, oper_type, acc_num, remain_acc, item_no, item_barcode, " +
                "item_qty, flow_no, memo, oper_guid) select card_id, card_no, @branch_no, @oper_id, getdate(), @oper_type, @acc_num, now_acc_num, @item_no, @item_barcode, " +
                "@item_qty, @flow_no, @memo, @oper_guid from t_rm_vip_info where card_id = @card_id";
            // acc_num is stored negated, so a deduction of 50 is written as -50. With no gift, the
            // item columns are empty and item_qty is 0.
            Func<decimal, t_rm_vip_good, SqlParameter[]> flow = (accNum, good) => new[]
            {
                new SqlParameter("@card_id", model.card_id ?? ""), new SqlParameter("@branch_no", model.branch_no ?? ""),
                new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@oper_type", decType.ToString()),
                new SqlParameter("@acc_num", -accNum), new SqlParameter("@item_no", good == null ? "" : good.item_no ?? ""),
                new SqlParameter("@item_barcode", good == null ? "" : good.item_barcode ?? ""),
                new SqlParameter("@item_qty", good == null ? 0 : good.vg_num), new SqlParameter("@flow_no", flowNo ?? ""),
                new SqlParameter("@memo", model.memo ?? ""), new SqlParameter("@oper_guid", operGuid ?? "")
            };
            // Without gifts, one flow row records the whole thisScore. With gifts, each gift gets
            // its own row at its own vg_vip_num, and thisScore only affects the card update.
            if (vipGoods == null || vipGoods.Count == 0)
            {
                commands.Add(new KeyValuePair<string, SqlParameter[]>(flowSql, flow(thisScore, null)));
            }
            else
            {
                foreach (t_rm_vip_good good in vipGoods)
                {
                    commands.Add(new KeyValuePair<string, SqlParameter[]>(flowSql, flow(good.vg_vip_num, good)));
                    // Of today's valid rows for the item in 'ALL' or the member's branch, only the
                    // one with the smallest flow_no is increased by vg_num. If none is valid
                    // today, the statement changes nothing and no error is raised.
                    commands.Add(new KeyValuePair<string, SqlParameter[]>("update t_rm_vip_good set sold_qty = isnull(sold_qty, 0) + @qty where flow_no = " +
                        "(select min(flow_no) from t_rm_vip_good where item_no = @item_no and branch_no in ('ALL', @branch_no) and vg_bdate <= @today and vg_edate >= @today)",
                        new[] { new SqlParameter("@qty", good.vg_num), new SqlParameter("@item_no", good.item_no ?? ""),
                            new SqlParameter("@branch_no", model.branch_no ?? ""), new SqlParameter("@today", DateTime.Today) }));
                }
            }
            try
            {
                // With no caller transaction, the whole list goes to ExecuteSqlTran. Otherwise
                // each command runs on trans.Connection inside trans, and committing or rolling
                // back is left to the caller.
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
                // Any exception, including one from ExecuteSqlTran, is turned into -1 with its
                // message in ret. The caller must check the return value.
                ret = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 会员卡的列（卡类别 t_rm_vip_type 与发卡机构 t_bd_branch_info 左连接）：卡号、姓名、电话、卡状态、余额（编码后）、
        /// 积分、有效期，卡类别名称 type_name、储值标志 saving_flag、积分标志 acc_flag
        /// </summary>
        private const string VipSelect = "select v.card_id, v.card_no, v.card_type, t.type_name, v.vip_name, v.vip_tel, v.mobile, v.id_card, " +
            "v.card_status, case v.card_status when '0' then '正常' when '2' then '挂失' when '3' then '作废' when '4' then '黑名单' " +
            "when '9' then '未激活' else '无效' end as card_status_name, isnull(v.branch_no, '') as branch_no, b.branch_name, " +
            "isnull(v.oper_date, getdate()) as oper_date, v.oper_id, v.residual_amt, v.save_amt, v.acc_num, v.now_acc_num, v.dec_num, " +
            "v.use_num, isnull(v.pass, '') as pass, v.memo, v.vip_start_date, v.vip_end_date, v.sav_start_date, v.sav_end_date, " +
            "t.saving_flag, t.acc_flag from t_rm_vip_info v left join t_rm_vip_type t on t.type_id = v.card_type " +
            "left join t_bd_branch_info b on b.branch_no = v.branch_no ";

        /// <summary>
        /// 查看范围的条件（以 and 开头）：isVipOnly 为 1 时限登录机构 loginBranchNo 发的卡；vipManageByArea 为 1（区域管理）
        /// 且 isAreaLogin 时限区域 areaNo（机构类别编码前缀）内机构发的卡；其余不限
        /// </summary>
        private static string ScopeWhere(Dictionary<string, string> conditions, List<SqlParameter> parameters)
        {
            string value;
            // isVipOnly takes precedence. When it is "1", the area settings are not read, and a
            // missing loginBranchNo gives an empty branch to match.
            if (conditions.TryGetValue("isVipOnly", out value) && value == "1")
            {
                parameters.Add(new SqlParameter("@scope_branch", Get(conditions, "loginBranchNo")));
                return " and v.branch_no = @scope_branch";
            }
            // isAreaLogin is compared to "true" ignoring case. Any other value, or a missing key,
            // falls through to no restriction.
            if (Get(conditions, "vipManageByArea") == "1" && Get(conditions, "isAreaLogin").Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                // The area code is used as a prefix of branch_clsno. Area "01" matches classes
                // "01", "0102" and so on. An empty areaNo becomes "%", which matches every
                // non-null class.
                parameters.Add(new SqlParameter("@scope_area", Get(conditions, "areaNo") + "%"));
                return " and v.branch_no in (select a.branch_no from t_bd_branch_info a where a.branch_clsno like @scope_area)";
            }
            return "";
        }

        /// <summary>
        /// Returns "" for a missing key or a null value, so callers can compare and concatenate
        /// without null checks.
        /// </summary>
        private static string Get(Dictionary<string, string> conditions, string key)
        {
            string value;
            return conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
        }

        /// <summary>
        /// 会员列表分页查询：cardType 非空时限该卡类别；keyword 非空时按卡号、卡面号、姓名、身份证号、手机、电话、
        /// 发卡机构编码或名称查询（precise 为精确匹配，否则包含即可）；限于 conditions 的查看范围
        /// </summary>
        public PagingBase SelectList(PagingBase page, Dictionary<string, string> conditions, string cardType, string keyword, bool precise)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // "where 1 = 1" lets every optional condition, including the scope, be appended with a
            // leading "and".
            string sql = VipSelect + "where 1 = 1" + ScopeWhere(conditions, parameters);
            if (!string.IsNullOrEmpty(cardType))
            {
                sql += " and v.card_type = @card_type";
                parameters.Add(new SqlParameter("@card_type", cardType));
            }
            if (!string.IsNullOrEmpty(keyword))
            {
                // A single @keyword parameter serves all eight columns. In like mode it is wrapped
                // in % so that "138" matches any of those fields containing it.
                string op = precise ? " = @keyword" : " like @keyword";
                sql += " and (v.card_id" + op + " or v.card_no" + op + " or v.vip_name" + op + " or v.id_card" + op + " or v.mobile" + op +
                    " or v.vip_tel" + op + " or v.branch_no" + op + " or b.branch_name" + op + ")";
                parameters.Add(new SqlParameter("@keyword", precise ? keyword : "%" + keyword + "%"));
            }
            // Paging is ordered by card_id.
            return DbHelperSQL.QueryPaging(sql, "card_id", page, parameters.ToArray());
        }

        /// <summary>
        /// 按条件 strWhere（以 and 开头，取值用参数 @condt）查会员卡，限于 conditions 的查看范围
        /// </summary>
        public DataTable GetVipInfoList(string strWhere, string condt, Dictionary<string, string> conditions)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // @condt is always added before the scope parameters, so strWhere can refer to it.
            // strWhere itself is spliced into the SQL text as given and must start with "and".
            parameters.Add(new SqlParameter("@condt", condt ?? ""));
            return DbHelperSQL.Query(VipSelect + "where 1 = 1 " + strWhere + ScopeWhere(conditions, parameters) + " order by v.card_id", parameters.ToArray());
        }

        /// <summary>
        /// 是否有该卡的业务记录（储值、账户、专项储值流水，销售与付款流水）
        /// </summary>
        public bool HasBusiness(string cardId)
        {
            // The five counts are summed in one query. Any single row in a savings, account,
            // special-savings, sales or payment flow makes the card count as having business.
            object obj = DbHelperSQL.GetSingle("select (select count(1) from t_rm_vip_savelist where card_id = @card_id) + " +
                "(select count(1) from t_rm_vip_acclist where card_id = @card_id) + (select count(1) from t_rm_vip_specsav where card_id = @card_id) + " +
                "(select count(1) from t_rm_saleflow where card_id = @card_id) + (select count(1) from t_rm_payflow where card_id = @card_id)",
                new SqlParameter("@card_id", cardId));
            // A null scalar is treated as no business.
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 删除会员卡，返回删除的行数
        /// </summary>
        public int Delete(string cardId)
        {
            // Deletes only the card row. Callers that need to keep history can check HasBusiness
            // and HasLuggage first.
            return DbHelperSQL.ExecuteSql("delete from t_rm_vip_info where card_id = @card_id", new SqlParameter("@card_id", cardId));
        }

        /// <summary>
        /// 卡面号是否还有未取的寄存商品（t_rm_vip_luggage.take_flag 不为 1）
        /// </summary>
        public bool HasLuggage(string cardNo)
        {
            // A null take_flag counts as '0', that is, not yet taken.
            object obj = DbHelperSQL.GetSingle("select count(1) from t_rm_vip_luggage where card_no = @card_no and isnull(take_flag, '0') <> '1'",
                new SqlParameter("@card_no", cardNo ?? ""));
            return obj != null && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// 改卡状态并记一行账户流水（oper_type GS 挂失、HF 恢复、ZF 作废、TK 退卡）。residualAmt 非 null 时一并改余额；
        /// returnAmt 不为 0 时另记一行储值流水（退还的余额，付款方式 RMB）
        /// </summary>
        public void SetCardStatus(t_rm_vip_info vip, string flowNo, string status, string operType, string residualAmt, decimal returnAmt)
        {
            DbHelperSQL.ExecuteTran(trans =>
            {
                // The balance column is only in the SET list when residualAmt is given, so a null
                // leaves the stored balance untouched.
                string sql = "update t_rm_vip_info set card_status = @card_status, oper_id = @oper_id" +
                    (residualAmt == null ? "" : ", residual_amt = @residual_amt") + " where card_id = @card_id";
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@card_status", status), new SqlParameter("@oper_id", vip.oper_id ?? ""), new SqlParameter("@card_id", vip.card_id)
                };
                if (residualAmt != null)
                {
                    parameters.Add(new SqlParameter("@residual_amt", residualAmt));
                }
                // A card id that matches no row aborts before any flow is written. The exception
                // carries the card id in its message.
                if (DbHelperSQL.ExecuteSql(trans, sql, parameters.ToArray()) != 1)
                {
                    throw new InvalidOperationException("会员卡[" + vip.card_id + "]不存在");
                }
                // The account flow stores the new status with zero points.
                AddAccFlow(trans, flowNo, vip.card_id, operType, status, 0, vip.branch_no, vip.oper_id, vip.memo);
                if (returnAmt != 0)
                {
                    // The refund is written as negative save_amt and pay_amt, so refunding 80
                    // records -80 in both, paid in RMB, with specFlag "0".
                    AddSaveFlow(trans, flowNo, vip.card_id, operType, -returnAmt, 0, 1, -returnAmt, "RMB", "", "", "0", vip.branch_no, vip.sale_id, vip.oper_id, vip.memo);
                }
            });
        }

        /// <summary>
        /// 记一行账户流水（t_rm_vip_acclist）：卡状态或积分的变动
        /// </summary>
        private static void AddAccFlow(SqlTransaction trans, string flowNo, string cardId, string operType, string cardStatus, decimal accNum,
            string branchNo, string operId, string memo)
        {
            // A null cardStatus is sent as DBNull, which AddScore relies on when it records points
            // without a status change.
            DbHelperSQL.ExecuteSql(trans, "insert into t_rm_vip_acclist (flow_no, card_id, oper_type, card_status, acc_num, branch_no, oper_id, oper_date, memo) " +
                "values (@flow_no, @card_id, @oper_type, @card_status, @acc_num, @branch_no, @oper_id, getdate(), @memo)",
                new SqlParameter("@flow_no", flowNo ?? ""), new SqlParameter("@card_id", cardId), new SqlParameter("@oper_type", operType),
                new SqlParameter("@card_status", (object)cardStatus ?? DBNull.Value), new SqlParameter("@acc_num", accNum),
                new SqlParameter("@branch_no", branchNo ?? ""), new SqlParameter("@oper_id", operId ?? ""), new SqlParameter("@memo", memo ?? ""));
        }

        /// <summary>
        /// 记一行储值流水（t_rm_vip_savelist）
        /// </summary>
        private static void AddSaveFlow(SqlTransaction trans, string flowNo, string cardId, string operType, decimal saveAmt, decimal sendAmt, int sendCnt,
            decimal payAmt, string payWay, string tradeNo, string refFlowNo, string specFlag, string branchNo, string saleId, string operId, string memo)
        {
            // Shared by status change, card change, recharge and reverse recharge. oper_date takes
            // the database server's clock, and a null specFlag is not replaced.
            DbHelperSQL.ExecuteSql(trans, "insert into t_rm_vip_savelist (flow_no, card_id, oper_type, save_amt, send_amt, send_cnt, pay_amt, pay_way, trade_no, " +
                "ref_flow_no, spec_flag, branch_no, sale_id, oper_id, oper_date, memo) values (@flow_no, @card_id, @oper_type, @save_amt, @send_amt, @send_cnt, " +
                "@pay_amt, @pay_way, @trade_no, @ref_flow_no, @spec_flag, @branch_no, @sale_id, @oper_id, getdate(), @memo)",
                new SqlParameter("@flow_no", flowNo ?? ""), new SqlParameter("@card_id", cardId), new SqlParameter("@oper_type", operType),
                new SqlParameter("@save_amt", saveAmt), new SqlParameter("@send_amt", sendAmt), new SqlParameter("@send_cnt", sendCnt),
                new SqlParameter("@pay_amt", payAmt), new SqlParameter("@pay_way", payWay ?? ""), new SqlParameter("@trade_no", tradeNo ?? ""),
                new SqlParameter("@ref_flow_no", refFlowNo ?? ""), new SqlParameter("@spec_flag", specFlag), new SqlParameter("@branch_no", branchNo ?? ""),
                new SqlParameter("@sale_id", saleId ?? ""), new SqlParameter("@oper_id", operId ?? ""), new SqlParameter("@memo", memo ?? ""));
        }

        /// <summary>
        /// 换卡：旧卡 oldCard 的余额与积分转入新卡 newCard（newResidualAmt 为新卡转入后的余额，zeroAmt 为余额 0 的存储格式），
        /// 旧卡清零并作废；两卡各记一行储值流水与账户流水（HK）
        /// </summary>
        public void ChangeCard(t_rm_vip_info oldCard, t_rm_vip_info newCard, string flowNo, decimal oldResidual, string newResidualAmt, string zeroAmt)
        {
            // Point totals are read from the in-memory old card before the transaction. They are
            // not re-read from the database, and nulls count as 0.
            decimal acc = oldCard.acc_num ?? 0, nowAcc = oldCard.now_acc_num ?? 0, decNum = oldCard.dec_num ?? 0;
            string memo = "换卡 " + oldCard.card_id + " -> " + newCard.card_id;
            DbHelperSQL.ExecuteTran(trans =>
            {
                // The old card is zeroed and voided (status '3') only if its status still equals
                // what the caller loaded. This guards against a concurrent change between the
                // query and the card swap.
                int rows = DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info set residual_amt = @residual_amt, acc_num = 0, now_acc_num = 0, dec_num = 0, " +
                    "card_status = '3', oper_id = @oper_id where card_id = @card_id and card_status = @card_status",
                    new SqlParameter("@residual_amt", zeroAmt), new SqlParameter("@oper_id", oldCard.oper_id ?? ""),
                    new SqlParameter("@card_id", oldCard.card_id), new SqlParameter("@card_status", oldCard.card_status));
                if (rows != 1)
                {
                    throw new InvalidOperationException("原卡状态已改变，请重新查询");
                }
                // The new card must be in normal status '0'. Its points are added on top of
                // existing values, its balance is set to newResidualAmt, and save_amt grows by the
                // old balance.
                rows = DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info set residual_amt = @residual_amt, acc_num = acc_num + @acc_num, " +
                    "now_acc_num = now_acc_num + @now_acc_num, dec_num = dec_num + @dec_num, save_amt = save_amt + @save_amt, oper_id = @oper_id " +
                    "where card_id = @card_id and card_status = '0'",
                    new SqlParameter("@residual_amt", newResidualAmt), new SqlParameter("@acc_num", acc), new SqlParameter("@now_acc_num", nowAcc),
                    new SqlParameter("@dec_num", decNum), new SqlParameter("@save_amt", oldResidual), new SqlParameter("@oper_id", oldCard.oper_id ?? ""),
                    new SqlParameter("@card_id", newCard.card_id));
                if (rows != 1)
                {
                    throw new InvalidOperationException("新卡状态已改变，请重新查询");
                }
                // The two stored-value rows mirror each other: a balance of 200 is written as -200
                // on the old card and +200 on the new one, with zero pay_amt because no money
                // changes hands.
                AddSaveFlow(trans, flowNo, oldCard.card_id, "HK", -oldResidual, 0, 1, 0, "", "", "", "0", oldCard.branch_no, "", oldCard.oper_id, memo);
                AddSaveFlow(trans, flowNo, newCard.card_id, "HK", oldResidual, 0, 1, 0, "", "", "", "0", oldCard.branch_no, "", oldCard.oper_id, memo);
                // Only acc_num is logged as moving. The status columns record '3' for the old card
                // and '0' for the new one.
                AddAccFlow(trans, flowNo, oldCard.card_id, "HK", "3", -acc, oldCard.branch_no, oldCard.oper_id, memo);
                AddAccFlow(trans, flowNo, newCard.card_id, "HK", "0", acc, oldCard.branch_no, oldCard.oper_id, memo);
            });
        }

        /// <summary>
        /// 机构的储值授权：grant_amt、Grant_type
        /// </summary>
        public DataTable GetSavingGrant(string branchNo)
        {
            return DbHelperSQL.Query("select grant_amt, grant_type as Grant_type from t_sys_saving_grant where branch_no = @branch_no",
                new SqlParameter("@branch_no", branchNo ?? ""));
        }

        /// <summary>
        /// 机构在 beginDate 至 endDate 间的储值金额（充值减反充值）：sav_amt
        /// </summary>
        public DataTable GetSavAmt(string branchNo, DateTime beginDate, DateTime endDate)
        {
            // FC rows carry negative save_amt, so the sum is net savings. With 1000 recharged and
            // 200 reversed, sav_amt is 800. Both date bounds are inclusive.
            return DbHelperSQL.Query("select isnull(sum(save_amt), 0) as sav_amt from t_rm_vip_savelist where branch_no = @branch_no " +
                "and oper_type in ('CZ', 'FC') and oper_date >= @begin_date and oper_date <= @end_date",
                new SqlParameter("@branch_no", branchNo ?? ""), new SqlParameter("@begin_date", beginDate), new SqlParameter("@end_date", endDate));
        }

        /// <summary>
        /// 储值充值：卡余额改为 residualAmt、累计储值加 saveAmt；专项储值与专项赠送（dto.specsav、dto.specsavsend）各记一行专项储值；
        /// 记一行储值流水（CZ，充值额 rechargeAmt，赠送 dto.sendAmt 分 sendCnt 次）；赠券（coupons：券类别 → 张数）按单号发给该卡
        /// </summary>
        public void Recharge(MODEL.Vip.UpdateResidualAmtDTO dto, string residualAmt, decimal rechargeAmt, int sendCnt, decimal specSendAmt,
            List<KeyValuePair<string, int>> coupons)
        {
            t_rm_vip_info model = dto.model;
            DbHelperSQL.ExecuteTran(trans =>
            {
                // model.save_amt is added to the running savings total, while residualAmt replaces
                // the balance outright.
                int rows = DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info set residual_amt = @residual_amt, save_amt = save_amt + @save_amt, " +
                    "oper_id = @oper_id where card_id = @card_id",
                    new SqlParameter("@residual_amt", residualAmt), new SqlParameter("@save_amt", model.save_amt),
                    new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@card_id", model.card_id));
                if (rows != 1)
                {
                    throw new InvalidOperationException("会员卡[" + model.card_id + "]不存在");
                }
                // The special stored value keeps its own acc_num. The special gift uses
                // specSendAmt, passed in separately by the caller.
                if (dto.specsav != null)
                {
                    AddSpecsav(trans, dto.flow_no, dto.specsav, dto.specsav.acc_num, model);
                }
                if (dto.specsavsend != null)
                {
                    AddSpecsav(trans, dto.flow_no, dto.specsavsend, specSendAmt, model);
                }
                // pay_amt is taken from model.consum_amt. The spec flag marks the recharge as
                // special only when dto.specsav is present.
                AddSaveFlow(trans, dto.flow_no, model.card_id, "CZ", rechargeAmt, dto.sendAmt, sendCnt, model.consum_amt, dto.payType, dto.tradeNo, "",
                    dto.specsav != null ? "1" : "0", model.branch_no, model.sale_id, model.oper_id, model.memo);
                // The coupon serial keeps counting across coupon types. With flow "F1" and coupons
                // A×2 and B×1, the numbers are F101, F102 and F103. A 100th coupon gets three
                // digits.
                int no = 0;
                foreach (KeyValuePair<string, int> coupon in coupons)
                {
                    for (int i = 0; i < coupon.Value; i++)
                    {
                        no++;
                        // Insert-select from t_rm_giftcert_baseinfo takes the face value from the
                        // coupon type. An unknown cert_code inserts nothing and raises no error.
                        DbHelperSQL.ExecuteSql(trans, "insert into t_rm_gift_certificate (giftcert_no, cert_code, gift_money, card_id, status, oper_id, oper_date, " +
                            "send_branch, send_flow_no) select @giftcert_no, cert_code, cert_amt, @card_id, '0', @oper_id, getdate(), @send_branch, @send_flow_no " +
                            "from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                            new SqlParameter("@giftcert_no", dto.flow_no + no.ToString("00")), new SqlParameter("@card_id", model.card_id),
                            new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@send_branch", model.branch_no ?? ""),
                            new SqlParameter("@send_flow_no", dto.flow_no), new SqlParameter("@cert_code", coupon.Key));
                    }
                }
            });
        }

        /// <summary>
        /// 记一笔专项储值，余额为 amount
        /// </summary>
        private static void AddSpecsav(SqlTransaction trans, string flowNo, t_rm_vip_specsav spec, decimal amount, t_rm_vip_info model)
        {
            // acc_num and residual_amt both start at amount. DateTime.Parse throws on an
            // unparseable start_date or end_date, which aborts the surrounding transaction work.
            DbHelperSQL.ExecuteSql(trans, "insert into t_rm_vip_specsav (flow_no, card_id, value_type, check_flag, check_items, acc_num, real_num, residual_amt, " +
                "start_date, end_date, branch_no, oper_id, oper_date, memo) values (@flow_no, @card_id, @value_type, @check_flag, @check_items, @acc_num, " +
                "@real_num, @residual_amt, @start_date, @end_date, @branch_no, @oper_id, getdate(), @memo)",
                new SqlParameter("@flow_no", flowNo), new SqlParameter("@card_id", spec.card_id), new SqlParameter("@value_type", spec.value_type ?? "0"),
                new SqlParameter("@check_flag", spec.check_flag ?? ""), new SqlParameter("@check_items", spec.check_items ?? ""),
                new SqlParameter("@acc_num", amount), new SqlParameter("@real_num", spec.real_num), new SqlParameter("@residual_amt", amount),
                new SqlParameter("@start_date", DateTime.Parse(spec.start_date)), new SqlParameter("@end_date", DateTime.Parse(spec.end_date)),
                new SqlParameter("@branch_no", model.branch_no ?? ""), new SqlParameter("@oper_id", model.oper_id ?? ""), new SqlParameter("@memo", spec.memo ?? ""));
        }

        /// <summary>
        /// 券包 certbagsId 所含的券类别与每份的张数（t_vip_certbags_set_detail）
        /// </summary>
        public DataTable GetCertbagsDetail(string certbagsId)
        {
            return DbHelperSQL.Query("select cert_code, cert_num from t_vip_certbags_set_detail where certbags_id = @certbags_id order by cert_code",
                new SqlParameter("@certbags_id", certbagsId ?? ""));
        }

        /// <summary>
        /// 加积分：累计积分 acc_num 与当前积分 now_acc_num 加 accNum，记一行账户流水（JF）
        /// </summary>
        public void AddScore(t_rm_vip_info model, decimal accNum, string flowNo)
        {
            DbHelperSQL.ExecuteTran(trans =>
            {
                // The row count is not checked, so an unknown card id still writes the JF flow
                // row.
                DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info set acc_num = acc_num + @acc_num, now_acc_num = now_acc_num + @acc_num where card_id = @card_id",
                    new SqlParameter("@acc_num", accNum), new SqlParameter("@card_id", model.card_id));
                AddAccFlow(trans, flowNo, model.card_id, "JF", null, accNum, model.branch_no, model.oper_id, model.memo);
            });
        }

        /// <summary>
        /// 反充值：非专项时卡余额改为 residualAmt、累计储值加 info.save_amt（负数）；专项时充值单 refFlowNo 的专项储值余额加
        /// specAmt（负数）；记一行储值流水（FC，所冲充值单 refFlowNo，赠送反冲 -sendBack）
        /// </summary>
        public void InverseAmt(t_rm_vip_info info, string flowNo, string payWay, bool isSpec, decimal specAmt, string refFlowNo, decimal sendBack)
        {
            // Amounts here are negative. A reversal of 30 arrives as -30 in info.save_amt or
            // specAmt.
            DbHelperSQL.ExecuteTran(trans =>
            {
                int rows;
                if (!isSpec)
                {
                    rows = DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_info set residual_amt = @residual_amt, save_amt = save_amt + @save_amt, oper_id = @oper_id " +
                        "where card_id = @card_id",
                        new SqlParameter("@residual_amt", info.residual_amt), new SqlParameter("@save_amt", info.save_amt),
                        new SqlParameter("@oper_id", info.oper_id ?? ""), new SqlParameter("@card_id", info.card_id));
                }
                else
                {
                    // The residual_amt >= 0 guard makes an over-reversal match no row. A residual
                    // of 50 with -80 fails and throws "special stored value missing or balance
                    // insufficient".
                    rows = DbHelperSQL.ExecuteSql(trans, "update t_rm_vip_specsav set residual_amt = residual_amt + @amount where flow_no = @flow_no " +
                        "and card_id = @card_id and value_type = '0' and residual_amt + @amount >= 0",
                        new SqlParameter("@amount", specAmt), new SqlParameter("@flow_no", refFlowNo ?? ""), new SqlParameter("@card_id", info.card_id));
                }
                if (rows != 1)
                {
                    throw new InvalidOperationException(isSpec ? "专项储值不存在或余额不足" : "会员卡[" + info.card_id + "]不存在");
                }
                // The FC row points at the original recharge through refFlowNo.
                // GetReversibleSavList relies on this to compute what remains reversible.
                AddSaveFlow(trans, flowNo, info.card_id, "FC", isSpec ? specAmt : info.save_amt, -sendBack, 1, info.consum_amt, payWay, "", refFlowNo,
                    isSpec ? "1" : "0", info.branch_no, info.sale_id, info.oper_id, info.memo);
            });
        }

        /// <summary>
        /// 卡的可反冲充值记录分页查询：每笔充值（CZ）的单号、时间、充值额、赠送额、实收、付款方式、移动支付交易号、机构、专项标志、
        /// 可反冲金额 able_amt（专项为专项余额，否则为充值额减已反冲额）、备注、专项类型与项目；只列可反冲金额大于 0 的
        /// </summary>
        public PagingBase GetReversibleSavList(PagingBase page, string cardId)
        {
            // For ordinary recharges, able_amt is save_amt plus the negative FC rows that
            // reference it. A recharge of 100 with one -30 reversal shows 70, and fully reversed
            // rows drop out. For special recharges, able_amt is the current special balance.
            string sql = "select * from (select s.flow_no, s.oper_date, s.save_amt, s.send_amt, s.pay_amt, s.pay_way, p.pay_name, s.trade_no, s.branch_no, " +
                "s.spec_flag, case when s.spec_flag = '1' then isnull(sp.residual_amt, 0) else s.save_amt + isnull((select sum(r.save_amt) from t_rm_vip_savelist r " +
                "where r.ref_flow_no = s.flow_no and r.oper_type = 'FC'), 0) end as able_amt, s.memo, sp.check_flag, sp.check_items " +
                "from t_rm_vip_savelist s left join t_rm_vip_specsav sp on sp.flow_no = s.flow_no and sp.card_id = s.card_id and sp.value_type = '0' " +
                "left join t_bd_payment_info p on p.pay_way = s.pay_way and p.pay_flag = '0' " +
                "where s.card_id = @card_id and s.oper_type = 'CZ') x where x.able_amt > 0";
            // The newest recharge comes first.
            return DbHelperSQL.QueryPaging(sql, "oper_date desc", page, new SqlParameter("@card_id", cardId ?? ""));
        }

        /// <summary>
        /// 编码在 codes 中的名称，按编码排序：kind 为 C 类别、B 品牌、I 商品、J 计次方案
        /// </summary>
        public DataTable GetNames(string kind, List<string> codes)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // DALCodeList.InList builds the placeholder list and adds one parameter per code, so
            // the codes never enter the SQL text.
            string list = DALCodeList.InList(codes, "code", parameters);
            string sql;
            switch (kind)
            {
                case "C": sql = "select item_clsname from t_bd_item_cls where item_clsno in (" + list + ") order by item_clsno"; break;
                case "B": sql = "select item_brandname from t_bd_item_brand where item_brand in (" + list + ") order by item_brand"; break;
                case "I": sql = "select item_name from t_bd_item_info where item_no in (" + list + ") order by item_no"; break;
                // "J" and any other unlisted kind fall into this branch, which reads plan names
                // from t_rm_vip_storedinfo.
                default: sql = "select server_name from t_rm_vip_storedinfo where server_no in (" + list + ") order by server_no"; break;
            }
            return DbHelperSQL.Query(sql, parameters.ToArray());
        }
    }
}
