/*
 * Member-card business logic over RMVipInfoDAL: lists, status changes, card replacement, recharge,
 * reverse recharge, points and code-to-name lookups. Card balances are stored as SIString-encoded
 * text. List queries therefore go through SelectList and DecodeBalance, which swap residual_amt
 * for a decimal column and, when the order uses the balance, sort and page in memory, because the
 * database cannot order encoded text by amount. Card lookups share the DAL's GetVipInfoList, with
 * a where fragment chosen here and the value bound as @condt, and AddHidden then adds masked name
 * and mobile columns. Status changes, card replacement, recharge, reverse recharge and AddScore
 * catch exceptions and return false, with the reason in a ref string or DTO field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using EVMETOR.Common;
using EVMETOR.ISHOP4.DAL;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;
using EVMETOR.ISHOP4.MODEL.Vip;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class RMVipInfoBll
    {
        private readonly RMVipInfoDAL _dal = new RMVipInfoDAL();

        /// <summary>
        /// 会员属性名称：type_no、type_name、use_flag
        /// </summary>
        public DataTable GetProName()
        {
            return _dal.GetProName();
        }

        /// <summary>
        /// 余额等金额的存储格式（与操作员密码相同的可逆编码 SIString.Encrypt）
        /// </summary>
        public string Encrypt(string value)
        {
            // The input is trimmed, and null becomes empty before encoding. Amounts arrive as
            // text, for example residual.ToString() in UpdateResidualAmt.
            return SIString.Encrypt((value ?? "").Trim());
        }

        /// <summary>
        /// Encrypt 的逆运算，得到金额；空串或不是 Encrypt 所得时为 0
        /// </summary>
        public decimal Decrypt(string value)
        {
            // TryDec falls back to 0, so a blank value, or one that does not decode to a number,
            // reads as a zero balance.
            return SIString.TryDec(SIString.Decrypt((value ?? "").Trim()), 0);
        }

        /// <summary>
        /// 按关键字 parames["cardID"] 查会员（卡号、卡面号、姓名、身份证号、电话、发卡机构；parames["isPreciseMatch"] 为 True 时精确匹配），
        /// 有 parames["cardType"] 时限该卡类别；结果列见 RMVipInfoDAL.SelectList，余额 residual_amt 为金额
        /// </summary>
        public PagingBase SelectQurey(PagingBase page, Dictionary<string, string> parames)
        {
            string cardType, keyword, precise;
            parames.TryGetValue("cardType", out cardType);
            parames.TryGetValue("cardID", out keyword);
            parames.TryGetValue("isPreciseMatch", out precise);
            // Missing keys leave their variables null: no cardType means no type filter, and no
            // cardID becomes an empty keyword. Precise matching is on only when isPreciseMatch is
            // the text true, in any letter case.
            return SelectList(page, p => _dal.SelectList(p, parames, cardType, (keyword ?? "").Trim(), "true".Equals(precise, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// 查看范围内的全部会员
        /// </summary>
        public PagingBase SelectAll(PagingBase page, Dictionary<string, string> parames)
        {
            return SelectList(page, p => _dal.SelectList(p, parames, "", "", false));
        }

        /// <summary>
        /// 查看范围内卡类别为 parames["cardType"] 的会员（会员等级树）
        /// </summary>
        public PagingBase TVSelect(PagingBase page, Dictionary<string, string> parames)
        {
            string cardType;
            parames.TryGetValue("cardType", out cardType);
            return SelectList(page, p => _dal.SelectList(p, parames, cardType, "", false));
        }

        /// <summary>
        /// 会员列表的一页，余额 residual_amt 为金额。按余额排序时（库中存的是编码后的文本，库里排不出金额的大小）
        /// 取出全部行、解码后按金额排序，再取该页
        /// </summary>
        private PagingBase SelectList(PagingBase page, Func<PagingBase, PagingBase> query)
        {
            // A null OrderStr counts as empty. The word-boundary regex matches residual_amt only
            // as a whole name, so "residual_amt desc" matches but residual_amt_x does not, since
            // the underscore gives no boundary.
            string order = (page.OrderStr ?? "").Trim();
            if (!Regex.IsMatch(order, @"\bresidual_amt\b", RegexOptions.IgnoreCase))
            {
                // Without a balance sort, the DAL orders and pages as usual, and only the balance
                // column is decoded.
                return DecodeBalance(query(page));
            }
            // The caller's OrderStr and GeAllData are saved, and the query runs unordered over all
            // rows. Both settings are restored in finally, even if the query throws, so the
            // PagingBase keeps the caller's settings.
            bool all = page.GeAllData;
            page.OrderStr = "";
            page.GeAllData = true;
            try
            {
                DecodeBalance(query(page));
            }
            finally
            {
                page.OrderStr = order;
                page.GeAllData = all;
            }
            // The decoded rows are read back from page.ResultDt and sorted in a DataView on the
            // decimal column, so the order follows the amount.
            DataView view = page.ResultDt.DefaultView;
            // card_id ASC is appended as a tie-breaker unless the order already names card_id, so
            // rows with equal balances keep the same order from one page to the next.
            view.Sort = order + (Regex.IsMatch(order, @"\bcard_id\b", RegexOptions.IgnoreCase) ? "" : ", card_id ASC");
            DataTable sorted = view.ToTable();
            // Paging is done here only when one page was asked for; with GeAllData set, or with
            // PageSize 0 or below, all sorted rows are returned.
            if (!all && page.PageSize > 0)
            {
                // An index past the end moves to the last page. With RowCount 25, PageSize 10 and
                // PageIndex 5, 50 ≥ 25, so PageIndex becomes 24 / 10 = 2 and rows 20 to 24 are
                // returned. RowCount 0 gives page 0.
                if (page.PageIndex * page.PageSize >= page.RowCount)
                {
                    page.PageIndex = page.RowCount == 0 ? 0 : (page.RowCount - 1) / page.PageSize;
                }
                // Clone copies only the columns, and ImportRow then copies each row of the page
                // slice into the new table.
                DataTable rows = sorted.Clone();
                for (int i = page.PageIndex * page.PageSize; i < sorted.Rows.Count && i < (page.PageIndex + 1) * page.PageSize; i++)
                {
                    rows.ImportRow(sorted.Rows[i]);
                }
                sorted = rows;
            }
            // AcceptChanges marks the result rows as unchanged, so later change tracking does not
            // treat them as edits.
            sorted.AcceptChanges();
            page.ResultDt = sorted;
            return page;
        }

        /// <summary>
        /// 结果中的余额列 residual_amt 由存储格式换为金额
        /// </summary>
        private PagingBase DecodeBalance(PagingBase page)
        {
            DataTable dt = page.ResultDt;
            // Tables without residual_amt, and a null table, come back untouched.
            if (dt != null && dt.Columns.Contains("residual_amt"))
            {
                int ordinal = dt.Columns["residual_amt"].Ordinal;
                // A new decimal column is filled from the encoded text. The text column is
                // removed, and the new column is renamed and moved to the old position, so callers
                // see residual_amt in the same place, now numeric and sortable by value.
                DataColumn amount = dt.Columns.Add("residual_amt_dec", typeof(decimal));
                foreach (DataRow row in dt.Rows)
                {
                    row[amount] = Decrypt(row["residual_amt"].ToString());
                }
                dt.Columns.Remove("residual_amt");
                amount.ColumnName = "residual_amt";
                amount.SetOrdinal(ordinal);
                // Committing here keeps the decoded values from showing up as modified rows.
                dt.AcceptChanges();
            }
            return page;
        }

        /// <summary>
        /// 卡上没有任何业务记录时才可删除
        /// </summary>
        public bool CanDelete(string cardId)
        {
            // This negates HasBusiness, so any business record on the card blocks deletion.
            return !_dal.HasBusiness(cardId);
        }

        /// <summary>
        /// 删除会员卡，返回删除的行数
        /// </summary>
        public int Delete(string cardId)
        {
            return _dal.Delete(cardId);
        }

        /// <summary>
        /// 卡面号是否还有未取的寄存商品
        /// </summary>
        public bool CardNoHasLuggageInfo(string cardNo)
        {
            return _dal.HasLuggage(cardNo);
        }

        /// <summary>
        /// 挂失：卡状态改为 2，记账户流水 GS；失败时 error 为原因
        /// </summary>
        public bool SignLost(t_rm_vip_info vip, string flowNo, ref string error)
        {
            return SetStatus(vip, flowNo, "2", "GS", null, 0, ref error);
        }

        /// <summary>
        /// 恢复：卡状态改为 0，记账户流水 HF
        /// </summary>
        public bool SignNOLost(t_rm_vip_info vip, string flowNo, ref string error)
        {
            return SetStatus(vip, flowNo, "0", "HF", null, 0, ref error);
        }

        /// <summary>
        /// 作废：卡状态改为 3，记账户流水 ZF
        /// </summary>
        public bool SignDestory(t_rm_vip_info vip, string flowNo, ref string error)
        {
            return SetStatus(vip, flowNo, "3", "ZF", null, 0, ref error);
        }

        /// <summary>
        /// 退卡：卡状态改为 3，余额改为 vip.residual_amt，记账户流水 TK；vip.save_amt 不为 0 时为退还的余额，
        /// 以单号 voucherNo 记一行储值流水。operGuid 为操作员的登录标识
        /// </summary>
        public bool SignOut(t_rm_vip_info vip, string voucherNo, ref string error, string operGuid)
        {
            // Without a voucher number, a new PT sheet number is taken for the flow records.
            string flowNo = string.IsNullOrEmpty(voucherNo) ? PubClass.GetSheetNo("PT") : voucherNo;
            // Only the refund passes a balance and a returned amount; the other three status
            // changes pass null and 0.
            return SetStatus(vip, flowNo, "3", "TK", vip.residual_amt, vip.save_amt, ref error);
        }

        /// <summary>
        /// This is shared by the four status changes. Success simply means SetCardStatus threw no
        /// exception, and error is written only on failure.
        /// </summary>
        private bool SetStatus(t_rm_vip_info vip, string flowNo, string status, string operType, string residualAmt, decimal returnAmt, ref string error)
        {
            try
            {
                _dal.SetCardStatus(vip, flowNo, status, operType, residualAmt, returnAmt);
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 卡操作的查询条件（以 and 开头，值为参数 @condt）：condition 为 card_no 卡面号、mobile 手机或电话、vip_name 姓名，其余为卡号
        /// </summary>
        public string GetCardSql(string condt, string condition)
        {
            // The search value never enters the SQL text; only the fragment is chosen here.
            // Unknown or null conditions fall back to the card number.
            switch ((condition ?? "").Trim())
            {
                case "card_no": return " and v.card_no = @condt";
                case "mobile": return " and (v.mobile = @condt or v.vip_tel = @condt)";
                case "vip_name": return " and v.vip_name = @condt";
                default: return " and v.card_id = @condt";
            }
        }

        /// <summary>
        /// 按 htable["strwhere"]（GetCardSql 所得）与 htable["condt"] 查会员卡，限于查看范围；另有隐去部分字符的
        /// vip_name_hidden、mobile_hidden
        /// </summary>
        public DataTable GetVipInfoList(Dictionary<string, string> htable)
        {
            string strWhere, condt;
            htable.TryGetValue("strwhere", out strWhere);
            htable.TryGetValue("condt", out condt);
            // A missing strwhere key adds no extra filter. condt is passed untrimmed here, while
            // GetOldCardVipInfo and GetVipInfo trim their value.
            return AddHidden(_dal.GetVipInfoList(strWhere ?? "", condt, htable));
        }

        /// <summary>
        /// 换卡界面查卡：queryType 1 按卡号或卡面号 htable["condition"]，其他按手机或电话；列同 GetVipInfoList
        /// </summary>
        public DataTable GetOldCardVipInfo(int queryType, Dictionary<string, string> htable)
        {
            string condition;
            htable.TryGetValue("condition", out condition);
            // Any queryType other than 1 searches by mobile or telephone.
            string strWhere = queryType == 1 ? " and (v.card_id = @condt or v.card_no = @condt)" : " and (v.mobile = @condt or v.vip_tel = @condt)";
            return AddHidden(_dal.GetVipInfoList(strWhere, (condition ?? "").Trim(), htable));
        }

        /// <summary>
        /// 加隐去部分字符的姓名 vip_name_hidden（留首字）与手机 mobile_hidden（留前 3 位与后 4 位）
        /// </summary>
        private static DataTable AddHidden(DataTable dt)
        {
            // The masked columns are added after the query, so dt must already hold vip_name and
            // mobile columns.
            dt.Columns.Add("vip_name_hidden", typeof(string));
            dt.Columns.Add("mobile_hidden", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                row["vip_name_hidden"] = Hide(row["vip_name"].ToString().Trim(), 1, 0);
                row["mobile_hidden"] = Hide(row["mobile"].ToString().Trim(), 3, 4);
            }
            return dt;
        }

        private static string Hide(string text, int keepStart, int keepEnd)
        {
            // Text too short to hide a middle part keeps only its first character: a five-digit
            // phone with keep 3 and 4 becomes 1****, and a one-character name stays as it is.
            if (text.Length <= keepStart + keepEnd)
            {
                return text.Length <= 1 ? text : text.Substring(0, 1) + new string('*', text.Length - 1);
            }
            // Otherwise the middle is starred. An 11-digit mobile with keep 3 and 4 gives three
            // digits, four asterisks and four digits, and a two-character name with keep 1 and 0
            // gives its first character plus one asterisk.
            return text.Substring(0, keepStart) + new string('*', text.Length - keepStart - keepEnd) + text.Substring(text.Length - keepEnd);
        }

        /// <summary>
        /// 换卡：旧卡 vip1 的余额与积分转入新卡 vip2（vip2.residual_amt 为转入后的余额），旧卡清零并作废，两卡记储值与账户流水；
        /// 失败时 message 为原因
        /// </summary>
        public bool GetNewCard(t_rm_vip_info vip1, t_rm_vip_info vip2, ref string message)
        {
            try
            {
                // The old card's stored balance is decoded to an amount, and the new card's
                // residual_amt goes through as given. Encrypt("0") supplies the old card's zero
                // balance in stored form, and one new PT sheet number covers the flow records.
                _dal.ChangeCard(vip1, vip2, PubClass.GetSheetNo("PT"), Decrypt(vip1.residual_amt), vip2.residual_amt, Encrypt("0"));
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 按卡号或卡面号 paraDic["card_id"] 取会员卡（限于查看范围），没有时为 null；卡类别不存在时 Type_Name 为空
        /// </summary>
        public t_rm_vip_info GetVipInfo(Dictionary<string, string> paraDic)
        {
            string cardId;
            paraDic.TryGetValue("card_id", out cardId);
            // The same trimmed value is matched against card number or card face number, and only
            // the first row returned is used.
            DataTable dt = AddHidden(_dal.GetVipInfoList(" and (v.card_id = @condt or v.card_no = @condt)", (cardId ?? "").Trim(), paraDic));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            // residual_amt stays in stored, encoded form here because this path skips
            // DecodeBalance, and GetNewCard decodes it later. Nullable fields use as, so DBNull
            // becomes null. vip_tel_hidden is masked here because AddHidden covers only name and
            // mobile.
            return new t_rm_vip_info
            {
                card_id = row["card_id"].ToString(),
                card_no = row["card_no"].ToString(),
                card_type = row["card_type"].ToString(),
                vip_name = row["vip_name"].ToString(),
                vip_tel = row["vip_tel"].ToString(),
                mobile = row["mobile"].ToString(),
                card_status = row["card_status"].ToString().Trim(),
                branch_no = row["branch_no"].ToString(),
                oper_date = Convert.ToDateTime(row["oper_date"]),
                oper_id = row["oper_id"].ToString(),
                residual_amt = row["residual_amt"].ToString(),
                acc_num = row["acc_num"] as decimal?,
                now_acc_num = row["now_acc_num"] as decimal?,
                dec_num = row["dec_num"] as decimal?,
                use_num = row["use_num"] as decimal?,
                pass = row["pass"].ToString(),
                memo = row["memo"].ToString(),
                vip_start_date = row["vip_start_date"] as DateTime?,
                vip_end_date = row["vip_end_date"] as DateTime?,
                sav_start_date = row["sav_start_date"] as DateTime?,
                sav_end_date = row["sav_end_date"] as DateTime?,
                vip_name_hidden = row["vip_name_hidden"].ToString(),
                vip_tel_hidden = Hide(row["vip_tel"].ToString().Trim(), 3, 4),
                mobile_hidden = row["mobile_hidden"].ToString(),
                Type_Name = row["type_name"].ToString(),
                SavingFlag = row["saving_flag"].ToString().Trim(),
                AccingFlag = row["acc_flag"].ToString().Trim()
            };
        }

        /// <summary>
        /// 机构的储值授权：grant_amt、Grant_type（没有设置时为空表）
        /// </summary>
        public DataTable GetSavingGrant(string branchNo)
        {
            return _dal.GetSavingGrant(branchNo);
        }

        /// <summary>
        /// 机构在期间内的储值金额 sav_amt
        /// </summary>
        public DataTable GetSavAmt(string branchNo, DateTime beginDate, DateTime endDate)
        {
            return _dal.GetSavAmt(branchNo, beginDate, endDate);
        }

        /// <summary>
        /// 储值充值。dto.model.residual_amt 为界面算出的余额（专项充值时为充值前余额），dto.model.save_amt 为计入基础储值的金额
        /// （充值额与一次赠送的赠送额），dto.model.consum_amt 为实收。赠送分 sendCnt 次时本次先赠送一次（赠送额 / 次数，截至分）。
        /// 专项储值、专项赠送、赠券与券包一并记入；成功时 dto.model.residual_amt 改为充值后的基础储值余额（存储格式；分次赠送的
        /// 本次一次不在内，界面自己加上），失败时 dto.errMessage 为原因。operGuid 为操作员的登录标识
        /// </summary>
        public bool UpdateResidualAmt(UpdateResidualAmtDTO dto, string operGuid)
        {
            try
            {
                t_rm_vip_info model = dto.model;
                // A missing or unparsable count becomes 1, and 0 or a negative count is raised to
                // 1.
                int sendCnt = Math.Max(1, SIString.TryInt(dto.sendCnt, 1));
                // With several gift instalments, each share is truncated to whole cents: 100 over
                // 3 gives 100 / 3 × 100 = 3333.33…, truncated to 3333, so 33.33 per instalment.
                // With a single gift this is 0.
                decimal installment = sendCnt > 1 ? Math.Truncate(dto.sendAmt / sendCnt * 100) / 100 : 0;
                // For a special recharge, model.residual_amt is the balance before recharge, so
                // save_amt is added here; otherwise the UI value already includes it.
                decimal residual = Decrypt(model.residual_amt);
                if (dto.specsav != null)
                {
                    residual += model.save_amt;
                }
                // Without a special gift, the current instalment is added to the balance that
                // Recharge writes.
                if (dto.specsavsend == null)
                {
                    residual += installment;
                }
                // The base recharge amount is the special acc_num for a special recharge.
                // Otherwise it is save_amt minus a one-time gift: 500 paid with a 50 gift gives
                // save_amt 550 and rechargeAmt 500. Split gifts subtract nothing.
                decimal rechargeAmt = dto.specsav != null ? dto.specsav.acc_num : model.save_amt - (dto.specsavsend == null && sendCnt == 1 ? dto.sendAmt : 0);
                // The special gift amount is 0 without specsavsend, the instalment share when the
                // gift is split, and otherwise the full specsavsend.acc_num.
                decimal specSendAmt = dto.specsavsend == null ? 0 : (sendCnt > 1 ? installment : dto.specsavsend.acc_num);

                List<KeyValuePair<string, int>> coupons = new List<KeyValuePair<string, int>>();
                // A single coupon is added only when there is both a code and a positive quantity.
                if (!string.IsNullOrEmpty(dto.sendCertCode) && dto.sendCertQty > 0)
                {
                    coupons.Add(new KeyValuePair<string, int>(dto.sendCertCode, dto.sendCertQty));
                }
                if (!string.IsNullOrEmpty(dto.certbags_id))
                {
                    // Each coupon-bag row gives cert_num times the number of bags sold (at least
                    // 1), truncated to int: cert_num 2 with 3 bags gives 6 coupons.
                    foreach (DataRow row in _dal.GetCertbagsDetail(dto.certbags_id).Rows)
                    {
                        coupons.Add(new KeyValuePair<string, int>(row["cert_code"].ToString(),
                            (int)SIString.TryDec(row["cert_num"], 0) * Math.Max(1, dto.certbags_sale_num)));
                    }
                }
                // All writes go through one Recharge call, with the balance already encoded.
                _dal.Recharge(dto, Encrypt(residual.ToString()), rechargeAmt, sendCnt, specSendAmt, coupons);
                // 界面读回 dto.model.residual_amt 显示并打印卡内余额（分次赠送时它自己再加上本次赠送的一次）
                model.residual_amt = Encrypt((dto.specsavsend == null ? residual - installment : residual).ToString());
                return true;
            }
            catch (Exception ex)
            {
                // A failure leaves model.residual_amt as it came in, because the reassignment
                // above runs only after Recharge returns.
                dto.errMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 储值充值（不含专项储值，见 UpdateResidualAmt）：赠送 sendAmt 分 sendCnt 次，赠券 sendCertCode 每次 sendCertQty 张、
        /// 共 sendCertCnt 次；accAmt 为充值额，certAmt 为券面额。失败时 errMessage 为原因
        /// </summary>
        public bool UpdateResidualAmtNew(t_rm_vip_info model, string flowNo, decimal favAmt, string payType, decimal sendAmt, string sendCnt,
            string sendCertCode, int sendCertQty, int sendCertCnt, decimal accAmt, string certAmt, ref string errMessage, string operGuid)
        {
            // The DTO leaves specsav, specsavsend and certbags_id unset and sets tradeNo to empty,
            // so UpdateResidualAmt works from the plain recharge fields.
            UpdateResidualAmtDTO dto = new UpdateResidualAmtDTO
            {
                model = model,
                flow_no = flowNo,
                favAmt = favAmt,
                payType = payType,
                sendAmt = sendAmt,
                sendCnt = sendCnt,
                sendCertCode = sendCertCode,
                sendCertQty = sendCertQty,
                sendCertCnt = sendCertCnt,
                tradeNo = ""
            };
            bool result = UpdateResidualAmt(dto, operGuid);
            // errMessage is copied back whether the call succeeded or not.
            errMessage = dto.errMessage;
            return result;
        }

        /// <summary>
        /// 加积分 accNum（累计与当前积分），以单号 flowNo 记账户流水（备注 model.memo）；失败时 errMessage 为原因
        /// </summary>
        public bool AddScore(t_rm_vip_info model, decimal accNum, ref string errMessage, string flowNo)
        {
            // Exceptions become false with the reason in errMessage, which is left as it was on
            // success.
            try
            {
                _dal.AddScore(model, accNum, flowNo);
                return true;
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 类别编码列表（逗号分隔）的类别名称，以逗号分隔
        /// </summary>
        public string GetItemClassNames(string items, ref string showMessage)
        {
            return GetNames("C", items, ref showMessage);
        }

        /// <summary>
        /// 品牌编码列表的品牌名称
        /// </summary>
        public string GetItemBrandNames(string items, ref string showMessage)
        {
            return GetNames("B", items, ref showMessage);
        }

        /// <summary>
        /// 商品编码列表的商品名称
        /// </summary>
        public string GetItemNames(string items, ref string showMessage)
        {
            return GetNames("I", items, ref showMessage);
        }

        /// <summary>
        /// 计次方案编码列表的方案名称（计次方案编码全局唯一，branchNo 为登录机构）
        /// </summary>
        public string GetStoredNames(string items, string branchNo, ref string showMessage)
        {
            return GetNames("J", items, ref showMessage);
        }

        private string GetNames(string kind, string items, ref string showMessage)
        {
            // The list is split on commas, each code is trimmed and blanks are dropped: "C01,
            // ,C02" gives C01 and C02. If no code is left, an empty string is returned without a
            // query.
            List<string> codes = new List<string>();
            foreach (string code in (items ?? "").Split(','))
            {
                if (code.Trim() != "")
                {
                    codes.Add(code.Trim());
                }
            }
            if (codes.Count == 0)
            {
                return string.Empty;
            }
            try
            {
                List<string> names = new List<string>();
                // Names come from the first column, in the order the DAL returns the rows, and are
                // joined with commas.
                foreach (DataRow row in _dal.GetNames(kind, codes).Rows)
                {
                    names.Add(row[0].ToString().Trim());
                }
                return string.Join(",", names);
            }
            catch (Exception ex)
            {
                // On failure the empty string is returned and showMessage holds the reason; on
                // success showMessage is not touched.
                showMessage = ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// 反充值（以单号 flowNo）：非专项时卡余额改为 info.residual_amt（界面已减去反充额），累计储值加 info.save_amt（负数）；
        /// 专项（isSpecBefore）时充值单 specsavmode 的专项储值余额加 sendamt（负数）。info.consum_amt 为实退金额（负数），
        /// zsdhje 为赠送反冲额。成功时 sheetNo 为单号，失败时为原因
        /// </summary>
        public bool SavCardInverseAmt(t_rm_vip_info info, string flowNo, decimal zsdhje, string payWay, bool isSpecBefore, decimal sendamt,
            string specsavmode, ref string sheetNo, string operGuid)
        {
            try
            {
                // specsavmode is trimmed, and null becomes empty, before it reaches the DAL.
                _dal.InverseAmt(info, flowNo, payWay, isSpecBefore, sendamt, (specsavmode ?? "").Trim(), zsdhje);
                sheetNo = flowNo;
                return true;
            }
            catch (Exception ex)
            {
                // sheetNo carries the flow number on success and the exception text on failure, so
                // only the return value tells the two apart.
                sheetNo = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 卡的可反冲充值记录（见 RMVipInfoDAL.GetReversibleSavList）
        /// </summary>
        public PagingBase GetReversibleSavList(PagingBase page, string cardId)
        {
            return _dal.GetReversibleSavList(page, (cardId ?? "").Trim());
        }

        /// <summary>
        /// 积分冲减/兑换礼品：会员的已冲减积分加 thisScore，写积分流水（兑换礼品时每种礼品一行）。
        /// 成功返回 0；失败返回 -1，原因在 ret
        /// </summary>
        /// <param name="model">会员（card_id）及冲减的机构 branch_no、操作员 oper_id、备注 memo</param>
        /// <param name="vipGoods">兑换的礼品，积分冲减时为 null</param>
        /// <param name="thisScore">冲减的积分</param>
        /// <param name="ret">失败原因</param>
        /// <param name="decType">冲减方式：0 后台积分冲减/兑换</param>
        /// <param name="flowNo">所属的销售流水号，后台为 null</param>
        /// <param name="trans">外部事务，null 时自行开启事务</param>
        /// <param name="operGuid">操作员登录标识</param>
        public int ScoreDec(t_rm_vip_info model, List<t_rm_vip_good> vipGoods, decimal thisScore, ref string ret, int decType,
            string flowNo, SqlTransaction trans, string operGuid)
        {
            return _dal.ScoreDec(model, vipGoods, thisScore, ref ret, decType, flowNo, trans, operGuid);
        }
    }
}
