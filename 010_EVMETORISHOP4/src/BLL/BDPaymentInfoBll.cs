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

        /// <summary>
        /// 一类账务代码的一页（pay_flag 为 payFlag）：pay_way、pay_name、rate、pay_flag、pay_memo、jf_flag_name（是/否积分）、
        /// acc_flag（启用/停用）、open_drawer_flag（是/否开钱箱）
        /// </summary>
        public MODEL.PagingBase GetAllCode(string payFlag, MODEL.PagingBase pageModel)
        {
            return _dal.GetAllCode(payFlag, pageModel);
        }

        /// <summary>
        /// 一个账务代码（列同 GetAllCode），不存在时为空表
        /// </summary>
        public DataTable Select(string payWay, string payFlag)
        {
            return _dal.Select(payWay, payFlag);
        }

        /// <summary>
        /// 类型 payFlag 下编码 payWay 的名称，不存在时为空串
        /// </summary>
        public string GetCodeName(string payWay, string payFlag)
        {
            DataTable dt = _dal.Select(payWay, payFlag);
            return dt.Rows.Count == 0 ? "" : dt.Rows[0]["pay_name"].ToString().Trim();
        }

        /// <summary>
        /// 修改账务代码的名称、汇率、备注与标志（open_drawer_flag 为 null 时不改），返回影响行数
        /// </summary>
        public int Update(MODEL.t_bd_payment_info model)
        {
            return _dal.Update(model);
        }

        /// <summary>
        /// 删除账务代码，返回影响行数
        /// </summary>
        public int Delete(string payWay, string payFlag)
        {
            return _dal.Delete(payWay, payFlag);
        }
    }
}
