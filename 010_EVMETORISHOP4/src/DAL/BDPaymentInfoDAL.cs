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
            return DbHelperSQL.Query("select pay_way, pay_name, pay_flag from t_bd_payment_info " +
                "where pay_way like @code or pay_name like @code order by pay_flag, pay_way",
                new SqlParameter("@code", "%" + (code ?? "").Trim() + "%"));
        }

        /// <summary>
        /// 储值业务的付款方式（见 BDPaymentInfoBll.GetPayCode），按编码排序
        /// </summary>
        public DataTable GetPayCode(bool isRefund)
        {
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
            return System.Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 新增一行，返回影响行数
        /// </summary>
        public int Insert(EVMETOR.ISHOP4.MODEL.t_bd_payment_info model)
        {
            return DbHelperSQL.ExecuteSql("insert into t_bd_payment_info (pay_way, pay_flag, pay_name, rate, default_amt, jf_flag, acc_flag, pay_memo) " +
                "values (@pay_way, @pay_flag, @pay_name, @rate, @default_amt, @jf_flag, @acc_flag, @pay_memo)",
                new SqlParameter("@pay_way", model.pay_way), new SqlParameter("@pay_flag", model.pay_flag),
                new SqlParameter("@pay_name", (object)model.pay_name ?? System.DBNull.Value), new SqlParameter("@rate", model.rate),
                new SqlParameter("@default_amt", model.default_amt), new SqlParameter("@jf_flag", (object)model.jf_flag ?? System.DBNull.Value),
                new SqlParameter("@acc_flag", (object)model.acc_flag ?? System.DBNull.Value), new SqlParameter("@pay_memo", (object)model.pay_memo ?? System.DBNull.Value));
        }
    }
}
