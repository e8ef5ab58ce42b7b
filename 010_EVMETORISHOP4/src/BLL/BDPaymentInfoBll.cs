using System.Data;
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 账务代码（付款方式、非交易收入、往来费用等）
    /// </summary>
    public class BDPaymentInfoBll
    {
        private readonly BDPaymentInfoDAL _dal = new BDPaymentInfoDAL();

        /// <summary>
        /// 全部账务代码：pay_way、pay_name、pay_flag
        /// </summary>
        public DataTable GetAccCode()
        {
            return _dal.GetAccCode("");
        }

        /// <summary>
        /// 编码或名称含 code 的账务代码：pay_way、pay_name、pay_flag
        /// </summary>
        public DataTable GetAccCode(string code)
        {
            return _dal.GetAccCode(code);
        }

        /// <summary>
        /// 储值充值（isRefund 为 false）或反充值（true）可选的付款方式：前台付款方式（pay_flag 0）中除储值卡 SAV 以外的，
        /// 聚合支付 SPY 只用于反充值；列 pay_way、pay_name
        /// </summary>
        public DataTable GetPayCode(bool isRefund)
        {
            return _dal.GetPayCode(isRefund);
        }

        /// <summary>
        /// 类别 payFlag 下编码为 payWay 的账务代码是否存在
        /// </summary>
        public bool Exists(string payWay, string payFlag)
        {
            return _dal.Exists(payWay, payFlag);
        }

        /// <summary>
        /// 新增账务代码，返回影响行数
        /// </summary>
        public int Insert(EVMETOR.ISHOP4.MODEL.t_bd_payment_info model)
        {
            return _dal.Insert(model);
        }
    }
}
