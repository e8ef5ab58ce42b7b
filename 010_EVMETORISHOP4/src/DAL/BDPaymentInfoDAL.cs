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
    }
}
