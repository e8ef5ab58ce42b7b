/*
 * Deletes one operator-log row by flow id through a static data-access call.
 */
using EVMETOR.ISHOP4.DAL;

namespace EVMETOR.ISHOP4.BLL
{
    /// <summary>
    /// 操作日志（t_sys_operator_log）
    /// </summary>
    public class SYSOperatorLogBll
    {
        /// <summary>
        /// 删除一行操作日志，返回删除的行数
        /// </summary>
        public int Delete(decimal flowId)
        {
            return SYSOperatorLogDAL.Delete(flowId);
        }
    }
}
