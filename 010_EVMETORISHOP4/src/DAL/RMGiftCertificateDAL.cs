/*
 * Reads and writes gift certificate types (settings, number-generation rule, send-branch,
 * use-branch and goods restrictions), issued certificates, and the members a certificate can go
 * to, all through DbHelperSQL with SqlParameter values. Read paths trim their inputs and turn
 * DBNull into defaults through Str and Dec, and counts go through Count. SaveCertBaseInfo and
 * BatchUpdate gather (sql, parameters) pairs built by Command and pass the whole list to
 * ExecuteSqlTran, so all the statements of one call run as one transaction. Code lists that arrive
 * as text are split by DALCodeList.Parse and turned into in-lists by DALCodeList.InList, which
 * adds its values to the caller's parameter list. VipSql and VipScope build the one member query
 * that both GetVipInfoList and GetVipInfoPage run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EVMETOR.ISHOP4.MODEL;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 礼券（券类型 t_rm_giftcert_baseinfo、发放门店 t_rm_giftcert_sendbranch、券 t_rm_gift_certificate）
    /// </summary>
    public class RMGiftCertificateDAL
    {
        /// <summary>
        /// 券类型：cert_code、cert_type、cert_amt、memo、send_status；不存在时没有行
        /// </summary>
        public DataTable GetCertType(string certCode)
        {
            // A null code is sent as an empty string, so the query still runs and simply finds no
            // row.
            return DbHelperSQL.Query("select cert_code, cert_type, cert_amt, memo, send_status from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
        }

        /// <summary>
        /// 券号所属的券类型，券号不存在为空串
        /// </summary>
        public string GetCertCodeByGiftNo(string giftNo)
        {
            object obj = DbHelperSQL.GetSingle("select cert_code from t_rm_gift_certificate where giftcert_no = @giftcert_no",
                new SqlParameter("@giftcert_no", (giftNo ?? "").Trim()));
            // Both "no such certificate" (null) and a stored NULL (DBNull) become the empty
            // string, so callers test for "" only.
            return obj == null || obj == System.DBNull.Value ? "" : obj.ToString().Trim();
        }

        /// <summary>
        /// 券类型的发放门店，按门店编码
        /// </summary>
        public DataTable GetSendBranches(string certCode)
        {
            return DbHelperSQL.Query("select branch_no from t_rm_giftcert_sendbranch where cert_code = @cert_code order by branch_no",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
        }

        /// <summary>
        /// The insert in SaveCertBaseInfo names these columns in this order and lists its @ values
        /// in the same order, so adding or moving a column here means changing that values list
        /// too; GetGiftCertModel reads columns by name and does not depend on the order.
        /// </summary>
        private const string BaseColumns = "cert_code, send_status, memo, cert_type, cert_amt, pre_nums, validity_type, begin_date, end_date, " +
            "start_day, validity_day, week, limit_sendbranch, limit_usebranch, limit_goods, limit_goodstype, limituse_day, limitget_day, " +
            "limitget_all, consume_amt, limit_use_num, cert_clsno, oper_id";

        /// <summary>
        /// 券套设置，没有时为 null
        /// </summary>
        public t_rm_giftcert_baseinfo GetGiftCertModel(string certCode)
        {
            // The same column list feeds the select and the insert, so whatever can be saved can
            // also be read back.
            DataTable dt = DbHelperSQL.Query("select " + BaseColumns + " from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
            // A missing type gives null rather than a model full of defaults, so callers can tell
            // "not set up" from "set up with zeros".
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dt.Rows[0];
            t_rm_giftcert_baseinfo model = new t_rm_giftcert_baseinfo();
            model.cert_code = Str(dr["cert_code"], "");
            // Where the fallback is model.send_status (and likewise cert_type, validity_type,
            // limit_goodstype, cert_clsno), a NULL column keeps whatever value the new model
            // already holds instead of forcing an empty string.
            model.send_status = Str(dr["send_status"], model.send_status);
            model.memo = Str(dr["memo"], "");
            model.cert_type = Str(dr["cert_type"], model.cert_type);
            model.cert_amt = Dec(dr["cert_amt"]);
            // Integer columns go through Dec and a cast, so NULL becomes 0 and any fraction is cut
            // toward zero, e.g. 3.9 becomes 3.
            model.pre_nums = (int)Dec(dr["pre_nums"]);
            model.validity_type = Str(dr["validity_type"], model.validity_type);
            // Dates stay nullable: NULL maps to null rather than DateTime.MinValue, and
            // BaseParameters writes null back as DBNull.
            model.begin_date = dr["begin_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["begin_date"]);
            model.end_date = dr["end_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(dr["end_date"]);
            model.start_day = (int)Dec(dr["start_day"]);
            model.validity_day = (int)Dec(dr["validity_day"]);
            string week = Str(dr["week"], "");
            // The week pattern is taken only when it has exactly 7 characters; any other length,
            // including an empty or NULL column, leaves the model's own week value in place.
            model.week = week.Length == 7 ? week : model.week;
            // The three limit flags default to "0" when NULL, the same default BaseParameters uses
            // when saving a null flag.
            model.limit_sendbranch = Str(dr["limit_sendbranch"], "0");
            model.limit_usebranch = Str(dr["limit_usebranch"], "0");
            model.limit_goods = Str(dr["limit_goods"], "0");
            model.limit_goodstype = Str(dr["limit_goodstype"], model.limit_goodstype);
            model.limituse_day = (int)Dec(dr["limituse_day"]);
            model.limitget_day = (int)Dec(dr["limitget_day"]);
            model.limitget_all = (int)Dec(dr["limitget_all"]);
            model.consume_amt = Dec(dr["consume_amt"]);
            model.limit_use_num = (int)Dec(dr["limit_use_num"]);
            model.cert_clsno = Str(dr["cert_clsno"], model.cert_clsno);
            model.oper_id = Str(dr["oper_id"], "");
            return model;
        }

        /// <summary>
        /// 券套的券号产生方式，没有时为 null
        /// </summary>
        public t_rm_giftcert_genset GetGiftCertGenSetModel(string certCode)
        {
            // The column name suffiex is used exactly as spelled in the table and in
            // t_rm_giftcert_genset's insert in SaveCertBaseInfo.
            DataTable dt = DbHelperSQL.Query("select cert_code, gen_type, random_num, prefix, suffiex, prefix_type, start_no, step " +
                "from t_rm_giftcert_genset where cert_code = @cert_code", new SqlParameter("@cert_code", (certCode ?? "").Trim()));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dt.Rows[0];
            t_rm_giftcert_genset model = new t_rm_giftcert_genset();
            model.cert_code = Str(dr["cert_code"], "");
            model.gen_type = Str(dr["gen_type"], "");
            model.random_num = (int)Dec(dr["random_num"]);
            model.prefix = Str(dr["prefix"], "");
            model.suffiex = Str(dr["suffiex"], "");
            model.prefix_type = Str(dr["prefix_type"], "");
            model.start_no = Str(dr["start_no"], "");
            model.step = (int)Dec(dr["step"]);
            return model;
        }

        /// <summary>
        /// 券套编码是否已有设置
        /// </summary>
        public bool IsExsistCertCode(string certCode)
        {
            // Checks the settings table, whereas ExistCert checks issued certificates; a type can
            // exist here with no certificates yet.
            return Count("select count(1) from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim())) > 0;
        }

        /// <summary>
        /// 券套是否已生成过礼券
        /// </summary>
        public bool ExistCert(string certCode)
        {
            return Count("select count(1) from t_rm_gift_certificate where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim())) > 0;
        }

        /// <summary>
        /// 限定发放门店（列 branch_no、branch_name），条件 cert_code
        /// </summary>
        public DataTable GetLimitSendBranchList(Dictionary<string, string> conditions)
        {
            // Both branch lists share LimitBranchList; only the table name differs.
            return LimitBranchList("t_rm_giftcert_sendbranch", conditions);
        }

        /// <summary>
        /// 限定使用门店（列 branch_no、branch_name），条件 cert_code
        /// </summary>
        public DataTable GetLimitUseBranchList(Dictionary<string, string> conditions)
        {
            return LimitBranchList("t_rm_giftcert_usebranch", conditions);
        }

        /// <summary>
        /// 限定商品范围（列 code_id、code_name）：条件 cert_code，Limit_GoodsType 为 I 商品、C 类别、B 品牌（决定名称取自哪张表）
        /// </summary>
        public DataTable GetLimitGoodsList(Dictionary<string, string> conditions)
        {
            string[] source = GoodsSource(Value(conditions, "Limit_GoodsType"));
            // The left join keeps a restricted code even when the name table has no matching row,
            // giving it a NULL code_name. For example, type "C" joins t_bd_item_cls on item_clsno
            // and reads item_clsname, while an empty or unknown type falls back to the item table.
            return DbHelperSQL.Query("select g.code_id, n." + source[2] + " as code_name from t_rm_giftcert_goods g " +
                "left join " + source[0] + " n on n." + source[1] + " = g.code_id where g.cert_code = @cert_code order by g.code_id",
                new SqlParameter("@cert_code", Value(conditions, "cert_code")));
        }

        /// <summary>
        /// 机构是否存在；loginBranchNo 不为空时还须是该机构本身或以它为总部的连锁机构
        /// </summary>
        public bool ExistBranch(string branchNo, string loginBranchNo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select count(1) from t_bd_branch_info where branch_no = @branch_no";
            parameters.Add(new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
            // The chain filter is added whenever loginBranchNo is not null; with null, any
            // existing branch_no passes.
            if (loginBranchNo != null)
            {
                sql += " and (branch_no = @login_branch or branch_header = @login_branch)";
                parameters.Add(new SqlParameter("@login_branch", loginBranchNo.Trim()));
            }
            return Count(sql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 机构信息（列 branch_no、branch_name、trade_type、IsClose）
        /// </summary>
        public DataTable GetBranchInfo(string branchNo)
        {
            return DbHelperSQL.Query("select branch_no, branch_name, trade_type, \"IsClose\" from t_bd_branch_info where branch_no = @branch_no",
                new SqlParameter("@branch_no", (branchNo ?? "").Trim()));
        }

        /// <summary>
        /// 商品范围的编码是否可用：I 商品存在且不是停售（sale_flag 1）或淘汰（2）；C 类别存在且为最大类（无上级）；
        /// B 品牌存在且为最大类（无上级）
        /// </summary>
        public bool ExistGoods(string codeId, string goodsType)
        {
            string sql;
            // A null or blank type, or any value other than I, C or B, returns false without
            // touching the database.
            switch ((goodsType ?? "").Trim())
            {
                case "I":
                    // isnull maps a NULL sale_flag to '0', so items with no flag count as usable.
                    sql = "select count(1) from t_bd_item_info where item_no = @code_id and isnull(sale_flag, '0') not in ('1', '2')";
                    break;
                case "C":
                    // Only top-level categories pass: cls_parent must be NULL or empty; the brand
                    // case applies the same rule with brand_parent.
                    sql = "select count(1) from t_bd_item_cls where item_clsno = @code_id and isnull(cls_parent, '') = ''";
                    break;
                case "B":
                    sql = "select count(1) from t_bd_item_brand where item_brand = @code_id and isnull(brand_parent, '') = ''";
                    break;
                default:
                    return false;
            }
            return Count(sql, new SqlParameter("@code_id", (codeId ?? "").Trim())) > 0;
        }

        /// <summary>
        /// 商品范围编码的名称（列 code_id、code_name），限于操作员的类别与品牌数据权限（"ALL" 或空为不限；
        /// 类别权限含其下级类别）
        /// </summary>
        public DataTable GetGoodsClsBrandInfo(string codeId, string goodsType, string clsGrant, string brandGrant)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@code_id", (codeId ?? "").Trim()));
            // When Parse returns null for a grant, no filter for that grant is added and every
            // category or brand passes.
            List<string> classes = DALCodeList.Parse(clsGrant);
            List<string> brands = DALCodeList.Parse(brandGrant);
            string type = (goodsType ?? "").Trim();
            string sql;
            if (type == "I")
            {
                sql = "select i.item_no as code_id, i.item_name as code_name from t_bd_item_info i where i.item_no = @code_id";
                // For items, the category grant is applied by prefix on the item's category and
                // the brand grant as an exact in-list, so both limits must hold at once.
                if (classes != null)
                {
                    sql += ClsPrefixWhere("i.item_clsno", classes, parameters);
                }
                if (brands != null)
                {
                    // InList adds its parameters to the same list that already holds @code_id, so
                    // one array carries every value of the query.
                    sql += " and i.item_brand in (" + DALCodeList.InList(brands, "grant_brand", parameters) + ")";
                }
            }
            else if (type == "C")
            {
                sql = "select c.item_clsno as code_id, c.item_clsname as code_name from t_bd_item_cls c where c.item_clsno = @code_id";
                if (classes != null)
                {
                    sql += ClsPrefixWhere("c.item_clsno", classes, parameters);
                }
            }
            else if (type == "B")
            {
                sql = "select b.item_brand as code_id, b.item_brandname as code_name from t_bd_item_brand b where b.item_brand = @code_id";
                if (brands != null)
                {
                    sql += " and b.item_brand in (" + DALCodeList.InList(brands, "grant_brand", parameters) + ")";
                }
            }
            else
            {
                // Unlike ExistGoods, an unknown type yields null rather than an empty table, so
                // callers must check for null.
                return null;
            }
            return DbHelperSQL.Query(sql, parameters.ToArray());
        }

        /// <summary>
        /// 选中商品的资料（列 item_no、item_name）：itemNos 为逗号分隔或带引号的货号列表
        /// </summary>
        public DataTable GetGoodsInfo(string itemNos)
        {
            // Null from Parse means there is nothing to look up, and the method returns null
            // rather than running an empty in-list.
            List<string> items = DALCodeList.Parse(itemNos);
            if (items == null)
            {
                return null;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            return DbHelperSQL.Query("select item_no, item_name from t_bd_item_info where item_no in (" +
                DALCodeList.InList(items, "item_no", parameters) + ") order by item_no", parameters.ToArray());
        }

        /// <summary>
        /// 保存券套：设置（isInsert 时新增，否则修改）、券号产生方式，以及限定发放门店、使用门店与商品范围（先删后加），在一个事务中
        /// </summary>
        public bool SaveCertBaseInfo(t_rm_giftcert_baseinfo model, t_rm_giftcert_genset genModel, ArrayList sendBranches, ArrayList useBranches,
            ArrayList goods, bool isInsert)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // The trimmed code is used for every statement, so the settings row and all child rows
            // share the same key.
            string code = model.cert_code.Trim();
            if (isInsert)
            {
                // oper_date is not in BaseColumns and is set with getdate() on the server; the
                // update below also refreshes it.
                commands.Add(Command("insert into t_rm_giftcert_baseinfo (" + BaseColumns + ", oper_date) values (@cert_code, @send_status, @memo, " +
                    "@cert_type, @cert_amt, @pre_nums, @validity_type, @begin_date, @end_date, @start_day, @validity_day, @week, @limit_sendbranch, " +
                    "@limit_usebranch, @limit_goods, @limit_goodstype, @limituse_day, @limitget_day, @limitget_all, @consume_amt, @limit_use_num, " +
                    "@cert_clsno, @oper_id, getdate())", BaseParameters(model, code)));
            }
            else
            {
                // The update leaves cert_code unchanged and uses it only to find the row, so a
                // type's code cannot be changed through this path.
                commands.Add(Command("update t_rm_giftcert_baseinfo set send_status = @send_status, memo = @memo, cert_type = @cert_type, " +
                    "cert_amt = @cert_amt, pre_nums = @pre_nums, validity_type = @validity_type, begin_date = @begin_date, end_date = @end_date, " +
                    "start_day = @start_day, validity_day = @validity_day, week = @week, limit_sendbranch = @limit_sendbranch, " +
                    "limit_usebranch = @limit_usebranch, limit_goods = @limit_goods, limit_goodstype = @limit_goodstype, " +
                    "limituse_day = @limituse_day, limitget_day = @limitget_day, limitget_all = @limitget_all, consume_amt = @consume_amt, " +
                    "limit_use_num = @limit_use_num, cert_clsno = @cert_clsno, oper_id = @oper_id, oper_date = getdate() " +
                    "where cert_code = @cert_code", BaseParameters(model, code)));
            }
            // The generation rule is replaced by delete then insert rather than updated, so this
            // works the same whether or not a rule row existed before.
            commands.Add(Command("delete from t_rm_giftcert_genset where cert_code = @cert_code", new SqlParameter("@cert_code", code)));
            commands.Add(Command("insert into t_rm_giftcert_genset (cert_code, gen_type, random_num, prefix, suffiex, prefix_type, start_no, step) " +
                "values (@cert_code, @gen_type, @random_num, @prefix, @suffiex, @prefix_type, @start_no, @step)",
                new SqlParameter("@cert_code", code),
                new SqlParameter("@gen_type", (object)genModel.gen_type ?? ""),
                new SqlParameter("@random_num", genModel.random_num),
                new SqlParameter("@prefix", (object)genModel.prefix ?? ""),
                new SqlParameter("@suffiex", (object)genModel.suffiex ?? ""),
                new SqlParameter("@prefix_type", (object)genModel.prefix_type ?? ""),
                new SqlParameter("@start_no", (object)genModel.start_no ?? ""),
                new SqlParameter("@step", genModel.step)));
            // Each restriction table is cleared for this type and then refilled, so passing null
            // or an empty list removes every restriction of that kind.
            AddCodes(commands, "t_rm_giftcert_sendbranch", "branch_no", code, sendBranches);
            AddCodes(commands, "t_rm_giftcert_usebranch", "branch_no", code, useBranches);
            AddCodes(commands, "t_rm_giftcert_goods", "code_id", code, goods);
            // All statements of this save are committed together; true is returned once
            // ExecuteSqlTran comes back.
            DbHelperSQL.ExecuteSqlTran(commands);
            return true;
        }

        /// <summary>
        /// 券号中是否有已存在的：giftNos 为带引号、逗号分隔的券号列表
        /// </summary>
        public bool BatchCheckGiftNo(string giftNos)
        {
            return ExistingGiftNos(giftNos) > 0;
        }

        /// <summary>
        /// 券号中尚不存在（未发布）的张数：count 张减去已存在的
        /// </summary>
        public int GetNoSendGiftNoNums(string giftNos, int count)
        {
            // Example: 10 numbers passed with count 10, of which 3 already exist, gives 7. When
            // Parse yields null, nothing is counted as existing and count is returned unchanged.
            return count - ExistingGiftNos(giftNos);
        }

        /// <summary>
        /// 券套已发布的张数
        /// </summary>
        public int GetSendNums(string certCode)
        {
            return Count("select count(1) from t_rm_gift_certificate where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()));
        }

        /// <summary>
        /// 会员领到的该券套礼券张数；onlyToday 时只算今天发的；giftcertNo 不为空时不算这张券
        /// </summary>
        public int GetMemberGetNums(string certCode, string cardId, string giftcertNo, bool onlyToday)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = "select count(1) from t_rm_gift_certificate where cert_code = @cert_code and card_id = @card_id";
            parameters.Add(new SqlParameter("@cert_code", (certCode ?? "").Trim()));
            parameters.Add(new SqlParameter("@card_id", (cardId ?? "").Trim()));
            if (!string.IsNullOrEmpty(giftcertNo))
            {
                // Leaving out the given certificate lets a caller re-check limits for a
                // certificate being reassigned without counting it against itself.
                sql += " and giftcert_no <> @giftcert_no";
                parameters.Add(new SqlParameter("@giftcert_no", giftcertNo.Trim()));
            }
            if (onlyToday)
            {
                // A half-open range from today's midnight to tomorrow's midnight covers the whole
                // of today, including times just before midnight, without a date cast on the
                // column.
                sql += " and oper_date >= @today and oper_date < @tomorrow";
                parameters.Add(new SqlParameter("@today", DateTime.Today));
                parameters.Add(new SqlParameter("@tomorrow", DateTime.Today.AddDays(1)));
            }
            return Count(sql, parameters.ToArray());
        }

        /// <summary>
        /// 写入礼券：券号已存在的更新，否则新增，在一个事务中
        /// </summary>
        public void BatchUpdate(List<t_rm_gift_certificate> list)
        {
            List<KeyValuePair<string, SqlParameter[]>> commands = new List<KeyValuePair<string, SqlParameter[]>>();
            // Each certificate is replaced as a whole: its row is deleted by number, then inserted
            // with all fields, so existing and new numbers take the same path.
            foreach (t_rm_gift_certificate item in list)
            {
                // If the list holds the same number twice, the later item's delete and insert run
                // after the earlier ones, so the last item wins.
                commands.Add(Command("delete from t_rm_gift_certificate where giftcert_no = @giftcert_no",
                    new SqlParameter("@giftcert_no", item.giftcert_no)));
                commands.Add(Command("insert into t_rm_gift_certificate (giftcert_no, cert_code, card_id, status, gift_money, begin_date, end_date, " +
                    "send_branch, oper_id, oper_date, gift_type) values (@giftcert_no, @cert_code, @card_id, @status, @gift_money, @begin_date, " +
                    "@end_date, @send_branch, @oper_id, @oper_date, @gift_type)",
                    new SqlParameter("@giftcert_no", item.giftcert_no),
                    new SqlParameter("@cert_code", (object)item.cert_code ?? ""),
                    new SqlParameter("@card_id", (object)item.card_id ?? ""),
                    new SqlParameter("@status", (object)item.status ?? ""),
                    new SqlParameter("@gift_money", item.gift_money),
                    new SqlParameter("@begin_date", item.begin_date),
                    new SqlParameter("@end_date", item.end_date),
                    new SqlParameter("@send_branch", (object)item.send_branch ?? ""),
                    new SqlParameter("@oper_id", (object)item.oper_id ?? ""),
                    new SqlParameter("@oper_date", item.oper_date),
                    new SqlParameter("@gift_type", (object)item.gift_type ?? "")));
            }
            // An empty list sends nothing to the database.
            if (commands.Count > 0)
            {
                DbHelperSQL.ExecuteSqlTran(commands);
            }
        }

        /// <summary>
        /// 可发券的会员（列见 VipSql）
        /// </summary>
        public DataTable GetVipInfoList(Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly, string vipManageByArea,
            bool isAreaOper, string cBranchAreaNo, string tradeType)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The list and paging methods build the same query; only isImport differs, and it is
            // always false here.
            string sql = VipSql(conditions, loginBranchNo, isVipOnly, vipManageByArea, isAreaOper, cBranchAreaNo, tradeType, false, parameters);
            return DbHelperSQL.Query(sql + " order by v.card_id", parameters.ToArray());
        }

        /// <summary>
        /// 可发券的会员，分页（isImport 时只取导入的会员）
        /// </summary>
        public PagingBase GetVipInfoPage(PagingBase page, Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly,
            string vipManageByArea, bool isAreaOper, string cBranchAreaNo, string tradeType, bool isImport)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string sql = VipSql(conditions, loginBranchNo, isVipOnly, vipManageByArea, isAreaOper, cBranchAreaNo, tradeType, isImport, parameters);
            // The paging helper receives the unordered query and the key column card_id.
            return DbHelperSQL.QueryPaging(sql, "card_id", page, parameters.ToArray());
        }

        /// <summary>
        /// 会员查询（列 card_id、card_no、vip_name、mobile、card_type、type_name、branch_no、branch_name）：
        /// 条件 searchVal（会员 ID、卡号、姓名、手机中含有）、card_type、isImport 时 vipno_list（导入的会员 ID 或卡号列表），
        /// 以及会员的可见范围（见 VipScope）
        /// </summary>
        private static string VipSql(Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly, string vipManageByArea,
            bool isAreaOper, string cBranchAreaNo, string tradeType, bool isImport, List<SqlParameter> parameters)
        {
            // "where 1 = 1" lets each optional filter below start with " and" whatever other
            // filters are present.
            string sql = "select v.card_id, v.card_no, v.vip_name, v.mobile, v.card_type, t.type_name, v.branch_no, b.branch_name " +
                "from t_rm_vip_info v left join t_rm_vip_type t on t.type_id = v.card_type left join t_bd_branch_info b on b.branch_no = v.branch_no " +
                "where 1 = 1";
            string searchVal = Value(conditions, "searchVal");
            if (searchVal != "")
            {
                // One @search value with % on both sides is matched against all four columns, e.g.
                // "138" finds any ID, card number, name or mobile containing 138.
                sql += " and (v.card_id like @search or v.card_no like @search or v.vip_name like @search or v.mobile like @search)";
                parameters.Add(new SqlParameter("@search", "%" + searchVal + "%"));
            }
            string cardType = Value(conditions, "card_type");
            if (cardType != "")
            {
                sql += " and v.card_type = @card_type";
                parameters.Add(new SqlParameter("@card_type", cardType));
            }
            if (isImport)
            {
                // When the import list parses to null, a single empty entry is used so the in-list
                // below is never empty.
                List<string> cards = DALCodeList.Parse(Value(conditions, "vipno_list")) ?? new List<string> { "" };
                // The same parsed values are tried against both card_id and card_no, so an import
                // list may mix member IDs and card numbers; each in-list gets its own prefix for
                // its parameters.
                sql += " and (v.card_id in (" + DALCodeList.InList(cards, "card", parameters) + ") or v.card_no in ("
                    + DALCodeList.InList(cards, "card_no", parameters) + "))";
            }
            // The scope filters are appended last and add their values to the same parameter list,
            // so the returned SQL and the list must be used together.
            return sql + VipScope(conditions, loginBranchNo, isVipOnly, vipManageByArea, isAreaOper, cBranchAreaNo, tradeType, parameters);
        }

        /// <summary>
        /// 会员的可见范围：数据权限的机构（DataGrantBranch）；按营运范围管理会员（isVipOnly 为 1）时登录机构不是总部只看本机构
        /// （加盟总部含其连锁机构）的会员；会员按区域管理（vipManageByArea 为 1）且是区域操作员时只看本区域机构的会员；
        /// 导购（sale_flag 为 True）只看自己（sale_id）的会员
        /// </summary>
        private static string VipScope(Dictionary<string, string> conditions, string loginBranchNo, string isVipOnly, string vipManageByArea,
            bool isAreaOper, string cBranchAreaNo, string tradeType, List<SqlParameter> parameters)
        {
            string sql = "";
            // The branch grant applies only when the key is present; if present but unparsable,
            // the single empty entry matches only members whose branch_no is empty.
            if (conditions != null && conditions.ContainsKey("DataGrantBranch"))
            {
                List<string> grantBranches = DALCodeList.Parse(Value(conditions, "DataGrantBranch")) ?? new List<string> { "" };
                sql += " and v.branch_no in (" + DALCodeList.InList(grantBranches, "grant_branch", parameters) + ")";
            }
            string login = (loginBranchNo ?? "").Trim();
            // The login branch filter applies only when isVipOnly is "1" and the login branch is
            // neither empty nor "0000".
            if ((isVipOnly ?? "").Trim() == "1" && login != "" && login != "0000")
            {
                // With tradeType "1", members of the login branch and of every branch whose
                // branch_header is the login branch are visible; otherwise only the login branch
                // itself.
                sql += tradeType == "1"
                    ? " and v.branch_no in (select c.branch_no from t_bd_branch_info c where c.branch_no = @vip_login or c.branch_header = @vip_login)"
                    : " and v.branch_no = @vip_login";
                parameters.Add(new SqlParameter("@vip_login", login));
            }
            if ((vipManageByArea ?? "").Trim() == "1" && isAreaOper)
            {
                // Area matching is by prefix on branch_clsno, e.g. area "01" gives "01%" and
                // matches "01" and "0102". An empty area gives "%", which does not restrict by
                // area.
                sql += " and v.branch_no in (select a.branch_no from t_bd_branch_info a where a.branch_clsno like @vip_area)";
                parameters.Add(new SqlParameter("@vip_area", (cBranchAreaNo ?? "").Trim() + "%"));
            }
            // The comparison ignores case, so "true" and "TRUE" also restrict members to the given
            // sale_id.
            if (Value(conditions, "sale_flag").Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                sql += " and v.sale_id = @vip_sale_id";
                parameters.Add(new SqlParameter("@vip_sale_id", Value(conditions, "sale_id")));
            }
            return sql;
        }

        /// <summary>
        /// Lists restricted branches with names for either restriction table; tableName comes only
        /// from the two calling methods. The left join keeps branches missing from
        /// t_bd_branch_info, with a NULL name.
        /// </summary>
        private static DataTable LimitBranchList(string tableName, Dictionary<string, string> conditions)
        {
            return DbHelperSQL.Query("select l.branch_no, b.branch_name from " + tableName + " l " +
                "left join t_bd_branch_info b on b.branch_no = l.branch_no where l.cert_code = @cert_code order by l.branch_no",
                new SqlParameter("@cert_code", Value(conditions, "cert_code")));
        }

        /// <summary>
        /// Counts how many of the listed numbers already exist; 0 when the text parses to null.
        /// Shared by BatchCheckGiftNo and GetNoSendGiftNoNums.
        /// </summary>
        private int ExistingGiftNos(string giftNos)
        {
            List<string> nos = DALCodeList.Parse(giftNos);
            if (nos == null)
            {
                return 0;
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            return Count("select count(1) from t_rm_gift_certificate where giftcert_no in (" + DALCodeList.InList(nos, "giftcert_no", parameters) + ")",
                parameters.ToArray());
        }

        /// <summary>
        /// Adds a delete of every row of the type in tableName, then one insert per code, to the
        /// pending command list; nothing runs until the caller's transaction.
        /// </summary>
        private static void AddCodes(List<KeyValuePair<string, SqlParameter[]>> commands, string tableName, string column, string certCode, ArrayList codes)
        {
            commands.Add(Command("delete from " + tableName + " where cert_code = @cert_code", new SqlParameter("@cert_code", certCode)));
            // A null list is treated as empty, leaving only the delete. Each entry is stored
            // through ToString and trimmed, so the ArrayList may hold strings or other values.
            foreach (object code in codes ?? new ArrayList())
            {
                commands.Add(Command("insert into " + tableName + " (cert_code, " + column + ") values (@cert_code, @code)",
                    new SqlParameter("@cert_code", certCode), new SqlParameter("@code", code.ToString().Trim())));
            }
        }

        /// <summary>
        /// The values are in the same order as BaseColumns; the insert and the update both bind
        /// them by name.
        /// </summary>
        private static SqlParameter[] BaseParameters(t_rm_giftcert_baseinfo model, string code)
        {
            return new SqlParameter[] {
                new SqlParameter("@cert_code", code),
                new SqlParameter("@send_status", (object)model.send_status ?? ""),
                new SqlParameter("@memo", (object)model.memo ?? ""),
                new SqlParameter("@cert_type", (object)model.cert_type ?? ""),
                new SqlParameter("@cert_amt", model.cert_amt),
                new SqlParameter("@pre_nums", model.pre_nums),
                new SqlParameter("@validity_type", (object)model.validity_type ?? ""),
                new SqlParameter("@begin_date", SqlDbType.DateTime) { Value = (object)model.begin_date ?? DBNull.Value },
                new SqlParameter("@end_date", SqlDbType.DateTime) { Value = (object)model.end_date ?? DBNull.Value },
                new SqlParameter("@start_day", model.start_day),
                new SqlParameter("@validity_day", model.validity_day),
                new SqlParameter("@week", (object)model.week ?? ""),
                new SqlParameter("@limit_sendbranch", (object)model.limit_sendbranch ?? "0"),
                new SqlParameter("@limit_usebranch", (object)model.limit_usebranch ?? "0"),
                new SqlParameter("@limit_goods", (object)model.limit_goods ?? "0"),
                new SqlParameter("@limit_goodstype", (object)model.limit_goodstype ?? ""),
                new SqlParameter("@limituse_day", model.limituse_day),
                new SqlParameter("@limitget_day", model.limitget_day),
                new SqlParameter("@limitget_all", model.limitget_all),
                new SqlParameter("@consume_amt", model.consume_amt),
                new SqlParameter("@limit_use_num", model.limit_use_num),
                new SqlParameter("@cert_clsno", (object)model.cert_clsno ?? ""),
                new SqlParameter("@oper_id", (object)model.oper_id ?? "")
            };
        }

        /// <summary>
        /// 商品范围类型的名称表：表、编码列、名称列
        /// </summary>
        private static string[] GoodsSource(string goodsType)
        {
            // Returns the table, code column and name column that GetLimitGoodsList splices into
            // its join.
            switch ((goodsType ?? "").Trim())
            {
                case "C":
                    return new[] { "t_bd_item_cls", "item_clsno", "item_clsname" };
                case "B":
                    return new[] { "t_bd_item_brand", "item_brand", "item_brandname" };
                default:
                    // Any type other than C or B, including an empty or null one, uses the item
                    // table.
                    return new[] { "t_bd_item_info", "item_no", "item_name" };
            }
        }

        /// <summary>
        /// 类别权限：类别为其中任一类别或其下级（编码以它开头）
        /// </summary>
        private static string ClsPrefixWhere(string column, List<string> classes, List<SqlParameter> parameters)
        {
            // Example: column i.item_clsno with classes 01 and 02 gives " and (i.item_clsno like
            // @grant_cls0 or i.item_clsno like @grant_cls1)" with values "01%" and "02%".
            List<string> likes = new List<string>();
            foreach (string cls in classes)
            {
                // The index is the number of conditions built so far, so parameter names are
                // unique within one call.
                string name = "@grant_cls" + likes.Count;
                likes.Add(column + " like " + name);
                parameters.Add(new SqlParameter(name, cls + "%"));
            }
            return " and (" + string.Join(" or ", likes) + ")";
        }

        /// <summary>
        /// Pairs SQL text with its parameters for ExecuteSqlTran; params lets callers pass the
        /// parameters inline.
        /// </summary>
        private static KeyValuePair<string, SqlParameter[]> Command(string sql, params SqlParameter[] parameters)
        {
            return new KeyValuePair<string, SqlParameter[]>(sql, parameters);
        }

        private static int Count(string sql, params SqlParameter[] parameters)
        {
            object obj = DbHelperSQL.GetSingle(sql, parameters);
            // A null scalar counts as 0; anything else goes through Convert.ToInt32.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        private static string Value(Dictionary<string, string> conditions, string key)
        {
            string value;
            // A null dictionary, a missing key or a null value all give "", and other values are
            // trimmed, so callers only compare against "".
            return conditions != null && conditions.TryGetValue(key, out value) && value != null ? value.Trim() : "";
        }

        private static string Str(object value, string defaultValue)
        {
            // NULL or DBNull gives defaultValue; every other value is turned to text and trimmed,
            // which also removes padding from fixed-width columns.
            return value == null || value == DBNull.Value ? defaultValue : value.ToString().Trim();
        }

        private static decimal Dec(object value)
        {
            // NULL gives 0; callers that need an int cast the result and so drop any fraction.
            return value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }

        /// <summary>
        /// 单号发给会员的券（t_rm_gift_certificate.send_flow_no），券类别的说明与类型取自 t_rm_giftcert_baseinfo；
        /// 可用星期与最低消费额没有限制（为空）
        /// </summary>
        public DataTable GetGiftCertInfoList(string flowNo, string cardId)
        {
            // week and consume_amt are returned as typed NULL columns so the table has the same
            // columns as callers expect, with no limit filled in.
            DataTable dt = DbHelperSQL.Query("select c.giftcert_no, g.memo, c.gift_money, g.cert_type, c.end_date, " +
                "cast(null as varchar(20)) as week, cast(null as numeric(18,2)) as consume_amt from t_rm_gift_certificate c " +
                "left join t_rm_giftcert_baseinfo g on g.cert_code = c.cert_code where c.send_flow_no = @flow_no and c.card_id = @card_id order by c.giftcert_no",
                new SqlParameter("@flow_no", flowNo ?? ""), new SqlParameter("@card_id", cardId ?? ""));
            // The display column is added after the query, so it is filled in memory rather than
            // by SQL.
            dt.Columns.Add("giftcert_day", typeof(string));
            foreach (DataRow row in dt.Rows)
            {
                // A certificate without an end date shows the no-limit text; others show the date
                // as year-month-day.
                row["giftcert_day"] = row["end_date"] == DBNull.Value ? "不限" : Convert.ToDateTime(row["end_date"]).ToString("yyyy-MM-dd");
            }
            return dt;
        }

        /// <summary>
        /// 券类别是否存在
        /// </summary>
        public bool CertInfoExists(string certCode)
        {
            // Convert.ToInt32 turns a null scalar into 0, so a missing row counts as not existing,
            // the same as with Count.
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_rm_giftcert_baseinfo where cert_code = @cert_code",
                new SqlParameter("@cert_code", (certCode ?? "").Trim()))) > 0;
        }

        /// <summary>
        /// 券包是否存在
        /// </summary>
        public bool CertbagsInfoExists(string certbagsId)
        {
            // Checks the certificate bag table by certbags_id and reports whether any row matches.
            return Convert.ToInt32(DbHelperSQL.GetSingle("select count(1) from t_vip_certbags_set where certbags_id = @certbags_id",
                new SqlParameter("@certbags_id", (certbagsId ?? "").Trim()))) > 0;
        }
    }
}
