/*
 * Queries and maintains accounting codes in t_bd_payment_info, where the pair pay_way and pay_flag
 * identifies a code. Lookups filter by text or by that pair, and GetAllCode returns one page
 * through DbHelperSQL.QueryPaging. Insert and Update share one parameter builder, so both write
 * the same trimmed and defaulted values. List and single-row reads share the CodeColumns select
 * prefix, which turns the flag columns into display text.
 */
using System.Data;
using System.Data.SqlClient;

namespace EVMETOR.ISHOP4.DAL
{
    /// <summary>
    /// 账务代码（t_bd_payment_info：pay_flag 0 前台付款方式、1 非交易收入、2 后台付款方式、4 往来费用、5 现金账户付款方式）
    /// </summary>
    public class BDPaymentInfoDAL
    {
        /// <summary>
        /// 编码或名称含 code 的账务代码（空为全部），按类别、编码排序
        /// </summary>
        public DataTable GetAccCode(string code)
        {
            // One parameter serves both LIKE tests. For example, " 01 " becomes "%01%". A null or
            // blank code becomes "%%", which matches every row whose pay_way or pay_name is not
            // null.
            return DbHelperSQL.Query("select pay_way, pay_name, pay_flag from t_bd_payment_info " +
                "where pay_way like @code or pay_name like @code order by pay_flag, pay_way",
                new SqlParameter("@code", "%" + (code ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 储值业务的付款方式（见 BDPaymentInfoBll.GetPayCode），按编码排序
        /// </summary>
        public DataTable GetPayCode(bool isRefund)
        {
            // Only pay_flag '0' rows qualify, and SAV is always excluded. SPY is also excluded
            // unless isRefund is true, so the refund list is the normal list plus SPY.
            return DbHelperSQL.Query("select pay_way, pay_name from t_bd_payment_info where pay_flag = '0' and pay_way <> 'SAV'" +
                (isRefund ? "" : " and pay_way <> 'SPY'") + " order by pay_way");
        }

        /// <summary>
        /// 类别 payFlag 下编码为 payWay 的行是否存在
        /// </summary>
        public bool Exists(string payWay, string payFlag)
        {
            object count = DbHelperSQL.GetSingle("select count(1) from t_bd_payment_info where pay_way = @pay_way and pay_flag = @pay_flag",
                new SqlParameter("@pay_way", (payWay ?? "").Trim()), new SqlParameter("@pay_flag", (payFlag ?? "").Trim()));
            // count(1) always returns one value, so Convert.ToInt32 gets a number here.
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 账务代码列表的列
        /// </summary>
        private const string CodeColumns = "select pay_way, pay_name, rate, pay_flag, pay_memo, " +
            "case when jf_flag = '1' then '是' else '否' end as jf_flag_name, " +
            "case when acc_flag = '1' then '停用' else '启用' end as acc_flag, " +
            "case when open_drawer_flag = '1' then '是' else '否' end as open_drawer_flag from t_bd_payment_info ";

        /// <summary>
        /// 类型 payFlag 的账务代码的一页，缺省按编码排序
        /// </summary>
        public MODEL.PagingBase GetAllCode(string payFlag, MODEL.PagingBase page)
        {
            // CodeColumns ends with a space, which keeps the table name apart from the appended
            // where clause. pay_way is the sort column QueryPaging falls back to for this list.
            return DbHelperSQL.QueryPaging(CodeColumns + "where pay_flag = @pay_flag", "pay_way", page,
                new SqlParameter("@pay_flag", (payFlag ?? "").Trim()));
        }

        /// <summary>
        /// 类型 payFlag 下编码为 payWay 的账务代码
        /// </summary>
        public DataTable Select(string payWay, string payFlag)
        {
            // Returns the display form: jf_flag appears only as jf_flag_name, and acc_flag and
            // open_drawer_flag hold their text under the same names, not '0' or '1'.
            return DbHelperSQL.Query(CodeColumns + "where pay_way = @pay_way and pay_flag = @pay_flag",
                new SqlParameter("@pay_way", (payWay ?? "").Trim()), new SqlParameter("@pay_flag", (payFlag ?? "").Trim()));
        }

        /// <summary>
        /// 新增账务代码
        /// </summary>
        public int Insert(MODEL.t_bd_payment_info model)
        {
            // Writes all nine columns from Parameters. default_amt is written only here, because
            // the update statement does not reference it.
            return DbHelperSQL.ExecuteSql("insert into t_bd_payment_info (pay_way, pay_flag, pay_name, rate, default_amt, pay_memo, jf_flag, acc_flag, open_drawer_flag) " +
                "values (@pay_way, @pay_flag, @pay_name, @rate, @default_amt, @pay_memo, @jf_flag, @acc_flag, @open_drawer_flag)", Parameters(model));
        }

        /// <summary>
        /// 修改账务代码；open_drawer_flag 为 null 时保留原值
        /// </summary>
        public int Update(MODEL.t_bd_payment_info model)
        {
            // open_drawer_flag goes through isnull, so a null model value keeps the stored flag.
            // Every other listed column is overwritten with what Parameters produces. pay_way and
            // pay_flag only select the row and never change.
            return DbHelperSQL.ExecuteSql("update t_bd_payment_info set pay_name = @pay_name, rate = @rate, pay_memo = @pay_memo, jf_flag = @jf_flag, " +
                "acc_flag = @acc_flag, open_drawer_flag = isnull(@open_drawer_flag, open_drawer_flag) where pay_way = @pay_way and pay_flag = @pay_flag",
                Parameters(model));
        }

        /// <summary>
        /// 删除类型 payFlag 下编码为 payWay 的账务代码
        /// </summary>
        public int Delete(string payWay, string payFlag)
        {
            // Deletes by the full key pair, so the same pay_way under a different pay_flag is left
            // untouched.
            return DbHelperSQL.ExecuteSql("delete from t_bd_payment_info where pay_way = @pay_way and pay_flag = @pay_flag",
                new SqlParameter("@pay_way", (payWay ?? "").Trim()), new SqlParameter("@pay_flag", (payFlag ?? "").Trim()));
        }

        /// <summary>
        /// Shared by Insert and Update. Keys and name are trimmed, a null pay_memo becomes an empty
        /// string, and null jf_flag or acc_flag becomes '0'.
        /// </summary>
        private static SqlParameter[] Parameters(MODEL.t_bd_payment_info model)
        {
            // open_drawer_flag alone gets an explicit VarChar type and keeps null as DBNull
            // instead of taking a default. This is what lets Update leave the stored flag
            // unchanged.
            return new SqlParameter[]
            {
                new SqlParameter("@pay_way", (model.pay_way ?? "").Trim()), new SqlParameter("@pay_flag", (model.pay_flag ?? "").Trim()),
                new SqlParameter("@pay_name", (model.pay_name ?? "").Trim()), new SqlParameter("@rate", model.rate),
                new SqlParameter("@default_amt", model.default_amt), new SqlParameter("@pay_memo", model.pay_memo ?? ""), new SqlParameter("@jf_flag", model.jf_flag ?? "0"),
                new SqlParameter("@acc_flag", model.acc_flag ?? "0"),
                new SqlParameter("@open_drawer_flag", System.Data.SqlDbType.VarChar) { Value = (object)model.open_drawer_flag ?? System.DBNull.Value }
            };
        }
    }
}
